using UnityEngine;

/// <summary>
/// Leaderboard mediator.
/// </summary>
public class LeaderboardMediator : BaseMediator, ISceneMediator {
	//--------------------------------------
	// PUBLIC
	//--------------------------------------
	public UIButton BackButton;
	public UIButton HelpButton;
	public ModalWindowPanel ShareFBPanelWindow;
	public UIButton ShareResultsButton;
	public ModalWindowPanel HelpPanelWindow;
	public UISprite PNLogo;
	public UISprite BackgroundIMG;

	/// <summary>
	/// The help window's two buttons are wired by name; "OnContinueHelp" must exist as a method for
	/// that delegate to resolve.
	/// </summary>
	private void Start () {
		BackButton.onClick.Add(new EventDelegate(this, "OnClickBack"));
		HelpButton.onClick.Add(new EventDelegate(this, "OnOpenHelp"));
		HelpPanelWindow.Button_01.onClick.Add(new EventDelegate(this, "OnCloseHelp"));
		HelpPanelWindow.Button_02.onClick.Add(new EventDelegate(this, "OnContinueHelp"));
		ShareResultsButton.onClick.Add(new EventDelegate(this, "OnClickOpenShareWindow"));

		// Without a game controller the orientation manager keeps its own setting.
		if (!ReferenceEquals(_gameController, null)){
			_orientationMgr.ForceHorizontal = _gameController.GlobalForceHorizontal;
		}
		ChangeOrientation();
	}

	/// <summary>
	/// Changes the orientation.
	/// </summary>
	public override void ChangeOrientation(){
	}

	//--------------------------------------
	// EVENT HANDLERS
	//--------------------------------------
	/// <summary>
	/// Closes the current scene and opens the puzzle menu scene.
	/// </summary>
	public void OnClickBack(){
		// Back always returns to the puzzle menu scene; without a controller it only logs.
		if (!ReferenceEquals(_gameController, null)){
			_gameController.LoadNewScene(GameController.SCENE_PUZZLE_MENU);
		}else{
			Debug.Log("OnClickBack() - GameController does not exist");
		}
	}

	/// <summary>
	/// Pops up the pageantry point explanation window.
	/// </summary>
	public void OnOpenHelp(){
		UtilityHelper.OpenCloseModelWindow(HelpPanelWindow, true);
	}

	/// <summary>
	/// Closes the point rules window.
	/// </summary>
	public void OnCloseHelp(){
		UtilityHelper.OpenCloseModelWindow(HelpPanelWindow, false);
	}

	/// <summary>
	/// Continues from the help window.
	/// </summary>
	public void OnContinueHelp(){
		UtilityHelper.OpenCloseModelWindow(HelpPanelWindow, false);
	}

	/// <summary>
	/// Handles the share results button.
	/// </summary>
	public void OnClickOpenShareWindow(){
		// The share action runs only for a logged-in Facebook user and does nothing otherwise.
		if (_facebookMgr.IsFBUserLoggedIn){
		}
	}
}
