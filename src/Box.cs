/*
 * A single grid cell that shows a found value, a guessed value, or a table of candidate sub-cells.
 * Init must run first, because it loads the cell's saved state from GameDataManager, including the
 * candidate list and the block reference that every later call uses. After that, each change
 * follows the same path: the found, guess and candidate methods update the in-memory value or
 * list, write it back to GameDataManager where they do so, and then redraw through RefreshBox or
 * RefreshCandidates. Separately, BlinkAnimation and HandleFinishAnimation pass a counter between
 * them to chain background colour blinks.
 */
using System.Collections.Generic;
using UnityEngine;

public class Box : MonoBehaviour
{
    /// <summary>
    /// Set from the saved start state in Init or by HandleBoxFound; RefreshBox and
    /// OnFinishColorIsIncorrect read it to choose the text colour.
    /// </summary>
    private bool _isFound;

    //UX props
    public static Color HIGHLIGHT_BACKGROUND_COLOR = new Color(0.98039216f, 0.80784315f, 0.039215688f);

    public static Color NOT_SELECTED_TEXT_COLOR = new Color(0.9411765f, 0.3372549f, 0.16862746f);
    public static Color SELECTED_TEXT_COLOR = new Color(0.72156864f, 0.28627452f, 0.18039216f);

    public static Color INCORRECT_TEXT_COLOR = Color.blue;

    /// <summary>
    /// Digit strings kept in insertion order. Init fills this through an out parameter, so any
    /// candidate method called before Init has no list to work on.
    /// </summary>
    private List<string> _currentCandidates;
    private TweenColor originalAnimation;

    public enum ViewState
    {
        none,
        displayValue,
        displayCandidate
    }

    /// <summary>
    /// Init loads this from saved state, and for a box that isn't found it may then replace it with
    /// displayValue or displayCandidate.
    /// </summary>
    [SerializeField] public ViewState currentViewState;

    [SerializeField] private UILabel boxLabel;
    [SerializeField] private UISprite boxSprite;
    [SerializeField] private UITable boxCandidates;

    [SerializeField] private Color foundTextColor = new Color(0.9411765f, 0.3372549f, 0.16862746f);

    [SerializeField] private Color guessTextColor = Color.black;

    /// <summary>
    /// The background colour given to Init; a blink that is not on the selected value fades back to
    /// it.
    /// </summary>
    public Color originalColor;

    public string BoxValue
    {
        get { return _boxValue; }
    }

    public Block BoxBlock
    {
        get { return _currentBlock; }
    }

    public GridLoc BoxLoc
    {
        get { return _boxLoc; }
    }

    public bool IsBoxFound
    {
        get { return _isFound; }
    }

    /// <summary>
    /// True for any value other than GameDataManager's blank, whether the value was guessed or
    /// found.
    /// </summary>
    public bool IsBoxEntered
    {
        get
        {
            var isEntered = false;
            if (_boxValue != GameDataManager.GetBlank())
            {
                isEntered = true;
            }
            return isEntered;
        }
    }

    /// <summary>
    /// Reports whether the candidate table's object is active, not whether any candidates exist;
    /// hasCandidates reports that.
    /// </summary>
    public bool IsBoxCandidatesOn
    {
        
        get { return boxCandidates.gameObject.activeSelf; }
    }

    #region Private Props

    private string _boxValue;
    private Block _currentBlock;
    private GridLoc _boxLoc;
    private UISprite _backgroundSprite;
    private UILabel _boxLabel;
    private TweenColor colorTween;
    private bool _isIncorrect;
    private float duration = .5f;
    private float isIncorrectAnimDuration = .8f;
    /// <summary>
    /// Blink series counter; iterateAnimateCountMax sets how many blinks one BlinkAnimateColor call
    /// produces.
    /// </summary>
    private int iterateAnimateCount = 1;
    private int iterateAnimateCountMax = 3;
    #endregion

    public UISprite BackgroundSprite
    {
        get { return _backgroundSprite;  }
    }

