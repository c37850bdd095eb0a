using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Builds one toggle button per game column and reports the chosen number through EnteredValue.
/// </summary>
public class NumPadPanel : MonoBehaviour
{
    // UX properties, 
    // Prefer instead of hardcoding colors and sometimes will lead to a display error
    // Also a nice place to put constants to colors.

    public static Color NOT_SELECTED_TEXT_COLOR = new Color(0.9411765f, 0.3372549f, 0.16862746f);
    public static Color SELECTED_TEXT_COLOR = new Color(0.72156864f, 0.28627452f, 0.18039216f);
    public static Color ALL_SELECTED_TEXT_COLOR = new Color(1f, 0.85490197f, 0.12941177f);

    /// <summary>
    /// Disabled values are stored as concatenated characters, so each value must be one character;
    /// "10" would not match.
    /// </summary>
    private string _disabledValues = string.Empty;

    public delegate void EnteredValueDelegate(string numPadValue);
    public EnteredValueDelegate EnteredValue;

    public string DisabledValues
    {
        get { return _disabledValues;  }
        set { _disabledValues = value; }
    }


    [HideInInspector] public string CurrentValue = string.Empty;
    

    private UITable _numPad;
    private List<Transform> _numpadButtonList;
    private const int NUMPAD_BUTTON_WIDTH_HEIGHT_PORTRAIT = 190;
    private const int NUMPAD_BUTTON_WIDTH_HEIGHT_LANDSCAPE = 190;
    public UIWidget numPadButton;
    private OrientationManager _orientationMgr;

    public Camera uiRootCam;

    private UIToggle currentToggleReference;
    WaitForSeconds WaitSecForResetNumToggle;

    float _delayToReset = .4f;


    public OrientationManager OrientationMgr
    {
        set { _orientationMgr = value; }
        get { return _orientationMgr; }

    }

    private void Awake()
    {
        _numPad = GetComponent<UITable>();

        WaitSecForResetNumToggle = new WaitForSeconds(.2f);
    }

    /// <summary>
    /// Button names and labels are "1".."NUM_GAME_COLS"; those names are the values sent to
    /// EnteredValue.
    /// </summary>
    public void SetupInit()
    {
        if (ReferenceEquals(_numPad, null))
        {
            //I am doing nothing for killbox.
            return;
        }

        if (_orientationMgr.IsHorizontal)
        {
            numPadButton.width = NUMPAD_BUTTON_WIDTH_HEIGHT_PORTRAIT;
            numPadButton.height = NUMPAD_BUTTON_WIDTH_HEIGHT_PORTRAIT;
            _numPad.padding = new Vector2(0, 0);
            _numPad.enabled = true;
        }
        else
        {
               
            numPadButton.width = NUMPAD_BUTTON_WIDTH_HEIGHT_LANDSCAPE;
            numPadButton.height = NUMPAD_BUTTON_WIDTH_HEIGHT_LANDSCAPE;
            _numPad.padding = new Vector2(0, 0);
            _numPad.enabled = true;
        }
        
        for (var cellInc = 0; cellInc < GameDataManager.NUM_GAME_COLS; cellInc++)
        {

            //Reminder here this is inside a different container
            var node = NGUITools.AddChild(_numPad.gameObject, numPadButton.gameObject);
            var nGuiComp = node.GetComponent<UIWidget>();


            // Setting each name value, what the text would be.
            // Also setup delegate events.
            nGuiComp.name = (cellInc + 1).ToString();
            nGuiComp.gameObject.GetComponentInChildren<UILabel>().text = nGuiComp.name;
            nGuiComp.GetComponent<UIEventTrigger>().onPress.Add(new EventDelegate(this, "OnPressNumPad"));
        }

        UpdateNumpadButtons();
        // The child list is cached here; UpdateOrientation and ClearSelection rely on it and must
        // run after SetupInit.
        _numpadButtonList = _numPad.GetChildList();
        UpdateOrientation();
    }
    
