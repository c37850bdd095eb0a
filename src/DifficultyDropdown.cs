/*
 * Wraps a child NGUI popup list for choosing difficulty. Value maps between the list's display
 * names and plain difficulty strings, with "Master" shown for "expert". While the list is open,
 * Update moves the drop-down panel just below its popup's position.
 */
using UnityEngine;

public class DifficultyDropdown : MonoBehaviour {
	private UIPopupList _popupList;

	private Transform[] _dropPanel;

	//--------------------------------------
	// PUBLIC
	//--------------------------------------
	public static string DROPDOWN_EASY = "Easy";
	public static string DROPDOWN_MEDIUM = "Medium";
	public static string DROPDOWN_HARD = "Hard";
	public static string DROPDOWN_MASTER = "Master";

	//--------------------------------------
	// GET / SET
	//--------------------------------------
		//--------------------------------------
	// GENERAL
	//--------------------------------------
	[HideInInspector][SerializeField]private string Difficulty;
	private int _fontSize = 46;
	public int FontSize{
		get{return _fontSize;}
		set{
			_fontSize = value;
			// Writes to the popup list cached in Awake, so this must not be set before Awake runs.
			_popupList.fontSize = _fontSize;
		}
	}

	public string Value{
		get{
			string vStr = _popupList.value;
			// The getter returns "EXPERT" in place of "Master"; other names come back as shown,
			// for example "Easy".
			if (vStr == DROPDOWN_MASTER)vStr = "EXPERT";
			return vStr;
		}
		set{
			string dValue = string.Empty;
			// Matching is case-insensitive, so "EXPERT" from the getter maps back to "Master"; an
			// unrecognised string leaves dValue empty, and that empty value is applied.
			switch(value.ToLower()){
			case "easy": dValue = DROPDOWN_EASY;
				break;
			case "medium": dValue = DROPDOWN_MEDIUM;
				break;
			case "hard":  dValue = DROPDOWN_HARD;
				break;
			case "expert":  dValue = DROPDOWN_MASTER;
				break;
			}
		
			if (!ReferenceEquals(_popupList, null)){
				_popupList.value = dValue;
				// Passing true to Set asks the list to notify its onChange listeners.
				_popupList.Set(dValue, true);
			}
		}
	}
	//--------------------------------------
	// CONSTRUCTOR
	//--------------------------------------
	
	//--------------------------------------
	// MONOBEHAVIOUR METHODS
	//--------------------------------------
	void Awake(){
		_popupList = GetComponentInChildren<UIPopupList>();
		_popupList.useGUILayout = false;
		// Set the default value
		Difficulty = DROPDOWN_EASY; // Default
		// Easy is applied in Awake, so the list shows a value before Start registers the change
		// handler.
		_popupList.value = Difficulty;
		_popupList.fontSize = _fontSize;
	}
	
	// Use this for initialization
	void Start () {
		_popupList.onChange.Add(new EventDelegate(this, "DifficultyChange"));
	}

	void Update(){
		// Make sure I'm touching the exact panel I need to update over
		if (UIPopupList.isOpen){
			// fetch all transform element objects
			_dropPanel = GetComponentsInChildren<Transform>();
			// Offset targeted y position with incorrect offset
			// notice that y position increase upward
			Vector3 yPosition = Vector3.zero;
			// Children are visited in hierarchy order, and the last PopupList_01 to _03 position
			// seen is used for each "Drop-down List" found after it.
			for (int i = 0; i < _dropPanel.Length; ++i){
				Transform item = _dropPanel[i];
				switch(item.name){
					case "PopupList_01":
					case "PopupList_02":
					case "PopupList_03":
						yPosition = item.position;
						break;
					case "Drop-down List":
						// A zero vector means no popup entry has been seen yet, so a drop-down
						// listed before one is left where it is.
						if (yPosition != Vector3.zero){
							// World y grows upward, so subtracting 0.04 places the list slightly
							// below the popup.
							yPosition.y -= 0.04f;
							item.position = yPosition;
						}
						break;
				}
			}
		}
	}
	
	//--------------------------------------
	// PUBLIC METHODS
	//--------------------------------------
	

	
	//--------------------------------------
	// EVENT HANDLERS
	//--------------------------------------
	private void DifficultyChange(){
	}
	
	//--------------------------------------
	// PRIVATE METHODS
	//--------------------------------------



}