    public UILabel BoxLabel
    {
        get { return _boxLabel; }
    }

    public bool IsIncorrect
    {
        get
        {
            return _isIncorrect;
            
        }
        // Setting false only records the flag and leaves the label colour as it is. Setting true
        // tweens the label to INCORRECT_TEXT_COLOR over isIncorrectAnimDuration (0.8 s).
        set
        {
            _isIncorrect = value;
            if (_isIncorrect == true)
            {
                colorTween =
                    TweenColor.Begin(boxLabel.gameObject, isIncorrectAnimDuration,
                        INCORRECT_TEXT_COLOR);
                // Begin reuses the label's tween, so the finish handler is added only once.
                EventDelegate onFinish = new EventDelegate(this, "OnFinishColorIsIncorrect");
                if (!colorTween.onFinished.Contains(onFinish))
                {
                    colorTween.onFinished.Add(onFinish);
                }
            }
            
        }
    }

    /// <summary>
    /// When the tween ends, a box that was found in the meantime gets black text; otherwise the
    /// label keeps the incorrect colour.
    /// </summary>
    private void OnFinishColorIsIncorrect()
    {
        if (_isFound)
        {
            boxLabel.color = Color.black;
        }
       
    }

    /// <summary>
    /// Caches this object's sprite and first child label for BackgroundSprite and BoxLabel. These
    /// are separate from the serialized boxLabel and boxSprite fields that the drawing code uses.
    /// </summary>
    public void Awake()
    {
        _backgroundSprite = GetComponent<UISprite>();
        _boxLabel = GetComponentInChildren<UILabel>();
    }

    public void Init(string boxName, GridLoc boxGridLoc, Block boxBlock, Color boxColor)
    {
        name = boxName;
        _currentBlock = boxBlock;
        _boxLoc = boxGridLoc;

        // Tints the background and keeps a copy, so blinks can return to the same colour.
        GetComponent<UISprite>().color = boxColor;
        
        originalColor = boxColor;


        // The out parameters fill the found flag, the candidate list and the saved view state in
        // one call.
        _boxValue = GameDataManager.GetBoxStartStateValue(_currentBlock.BlockLoc, 
            _boxLoc, out _isFound, 
            out _currentCandidates, out currentViewState);

        // For a box that isn't found, a non-blank value shows as a value unless the saved state
        // was displayCandidate. For example, "5" with saved state none gives displayValue, while a
        // blank value gives displayCandidate and opens the table.
        if (_isFound == false)
        {
            //switch view state

            if (_boxValue != GameDataManager.GetBlank() 
                && currentViewState != ViewState.displayCandidate)
            {
                currentViewState = ViewState.displayValue;
            }
            else
            {
                currentViewState = ViewState.displayCandidate;
                ToggleBoxCandidates(true);
            }
        }
        

        // Runs for found boxes too; their view state stays exactly as it was loaded.
        RefreshBox();
    }

    /// <summary>
    /// Unlike SetGuessValue, this sends nothing to GameDataManager. The candidates are cleared only
    /// in memory, and the candidate table is neither redrawn nor hidden.
    /// </summary>
    public void HandleBoxFound(string solutionValue)
    {
        _isFound = true;
        _boxValue = solutionValue;
        _currentCandidates.Clear();
        RefreshBox();
    }

    /// <summary>
    /// The isFound argument is only passed on to GameDataManager; _isFound itself is not changed
    /// here.
    /// </summary>
    public void SetGuessValue(string guessValue, bool isFound = false)
    {
        _boxValue = guessValue;
        GameDataManager.UpdateGameInputData(_currentBlock.BlockLoc, 
            _boxLoc, guessValue, isFound);
        RefreshBox();
    }


    /// <summary>
    /// Redraws the candidates whether the table is being shown or hidden.
    /// </summary>
    public void ToggleBoxCandidates(bool isActive, string selectedValue = "")
    {
        boxCandidates.gameObject.SetActive(isActive);
        RefreshCandidates(selectedValue);
    }

