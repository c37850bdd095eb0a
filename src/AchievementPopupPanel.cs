using UnityEngine;
using System;

public class AchievementPopupPanel : MonoBehaviour {
	private bool _showPanel = false;	
	private BoxCollider _blockerCollider;
	private const float defaultSize = 1920f;

	private TweenPosition _tweenPosition;

	//--------------------------------------
	// PUBLIC
	//--------------------------------------
	public UIGrid AchievementGrid;
	public AchievementPopupItem AchievementPopupItem;
	public event Action AchievementDisplayed;
	public event Action AchievementClosed;

	//--------------------------------------
	// GET / SET
	//--------------------------------------
	public bool ShowPanel{
		get{return _showPanel;}
		set{
			_showPanel = value;

			// Unity objects compare equal to null once destroyed, but ReferenceEquals does not, so
			// this only catches a true null reference.
			if(!ReferenceEquals(this, null)){
				gameObject.SetActive(_showPanel);
				if (!ReferenceEquals(_tweenPosition, null)){
					// Each show restarts the slide-in from its first frame.
					_tweenPosition.ResetToBeginning();
					_tweenPosition.PlayForward();
				}
			}else{
				if (UtilityHelper.DEBUG)Debug.Log("---- ModelWindowPanel - ShowPanel() - Something not loaded");
			}
		}
	}
	
	//--------------------------------------
	// GENERAL
	//--------------------------------------
	// Use this for initialization
	void Start () {
		// Create default collider size
		_blockerCollider = GetComponent<BoxCollider>();
		// 1920 by 1920 covers the screen so touches behind the panel are blocked.
		_blockerCollider.size = new Vector2(defaultSize,defaultSize);
		_tweenPosition = AchievementGrid.GetComponent<TweenPosition>();
	}

	/// <summary>
	/// Adds the achievement.
	/// </summary>
	/// <param name="achievement">Achievement.</param>
	public void AddAchievement(AchievementVO achievement){
		// The template is cloned, filled in, then cloned again as a grid child; the first copy is
		// then destroyed.
		AchievementPopupItem componentItem = Instantiate(AchievementPopupItem) as AchievementPopupItem;
		componentItem.AchievementDescription = achievement.Description;
		componentItem.AchievementTitle = achievement.Name;
		AchievementPopupItem item = (NGUITools.AddChild (AchievementGrid.gameObject, componentItem.gameObject)).GetComponent<AchievementPopupItem>();
		Destroy(componentItem.gameObject);
		item.Setup();
		item.ShowItem = true;
		// AchievementClosed has no null check here, so a panel listener must be present before any
		// item closes.
		item.AchievementItemClosed += () => {AchievementClosed();};
	}
	/// <summary>
	/// Update this instance.
	/// If the grid Is empty then close the panel.
	/// </summary>
	void Update(){
		if(_showPanel == true){
			// The panel closes itself once all items are gone and then reports the display as
			// finished.
			if (AchievementGrid.GetChildList().Count <= 0){
				ShowPanel = false;
				if (!ReferenceEquals(AchievementDisplayed, null)){AchievementDisplayed();}
			}
			// Repositions every frame so remaining items close the gap left by a removed one.
			AchievementGrid.Reposition();
			
		}
	}

	public void HandleOnPress(){
		if(_showPanel == true){
			ShowPanel = false;
		}
	}
}
