using UnityEngine;
using System.Collections;

/// <summary>
/// This is a pop-in effect. Scale runs from zero, overshoots to ScaleUpTo and then settles at one,
/// while alpha fades from 0 to 1.
/// </summary>
[RequireComponent (typeof (TweenAlpha))]
[RequireComponent (typeof (TweenScale))]
public class AnimAlphaScale : MonoBehaviour {
	public float ScaleDuration = 0.3f;
	public float AlphaDuration = 0.3f;
	
	public Vector3 ScaleUpTo = new Vector3(1.1f, 1.1f, 1.1f);
 
	private TweenScale _twnScale;
	private TweenAlpha _twnAlpha;
	private bool _isFinishedAnimate;
	private bool _playAudio = true;

	void Awake() {
		this.SetupAnimation();
	}
	
	void Start() {
		// The object starts hidden, and AnimOpening is what makes it visible.
		this.gameObject.SetActive(false);
	}

	void SetupAnimation() {
		//Get the tween scale component & add event for onFinish
		if (this._twnScale == null) {
			this._twnScale = GetComponent<TweenScale>();
			// Only the scale tween reports finishing, because the alpha fade needs no follow-up.
			this._twnScale.onFinished.Add(new EventDelegate(this, "OnFinishedAnim"));
		}

		//Get the tween alpha component and add event for onFinish
		if (this._twnAlpha == null) {
			this._twnAlpha = GetComponent<TweenAlpha>();
		}
	}

	/*
	 * Animate button opening with scale from (0,0,0) to (1,1,1)
	 * @param Delay is the amount of seconds to delay before action is done
	 */
	public void AnimOpening(float Delay = 1, bool playAudio = true) {
		this._playAudio = playAudio;
		this._isFinishedAnimate = false;
		this.gameObject.SetActive(true);
		this._isFinishedAnimate = false;
		this.SetupAnimation();
		
		// set the scale animation
		this._twnScale.duration = this.ScaleDuration;
		this._twnScale.delay = Delay;
		this._twnScale.from = new Vector3(0f, 0f, 0f);
		this._twnScale.to = this.ScaleUpTo;
		this._twnScale.ResetToBeginning();
		this._twnScale.PlayForward();
		
		// set the alpha animation
		this._twnAlpha.duration = this.AlphaDuration;
		this._twnAlpha.delay = Delay;
		this._twnAlpha.from = 0;
		this._twnAlpha.to = 1;
		this._twnAlpha.ResetToBeginning();
		this._twnAlpha.PlayForward();

		if (this.gameObject.activeSelf) {
			// The touch sound is timed to the same Delay as the tweens.
			StartCoroutine("OnStartAnim", Delay);
		}
	}

	/* Animate button closing all animation. */
	public void AnimClose() {
		// simply turn it off
		this.gameObject.SetActive(false);
		this._twnScale.enabled = false;
		this._twnAlpha.enabled = false;
	}

	/* When OnFinishAnim of unity is done, re-animate back to (1,1,1) */
	void OnFinishedAnim() {
		// This flag makes the settle step run once per opening. The settle tween also fires this
		// handler when it finishes, and that call must not restart it.
		if (!this._isFinishedAnimate) {
			this._isFinishedAnimate = true;
			
			//anim the scale animation
			this._twnScale.duration = this.ScaleDuration;
			this._twnScale.delay = 0;
			// With the default ScaleUpTo, it shrinks from 1.1 back to 1 over ScaleDuration.
			this._twnScale.from = this.ScaleUpTo;
			this._twnScale.to = new Vector3(1f, 1f, 1f);
			this._twnScale.ResetToBeginning();
			this._twnScale.PlayForward();
		}
	}

	private IEnumerator OnStartAnim(float Delay) {
		yield return new WaitForSeconds(Delay);

		if (this._playAudio) {
			AudioManager.PlayAudio(AudioManager.SFX_TOUCH_NUMPAD);
		}

		// Ends only this coroutine; stopping by name would also cancel a newer opening's sound.
		yield break;
	}
}