    /// <summary>
    /// Child boxes are laid out row by row, and position + 1 is the candidate digit. For example,
    /// if NUM_BOX_COLS is 3, row 1 col 2 is position 5, which shows "6". Every child needs a Box
    /// component, and the table needs at least rows × cols children.
    /// </summary>
    void RefreshCandidates(string selectedValue = "")
    {
        var candidateChildBoxList = boxCandidates.GetChildList();

        for (var rowInc = 0; rowInc < GameDataManager.NUM_BOX_ROWS; rowInc++)
        {
            for (var colInc = 0; colInc < GameDataManager.NUM_BOX_COLS; colInc++)
            {
                var listPosition = (rowInc * GameDataManager.NUM_BOX_COLS) + colInc;
                var candidateChildBox = candidateChildBoxList[listPosition].GetComponent<Box>();

                // A digit that isn't a candidate gets an empty label and no highlight.
                if (!_currentCandidates.Contains((listPosition + 1).ToString()))
                {
                    candidateChildBox.boxLabel.text = string.Empty;
                    candidateChildBox.boxSprite.enabled = false;
                }
                else
                {
                    candidateChildBox.boxLabel.text = (listPosition + 1).ToString();
                    // Only the digit equal to selectedValue gets the highlight. The default empty
                    // string matches no digit, so nothing is highlighted.
                    if ((listPosition + 1).ToString() == selectedValue)
                    {
                        
                        candidateChildBox.boxSprite.enabled = true;


                        candidateChildBox.boxLabel.color = Box.SELECTED_TEXT_COLOR;
                        candidateChildBox.boxSprite.color = Box.HIGHLIGHT_BACKGROUND_COLOR;
                        
                    }
                    else
                    {
                        candidateChildBox.boxSprite.enabled = false;
                        candidateChildBox.boxLabel.color = Box.NOT_SELECTED_TEXT_COLOR;
                    }
                }
            }
        }
    }

    /// <summary>
    /// An empty or duplicate value is not added, but the list is saved anyway. Nothing is redrawn
    /// here, so the caller must refresh the display.
    /// </summary>
    public void AddCandidate(string addedCandidate = "")
    {
        var hasCandidate = _currentCandidates.Contains(addedCandidate);

        if (addedCandidate != string.Empty && hasCandidate == false)
        {
            _currentCandidates.Add(addedCandidate);
        }

        // Update the game data in the candidates array.
        GameDataManager.UpdateGameInputCandidate(_currentBlock.BlockLoc, _boxLoc, _currentCandidates);
    }

    /// <summary>
    /// Removes the most recently added candidate, because the list keeps insertion order. An empty
    /// list is neither saved nor redrawn.
    /// </summary>
    public void RemoveLastCandidate()
    {
        if (_currentCandidates.Count > 0)
        {
            _currentCandidates.RemoveAt(_currentCandidates.Count - 1);
            // Update the game data in the candidates array.
            GameDataManager.UpdateGameInputCandidate(_currentBlock.BlockLoc, _boxLoc, _currentCandidates);
            
            ToggleBoxCandidates(true);
        }
    }
    


    public void RemoveAllCandidates()
    {
        if (_currentCandidates.Count > 0)
        {
            _currentCandidates.Clear();
            // Update the game data in the candidates list,
            GameDataManager.UpdateGameInputCandidate(_currentBlock.BlockLoc, _boxLoc, _currentCandidates);
            
            ToggleBoxCandidates(true);
        }
    }

    /// <summary>
    /// The list is saved even when the value wasn't present. Passing dontDisplay skips both the
    /// redraw and the reactivation of the table.
    /// </summary>
    public void RemoveCandidate(string value, bool dontDisplay = false)
    {
        if (_currentCandidates.Count > 0)
        {
            _currentCandidates.Remove(value);
            // Update the game data in the candidates list,
            GameDataManager.UpdateGameInputCandidate(_currentBlock.BlockLoc, _boxLoc, _currentCandidates);
            
            if (!dontDisplay)
            {
                ToggleBoxCandidates(true);
            }

        }
    }

