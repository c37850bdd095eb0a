/*
 * Sets up game sound. Awake builds a native audio pool of six and loads two UI clips, keeping
 * their ids, and Start then hands the AudioSource and this component to AudioManager.
 */
using UnityEngine;

public class AudioSystemControl : MonoBehaviour {
	private AudioSource _audioSource;
	public AudioClip SFXTouchNumPad;
	public AudioClip SFXTouchGridBox;
	public AudioClip SFXPuzzleComplete;
	public AudioClip SFXAchievementComplete;

	public int touchNumPadANA = -1;
	public int touchGridBoxANA = -1;

	void Awake(){
		_audioSource = GetComponent<AudioSource>();
		AndroidNativeAudio.makePool(6);
		touchNumPadANA = AndroidNativeAudio.load("UI_numPad.wav");
		touchGridBoxANA = AndroidNativeAudio.load("UI_btn.wav");
	}
	
	// Use this for initialization
	void Start () {
		AudioManager.Setup(_audioSource, this);
	}
}
