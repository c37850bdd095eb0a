/*
 * Keeps a scroll bar disabled except while the user drags: the event trigger's drag start enables
 * it and drag end disables it again.
 */
using UnityEngine;

public class CustomScrollBar : MonoBehaviour {
	private UIScrollBar _scrollBar;
	private UIEventTrigger _eventTrigger;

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
		_scrollBar = GetComponent<UIScrollBar>();
		_eventTrigger = GetComponent<UIEventTrigger>();
	}
	
	// Use this for initialization
	void Start () {
		// Starting disabled keeps the bar inactive until the first drag begins.
		_scrollBar.enabled = false;
		// EventDelegate binds both handlers by method name, so renaming either private method
		// breaks the link with no compile error.
		_eventTrigger.onDragStart.Add(new EventDelegate(this, "OnDragAchieveScrollStart"));
		_eventTrigger.onDragEnd.Add(new EventDelegate(this, "OnDragAchieveScrollFinish"));
	}

	private void OnDragAchieveScrollStart(){
		_scrollBar.enabled = true;
	}

	private void OnDragAchieveScrollFinish(){
		_scrollBar.enabled = false;
	}
}
