/*
 * Static helpers for the UI and for platform queries: opening and closing modal windows, starting
 * colour and alpha tweens, turning a game's start and update date strings into a TimeSpan or an
 * hh:mm:ss text, mapping null strings to empty, and reading the Android SDK level through JNI. The
 * DEBUG flag only controls the log messages written in the null-window and bad-date cases.
 */
using UnityEngine;
using System;

public class UtilityHelper {
	// Enable/disable debug on UtilityHelper
	public static bool DEBUG = false;

    public static void OpenCloseModelWindow(ModalWindowPanel window, bool open) {
        // A null window is ignored and only logged when DEBUG is on.
        if (window != null) {
            window.ShowPanel = open;
  	    } else if (DEBUG)	{
  	        Debug.Log("OpenCloseModelWindow - ModalWindowPanel does not exist");
  	    }
    }

    public static TweenColor AnimateColor(UISprite spriteElement, Color colorFrom, Color colorTo, float duration = 1.0f) {
        // The start colour is set first, so the tween always runs from colorFrom, whatever the
        // sprite showed before.
        spriteElement.color = colorFrom;
        return TweenColor.Begin(spriteElement.gameObject, duration, colorTo);
    }
	  
	/* Add TweenAlpha to a gameObject
	 * @params is GameObject
	 */
	public static void AddAlphaTween(GameObject go, EventDelegate HandleOnFinish = null) {
	    // Each call adds a new TweenAlpha component; the fade from 0 to 1 lasts 0.3 seconds after
	    // a 0.5 second delay.
	    TweenAlpha tweenAlpha = go.AddComponent(typeof(TweenAlpha)) as TweenAlpha;
	    tweenAlpha.to = 1;
	    tweenAlpha.from = 0;
	    tweenAlpha.duration = 0.3f;
	    tweenAlpha.delay = 0.5f;

	    Keyframe[] c = new Keyframe[3];
	    c[0] = new Keyframe(0, 0.0f);
	    c[1] = new Keyframe(0.5f, 0.25f);
	    // At half the duration the curve gives 0.25, so the fade starts slowly and gains most of
	    // its alpha in the second half.
	    c[2] = new Keyframe(1, 1);
  
	    AnimationCurve animCurve = new AnimationCurve(c);
	    tweenAlpha.animationCurve = animCurve;

	    if (HandleOnFinish != null) {
	      	tweenAlpha.onFinished.Add(HandleOnFinish);
	    }
	}

    public static string GetTime(GameInfoVO currentGame) {
		// No exception is caught here, unlike GetTimespan, so both strings must parse as dates.
		DateTime dtStart = Convert.ToDateTime(currentGame.StartDateString);
		DateTime dtUpdate = Convert.ToDateTime (currentGame.UpdateDateString);

		TimeSpan elapsedTime = dtUpdate - dtStart;

		float elapsedSecs, elapsedMins, elapsedHrs;
		// The value is built from the span's components, for example 90 minutes formats as
		// 01:30:00 and 25 hours as 25:00:00.
		elapsedSecs = elapsedTime.Seconds;
		elapsedMins = elapsedTime.Minutes;			
		// Whole days are folded into the hour count, so hours are not capped at 23.
		elapsedHrs = elapsedTime.Days * 24 + elapsedTime.Hours;
			
		string hours = String.Format("{0:00}:", elapsedHrs);
		string timer = hours + String.Format("{0:00}:{1:00}", elapsedMins, elapsedSecs);

		return timer;
	}

	public static TimeSpan GetTimespan(GameInfoVO currentGame) {
		TimeSpan elapsedTime = new TimeSpan();
		try {
			DateTime dtStart = Convert.ToDateTime(currentGame.StartDateString);
			DateTime dtUpdate = Convert.ToDateTime (currentGame.UpdateDateString);
			elapsedTime = dtUpdate - dtStart;
		} catch {
			if (DEBUG)	{
				Debug.Log("GetTimespan - Cant get correct time - format is incorrect");
			}
		}
				
		return elapsedTime;
	}

	/// <summary>
	/// Formats any span in the same way as GetTime, so GetTimespan followed by SetTimeFormat
	/// matches GetTime for strings that parse.
	/// </summary>
	public static string SetTimeFormat(TimeSpan elapsedTime) {		
		float elapsedSecs, elapsedMins, elapsedHrs;
		elapsedSecs = elapsedTime.Seconds;
		elapsedMins = elapsedTime.Minutes;			
		elapsedHrs = elapsedTime.Days * 24 + elapsedTime.Hours;
			
		string hours = String.Format("{0:00}:", elapsedHrs);
		string timer = hours + String.Format("{0:00}:{1:00}", elapsedMins, elapsedSecs);

		return timer;
	}
	
	public static string NormalNull(string value) {
		string result = value;
		// Null becomes the empty string; any other value, including an empty one, is returned
		// unchanged.
		if (value == null) {
			result = string.Empty;
		}
		
		return result;
	}
	
    public static int GetAndroidSDKVersion() {
        IntPtr version_class = AndroidJNI.FindClass( "android.os.Build$VERSION" );
        // "I" is the JNI signature for an int field, and SDK_INT holds the device's API level.
        IntPtr fieldID = AndroidJNI.GetStaticFieldID( version_class, "SDK_INT", "I" );
        int sdk_version = AndroidJNI.GetStaticIntField( version_class, fieldID );
        
        return sdk_version;
    }
} // class
