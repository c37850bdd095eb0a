/*
 * Shows one achievement notice. The title and description setters write straight into their
 * labels. Setup caches the position tween, wires the exit button and applies the stored
 * visibility. Closing raises AchievementItemClosed and then destroys the whole object.
 */
using UnityEngine;
using System;

public class AchievementPopupItem : MonoBehaviour {
	private TweenPosition _tweenPosition;

	//--------------------------------------
	// PUBLIC
	//--------------------------------------
	public UILabel AchieveTitleLabel;
	public UILabel AchieveDescripLabel;
	public UIButton ExitButton;
	public event Action AchievementItemClosed;

	//--------------------------------------
	// GET / SET
	//--------------------------------------
	private bool _showItem = false;

	[SerializeField]
	private string _achievementDescription = string.Empty;
	public string AchievementDescription{
		get{return _achievementDescription;}
		set{
			_achievementDescription = value;
			// Writes through to the label, so AchieveDescripLabel must be assigned before this is
			// set.
			AchieveDescripLabel.text = _achievementDescription;
		}
	}

	[SerializeField]
	private string _achievementTitle = string.Empty;
	public string AchievementTitle{
		get{return _achievementTitle;}
		set{
			_achievementTitle = value;
			AchieveTitleLabel.text = _achievementTitle;
		}
	}

	private bool _isHorizontal = false;
	public bool IsHorizontal{
		get{return _isHorizontal;}
		set{_isHorizontal = value;}
	}

	//--------------------------------------
	// GENERAL
	//--------------------------------------
	public void Setup (){
		_tweenPosition = GetComponent<TweenPosition>();
		// EventDelegate binds the handler by method name, so renaming ClosePopup breaks the exit
		// button with no compile error.
		ExitButton.onClick.Add(new EventDelegate(this, "ClosePopup"));
		gameObject.SetActive(_showItem);
	}

	public bool ShowItem{
		get{return _showItem;}
		set{
			_showItem = value;
			if(_showItem == true){
				gameObject.SetActive(_showItem);
			}else{
				// Hiding only stops the position tween; the object itself stays active.
				_tweenPosition.enabled = false;
			}
		}
	}

	//--------------------------------------
	// EVENT HANDLERS
	//--------------------------------------
	private void ClosePopup(){
		// Raised before Destroy, so subscribers are notified while this item still exists.
		AchievementItemClosed();
		Destroy(gameObject);
	}
	
	//--------------------------------------
	// PRIVATE METHODS
	//--------------------------------------
	
}
