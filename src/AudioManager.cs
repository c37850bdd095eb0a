using UnityEngine;

public class AudioManager : Singleton<AudioManager>
{
    // Constants
    public static string SFX_TOUCH_NUMPAD = "touchNumPad";
    public static string SFX_TOUCH_GRIDBOX = "touchGridBox";
    public static string SFX_PUZZLE_COMPLETE = "puzzleComplete";
    public static string SFX_ACHIEVEMENT_COMPLETE = "achievementComplete";

    #region "Singleton"

    protected AudioManager() { }

    #endregion

    public const string SOUND_TOGGLE = "SoundToggle";
    public const string BG_MUSIC_TOGGLE = "BGMusicToggle";

    public const string TOGGLE_ON = "On";
    public const string TOGGLE_OFF = "Off";

    private static AudioSource _audioSource;
    private static AudioSystemControl _audioControl;

    public static void Setup(AudioSource audiosource, AudioSystemControl audioControl)
    {
        if (ReferenceEquals(audiosource, null))
        {
            Debug.LogError("AudioManager - No AudioSource Found");
        }
        else
        {
            _audioSource = audiosource;
        }

        if (ReferenceEquals(audioControl, null))
        {
            Debug.LogError("AudioManager - No AudioControl Found");
        }
        else
        {
            _audioControl = audioControl;
        }

        if (ReferenceEquals(_audioSource, null))
        {
            // No source to set the effects volume on; the error is logged above.
        }
        else if (PlayerPrefs.HasKey(SOUND_TOGGLE))
        {
            string soundToggle = PlayerPrefs.GetString(SOUND_TOGGLE);

            if (soundToggle == string.Empty || soundToggle == TOGGLE_ON)
            {
                _audioSource.volume = 1;
            }
            else if (soundToggle == TOGGLE_OFF)
            {
                _audioSource.volume = 0;
            }

            if (UtilityHelper.DEBUG)
            {
                Debug.Log("soundToggle: " + soundToggle);
            }
        }
        else
        {
            PlayerPrefs.SetString(SOUND_TOGGLE, TOGGLE_ON);    // save new settings 
            _audioSource.volume = 1;        // set the sound on 
        }

        if (PlayerPrefs.HasKey(BG_MUSIC_TOGGLE))
        {
            string bgMusicToggle = PlayerPrefs.GetString(BG_MUSIC_TOGGLE);

            if (bgMusicToggle == string.Empty || bgMusicToggle == TOGGLE_ON)
            {
                BackgroundMusicControl.FadeIn();
            }
            else if (bgMusicToggle == TOGGLE_OFF)
            {
                // nothing to do as no background music is playing by default
            }

            if (UtilityHelper.DEBUG)
            {
                Debug.Log("bgMusicToggle: " + bgMusicToggle);
            }
        }
        else
        {
            PlayerPrefs.SetString(BG_MUSIC_TOGGLE, TOGGLE_OFF);
        }
    }

    public static void SetSoundState(bool isSoundOn)
    {
        if (!ReferenceEquals(_audioSource, null))
        {
            // check the preferences and turn off the sound
            if (isSoundOn)
            {
                _audioSource.volume = 1;
                PlayerPrefs.SetString(SOUND_TOGGLE, TOGGLE_ON);    // save new settings 
            }
            else
            {
                _audioSource.volume = 0;
                PlayerPrefs.SetString(SOUND_TOGGLE, TOGGLE_OFF);    // save new settings 
            }
        }
        else
        {
            Debug.LogError("AudioManager - SetSoundState() - No AudioSource Found");
        }
    }

    public static void SetBGMusicState(bool isSoundOn)
    {
        if (isSoundOn)
        {
            BackgroundMusicControl.FadeIn();

            PlayerPrefs.SetString(BG_MUSIC_TOGGLE, TOGGLE_ON);    // save new settings 
        }
        else
        {
            BackgroundMusicControl.FadeOut();

            PlayerPrefs.SetString(BG_MUSIC_TOGGLE, TOGGLE_OFF);    // save new settings 
        }
    }

    public static void PlayAudio(string audioTag)
    {
        if (ReferenceEquals(_audioSource, null))
        {
            return;
        }

        if (audioTag == SFX_TOUCH_GRIDBOX)
        {
            ANDAudioPlay(audioTag);
        }
        else if (audioTag == SFX_TOUCH_NUMPAD)
        {
            ANDAudioPlay(audioTag);
        }
        else if (audioTag == SFX_PUZZLE_COMPLETE)
        {
            _audioSource.PlayOneShot(_audioControl.SFXPuzzleComplete);
        }
        else if (audioTag == SFX_ACHIEVEMENT_COMPLETE)
        {
            _audioSource.PlayOneShot(_audioControl.SFXAchievementComplete);
        }
    }

    private static void ANDAudioPlay(string audioTag)
    {
        if (_audioSource.volume == 0)
        {
            return;
        }

        if (audioTag == SFX_TOUCH_GRIDBOX)
        {
            if (_audioControl.touchGridBoxANA != -1)
            {
#if UNITY_ANDROID
                AndroidNativeAudio.play(_audioControl.touchGridBoxANA,
                    0.7f, //leftVolume
                    - 1f, //rightVolume
                    1, // priority - The stream priority (0 = lowest priority)
                    0, // loop mode - A value of 0 means don't loop
                    1f); // rate - playback rate
#endif
            }
        }
        else if (audioTag == SFX_TOUCH_NUMPAD)
        {
            if (_audioControl.touchNumPadANA != -1)
            {
#if UNITY_ANDROID
                AndroidNativeAudio.play(_audioControl.touchNumPadANA,
                    0.7f, //leftVolume
                    -1f, //rightVolume
                    1, // priority - The stream priority (0 = lowest priority)
                    0, // loop mode - A value of 0 means don't loop
                    1f); // rate - playback rate
#endif
            }
        }
    }

    private void OnDestroy()
    {
        _audioSource = null;
    }
}
