/*
 * Test scene script. Each button click blinks the sprite from grey to white over half a second
 * after a half-second delay, and each finished blink starts the next until five have run.
 */
using UnityEngine;

public class DesignerSceneScript : MonoBehaviour {
	public UISprite spriteElement;
	public UIButton TestButton;

	private TweenColor originalAnimation;
	private float duration = 0.5f;
	private float delay = 0.5f;

	private int iterateAnimateCount = 1;
	private int iterateAnimateCountMax = 5;

	// Use this for initialization
	void Start () {
		TestButton.onClick.Add(new EventDelegate(this, "CallAnimation"));
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void CallAnimation(){
		BlinkAnimation(spriteElement, Color.grey, Color.white, duration);
	}

	private void BlinkAnimation(UISprite spriteElement, Color colorFrom, Color colorTo, float duration = 1){
		originalAnimation = UtilityHelper.AnimateColor(spriteElement, colorFrom, colorTo, duration);
		originalAnimation.delay = delay;
		originalAnimation.onFinished.Add(new EventDelegate(this, "HandleFinishAnimation"));
	}

	private void HandleFinishAnimation(){
		// The listener is cleared before the next blink adds a new one, so the handler does not
		// pile up on the tween.
		originalAnimation.onFinished.Clear();
		// The count runs from 1 to 5, and blinks at counts 1 through 4 each trigger another,
		// giving five in all.
		if (iterateAnimateCount < iterateAnimateCountMax){
			iterateAnimateCount++;
			CallAnimation();
		} else {
			// The series is over; the next click blinks five times again.
			iterateAnimateCount = 1;
		}
	}
}
