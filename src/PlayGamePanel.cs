using UnityEngine;

/// <summary>
/// Modal panel listing the difficulty buttons and, when a saved puzzle exists, a resume button
/// (Button_05).
/// </summary>
public class PlayGamePanel : ModalWindowPanel
{
	public UISprite BorderBackground;
	public UILabel TitleLabel;
	public UITable DifficultyTable;
	public UIButton ExitButton;
	
	private UIEventTrigger _playGameEventTrigger;
	private bool _hasPuzzleToResume = false;
	private bool _isFirstLoad = true;
	
	public System.Action ClosePlayPanelAction;
	
	#region PRIVATE METHODS
	// Use this for initialization
	void Start()
	{
		// Get for the panel's event trigger.
		this._playGameEventTrigger = GetComponent<UIEventTrigger>();
		// Initialize the panel
		this.Init();
	}

	private void Init()
	{
		// Update the exit button to close the panel.
		this.ExitButton.onClick.Add(new EventDelegate(this, "OnExit"));

		// The trigger is optional; without one, tapping the background does not close the panel.
		if(!object.ReferenceEquals(this._playGameEventTrigger, null)) 
		{
			// Update the panel backgound to also close the panel.
			this._playGameEventTrigger.onPress.Add(new EventDelegate(this, "OnExit"));
		}

		this.ExitButton.defaultColor = Color.white;
		this.Button_01.defaultColor = Color.white;
		this.Button_02.defaultColor = Color.white;
		this.Button_03.defaultColor = Color.white;
		this.Button_04.defaultColor = Color.white;
		this.Button_05.defaultColor = Color.white;
	}

	// Update is called once per frame
	void Update()
	{
		// Update the table view to apply the positioning.
		this.DifficultyTable.repositionNow = true;
	}

	/// <summary>
	/// Call before showing the panel; it decides whether Button_05 is shown and animated.
	/// </summary>
	public void ResumeViewState(bool hasPuzzleToResume) 
	{
		// Set the globabl variable
		this._hasPuzzleToResume = hasPuzzleToResume;

		// Check if theres a puzzle to resume.
		if (this._hasPuzzleToResume == true) 
		{
			// Show the button
			this.Button_05.gameObject.SetActive(true);
		} 
		else 
		{
			// Hide the button
			this.Button_05.gameObject.SetActive(false);
		} 

		// Only the first opening waits 0.1 seconds before animating, later openings animate at
		// once.
		if (this._isFirstLoad == true) 
		{
			// Just a delay so the transition is smoother.
			Invoke("CallDifficultTable", .1f);

			// Close this so the next time the panel is opened we don't repeat animation.
			this._isFirstLoad = false;
		} 
		else 
		{
			CallDifficultTable ();
		}
	}

	/// <summary>
	/// Delays rise in 0.05 steps so the buttons appear one after another, from 0.05 up to 0.25 for
	/// the resume button.
	/// </summary>
	public void CallDifficultTable() 
	{
		// Animate the border background.
		this.BorderBackground.GetComponent<AnimAlphaScale>().AnimOpening(0.0f, true);

		// Animate the title.
		this.TitleLabel.GetComponent<AnimAlphaScale>().AnimOpening(0.05f, true);
		
		// Animate the exit button.
		this.ExitButton.GetComponent<AnimAlphaScale>().AnimOpening(0.05f, true);
		
		// Animate each difficulty level button.
		this.Button_01.GetComponent<AnimAlphaScale>().AnimOpening(0.05f, true);

		this.Button_02.GetComponent<AnimAlphaScale>().AnimOpening(0.1f, true);
		
		this.Button_03.GetComponent<AnimAlphaScale>().AnimOpening(0.15f, true);

		this.Button_04.GetComponent<AnimAlphaScale>().AnimOpening(0.20f, true);

		//button_05 will only be shown if there is a puzzle to resume.
		if(this._hasPuzzleToResume == true) 
		{
			this.Button_05.GetComponent<AnimAlphaScale>().AnimOpening(0.25f, true);
		}
	}
	
	/// <summary>
	/// Portrait uses one column with vertical spacing only; landscape uses a 2-column grid with
	/// padding on both axes.
	/// </summary>
	public void ChangeTable(bool isHorizontal) 
	{
		// determine how to arrange the difficult buttons
		if(isHorizontal == false) 
		{
			this.DifficultyTable.columns = 1;
			this.DifficultyTable.padding = new Vector2(0, 10);

		} 
		else 
		{
			this.DifficultyTable.columns = 2;
			this.DifficultyTable.padding = new Vector2(15, 15);
		}

		// reposition layout
		this.DifficultyTable.repositionNow = true;
	}
	#endregion

	#region EVENT HANDLERS
	/// <summary>
	/// ClosePlayPanelAction must be assigned before the exit button or background is pressed, since
	/// it is invoked without a null check.
	/// </summary>
	public void OnExit() 
	{
		this.ClosePlayPanelAction ();
	}
	#endregion
}
