/*
 * A button that shows and flips the background music setting. Start and each press both read the
 * BGMusicToggle preference, where an empty string or "On" means on and "Off" means off. Start only
 * draws the matching sprite, while a press inverts the state, redraws it and passes it to
 * AudioManager.
 */
using UnityEngine;

public class BGMusicToggleButton : UIButton {
	private UISprite _soundToggleSprite;

	private const string SPRITE_AUDIO_ON = "P_game_audioOn";
	private const string SPRITE_AUDIO_OFF = "P_game_audioOff";

	//--------------------------------------
	// PUBLIC
	//--------------------------------------

	//--------------------------------------
	// GET / SET
	//--------------------------------------
	//--------------------------------------
	// GENERAL
	//--------------------------------------
	//--------------------------------------
	// CONSTRUCTOR
	//--------------------------------------
	
	//--------------------------------------
	// MONOBEHAVIOUR METHODS
	//--------------------------------------
	void Awake(){
		_soundToggleSprite = GetComponent<UISprite>();
	}

	void Start(){
		// Get player's prefs on object start
		string musicToggleMode = PlayerPrefs.GetString("BGMusicToggle");
		
		if (musicToggleMode == string.Empty || musicToggleMode == "On"){ // Toggle music on
			ChangeViewState(true);
		}else if (musicToggleMode == "Off"){ // Toggle music off
			ChangeViewState(false);
		}
	}

	//--------------------------------------
	// EVENT HANDLERS
	//--------------------------------------
	public void OnBGMusicToggle(){
		AudioManager.PlayAudio(AudioManager.SFX_TOUCH_GRIDBOX);
		// Get player's prefs each button press
		string musicToggleMode = PlayerPrefs.GetString("BGMusicToggle");
		// A stored value other than empty, "On" or "Off" matches neither branch, so the press only
		// plays the click sound.
		if (musicToggleMode == string.Empty || musicToggleMode == "On"){ // Toggle music on
			HandleBGMusicToggle(true);
		}else if(musicToggleMode == "Off"){ // Toggle music off
			HandleBGMusicToggle(false);
		}
	}
	//--------------------------------------
	// PRIVATE METHODS
	//--------------------------------------
	private void HandleBGMusicToggle(bool isSoundOn){
		// The argument is the current state and inverting it gives the new one; for example, a
		// stored "On" gives false, which shows the off sprite and turns the music off.
		isSoundOn = !isSoundOn;
		ChangeViewState(isSoundOn);
		AudioManager.SetBGMusicState(isSoundOn);
	}
	
	private void ChangeViewState(bool isSoundOn){
		if (isSoundOn){
			_soundToggleSprite.spriteName = SPRITE_AUDIO_ON;
			// normalSprite is set too, since the UIButton base class uses it as the idle sprite.
			normalSprite = SPRITE_AUDIO_ON;
		}else{
			_soundToggleSprite.spriteName = SPRITE_AUDIO_OFF;
			normalSprite = SPRITE_AUDIO_OFF;
		}
	}
}