    public void UpdateOrientation()
    {

        if (ReferenceEquals(_numPad, null))
        {
            //an exit here when the prefab UITable is not being loaded.
            return; // dealing with the numpad without killbox.
        }

        if (_numPad.GetChildList().Count <= 0)
        {
            return;
        }

        // Button sizes per orientation and aspect ratio: 180 or 190 when horizontal, 135, 155 or
        // 160 otherwise.
        var buttonWidthHeightRender = NUMPAD_BUTTON_WIDTH_HEIGHT_PORTRAIT;



        var padding = Vector2.zero;

        //if portrait only
        if (_orientationMgr.IsHorizontal)
        {

            if (_orientationMgr.ScreenAspectRatio == OrientationManager.SCREEN_RATIO_1_5 || 
                _orientationMgr.ScreenAspectRatio == OrientationManager.SCREEN_RATIO_1_3)
            {
                //Device iPad 9:12 , Galaxy Tab 3:4 // Apple iPad 
                padding = new Vector2(0, 0);
                
                //Reduce NUMPAD_BUTTON_WIDTH_HEIGHT_PORTRAIT //180
                buttonWidthHeightRender = 180;
            }
            else if (_orientationMgr.ScreenAspectRatio == OrientationManager.SCREEN_RATIO_1_6)
            {
                // Nexus 720X1280 (not actual size of screen)

                padding = new Vector2(0, 0);
                
                buttonWidthHeightRender = 190;
            }
            else
            {
                //9.5 54:95
                padding = new Vector2(0, 0);

                
                buttonWidthHeightRender = 190;
            }
        }
        else
        {
            if (_orientationMgr.ScreenAspectRatio == OrientationManager.SCREEN_RATIO_1_5 ||
                _orientationMgr.ScreenAspectRatio == OrientationManager.SCREEN_RATIO_1_3)
            {

                padding = new Vector2(0, 0);
                buttonWidthHeightRender = 135;
            }
            else if (_orientationMgr.ScreenAspectRatio == OrientationManager.SCREEN_RATIO_1_6)
            {
                padding = new Vector2(0, 0);
                buttonWidthHeightRender = 155;
            }
            else
            {
                //There is a bug here with columns and rows when you switch from landscape to portrait.
                padding = new Vector2(0, 0);
                buttonWidthHeightRender = 160;
            }
        }


        // The table is disabled and hidden while resizing, then re-enabled and flagged to
        // reposition in one pass.
        _numPad.enabled = false;

        _numPad.gameObject.SetActive(false);

        
        //Peformance Matter...
        for(int i = 0; i < _numpadButtonList.Count; i++)
        {
             var nGuiComp = _numpadButtonList[i].GetComponent<UIWidget>();
            nGuiComp.width = buttonWidthHeightRender;
            nGuiComp.height = buttonWidthHeightRender;
            nGuiComp.useGUILayout = false;
        }


        _numPad.padding = padding;


        //I put this here for animation purposes.
        //After switching to landscape on iPad.
        // if I remember correctly.
        RepositionResizeNumpad();


        // This is to support the animation when scene first opens, user hit play the numpad will animate
        //  reposition to center of screen.
        if (PlayerPrefs.HasKey("PN_SUDOKU_INITIAL_NUMPAD") == false)
        {
            StartCoroutine("StartRepositionNumPad");
        }
        
        
    }


    IEnumerator StartRepositionNumPad()
    {
        yield return new WaitForSeconds(.2f);

        _numPad.Reposition();
        
        //In its own userpref should not show and instead of running through all the calls that sets the numpad.
        PlayerPrefs.SetInt("PN_SUDOKU_INITIAL_NUMPAD", 1);

    }

    void RepositionResizeNumpad()
    {
        _numPad.enabled = true;

        _numPad.gameObject.SetActive(true);

        _numPad.repositionNow = true;
    }

    /// <summary>
    /// Adds the value to the disabled set if absent, removes every occurrence otherwise.
    /// </summary>
    public void ToggleButton( string value )
    {
        
        if(_disabledValues.IndexOf(value) == -1)
        {
            _disabledValues += value;
        }
        else // remove it :)
        {
            _disabledValues = _disabledValues.Replace(value, string.Empty);
        }
        UpdateNumpadButtons();
    }

    // This is to handle when pressed button that sets them in "all" state.
    void UpdateNumpadButtons()
    {
        UIToggle buttonToggle;
        UILabel buttonLabel;
        var arrayList = _numPad.GetChildList();

        for (var cellInc = 0; cellInc < arrayList.Count; cellInc++)
        {
            buttonToggle = arrayList[cellInc].GetComponent<UIToggle>();
            buttonLabel = arrayList[cellInc].GetComponentInChildren<UILabel>();

            if(_disabledValues.Length > 0)
            {
                // Handle disabled text color
                if(isValueDisabled(buttonToggle.gameObject.name))
                {
                    
                    buttonLabel.color = ALL_SELECTED_TEXT_COLOR;
                }
                else
                {

                    // Need this if there are values starting to remove.
                    //  Can't use a nested else here.
                    // Just covering the clear button, since if you starts using unite
                    //  all selection needs to go away.
                    if (buttonLabel.color == ALL_SELECTED_TEXT_COLOR)
                    {
                        buttonLabel.color = NOT_SELECTED_TEXT_COLOR;

                    }
                    
                }
                

            }
            else
            {
                
                // Need this if there are values starting to remove.
                //  Can't use a nested else here.
                // Just covering the clear button, since if you starts using unite
                //  all selection needs to go away.
                if(buttonLabel.color == ALL_SELECTED_TEXT_COLOR)
                {
                    buttonLabel.color = NOT_SELECTED_TEXT_COLOR;
                    
                }
            }

        }
    }


