/*
 * Controls how a puzzle select button looks. IsLocked switches between the lock sprite, price and
 * lock button on one side and the plain label on the other. IsComplete switches the unlock sprite
 * against the label, and Start shows the price and, if flagged, the best value label.
 */
using UnityEngine;

public class SelectSudokuButton : MonoBehaviour {
	private bool _isReady = false;
	private bool _isComplete = false;

	public UISprite LockSprite;
	public UISprite UnlockSprite;
	public UILabel PriceLabel;
	public UILabel ButtonLabel;
	public UISprite LockButton;
	public UILabel BestValueLabel;
	public bool IsBestValue = false;

	//--------------------------------------
	// PUBLIC
	//--------------------------------------
	[HideInInspector]public UIButton button;

	//--------------------------------------
	// GET / SET
	//--------------------------------------
	private bool _isLocked = true;
	private string _priceValue = "$0.99";
	public string PriceValue{
		get{return _priceValue;}
		set{
			_priceValue = value;
			PriceLabel.text = _priceValue;
		}
	}

	public bool IsLocked{
		get{return _isLocked;}
		set{
			_isLocked = value;
			// Locked shows the lock sprite, price and lock button and hides the label; unlocking
			// reverses all four.
			if(_isLocked == true){
				LockSprite.gameObject.SetActive(true);
				PriceLabel.gameObject.SetActive(true);
				
				ButtonLabel.gameObject.SetActive(false);
				LockButton.gameObject.SetActive(true);
			}else{
				LockSprite.gameObject.SetActive(false);
				PriceLabel.gameObject.SetActive(false);
				
				ButtonLabel.gameObject.SetActive(true);
				LockButton.gameObject.SetActive(false);
			}
		}
	}

	public bool IsReady{
		get{return _isReady;}
		set{
			_isReady = value;
		}
	}

	/// <summary>
	/// This property is write-only, and both it and IsLocked set ButtonLabel's visibility, so
	/// whichever is set last decides it.
	/// </summary>
	public bool IsComplete{
		set{
			_isComplete = value;
			if (_isComplete){
				UnlockSprite.gameObject.SetActive(true);
				ButtonLabel.gameObject.SetActive(false);
			}else{
				UnlockSprite.gameObject.SetActive(false);
				ButtonLabel.gameObject.SetActive(true);
			}
		}
	}

	//--------------------------------------
	// MONOBEHAVIOUR METHODS
	//--------------------------------------
	void Awake(){
		button = GetComponent<UIButton>();
	}

	void Start () {
		// Reapplies the stored price, covering the default "$0.99" when PriceValue was never set.
		PriceLabel.text = _priceValue;

		// The label is only ever shown here, so a false flag leaves its scene state unchanged.
		if (IsBestValue) {
			BestValueLabel.gameObject.SetActive(true);
		}

	}	
}
