/*
 * Builds and drives a board of blocks of boxes. SetupInit sizes the box template to the screen
 * ratio, fills a UITable with Block instances and registers OnPressBox for presses. Each press
 * moves the highlight kept by GameDataManager. The eraser, solve-box and candidate flags then
 * decide what the press does; with none set it places currentValue, after checking the box's
 * block, row and column for duplicates. Outcomes reach listeners through the public delegates and
 * actions. OrientationMgr must be assigned before SetupInit, and SetupInit must run before any
 * lookup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BlocksPanel : MonoBehaviour {
    /// <summary>
    /// These hooks are raised by OnPressBox and the solve methods. SettingValue, ValueRemoved,
    /// ValueAdded, SolveCell, FireClickSFX and ErrorInPuzzleCompleteAction are invoked without a
    /// null check, so listeners must be attached before presses or solves. EmptySelectEvent is
    /// checked in one place only, and AllCellsCompleteAction is always checked.
    /// </summary>
    public delegate void SettingValueDelegate (string valueToRemove = "");
    public delegate void EmptySelectDelegate ();
    public delegate void ValueRemovedDelegate (string valueToRemove);
    public delegate void ValueAddedDelegate (string valueToAdd);
    public delegate void SolveCellDelegate ();
    public SettingValueDelegate SettingValue;
    public EmptySelectDelegate EmptySelectEvent;
    public ValueRemovedDelegate ValueRemoved;
    public ValueAddedDelegate ValueAdded;
    public SolveCellDelegate SolveCell;
    public System.Action AllCellsCompleteAction;
    public System.Action ErrorInPuzzleCompleteAction;
    public System.Action FireClickSFX;

    /// <summary>
    /// Set by every press that gets past the component lookup and kept afterwards; DeleteCandidates
    /// acts on this last-pressed box.
    /// </summary>
    private Box _pressedBox;
    private Block _pressedBlock;

    /// <summary>
    /// These statics start gray and are replaced in Awake, so all panel instances share whatever
    /// the latest Awake assigned.
    /// </summary>
    public static Color TOUCH_ANIMATE_COLOR = Color.gray;
    public static Color TOUCH_ANIMATE_ERROR_COLOR = Color.gray;
    /// <summary>
    /// Also the length of error flashes and the delay used by ResetTappedIncorrectCell.
    /// </summary>
    public static float TOUCH_ANIMATE_DURATION = 0.3f;

    public TweenAlpha alphaTween;
    public Block blockTemplate;
    public Box boxTemplate;
    public UISprite boxOverlay;
    /// <summary>
    /// Side in pixels of each box sprite and of the overlay; SetupInit chooses it from the aspect
    /// ratio, and this value only applies until then.
    /// </summary>
    private float _squareSize = 115.1f;

    /// <summary>
    /// Two block tints that SetupInit alternates between while laying out blocks.
    /// </summary>
    private Color[] _boxColors = new Color[] {
        Color.white, new Color (1.0f, 0.95294117647058823529411764705882f, 0.80784313725490196078431372549020f)
    };

    /// <summary>
    /// Created in SetupInit with NUM_BLOCK_ROWS by NUM_BLOCK_COLS entries indexed [row, col]; every
    /// lookup needs SetupInit to have run.
    /// </summary>
    private Block[ , ] _gameBlocks;
    private UIEventTrigger _boxTemplateEventTrigger;

    [HideInInspector]
    public UITable blocksTable;
    /// <summary>
    /// Holds the numeral the player chose. A value equal to GameDataManager.GetBlank() means none
    /// is selected. OnPressBox uses it both to place values and to toggle candidates.
    /// </summary>
    [HideInInspector]
    public string currentValue; // The current value or label for the box.

    /// <summary>
    /// Set by SolvePuzzle and CheckForCompletion. While it is true, OnPressBox calls SettingValue
    /// with an empty string but still handles the press.
    /// </summary>
    private bool _isComplete;

    /// <summary>
    /// Built once when the component is created, from the static duration, so later changes to
    /// TOUCH_ANIMATE_DURATION do not alter this panel's delay.
    /// </summary>
    private WaitForSeconds WaitForResetTappedIncorrectCell = new WaitForSeconds (TOUCH_ANIMATE_DURATION);

    #region Setter Getter declaration
    /// <summary>
    /// An out-of-range GridLoc throws IndexOutOfRangeException from the array.
    /// </summary>
    public Block GetBlock (GridLoc blockLoc) {
        return _gameBlocks [blockLoc.row, blockLoc.col];
    }
    public Box GetBox (GridLoc blockLoc, GridLoc boxLoc) {
        return GetBlock (blockLoc).GetBox (boxLoc);
    }
    /// <summary>
    /// Converts a flat box index into block and box coordinates, which GetHighlightLocs fills by
    /// ref, and then resolves them to the Box.
    /// </summary>
    public Box GetBox (int boxIndex) {
        GridLoc blockLoc = new GridLoc ();
        GridLoc boxLoc = new GridLoc ();
        GameDataManager.GetHighlightLocs (ref blockLoc, ref boxLoc, boxIndex);
        return GetBox (blockLoc, boxLoc);
    }
    /// <summary>
    /// Assignments through this property are ignored; only the panel's own methods change the flag.
    /// </summary>
    public bool IsComplete {
        get { return _isComplete; }
        set { }
    }
    #endregion Setter Getter declaration

    private OrientationManager _orientationMgr;
    public OrientationManager OrientationMgr {
        get { return _orientationMgr; }
        set { _orientationMgr = value; }
    }

    // Controls whether the panel should erase a selected box
    // In hindsight, this should have been an enum that controlled user mode input rather than booleans.
    private bool _isInEraserMode;
    public bool IsInEraseMode {
        get {return _isInEraserMode; }
        set {_isInEraserMode = value;}
    }
    /// <summary>
    /// When set, a press stores its index in _solveBoxIndex and raises SolveCell instead of
    /// entering a value; eraser mode wins if both flags are set.
    /// </summary>
    private bool _solveBoxMode;
    public bool SolveBoxMode {
        get {return _solveBoxMode; }
        set {_solveBoxMode = value;}
    }
    /// <summary>
    /// SolveABox reads this index, so it acts on the most recent press made with SolveBoxMode set.
    /// </summary>
    private int _solveBoxIndex;

    private bool _candidateMode;
    public bool CandidateMode {
        get {return _candidateMode; }
        set {_candidateMode = value;}
    }

    /// <summary>
    /// When true, SetSelectedValueOfBox also verifies each box against the solution and colors
    /// wrong labels.
    /// </summary>
    private bool _enableShowErrors;
    public bool EnableShowErrors {
        get { return _enableShowErrors; }
        set { _enableShowErrors = value; }
    }

    /// <summary>
    /// When true, a normal-mode entry that repeats a value in the same block, row or column is
    /// rejected.
    /// </summary>
    private bool _enableBlockInvalidEntry = true;
    public bool EnableBlockInvalidEntry {
        get { return _enableBlockInvalidEntry; }
        set { _enableBlockInvalidEntry = value; }
    }

    /// <summary>
    /// When true, a placed or solved value is removed from peer candidates, and candidate mode
    /// refuses a value already placed among the peers.
    /// </summary>
    private bool _enableClearCandidatesByValue = true;
    public bool EnableClearCandidatesByValue {
        get { return _enableClearCandidatesByValue; }
        set { _enableClearCandidatesByValue = value; }
    }

    /// <summary>
    /// boxTemplate must be assigned before Awake runs, because its event trigger is looked up here.
    /// </summary>
    void Awake () {
        blocksTable = GetComponent<UITable> ();
        _boxTemplateEventTrigger = boxTemplate.GetComponent<UIEventTrigger> ();
        alphaTween = GetComponent<TweenAlpha>();
        TOUCH_ANIMATE_ERROR_COLOR = new Color(0.6f, 0.8f, 1.0f);
        TOUCH_ANIMATE_COLOR = new Color(0.721568627450980392156862745098f, 0.286274509803921568627450980392f, 0.180392156862745098039215686275f);
    }

    /// <summary>
    /// Reads OrientationMgr's aspect ratio unconditionally, so the manager must be set first.
    /// </summary>
    public void SetupInit () {
        currentValue = GameDataManager.GetBlank ();
        _gameBlocks = new Block[GameDataManager.NUM_BLOCK_ROWS, GameDataManager.NUM_BLOCK_COLS];

        // Setup event handler for clickin' on box.
        if (_boxTemplateEventTrigger != null) {
            // NGUI calls OnPressBox by name through this delegate, so renaming that method breaks
            // press handling. A matching handler is removed before adding, so repeated setup
            // leaves one registration.
            EventDelegate onClickEvent = new EventDelegate (this, "OnPressBox");
            if (_boxTemplateEventTrigger.onPress.Count > 0) {
                _boxTemplateEventTrigger.onPress.Remove (onClickEvent);
            }

            _boxTemplateEventTrigger.onPress.Add (onClickEvent);   
        }

        // The first two ratios get 126 pixels and the third 122. Casting 115.1 to int gives 115
        // for the sprites, while _squareSize keeps the fraction.
        if (_orientationMgr.ScreenAspectRatio == OrientationManager.SCREEN_RATIO_1_5 ||
            _orientationMgr.ScreenAspectRatio == OrientationManager.SCREEN_RATIO_1_3) {
            _squareSize = 126f;    
        } else if (_orientationMgr.ScreenAspectRatio == OrientationManager.SCREEN_RATIO_1_6) {
            _squareSize = 122f;
        } else {
            _squareSize = 115.1f;   // default is 1.33 ratio
        }
        UISprite boxSprite = boxTemplate.GetComponent<UISprite>();
        boxSprite.width = (int)_squareSize;
        boxSprite.height = (int)_squareSize;
        boxOverlay.width = (int)_squareSize;
        boxOverlay.height = (int)_squareSize;

        // Without a UITable the template is sized but no blocks are created, and _gameBlocks stays
        // filled with nulls.
        if (blocksTable == null) {
            return;
        }

        // The tint flips after every block and is not reset per row. With three block columns this
        // gives a checkerboard: (0,0) first tint, (0,1) second, (0,2) first, (1,0) second.
        int colorIndex = 0; // 0 or 1
        // Add blocks to self to display.
        for (int rowBlock = 0; rowBlock < GameDataManager.NUM_BLOCK_ROWS; rowBlock++) {
            for (int colBlock = 0; colBlock < GameDataManager.NUM_BLOCK_COLS; colBlock++) {
                GameObject go = NGUITools.AddChild (blocksTable.gameObject,
                    blockTemplate.gameObject);
                Block block = go.GetComponent<Block> ();
                string name = "Block: (" + rowBlock.ToString () + "," + colBlock.ToString () + ")";
                block.Init (name, new GridLoc (rowBlock, colBlock), boxTemplate, _boxColors[colorIndex]);
                _gameBlocks [rowBlock, colBlock] = block;
                colorIndex = colorIndex == 0 ? 1 : 0;
            }
        }

        // Layout happens before the overlay reads box positions. The overlay then goes on the
        // current highlight, or is hidden for -1.
        blocksTable.Reposition ();
        RefreshOverlay (GameDataManager.GetCurHighlightedBox ());
    }

    /// <summary>
    /// Presses on found boxes, or on boxes with no game index, end early. Otherwise the highlight
    /// moves, and the first true flag among eraser, solve and candidate mode picks the action. With
    /// none set, the press places or removes currentValue.
    /// </summary>
    public void OnPressBox () {
        string valuedEraseBox = string.Empty;
        _pressedBox = UIEventTrigger.current.gameObject.GetComponent<Box> ();
        _pressedBlock = _pressedBox.BoxBlock;
        // The incorrect mark is cleared before the found check, so even presses that return early
        // reset it.
        _pressedBox.IsIncorrect = false;
        // Compared with currentValue to tell a new entry from a repeat, and handed to SettingValue
        // as the value being replaced.
        string originalPressedBoxValue = _pressedBox.BoxValue;

        if (_isComplete) {
            SettingValue (string.Empty);
        }

        if (_pressedBox.IsBoxFound) {
            return; // Solution found, do nothing
        }

        // -1 means the location maps to no game box; listeners get EmptySelectEvent and nothing
        // else changes.
        int highlightIndex = GameDataManager.GetGameBoxIndex (_pressedBlock.BlockLoc, _pressedBox.BoxLoc);
        if (highlightIndex == -1) {
            if (EmptySelectEvent != null) {
                EmptySelectEvent ();
            }
            return;
        }

        // The highlight moves before the mode branches, so a press that ends in EmptySelectEvent
        // still moves it and the overlay.
        GameDataManager.SetHighlightBox (highlightIndex);
        RefreshOverlay (GameDataManager.GetCurHighlightedBox ());

        // Eraser mode works in stages. A box showing a value drops back to its candidates. A box
        // showing candidates loses them all and shows nothing. Anything else raises
        // EmptySelectEvent.
        if (_isInEraserMode) {
            //Empty cell or numeral cell stage
            if (_pressedBox.currentViewState == Box.ViewState.displayValue) {
                //Check if true solution cell, error cell.
                if(!_pressedBox.IsBoxFound) {
                    _pressedBox.ToggleBoxCandidates(true, string.Empty);
                    // The value is captured before SetGuessValue blanks it, so ValueRemoved can
                    // report it.
                    valuedEraseBox = _pressedBox.BoxValue;
                    _pressedBox.currentViewState = Box.ViewState.displayCandidate;
                    _pressedBox.SetGuessValue (GameDataManager.GetBlank (), false);
                    //Remove numeral cell stage
                    FireClickSFX();
                    UtilityHelper.AnimateColor(_pressedBox.BackgroundSprite,TOUCH_ANIMATE_COLOR, _pressedBox.originalColor, TOUCH_ANIMATE_DURATION);
                    ValueRemoved(valuedEraseBox);
                }
            }
                //Candidate Stage
            //Remove candidate cell stage
            else if (_pressedBox.currentViewState == Box.ViewState.displayCandidate) {
                if(_pressedBox.hasCandidates()) {
                    //Check the Candidate numbers or otherwise
                    FireClickSFX();
                    UtilityHelper.AnimateColor(_pressedBox.BackgroundSprite,TOUCH_ANIMATE_COLOR, _pressedBox.originalColor, TOUCH_ANIMATE_DURATION);
                    _pressedBox.RemoveAllCandidates ();
                    _pressedBox.currentViewState = Box.ViewState.none;
                }
                    //Empty cell stage
                else {
                    EmptySelectEvent();
                }
            } 
                //Empty cell stage
            else {
                EmptySelectEvent();
            }
        } else if (_solveBoxMode) {
            // The index is stored before SolveCell is raised, so a listener calling SolveABox
            // solves this box.
            _solveBoxIndex = highlightIndex;
            SolveCell ();
        } else if (_candidateMode) {

            // A selected value already present among the box's peers cannot become a candidate.
            // The check also flashes the conflict, and the press ends.
            if (_enableClearCandidatesByValue) {
                if (currentValue != GameDataManager.GetBlank() && CheckBoxBlockDataFound(_pressedBox, _pressedBlock, currentValue)) {
                    return;
                }
            }

            _pressedBox.currentViewState = Box.ViewState.displayCandidate;
            //if box has no value
            //and currentValue is blank
            if ((_pressedBox.BoxValue == GameDataManager.GetBlank ()) &&
                !_pressedBox.IsBoxCandidatesOn && currentValue == GameDataManager.GetBlank()) {
                _pressedBox.ToggleBoxCandidates (true, string.Empty);
                return;
            }
            // Any guess is cleared. ValueRemoved reports what the box held, which is the blank
            // value when it was empty.
            valuedEraseBox = _pressedBox.BoxValue;
            _pressedBox.SetGuessValue (GameDataManager.GetBlank (), false);

            FireClickSFX();
            UtilityHelper.AnimateColor(_pressedBox.BackgroundSprite,TOUCH_ANIMATE_COLOR, _pressedBox.originalColor, TOUCH_ANIMATE_DURATION);

            ValueRemoved(valuedEraseBox);
            
            // With a numeral selected the candidate is toggled: removed if present, added
            // otherwise. Both handlers act on the highlighted box, which was set to this box
            // above.
            if(currentValue != GameDataManager.GetBlank ()) {
                if (_pressedBox.HasCandidate (currentValue)) {
                    HandleRemoveCandidate ();
                } else {
                    HandleAddingCandidate ();
                }
            } else {
                EmptySelectEvent();
                return;
            }

            if (_pressedBox.hasCandidates()) {
                _pressedBox.ToggleBoxCandidates (true, currentValue);
            }
            SetSelectedValueOfBox(currentValue);
        } else {
            // No numeral button pressed
            if (currentValue == GameDataManager.GetBlank ()) {
                EmptySelectEvent();
                return;
            }

            //check for value with blank or none candidate stages
            if (currentValue != originalPressedBoxValue) {
                Box.ViewState originalViewState = _pressedBox.currentViewState;
                // Resetting to none makes an accepted entry fall into the none case below, even
                // when the box was showing a value or candidates.
                _pressedBox.currentViewState = Box.ViewState.none;
                if (_enableBlockInvalidEntry && CheckBoxBlockData (_pressedBox, _pressedBlock, currentValue)) {
                    // A rejected entry restores the view state that was cleared just above, so the
                    // box keeps showing its old value or candidates.
                    _pressedBox.currentViewState = originalViewState;
                    return;
                }
            }

            //add number
            switch (_pressedBox.currentViewState) {
                case Box.ViewState.none:
                    _pressedBox.currentViewState = Box.ViewState.displayValue;
                    // The replaced value goes to SettingValue; this case does not itself write
                    // currentValue into the box.
                    SettingValue (originalPressedBoxValue);

                    //Clear Candidate Numbers of the same placed in numbers stage
                    if (_enableClearCandidatesByValue) {
                        ClearCandidateValue (_pressedBox, _pressedBlock, currentValue);
                    }

                    // Only the pressed box's block is checked for completeness here, not the whole
                    // puzzle.
                    if (_pressedBlock.AreAllCellsCompleteInBlock()) {
                        if (AllCellsCompleteAction != null) {
                            AllCellsCompleteAction ();
                        }
                    }
                    break;
                case Box.ViewState.displayValue:
                    // Same clearing as eraser mode, but the view state stays displayValue.
                    valuedEraseBox = _pressedBox.BoxValue;
                    _pressedBox.SetGuessValue (GameDataManager.GetBlank (), false);
                    FireClickSFX();
                    UtilityHelper.AnimateColor(_pressedBox.BackgroundSprite,TOUCH_ANIMATE_COLOR, _pressedBox.originalColor, TOUCH_ANIMATE_DURATION);
                    ValueRemoved(valuedEraseBox);
                    if (_pressedBox.hasCandidates()) {
                        _pressedBox.ToggleBoxCandidates(true, currentValue);
                    }
                    //Change Same Value Background to different color
                    SetSelectedValueOfBox(currentValue);
                    break;
            }
        }
    }

    /// <summary>
    /// Returns true when the value appears in the box's block, in the same box column of the other
    /// blocks in its block column, or in the same box row of the other blocks in its block row. The
    /// fixed {0,1,2} assumes three blocks per side: for block row 1, Rows becomes {0,2}.
    /// </summary>
    private bool CheckBoxBlockData ( Box box, Block block, string value ) {
        bool valueExist = false;
        Box duplicateValueBox = null;
        Block tempBlock = null;

        int[] List = new int[]{0,1,2};

        //checkbox in block
        valueExist = block.DoesValueExist(value, out duplicateValueBox, false);
        if ( !valueExist ) {
            //check column
            List<int> Rows = new List<int>(List);
            Rows.RemoveAt(block.BlockLoc.row);

            for (int i=0;i< Rows.Count;i++) {

                tempBlock = GetBlock(new GridLoc(Rows[i],block.BlockLoc.col));
                valueExist = tempBlock.DoesValueExistCol(value,box.BoxLoc.col,out duplicateValueBox,false);

                if ( valueExist ) {
                    break;
                }
            }

            //check row
            if(!valueExist ) {
                List<int> Cols = new List<int>(List);
                Cols.RemoveAt(block.BlockLoc.col);

                for ( int i=0;i< Cols.Count;i++) {

                    tempBlock = GetBlock(new GridLoc(block.BlockLoc.row,Cols[i]));
                    valueExist = tempBlock.DoesValueExistRow(value,box.BoxLoc.row,out duplicateValueBox,false);

                    if(valueExist ) {
                        break;
                    }
                }
            }
        }

        //show error
        if (valueExist) {
            // The duplicate fades from the error color to the highlight color, and the pressed box
            // fades to its own color.
            FireClickSFX();

            UtilityHelper.AnimateColor(duplicateValueBox.BackgroundSprite,TOUCH_ANIMATE_ERROR_COLOR, Box.HIGHLIGHT_BACKGROUND_COLOR, TOUCH_ANIMATE_DURATION);
            UtilityHelper.AnimateColor(box.BackgroundSprite,TOUCH_ANIMATE_ERROR_COLOR, box.originalColor, TOUCH_ANIMATE_DURATION);
        }
        // Started whether or not a duplicate was found. After the touch duration it reapplies the
        // selected-value colors to every box.
        StartCoroutine ("ResetTappedIncorrectCell");
        return valueExist;
    }
    private System.Collections.IEnumerator ResetTappedIncorrectCell () {
        yield return WaitForResetTappedIncorrectCell;
        SetSelectedValueOfBox (currentValue);
    }
    // Clears value from block, row, col
    private void ClearCandidateValue (Box box, Block block, string value) {
        // Each coroutine does all its work before its only yield. Unity runs a started coroutine
        // up to its first yield at once, so the candidates are gone when this method returns.
        StartCoroutine (RemoveClearCandidateFromBlock (block, value));
        StartCoroutine (RemoveClearCandidateFromColumn (box, block, value));
        StartCoroutine (RemoveClearCandidateFromRow (box, block, value));     
    }

    private System.Collections.IEnumerator RemoveClearCandidateFromBlock (Block block, string value) {
        block.RemoveCandidateByValue (value);
        block.ToggleCandidates (value);
        yield return null;
    }
    /// <summary>
    /// Visits the other blocks in this block column and removes the value from candidates in the
    /// same box column; the row version below mirrors it with box rows.
    /// </summary>
    private System.Collections.IEnumerator RemoveClearCandidateFromColumn (Box box, Block block, string value) {
        int[] List = new int[]{0,1,2};
        Block SelectBlock = null;

        List<int> Rows = new List<int>(List);
        Rows.RemoveAt(block.BlockLoc.row);

        for (int i=0;i< Rows.Count;i++) {
            SelectBlock = GetBlock(new GridLoc(Rows[i],block.BlockLoc.col));
            SelectBlock.RemoveCandidateByColValue(value,box.BoxLoc.col);
        }
        yield return null;
    }
    private System.Collections.IEnumerator RemoveClearCandidateFromRow (Box box, Block block, string value) {
        int[] List = new int[]{0,1,2};
        Block SelectBlock = null;

        List<int> Cols = new List<int>(List);
        Cols.RemoveAt(block.BlockLoc.col);

        for (int i = 0; i< Cols.Count; i++) {

            SelectBlock = GetBlock(new GridLoc(block.BlockLoc.row,Cols[i]));
            SelectBlock.RemoveCandidateByRowValue(value,box.BoxLoc.row);
        }
        yield return null;
    }
    /// <summary>
    /// Same search as CheckBoxBlockData, used by candidate mode. The pressed box is not flashed a
    /// second time when it is itself the box holding the value.
    /// </summary>
    private bool CheckBoxBlockDataFound ( Box box, Block block, string value ) {
        bool valueExist = false;
        Box duplicateValueBox = null;
        Block tempBlock = null;

        int[] List = new int[]{0,1,2};

        //checkbox in block
        valueExist = block.DoesValueExist(value, out duplicateValueBox, false);
        if ( !valueExist ) {
            //check column
            List<int> Rows = new List<int>(List);
            Rows.RemoveAt(block.BlockLoc.row);

            for (int i=0;i< Rows.Count;i++) {

                tempBlock = GetBlock(new GridLoc(Rows[i],block.BlockLoc.col));
                valueExist = tempBlock.DoesValueExistCol(value,box.BoxLoc.col,out duplicateValueBox,false);

                if ( valueExist ) {
                    break;
                }
            }

            //check row
            if(!valueExist ) {
                List<int> Cols = new List<int>(List);
                Cols.RemoveAt(block.BlockLoc.col);

                for ( int i=0;i< Cols.Count;i++) {

                    tempBlock = GetBlock(new GridLoc(block.BlockLoc.row,Cols[i]));
                    valueExist = tempBlock.DoesValueExistRow(value,box.BoxLoc.row,out duplicateValueBox,false);

                    if(valueExist ) {
                        break;
                    }
                }
            }
        }

        //show error
        if (valueExist) {
            FireClickSFX();

            UtilityHelper.AnimateColor(duplicateValueBox.BackgroundSprite,TOUCH_ANIMATE_ERROR_COLOR, Box.HIGHLIGHT_BACKGROUND_COLOR, TOUCH_ANIMATE_DURATION);
            if(duplicateValueBox != box) {
                UtilityHelper.AnimateColor(box.BackgroundSprite,TOUCH_ANIMATE_ERROR_COLOR, box.originalColor, TOUCH_ANIMATE_DURATION);
            }
        }
        StartCoroutine ("ResetTappedIncorrectCell");
        return valueExist;
    }
    // NUMERAL button is pressed
    // pressedBox is where player wants to put value
    public void HandleAddingCandidate () {
        if (GameDataManager.GetCurHighlightedBox () == -1) {
            return;
        }
        int boxIndex = GameDataManager.GetCurHighlightedBox ();
        Box box = GetBox (boxIndex);
        if (box.IsBoxFound) {
            return;
        }
        box.AddCandidate (currentValue);
        box.ToggleBoxCandidates (true, currentValue);
    }

    // NUMERAL button is pressed
    // pressedBox is where player wants to erase value
    public void HandleRemoveCandidate () {
        if (GameDataManager.GetCurHighlightedBox () == -1) {
            return;
        }
        int boxIndex = GameDataManager.GetCurHighlightedBox ();
        Box box = GetBox (boxIndex);
        if (box.IsBoxFound) {
            return;
        }
        box.RemoveCandidate (currentValue, false); 
    }

    /// <summary>
    /// _pressedBox is null until the first press.
    /// </summary>
    public void DeleteCandidates () {
        _pressedBox.RemoveAllCandidates ();
    }

    /// <summary>
    /// Writes every solution value as a guess and marks the panel complete, without calling
    /// HandleBoxFound.
    /// </summary>
    public void SolvePuzzle () {
        for (int boxIndex = 0; boxIndex < GameDataManager.GetNumBoxes (); boxIndex++) {
            Box box = GetBox (boxIndex);
            string value = GameDataManager.GetBoxSolutionValue (boxIndex);
            box.SetGuessValue (value, false);
        }
        _isComplete = true;
    }

    /// <summary>
    /// Fills every box except the last five flat indices and hides their candidates. Index N-5 maps
    /// to slot 0 and N-1 to slot 4, because remainingIndex advances even for found boxes; a found
    /// box leaves its slot null.
    /// </summary>
    public string[] SolveMostOfPuzzle () {
        Box box;
        string value;
        string[] remaining = new string[5];
        int remainingIndex = 0;
        for (int boxIndex = 0; boxIndex < GameDataManager.GetNumBoxes (); boxIndex++) {
            if (boxIndex < GameDataManager.GetNumBoxes () - 5) {
                box = GetBox (boxIndex);
                value = GameDataManager.GetBoxSolutionValue (boxIndex);
                box.SetGuessValue (value, false);
                box.ToggleBoxCandidates (false, string.Empty);
            } else {
                box = GetBox (boxIndex);
                if (!box.IsBoxFound) {
                    remaining [remainingIndex] = GameDataManager.GetBoxSolutionValue (boxIndex);
                }
                remainingIndex++;
            }
        }
        return remaining;
    }

    /// <summary>
    /// Redraws each box and hides any shown candidates.
    /// </summary>
    public void RefreshBoxes() {
        for (int boxIndex = 0; boxIndex < GameDataManager.GetNumBoxes (); boxIndex++) {
            Box box = GetBox (boxIndex);
            box.RefreshBox ();
            if(box.IsBoxCandidatesOn) {
                box.ToggleBoxCandidates(false, string.Empty);
            }
        }
    }

    // Highlight the overlays around the box
    public void RefreshOverlay (int boxIndex) {
        // Hides the overlay for -1; otherwise restores a full fill and moves it to the box's world
        // position.
        if (boxIndex == -1) {
            boxOverlay.enabled = false;
            return;
        }
        boxOverlay.enabled = true;
        boxOverlay.GetComponent<UISprite>().fillAmount = 1.0f;
        GridLoc blockLoc = new GridLoc ();
        GridLoc boxLoc = new GridLoc ();
        GameDataManager.GetHighlightLocs (ref blockLoc, ref boxLoc, boxIndex);
        boxOverlay.transform.position = GetBox (blockLoc, boxLoc).transform.position;
    }
        
    /// <summary>
    /// Hides candidates on all boxes, found ones included. Each unfound box is revealed through
    /// HandleBoxFound and loses its incorrect mark.
    /// </summary>
    public void ShowSolution () {
        for (int boxIndex = 0; boxIndex < GameDataManager.GetNumBoxes (); boxIndex++) {
            Box box = GetBox (boxIndex);
            box.ToggleBoxCandidates (false, string.Empty);
            bool isFound = box.IsBoxFound;
            if (isFound) {
                continue;
            }
            box.HandleBoxFound(GameDataManager.GetBoxSolutionValue(boxIndex));
            box.IsIncorrect = false;
        }
    }

    /// <summary>
    /// Acts only once every box holds something. numIncorrect counts all unfound boxes, and
    /// numCorrect counts those that match the solution. Fewer matches than unfound boxes fires
    /// ErrorInPuzzleCompleteAction and clears the flag; otherwise the unfound boxes are revealed
    /// and the puzzle is complete. Example: 21 filled unfound boxes with 20 matching gives 20 &lt;
    /// 21, an error. With every box found, the result is true only if checkAllEnteredBoxes is set
    /// or the flag already was.
    /// </summary>
    public bool CheckForCompletion (bool checkAllEnteredBoxes = false) {
        // Count the number of correct Boxes
        int numCorrect = 0;
        int numIncorrect = 0;
        int numEntered = 0;

        for (int boxIndex = 0; boxIndex < GameDataManager.GetNumBoxes (); boxIndex++) {
            Box box = GetBox (boxIndex);
            bool isFound = box.IsBoxFound;
            if (isFound) {
                numEntered++;
            } else {
                numIncorrect++;
                string boxSolutionVal = GameDataManager.GetBoxSolutionValue (boxIndex);
                string boxValue = box.BoxValue;
                if(boxValue != GameDataManager.GetBlank()) {
                    numEntered++;
                }
                bool isCorrect = (boxValue == boxSolutionVal);
                if (isCorrect) {
                    numCorrect++;
                }
            }
        }

        // Not all boxes have been entered
        if (numEntered != GameDataManager.GetNumBoxes()) {
            // An unfilled board returns the stored flag unchanged, so a flag set by SolvePuzzle
            // survives.
            return _isComplete;
        } 

        // All boxes have been entered - all box values are different than the ORIGINAL value on the Big Board
        if (numEntered == GameDataManager.GetNumBoxes() && checkAllEnteredBoxes) {
            _isComplete = true;
        }

        if (numCorrect < numIncorrect) {
            ErrorInPuzzleCompleteAction();
            _isComplete = false;
        } else if (numIncorrect > 0) {
            _isComplete = true;
            ShowSolution ();
        }
        return _isComplete;
    }

    /// <summary>
    /// Sets IsIncorrect on mismatching unfound boxes but never clears it.
    /// </summary>
    public void ShowErrors () {
        for (int boxIndex = 0; boxIndex < GameDataManager.GetNumBoxes (); boxIndex++) {
            Box box = GetBox (boxIndex);
            bool isFound = box.IsBoxFound;
            if (isFound) {
                continue;
            }
            string boxSolutionVal = GameDataManager.GetBoxSolutionValue (boxIndex);
            string boxValue = box.BoxValue;
            bool isCorrect = (boxValue == boxSolutionVal);
            if (!isCorrect) {
                box.IsIncorrect = true;
            }
        }
    }

    // Verify a box for error against the Solution.
    public bool VerifyBoxForError (Box currentbox) {
        // Only sets the flag, never clears it, so a box stays flagged until a press, solve or
        // ShowSolution resets it. Found and unmapped boxes return false.
        if(currentbox.IsBoxFound)
            return false;

        Block currentBlock = currentbox.BoxBlock;
        int boxIndex = GameDataManager.GetGameBoxIndex (currentBlock.BlockLoc, currentbox.BoxLoc);
        if (boxIndex == -1) {
            return false;
        }
        string boxSolutionVal = GameDataManager.GetBoxSolutionValue (boxIndex);
        string boxValue = currentbox.BoxValue;
        bool isCorrect = (boxValue == boxSolutionVal);
        if (!isCorrect && !currentbox.IsIncorrect) {
            currentbox.IsIncorrect = true;
        }
        return currentbox.IsIncorrect;
    }

    /// <summary>
    /// Draws random boxes until one is unfound and differs from its solution, then reveals it. The
    /// draw that takes the counter to N+1, for N boxes, sets the stop flag but is still processed.
    /// So there are at most N+1 draws, and none may succeed.
    /// </summary>
    public void RandomSolveABox () {
        bool isFound;
        Box box;
        string value;
        int boxIndex;
        bool solutionFound = false; 
        string oldValue = string.Empty;
        int iterationCounter = 0;
        int iterationLimit = GameDataManager.GetNumBoxes();
        while (!solutionFound) {
            // The integer Random.Range excludes the upper bound, so indices run from 0 to
            // GetNumBoxes() - 1.
            boxIndex = Random.Range (0, GameDataManager.GetNumBoxes ());
            box = GetBox (boxIndex);
            oldValue = box.BoxValue;
            isFound = box.IsBoxFound;
            iterationCounter++;

            if(iterationCounter>iterationLimit) {
                solutionFound = true;
            }

            if (isFound) {
                continue;
            }
            value = GameDataManager.GetBoxSolutionValue (boxIndex);

            if (oldValue == value) {
                continue;
            }
            solutionFound = true;
            // Reveal order: hide candidates, clear the error mark, set the value and report it
            // added, report any replaced value, mark the box found, drop its candidates, and
            // blink, highlighted when the value is the selected numeral.
            box.ToggleBoxCandidates (false, string.Empty);
            box.IsIncorrect = false;
            box.SetGuessValue (value, true);
            ValueAdded(value);
            if (oldValue != GameDataManager.GetBlank () && value != oldValue) {
                ValueRemoved (oldValue);
            }

            box.HandleBoxFound(value);
            box.RemoveAllCandidates();
            bool highlight = (value == currentValue);
            box.BlinkAnimateColor(highlight);

            Block currentBlock = box.BoxBlock;
            if (_enableClearCandidatesByValue) {
                // Peers lose the value as a candidate when that option is on, and wrong guesses
                // equal to it are always cleared.
                ClearCandidateValue (box, currentBlock, value);
            }
            ClearIncorrectValue (box, currentBlock, value);
        }
    }
    /// <summary>
    /// The same reveal for _solveBoxIndex, without checking whether the box is already found. Here
    /// ValueRemoved for a replaced value comes after HandleBoxFound.
    /// </summary>
    public void SolveABox () {
        string value;
        Box box;
        int boxIndex = _solveBoxIndex;
        box = GetBox (boxIndex);
        value = GameDataManager.GetBoxSolutionValue (boxIndex);
        string oldValue = box.BoxValue;
        box.ToggleBoxCandidates (false, string.Empty);
        box.IsIncorrect = false;
        box.SetGuessValue (value, true);
        ValueAdded(value);
        box.HandleBoxFound(value);
        box.RemoveAllCandidates();

        if(oldValue != GameDataManager.GetBlank () && value != oldValue) {
            ValueRemoved (oldValue);
        }

        bool highlight = (value == currentValue);
        box.BlinkAnimateColor(highlight);

        Block currentBlock = box.BoxBlock;
        if (_enableClearCandidatesByValue) {
            ClearCandidateValue (box, currentBlock, value);
        }
        ClearIncorrectValue (box, currentBlock, value);
    }

    /// <summary>
    /// Clears wrong guesses equal to the solved value from the box's block, from the same box
    /// column in the other blocks of its block column, and from the same box row in the other
    /// blocks of its block row.
    /// </summary>
    private void ClearIncorrectValue (Box box, Block currentBlock, string boxSolutionVal) {
        bool blockValueExist = false;
        bool colValueExist = false;
        bool rowValueExist = false;

        blockValueExist = currentBlock.ClearIncorrectValueFromBlock (boxSolutionVal);

        int[] List = new int[]{0,1,2};
        Block SelectBlock = null ;

        List<int> Rows = new List<int>(List);
        Rows.RemoveAt(currentBlock.BlockLoc.row);
        for (int i=0;i< Rows.Count;i++) {

            SelectBlock = GetBlock(new GridLoc(Rows[i],currentBlock.BlockLoc.col));
            // |= evaluates both sides, so every peer block is processed even after a hit.
            colValueExist |= SelectBlock.ClearIncorrectValueFromBlockCol(boxSolutionVal,box.BoxLoc.col);
        }

        List<int> Cols = new List<int>(List);
        Cols.RemoveAt(currentBlock.BlockLoc.col);
        for (int i=0;i< Cols.Count;i++) {

            SelectBlock = GetBlock(new GridLoc(currentBlock.BlockLoc.row,Cols[i]));
            rowValueExist |= SelectBlock.ClearIncorrectValueFromBlockRow(boxSolutionVal,box.BoxLoc.row);
        }

        // One ValueRemoved is raised however many boxes lost the value, after the board colors are
        // refreshed.
        if (blockValueExist || colValueExist || rowValueExist) {
            Debug.Log("Duplicate value is cleared");
            SetSelectedValueOfBox(currentValue);
                ValueRemoved(boxSolutionVal);
        }
    }

    /// <summary>
    /// Boxes holding the selection get the highlight background and, unless found, the selected
    /// label color; all others return to their own background. An empty or blank selection
    /// highlights nothing, and found boxes keep their label color.
    /// </summary>
    public void SetSelectedValueOfBox (string selectedValue = "") {
        int totalBoxes = GameDataManager.GetNumBoxes();
        for (int boxIndex = 0; boxIndex < totalBoxes; boxIndex++) {
            Box box = GetBox (boxIndex);
            string boxValue = box.BoxValue;
            //Solution Cells
            if (selectedValue == boxValue && selectedValue != GameDataManager.GetBlank () && selectedValue != string.Empty) {
                box.BackgroundSprite.color = Box.HIGHLIGHT_BACKGROUND_COLOR;
                if (!box.IsBoxFound) {
                    box.BoxLabel.color = Box.SELECTED_TEXT_COLOR;
                }
            }
                //ErrorCells
            else {
                box.BackgroundSprite.color = box.originalColor;
                if (!box.IsBoxFound) {
                    box.BoxLabel.color = Box.NOT_SELECTED_TEXT_COLOR;
                }
            }

            if (box.IsBoxCandidatesOn) {
                box.ToggleBoxCandidates (true, selectedValue);
            }

            //redundancy: completed == "Error check" under Settings
            if (_enableShowErrors) {
                VerifyBoxForError (box);
                if (box.IsIncorrect && boxValue != GameDataManager.GetBlank()) {
                    box.BoxLabel.color = Box.INCORRECT_TEXT_COLOR;
                }
            }

        }
    }

    /// <summary>
    /// True only when DoesValueExist finds the value in every block visited; once one block lacks
    /// it, the result stays false.
    /// </summary>
    public bool IsValueUsedUp(string value) {
        Block block;
        bool allBlocksHaveValue = true;
        for (int rowBlock = 0; rowBlock < GameDataManager.NUM_BOX_ROWS; rowBlock++) {
            for (int colBlock = 0; colBlock < GameDataManager.NUM_BLOCK_COLS; colBlock++) {
                block = _gameBlocks[rowBlock, colBlock];
                if(!block.DoesValueExist(value)) {
                    allBlocksHaveValue = false;
                    break;
                }
            }
        }
        return allBlocksHaveValue;
    }
}
