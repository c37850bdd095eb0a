using UnityEngine;

/// <summary>
/// Options mediator.
/// </summary>
public class OptionsMediator : BaseMediator, ISceneMediator {
	//--------------------------------------
	// PUBLIC
	//--------------------------------------
	public UIButton BackButton;
	public UIButton HelpButton;
	public UISprite PNLogo;
	public UISprite GameTitle;
	public UIButton ClearGameData;
	public UILabel PromptLabel;

	private void Start () {
		BackButton.onClick.Add(new EventDelegate(this, "OnClickBack"));
		ClearGameData.onClick.Add(new EventDelegate(this, "OnClearGameData"));
		// Copies the global horizontal lock before the first orientation pass.
		if (!ReferenceEquals(_gameController, null)){
			_orientationMgr.ForceHorizontal = _gameController.GlobalForceHorizontal;
		}
		ChangeOrientation();
		Init();
	}
	
	/// <summary>
	/// Init this instance.
	/// </summary>
	private void Init(){
	}
	
	/// <summary>
	/// Changes the orientation.
	/// </summary>
	public override void ChangeOrientation(){
		if (_orientationMgr.IsHorizontal){
		}else{
		}
	}
	
	//--------------------------------------
	// PRIVATE METHODS
	//--------------------------------------

	/// <summary>
	/// Closes the current scene and opens the puzzle menu scene.
	/// </summary>
	public void OnClickBack(){
		if (!ReferenceEquals(_gameController, null)){
			_gameController.LoadNewScene(GameController.SCENE_PUZZLE_MENU);
		}else{
			Debug.Log("OnClickBack() - GameController does not exist");
		}	
	}
	
	/// <summary>
	/// Clears all saved game data.
	/// </summary>
	public void OnClearGameData(){
		// Wipes every stored preference, including the music toggle, not only game records.
		PlayerPrefs.DeleteAll();
		PromptLabel.text = PROMPT_TEXT_CLOSE_RESTART_APP;
		// The in-memory model is reset too, since PlayerPrefs deletion does not touch it.
		_gameModel.UserData.PurchasedHideAds = false;
		_gameModel.UserGames.Clear();
		// Self-assignment is kept so the UserData setter runs again with the reset values.
		_gameModel.UserData = _gameModel.UserData;
	}
}