    /// <summary>
    /// Redraws the candidates with no highlight and leaves the table's active state unchanged.
    /// </summary>
    public void RemoveAndRefreshCandidate(string value)
    {
        if (_currentCandidates.Count > 0)
        {
            _currentCandidates.Remove(value);
            
            // Update the game data in the candidates list,
            GameDataManager.UpdateGameInputCandidate(_currentBlock.BlockLoc, _boxLoc, _currentCandidates);
            
            RefreshCandidates();
        }
    }


    public bool HasCandidate(string value)
    {
        var willRemove = false;
        var hasCandidate = _currentCandidates.Contains(value);

        willRemove = hasCandidate;

        return willRemove;
    }


    public bool hasCandidates()
    {
        var hasCandidates = false;
        if (_currentCandidates.Count > 0)
        {
            hasCandidates = true;
        }
        return hasCandidates;
    }

    /// <summary>
    /// Each call shows the label and hides boxSprite. The found check comes before the blank check,
    /// and a blank value empties the text without changing its colour.
    /// </summary>
    public void RefreshBox()
    {
        boxLabel.gameObject.SetActive(true);
        boxSprite.gameObject.SetActive(false);

        if (_isFound)
        {
            boxLabel.text = _boxValue;
            boxLabel.color = foundTextColor;
        }
        else if (_boxValue == GameDataManager.GetBlank())
        {
            boxLabel.text = string.Empty;
        }
        else
        {
            boxLabel.text = _boxValue;
            boxLabel.color = guessTextColor;
        }

        


    }


    /// <summary>
    /// Flashes the background from TOUCH_ANIMATE_COLOR to either the highlight colour (for the
    /// selected value) or originalColor.
    /// </summary>
    public void BlinkAnimateColor(bool isCurrentSelectedValue = false)
    {
        if (isCurrentSelectedValue)
        {
            BlinkAnimation(BackgroundSprite, BlocksPanel.TOUCH_ANIMATE_COLOR,
           Box.HIGHLIGHT_BACKGROUND_COLOR, duration, isCurrentSelectedValue);
        }
        else
        {
            BlinkAnimation(BackgroundSprite, BlocksPanel.TOUCH_ANIMATE_COLOR,
            originalColor, duration, false);
        }
    }



    /// <summary>
    /// A new finish delegate is created on every call. parameters[0] binds isSelectedValue to
    /// HandleFinishAnimation's bool parameter, so each chained blink keeps the same target colour.
    /// </summary>
    void BlinkAnimation(UISprite spriteElement, Color colorFrom, Color colorTo,
        float setDuration = 1f, bool isSelectedValue = false)
    {
        originalAnimation =
            UtilityHelper.AnimateColor(spriteElement, colorFrom, colorTo, setDuration);
        EventDelegate e = new EventDelegate(this, "HandleFinishAnimation");
        e.parameters[0].value = isSelectedValue;
        originalAnimation.onFinished.Add(e);
    }

    /// <summary>
    /// The counter starts at 1 and chains blinks up to the maximum of 3, then is reset for the next
    /// series.
    /// </summary>
    void HandleFinishAnimation(bool isSelectedValue = false)
    {
        // Clears this tween's finish handlers before the next blink adds its own, so handlers
        // don't pile up on it.
        originalAnimation.onFinished.Clear();
        // Trace: the first finish moves the count 1→2 and blinks again, the second moves 2→3 and
        // blinks again, and the third resets it to 1. One BlinkAnimateColor call therefore gives
        // three blinks.
        if (iterateAnimateCount < iterateAnimateCountMax)
        {
            iterateAnimateCount++;
            BlinkAnimateColor(isSelectedValue);
        }
        else
        {
            iterateAnimateCount = 1;
        }
    }
}
