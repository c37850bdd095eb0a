using UnityEngine;

/// <summary>
/// Button whose sprite mirrors the "SoundToggle" player preference; a missing preference counts as
/// sound on.
/// </summary>
public class SoundToggleButton : UIButton
{
	private UISprite _soundToggleSprite;
	
	private const string SPRITE_AUDIO_ON = "P_game_audioOn";
	private const string SPRITE_AUDIO_OFF = "P_game_audioOff";
	
	#region PRIVATE METHODS
	// Use this for initialization
	void Awake()
	{
		// Fetched in Awake so ChangeViewState in Start can use it.
		this._soundToggleSprite = GetComponent<UISprite>();
	}
	void Start()
	{
		// get current setting for sound toggle
		string isSoundOn = PlayerPrefs.GetString("SoundToggle");
		
		// should the sound toggle be on or off
		if( isSoundOn == string.Empty || isSoundOn == "On" ) 
		{
			// set on
			this.ChangeViewState(true);
		} 
		else if( isSoundOn == "Off" ) 
		{
			// set off
			this.ChangeViewState(false);
		}
	}

	/// <summary>
	/// normalSprite is updated too so the button does not swap back to the old icon when its hover
	/// or press state resets.
	/// </summary>
	private void ChangeViewState(bool isSoundOn) 
	{
		if (isSoundOn == true)
		{
			// set on
			this._soundToggleSprite.spriteName = SPRITE_AUDIO_ON;
			this.normalSprite = SPRITE_AUDIO_ON;
		} 
		else 
		{
			// set off
			this._soundToggleSprite.spriteName = SPRITE_AUDIO_OFF;
			this.normalSprite = SPRITE_AUDIO_OFF;
		}
	}
	#endregion
	
	#region EVENT HANDLERS
	/// <summary>
	/// Reads the stored state and flips it; any stored value other than empty, "On" or "Off" leaves
	/// the button unchanged.
	/// </summary>
	public void OnSoundToggle()
	{
		// touch box sound effect
		AudioManager.PlayAudio (AudioManager.SFX_TOUCH_GRIDBOX);

		// get current setting for sound toggle
		string isSoundOn = PlayerPrefs.GetString("SoundToggle");
		
		// should the sound state be on or off
		if( isSoundOn == string.Empty || isSoundOn == "On" ) 
		{
			this.HandleSoundToggle(true);
		} 
		else if( isSoundOn == "Off" ) 
		{
			this.HandleSoundToggle(false);
		}
		
	}

	private void HandleSoundToggle(bool isSoundOn) 
	{
		// The argument is the current state, so it is inverted here to get the new one.
		isSoundOn = !isSoundOn;
		this.ChangeViewState(isSoundOn);
		AudioManager.SetSoundState(isSoundOn);
	}
	#endregion
}