    bool isValueDisabled (string valueButtonName)
    {
        bool isValueDisabled = false;
        var disabledArray = _disabledValues.ToCharArray();

        for(var incNum = 0; incNum < disabledArray.Length; incNum++)
        {
            if(valueButtonName == disabledArray[incNum].ToString())
            {
                isValueDisabled = true;
            }
        }

        return isValueDisabled;
    }


    void SetTextColor()
    {   

        UIToggle buttonToggle;
        UILabel buttonLabel;
        var arrayList = _numPad.GetChildList();
        

        for (var cellInc = 0; cellInc < arrayList.Count; cellInc++)
        {
            buttonToggle = arrayList[cellInc].GetComponent<UIToggle>();
            buttonLabel = arrayList[cellInc].GetComponentInChildren<UILabel>();

            if(isValueDisabled(buttonToggle.gameObject.name))
            {
                buttonLabel.color = ALL_SELECTED_TEXT_COLOR;
            }
            else if(buttonToggle.value == true)
            {
                buttonLabel.color = SELECTED_TEXT_COLOR;
                
            }
            else
            {
                buttonLabel.color = NOT_SELECTED_TEXT_COLOR;
            }

            

        }

    }

    public void OnToggleValueChange()
    {
        if(ReferenceEquals(EnteredValue, null))
        {
            return;
        }
        // Reads UIToggle.current, so this must be invoked from a toggle's change event.
        var selectedToggle = UIToggle.current.gameObject;

        CurrentValue = selectedToggle.name;

        if (UIToggle.current.value == true)
        {
            EnteredValue(CurrentValue);
        }
        else
        {
            // revert back to blank for guess candidates
            EnteredValue(GameDataManager.GetBlank());
        }

        SetTextColor();
    }

    public void OnPressNumPad()
    {
        if (ReferenceEquals(EnteredValue, null))
        {
            return;
        }

        // Picks the pressed button by a raycast against the "Interact" layer from the pointer
        // position, not from the event sender.
        Ray ray = uiRootCam.ScreenPointToRay(Input.mousePosition);



        if (UtilityHelper.DEBUG == true)
        {
            Debug.Log("uiRootCam " + uiRootCam.name + " " + uiRootCam.aspect
                + " " + uiRootCam.orthographicSize);
        }
        
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, Mathf.Infinity, LayerMask.GetMask("Interact")))
        {



            var numPadBoxToggle = hit.collider.gameObject.GetComponent<UIToggle>();

            if(numPadBoxToggle == null)
            {
                Debug.LogError("Could not find Toggle");
                
                return;
            }

            // Sets UIToggle.current by hand so the selection path below matches
            // OnToggleValueChange.
            UIToggle.current = numPadBoxToggle;

            UIToggle.current.value = true;

            var selectedToggle = UIToggle.current.gameObject;

            CurrentValue = selectedToggle.name;
            
            if (UIToggle.current.value == true)
            {
                EnteredValue(CurrentValue);
            }
            else
            {
                // revert back to blank for guess candidates
                EnteredValue(GameDataManager.GetBlank());
            }

            SetTextColor();

        }
        
    }

    public void ClearSelection( bool isAllSelected = false )
    {
        UIToggle buttonToggle;
        UILabel buttonLabel;
        var numOfArray = GameDataManager.NUM_GAME_COLS;

        // Uses the cached list, so SetupInit must have run; it must hold NUM_GAME_COLS entries.
        for (var cellInc = 0; cellInc < numOfArray; cellInc++)
        {
            //Issue: _numPad.children[cellInc].GetComponent<UIToggle>()
            //SOLUTION: need neighborhood indices.

            buttonToggle = _numpadButtonList[cellInc].GetComponent<UIToggle>();
            buttonLabel = _numpadButtonList[cellInc].GetComponentInChildren<UILabel>();

            buttonToggle.value = false; // issue here in next gen

            //need to wait a bit before setting current back to null
            if (buttonToggle.value == true)
            {

                if (isAllSelected)
                {
                    buttonLabel.color = ALL_SELECTED_TEXT_COLOR;
                }
                else
                {
                    buttonLabel.color = NOT_SELECTED_TEXT_COLOR;
                }
                buttonToggle.optionCanBeNone = true;
                currentToggleReference = buttonToggle;
            }
            

            
        }

        // Selection is cleared at once; the delayed step then releases the remembered toggle.
        CurrentValue = string.Empty;
        
        StartCoroutine(ReEnableToggleReference());
        
    }

    /// <summary>
    /// After 0.2 s the remembered toggle is turned off again and may no longer be left with none
    /// selected.
    /// </summary>
    IEnumerator ReEnableToggleReference ()
    {
        // I need this, It just work :).
        // In home landscape, was able to love numpad like its natural.
        //      selecting another number without clicking clear.
        yield return WaitSecForResetNumToggle; 

        if (currentToggleReference != null)
        {
            currentToggleReference.value = false;
            currentToggleReference.optionCanBeNone = false;
        }
    }

}
