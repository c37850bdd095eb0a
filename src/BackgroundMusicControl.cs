/*
 * Fades or snaps the attached AudioSource volume using static flags that any code can raise.
 * Update applies them each frame and clears each flag once its target is reached.
 */
using UnityEngine;

public class BackgroundMusicControl : MonoBehaviour {
	public float TargetVol = 0.65f;
	public float SpeedOfFade = 0.1f;
	private AudioSource _audioSrc;
	private static bool _fadeIn = false;
	private static bool _fadeOut;
	private static bool _volOn;
	private static bool _volOff;

	void Awake(){
		_audioSrc = GetComponent<AudioSource>();
	}

	public static void FadeIn(){
		_fadeIn = true;
		_fadeOut = false;
	}
	
	public static void FadeOut(){
		_fadeOut = true;
		_fadeIn = false;
	}

	public static void VolumeOn(){
		_volOn = true;
	}

	public static void VolumeOff(){
		_volOff = true;
	}

	void Update(){
		if (_fadeIn){
			// At the default speed of 0.1, a fade from 0 to 0.65 takes about 6.5 seconds.
			_audioSrc.volume += Time.deltaTime * SpeedOfFade;
			if (_audioSrc.volume >= TargetVol){
				_fadeIn = false;
			}
		}

		if (_fadeOut){
			_audioSrc.volume -= Time.deltaTime * SpeedOfFade;
			if (_audioSrc.volume <= 0){
				_fadeOut = false;
			}
		}

		if(_volOff){
			_audioSrc.volume = 0f;
			_volOff = false;
		}
		
		// This runs after the off check, so if both flags are raised in one frame the volume ends
		// at TargetVol.
		if(_volOn){
			_audioSrc.volume = TargetVol;
			_volOn = false;
		}
	}
}
