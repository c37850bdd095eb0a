/*
 * Runs a seven-step tutorial whose step is a string view state, display_00 to display_06. The next
 * and back handlers move it one step, and SetCurrentViewState applies it by toggling buttons and
 * images and swapping the text and grid sprites. Setting ShowPanel shows or hides the object and
 * resets to the first step. Listeners hear of changes through three delegates: ViewStateChanged
 * gets the state name after every apply, SelectTutorialValue fires on each back or next click, and
 * TutorialEnded fires when exit, finish or a background press closes the panel. Start wires every
 * click, so taps do nothing before it runs.
 */
using UnityEngine;


public class TutorialPanel : MonoBehaviour
{
	/// <summary>
	/// ViewStateChanged receives the step name, which listeners can compare with the public
	/// VIEW_STATE constants.
	/// </summary>
	public delegate void ViewStateChangedDelegate(string viewstate);
	public delegate void SelectTutorialValueDelegate();
	public delegate void EndTutorialDelegate();
	public ViewStateChangedDelegate ViewStateChanged;
	public SelectTutorialValueDelegate SelectTutorialValue;
	public EndTutorialDelegate TutorialEnded;

	private bool _showPanel;

	/// <summary>
	/// Starts at the first step; every ShowPanel set puts it back there.
	/// </summary>
	private string _viewState = VIEW_STATE_DISPLAY_00;

	/// <summary>
	/// Steps in order; the handlers below compare _viewState against these by string equality, so
	/// each value must stay distinct.
	/// </summary>
	public static string VIEW_STATE_DISPLAY_00 = "display_00";
	public static string VIEW_STATE_DISPLAY_01 = "display_01";
	public static string VIEW_STATE_DISPLAY_02 = "display_02";
	public static string VIEW_STATE_DISPLAY_03 = "display_03";
	public static string VIEW_STATE_DISPLAY_04 = "display_04";
	public static string VIEW_STATE_DISPLAY_05 = "display_05";
	public static string VIEW_STATE_DISPLAY_06 = "display_06";

	public UIButton BackButton;
	public UIButton NextButton;
	public UIButton FinishButton;
	public UIButton ExitButton;
	public UISprite SolveButton;
	public UISprite ShowErrorsButton;
	public UISprite RandomSolveButton;
	public UISprite CandidateButton;
	public UISprite EraserButton;
	public UISprite NumpadIMG;

	public UIPanel InstructionWindow;

	public UISprite TutorialDisplay;
	public UISprite HighlightIMG;
	public UI2DSprite GridIMG;
	public UISprite HighlightCandidateIMG;

	public Sprite emptyBoxGridSprite;
	public Sprite filledBoxGridSprite;

	/// <summary>
	/// When true, a press on the panel background leaves the panel open; see HandleOnPress.
	/// </summary>
	public bool EnableCloseBlocker = false;

	private BoxCollider _blockerCollider;
	/// <summary>
	/// Used for both width and height of the blocker collider, so it catches presses over a 1920 by
	/// 1920 square.
	/// </summary>
	private const float defaultSize = 1920;
	private UIEventTrigger _eventTrigger;
	#region SPRITES
	private const string TUTORIAL_TEXT_00_SPRT = "00_U_tut_textBox";
	private const string TUTORIAL_TEXT_01_SPRT = "01_U_tut_textBox";
	private const string TUTORIAL_TEXT_02_SPRT = "02_U_tut_textBox";
	private const string TUTORIAL_TEXT_03_SPRT = "03_U_tut_textBox";
	private const string TUTORIAL_TEXT_04_SPRT = "04_U_tut_textBox";
	private const string TUTORIAL_TEXT_05_SPRT = "05_U_tut_textBox";
	private const string TUTORIAL_TEXT_06_SPRT = "06_U_tut_textBox";

	private const string NUMPAD_TUTORIAL_01_SPRT = "01_tut_numPad";
	private const string NUMPAD_TUTORIAL_02_SPRT = "02_tut_numPad";
	#endregion


	#region PUBLIC METHODS
	public string ViewState 
	{
		get{ return this._viewState;}
	}

	// Use this for initialization
	void Start()
	{
		// Applies any ShowPanel value set before Start; _showPanel starts false, so the panel
		// hides itself unless it was shown first.
		gameObject.SetActive(this._showPanel);
		this._blockerCollider = GetComponent<BoxCollider>();
		// The Vector2 converts to a Vector3 with zero depth.
		this._blockerCollider.size = new Vector2(defaultSize, defaultSize);
		
		this._eventTrigger = GetComponent<UIEventTrigger>();
		// The trigger is optional; without it, background presses do nothing.
		if(!object.ReferenceEquals(this._eventTrigger, null)) 
		{
			// Update the panel backgound to also close the panel.
			this._eventTrigger.onPress.Add(new EventDelegate(this, "HandleOnPress"));
		}

		this.BackButton.onClick.Add(new EventDelegate(this, "OnClickBack"));
		this.NextButton.onClick.Add(new EventDelegate(this, "OnClickNext"));
		this.FinishButton.onClick.Add(new EventDelegate(this, "OnExit"));
		this.ExitButton.onClick.Add(new EventDelegate(this, "OnExit"));

		// Tapping the highlight or numpad image advances a step like Next, so both objects must
		// carry a UIEventTrigger.
		this.HighlightIMG.gameObject.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(this, "OnClickNext"));
		this.NumpadIMG.gameObject.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(this, "OnClickNext"));
	}	

	/// <summary>
	/// Shows the panel.
	/// </summary>
	/// <value><c>true</c> if show panel; otherwise, <c>false</c>.</value>
	public bool ShowPanel
		{
		get{ return this._showPanel; }
		set{
			this._showPanel = value;
			// A destroyed component tests false here, so the setter only touches the game object
			// while it still exists.
			if(this) 
			{
				gameObject.SetActive(this._showPanel);
				// update to default view state when first shown.
				this._viewState = VIEW_STATE_DISPLAY_00;
				this.SetCurrentViewState();
			} 
			else 
			{
				Debug.Log("ModelWindowPanel - ShowPanel() - Something not loaded");
			}
		}
	}
	#endregion
	#region PRIVATE METHODS
	/// <summary>
	/// Steps one back, for example display_03 to display_02; at display_00 no branch matches and
	/// the state stays, yet SelectTutorialValue and SetCurrentViewState still run.
	/// </summary>
	private void OnClickBack() 
	{
		if(this._viewState == VIEW_STATE_DISPLAY_01) 
		{
			this._viewState = VIEW_STATE_DISPLAY_00;
		} else if(this._viewState == VIEW_STATE_DISPLAY_02) 
		{
			this._viewState = VIEW_STATE_DISPLAY_01;
		} else if(this._viewState == VIEW_STATE_DISPLAY_03) 
		{
			this._viewState = VIEW_STATE_DISPLAY_02;
		} else if(this._viewState == VIEW_STATE_DISPLAY_04) 
		{
			this._viewState = VIEW_STATE_DISPLAY_03;
		} else if(this._viewState == VIEW_STATE_DISPLAY_05) 
		{
			this._viewState = VIEW_STATE_DISPLAY_04;
		} else if(this._viewState == VIEW_STATE_DISPLAY_06) 
		{
			this._viewState = VIEW_STATE_DISPLAY_05;
		}

		// check if this event has been set
		if(!object.ReferenceEquals(this.SelectTutorialValue, null) ) 
		{
			// dispatch event
			this.SelectTutorialValue();
		}

		this.SetCurrentViewState();
	}

	/// <summary>
	/// Steps one forward, for example display_02 to display_03; at display_06 no branch matches and
	/// the state stays, but the events still fire.
	/// </summary>
	private void OnClickNext() 
	{
		if(this._viewState == VIEW_STATE_DISPLAY_00) 
		{
			this._viewState = VIEW_STATE_DISPLAY_01;
		} else if(this._viewState == VIEW_STATE_DISPLAY_01) 
		{
			this._viewState = VIEW_STATE_DISPLAY_02;
		} else if(this._viewState == VIEW_STATE_DISPLAY_02) 
		{
			this._viewState = VIEW_STATE_DISPLAY_03;
		} else if(this._viewState == VIEW_STATE_DISPLAY_03) 
		{
			this._viewState = VIEW_STATE_DISPLAY_04;
		} else if(this._viewState == VIEW_STATE_DISPLAY_04) 
		{
			this._viewState = VIEW_STATE_DISPLAY_05;
		} else if(this._viewState == VIEW_STATE_DISPLAY_05) 
		{
			this._viewState = VIEW_STATE_DISPLAY_06;
		}
		
		 if(!object.ReferenceEquals(this.SelectTutorialValue, null)) 
		 {
		 	this.SelectTutorialValue();
		 }

		this.SetCurrentViewState();
	}

	/// <summary>
	/// Each branch sets only some objects and leaves the rest as the previous step left them, so
	/// what shows depends on the path taken; display_00 sets every toggled object and acts as the
	/// baseline, and an object added later must be set in each step where it should differ.
	/// </summary>
	private void SetCurrentViewState() 
	{
		if(this._viewState == VIEW_STATE_DISPLAY_00) 
		{
			this.BackButton.gameObject.SetActive(false);
			this.NextButton.gameObject.SetActive(true);
			this.FinishButton.gameObject.SetActive(false);
			this.HighlightIMG.gameObject.SetActive(false);
			this.HighlightCandidateIMG.gameObject.SetActive(false);
			this.SolveButton.gameObject.SetActive(false);
			this.ShowErrorsButton.gameObject.SetActive(false);
			this.RandomSolveButton.gameObject.SetActive(false);
			this.CandidateButton.gameObject.SetActive(false);
			this.EraserButton.gameObject.SetActive(false);
			this.NumpadIMG.gameObject.SetActive(false);

			this.TutorialDisplay.spriteName = TUTORIAL_TEXT_00_SPRT;
			this.GridIMG.sprite2D = this.emptyBoxGridSprite;

		} 
		else if(this._viewState == VIEW_STATE_DISPLAY_01) 
		{
			this.BackButton.gameObject.SetActive(true);
			this.NextButton.gameObject.SetActive(true);
			
			this.HighlightIMG.gameObject.SetActive(false);
			this.NumpadIMG.gameObject.SetActive(true);
			this.NumpadIMG.spriteName = NUMPAD_TUTORIAL_01_SPRT;
			this.TutorialDisplay.spriteName = TUTORIAL_TEXT_01_SPRT;
			this.GridIMG.sprite2D = this.emptyBoxGridSprite;
			
		} 
		else if(this._viewState == VIEW_STATE_DISPLAY_02) 
		{
			this.BackButton.gameObject.SetActive(true);
			this.NextButton.gameObject.SetActive(true);
			this.HighlightIMG.gameObject.SetActive(true);
			this.NumpadIMG.gameObject.SetActive(true);
			this.NumpadIMG.spriteName = NUMPAD_TUTORIAL_02_SPRT;
			this.TutorialDisplay.spriteName = TUTORIAL_TEXT_02_SPRT;
			this.GridIMG.sprite2D = this.emptyBoxGridSprite;
		} 
		else if(this._viewState == VIEW_STATE_DISPLAY_03) 
		{
			this.BackButton.gameObject.SetActive(true);
			this.NextButton.gameObject.SetActive(true);
			// NumpadIMG is not touched here, so it stays active whether display_03 is reached from
			// display_02 or display_04.
			this.HighlightIMG.gameObject.SetActive(false);
			this.HighlightCandidateIMG.gameObject.SetActive(false);
			this.CandidateButton.gameObject.SetActive(false);

			this.TutorialDisplay.spriteName = TUTORIAL_TEXT_03_SPRT;
			// From display_03 on the grid shows the filled sprite; display_00 to display_02 use
			// the empty one.
			this.GridIMG.sprite2D = this.filledBoxGridSprite;
		}
		else if(this._viewState == VIEW_STATE_DISPLAY_04) 
		{
			this.BackButton.gameObject.SetActive(true);
			this.NextButton.gameObject.SetActive(true);
			this.HighlightCandidateIMG.gameObject.SetActive(true);
			this.CandidateButton.gameObject.SetActive(true);
			this.SolveButton.gameObject.SetActive(false);
			this.ShowErrorsButton.gameObject.SetActive(false);
			this.RandomSolveButton.gameObject.SetActive(false);
			this.EraserButton.gameObject.SetActive(false);
			// No numpad sprite is set here, so it keeps the last one assigned,
			// NUMPAD_TUTORIAL_02_SPRT when reached through display_02.
			this.NumpadIMG.gameObject.SetActive(true);
			
			this.TutorialDisplay.spriteName = TUTORIAL_TEXT_04_SPRT;
			this.GridIMG.sprite2D = this.filledBoxGridSprite;
		} 
		else if(this._viewState == VIEW_STATE_DISPLAY_05) 
		{
			this.BackButton.gameObject.SetActive(true);
			this.NextButton.gameObject.SetActive(true);
			// Hides Finish again when stepping back from display_06.
			this.FinishButton.gameObject.SetActive(false);
			this.HighlightCandidateIMG.gameObject.SetActive(false);
			this.CandidateButton.gameObject.SetActive(false);

			this.SolveButton.gameObject.SetActive(true);
			this.ShowErrorsButton.gameObject.SetActive(true);
			this.RandomSolveButton.gameObject.SetActive(true);
			this.EraserButton.gameObject.SetActive(true);
			this.NumpadIMG.gameObject.SetActive(false);

			this.TutorialDisplay.spriteName = TUTORIAL_TEXT_05_SPRT;
			this.GridIMG.sprite2D = this.filledBoxGridSprite;
			
		} else if(this._viewState == VIEW_STATE_DISPLAY_06) 
		{
			
			this.BackButton.gameObject.SetActive(true);
			// The last step swaps Next for Finish, which closes through OnExit.
			this.NextButton.gameObject.SetActive(false);
			this.FinishButton.gameObject.SetActive(true);
			this.SolveButton.gameObject.SetActive(false);
			this.ShowErrorsButton.gameObject.SetActive(false);
			this.RandomSolveButton.gameObject.SetActive(false);
			this.EraserButton.gameObject.SetActive(false);
		
			this.TutorialDisplay.spriteName = TUTORIAL_TEXT_06_SPRT;
			this.GridIMG.sprite2D = this.filledBoxGridSprite;
			
		} 
		
		
		
		// Fires after every apply, including the reset inside ShowPanel when the panel is being
		// hidden.
		if(!object.ReferenceEquals(this.ViewStateChanged, null) ) 
		{
			this.ViewStateChanged(this._viewState);
		} 
		else if( UtilityHelper.DEBUG == true )
		{
			Debug.Log("SetCurrentViewState() - ViewStateChanged is null");
		}
	}

	private void OnExit() 
	{
		// Hides and resets the panel through ShowPanel before listeners are told it ended.
		this.ShowPanel = false;
		this.TutorialEnded();
	}
	#endregion
	#region EVENT HANDLERS
	public void HandleOnPress()
	{
		// The _showPanel test keeps a press on an already hidden panel from raising TutorialEnded
		// a second time.
		if(this.EnableCloseBlocker == false && this._showPanel == true) 
		{
			this.ShowPanel = false;

			// trigger event
			this.TutorialEnded();
		}
	}
	#endregion
}
