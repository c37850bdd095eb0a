/*
 * Serves as the shared base for scene mediators. On Awake it finds the GameController and
 * FacebookManager on the object tagged "GameController", the OrientationManager on this object and
 * the GameModel singleton. Each frame it polls orientation and calls the overridable
 * ChangeOrientation whenever the horizontal flag changes. Subclasses also get helpers that place
 * and size NGUI widgets, a Facebook login callback that stores the user ID and routes to
 * overridable success and failure hooks, and sound-settings and exit-app panels that are created
 * once under CurrentUIRoot and then toggled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics;

public class BaseMediator : MonoBehaviour {
	/// <summary>
	/// These share-text pieces are static fields rather than constants, and are meant to be joined
	/// around a puzzle name and a time.
	/// </summary>
	internal static string SHARE_FB_INPUT_TEXT_01 = "I Solved ";
	internal static string SHARE_FB_INPUT_TEXT_02 = " Sudoku Puzzle in ";
	internal static string SHARE_FB_INPUT_TEXT_03 = ". Beat That! ";
	internal const string PROMPT_TEXT_COMPLETED_GAME = "You Won!";
	internal const string PROMPT_TEXT_LEADERBOARD_COMING_SOON = "Leaderboard is coming soon.";
	internal const string PROMPT_TEXT_YOUR_SCORE = "TIME : ";
	internal const string PROMPT_TEXT_EMPTY_BOX_SELECT = "You selected an box without selecting a value on the numberpad.";
	internal const string PROMPT_TEXT_DEFAULT_TITLE = "Oops, No Connection!";
	internal const string PROMPT_TEXT_NO_NETWORK = "This app requires an\ninternet connection.\n\nPlease check your device\nsettings and try again.";
	internal const string PROMPT_TEXT_ERRORS_IN_PUZZLE_TITLE = "SO CLOSE!";
	internal const string PROMPT_TEXT_ERRORS_IN_PUZZLE = "You've filled in all the cells\nbut some are incorrect.\n\nTry tapping Show Errors\nto see the mistakes.\n\nHappy Solving!";
	internal const string PROMPT_TEXT_RESTORE_PURCHASE = "Restore Purchase";
	internal const string PROMPT_TEXT_LOGIN_INCOMPLETE = "Login could not be completed.";
	internal const string PROMPT_TEXT_PURCHASE_SERVICE_FAILED = "Could not connect to purchase service. Please try again later.";
	internal const string PROMPT_TEXT_VIDEO_AD_FAILED_TITLE = "Ready to Play?";
	internal const string PROMPT_TEXT_VIDEO_AD_FAILED = "An internet connection is\nrequired for free puzzles.\n\nPlease check your device\nsettings and try again.";
	internal const string PROMPT_TEXT_SOLVE_CELL = "Tap on any open cell to get correct value.";
	internal const string PROMPT_TEXT_GAME_SLOT_NOT_READY = "Extra game slot has been played. Game will be ready when countdown has been reached. ";
	internal const string PROMPT_TEXT_CLOSE_RESTART_APP = "All saved data has been purged. Please close and restart app.";
	internal const string PROMPT_TEXT_PLACE_HOLDER = "Place holder for More Games Window or Scene";
	internal const string PROMPT_TEXT_RESTORE_SUCCESS = "Restore purchases\nwas successful.";
	internal const string PROMPT_TEXT_RESTORE_FAIL_ERROR = "Restore Purchases failed. Please check your network connection and Apple ID then try again.";
	internal const string PROMPT_TEXT_RESTORE_FAIL_NOTHING = "Restore Purchases did not find any previous purchases for this account. Please Sign In using the Apple ID used to make the original purchase.";
	internal const string HELP_TEXT_TITLE = "Need Some Help?";
	internal const string HELP_TEXT_INSTRUCTIONS = "First, select a number in the Number Pad.\n\nNext, place the selected number by\ntapping a cell in the puzzle grid.\n\nTo place candidates, tap\nthe candidates button (the one with dots).\nNext, select a number in the Number Pad\nthen, place the Candidate in the grid.";
	// Setup Scene
	internal const string CALL_SETUP_SCENE_FUNCTION = "CallSetupScene";
	/// <summary>
	/// Holds the method name and delay for calling the scene setup by name.
	/// </summary>
	internal const float CALL_SETUP_SCENE_TIME = 0.1f;
	
	// Public Variables
	public Camera CurrentCamera;
	/// <summary>
	/// When true, Awake hides CurrentCamera, so the scene is drawn by a camera outside this scene.
	/// </summary>
	public bool DisableCamInScene = true;
	public UIRoot CurrentUIRoot;
	
	// Private Variables
	internal GameController _gameController;
	internal OrientationManager _orientationMgr;
	internal FacebookManager _facebookMgr;
	internal bool _currentOriHoriz;
	internal GameModel _gameModel;
	private ModalWindowPanel _exitAppWindowRef = null;
	private ModalWindowPanel _audioSettingWindowRef = null;

    protected virtual void Awake() {
		try
		{
			// If no object has the tag, the chained GetComponent call throws and the catch below
			// logs a warning, leaving _gameController null.
			_gameController = GameObject.FindGameObjectWithTag( "GameController" ).GetComponent<GameController>();
			// Sits inside the try, so the camera stays active when the GameController lookup
			// fails.
			if(DisableCamInScene) DisableLocalCamera();
		}
		catch(Exception ex)
		{
			UnityEngine.Debug.LogWarning("Error : MainScene must be loaded first, in includes GameController." + ex.Message );
		}
		
		try
		{
			// The lookup runs only while the field is still unset, so a manager set before Awake
			// is kept.
			if( ReferenceEquals(_facebookMgr, null) )
			
				_facebookMgr = GameObject.FindGameObjectWithTag( "GameController" ).GetComponent<FacebookManager>();
			else
				
				UnityEngine.Debug.LogWarning("Facebook Manager does not exist.");
		}
		catch(Exception ex)
		{
			UnityEngine.Debug.LogWarning("Error : MainScene must be loaded first, in includes FacebookManager." + ex.Message );
		}
		
		// Update and HandleOrientation use this reference every frame, so the mediator needs an
		// OrientationManager on the same GameObject.
		_orientationMgr = GetComponent<OrientationManager>();
		
		_gameModel = Singleton<GameModel> . Instance;
	}

	protected virtual void Update()
	{		
		// The manager refreshes its state before HandleOrientation reads IsHorizontal.
		_orientationMgr.HandleUpdate();
		HandleOrientation();
	}

	private void DisableLocalCamera()
	{
		if(!ReferenceEquals(CurrentCamera, null))
		{
			CurrentCamera.gameObject.SetActive(false);
		}
	}
	
	private void HandleOrientation()
	{
		// _currentOriHoriz starts false, so a first horizontal reading calls ChangeOrientation on
		// the first frame, while a first vertical reading calls nothing.
		if(_currentOriHoriz != _orientationMgr.IsHorizontal) 
		{
			_currentOriHoriz = _orientationMgr.IsHorizontal;
			ChangeOrientation();
		}
	}
	public virtual void ChangeOrientation()
	{
		
	}

    /// <summary>
    /// Moves the object at once to (xPos, yPos, 0) in local space, with no tween.
    /// </summary>
    internal void SetTweenPosition(GameObject component, float xPos, float yPos)
    {
		Vector3 vec = new Vector3(xPos, yPos, 0f);
		component.transform.localPosition = vec;
    }
	
	/// <summary>
	/// Instead of moving the object, it sets the tween's end point and enables the tween, which
	/// then animates there; without a TweenPosition nothing happens.
	/// </summary>
	internal void SetTweenPosition(GameObject component, Vector3 positionTo)
	{
		TweenPosition widget = component.GetComponent<TweenPosition>();
		if(widget) {
			widget.to = positionTo;
			widget.enabled = true;
		}
	}
	
	internal void SetSize(GameObject component, int width, int height) {
		UIWidget widget = component.GetComponent<UIWidget>();
		if(!ReferenceEquals(widget, null)) {
			widget.width = width;
			widget.height = height;
		}
	}
	
	internal void SetSize(UIWidget component, int width, int height)
	{
		if(!ReferenceEquals(component, null)) {
			component.width = width;
			component.height = height;
		}
	}
	
	internal void SetSize(UISprite component, int width, int height)
	{
		if(!ReferenceEquals(component, null)) {
			component.width = width;
			component.height = height;
		}
	}
	
	/// <summary>
	/// Receives a Facebook login result; the user ID is stored even when loggedIn is false.
	/// </summary>
	internal void LoginStatusDelegate(string userID, bool loggedIn)
    {
		// Saves userID to memory.
		UserVO userData = _gameModel.UserData;
		userData.UserFBID = userID;
		// Writes the edited copy back through the property so the GameModel holds the new ID.
		_gameModel.UserData = userData;
		
		if(UtilityHelper.DEBUG) { UnityEngine.Debug.Log("---- IntroScreenMediator _gameModel UserFBID : " + _gameModel.UserData.UserFBID + " IsLoggedIn : " + _facebookMgr.IsFBUserLoggedIn); }
						
		// The success and failure hooks run only once the manager reports the login finished;
		// otherwise only a debug message is logged.
		if(_facebookMgr.LoginCompleted)
		{
			if(loggedIn)
			{
				HandleFBLinkSuccess();
			}
			else
			{
				HandleFBLinkFail();
			}
		}
		else
		{
			if(UtilityHelper.DEBUG) { UnityEngine.Debug.Log("LoginStatusDelegate() " + FacebookManager.LOGIN_STATUS_NOT_LOGGED_IN); }
		}
	}

	protected virtual void HandleFBLinkSuccess() {
		if(UtilityHelper.DEBUG) { UnityEngine.Debug.Log("BaseMediator - HandleFBLinkSuccess - Logged In"); }
		// On a successful link the GameController is asked to update authentication; subclasses
		// that override this must call the base to keep it.
		_gameController.AuthenticateUpdate();
	}
	
	protected virtual void HandleFBLinkFail() {
		if(UtilityHelper.DEBUG) { UnityEngine.Debug.Log("BaseMediator - HandleFBLinkFail - Not Logged In"); }
	}

	internal void OnFireClickSFX()
	{
		AudioManager.PlayAudio(AudioManager.SFX_TOUCH_GRIDBOX);
	}
	
	internal void OnOpenCloseSoundManager()
	{
		OnFireClickSFX();
		
		// A destroyed Unity object prints as "null", so this also catches a panel that was
		// destroyed while the reference remained.
		if(ReferenceEquals(_audioSettingWindowRef, null) || _audioSettingWindowRef.ToString() == "null")
		{
			// Creates the panel under the UI root on first use; later calls only flip ShowPanel.
			_audioSettingWindowRef = (Instantiate(_gameController.SoundSettingsPanel, CurrentUIRoot.gameObject.transform) as ModalWindowPanel).GetComponent<ModalWindowPanel>();
			_audioSettingWindowRef.ShowPanel = true;
		}
		else
		{
			if(!_audioSettingWindowRef.ShowPanel)
			{
				_audioSettingWindowRef.ShowPanel = true;
			}
			else
			{
				_audioSettingWindowRef.ShowPanel = false;
			}
		}
	}
	
	internal void OnOpenCloseExitApp()
	{
		if(ReferenceEquals(_exitAppWindowRef, null) || _exitAppWindowRef.ToString() == "null") {
			_exitAppWindowRef = (Instantiate(_gameController.ExitAppWindowPanel, CurrentUIRoot.gameObject.transform) as ModalWindowPanel).GetComponent<ModalWindowPanel>();
			_exitAppWindowRef.ShowPanel = true;
			// Handlers are attached only when the panel is created, so toggling it later does not
			// add duplicate button handlers.
			AddEventsToExitApp();
		}
		else {
			if(!_exitAppWindowRef.ShowPanel)
				_exitAppWindowRef.ShowPanel = true;
			else
				_exitAppWindowRef.ShowPanel = false;
		}
	}
	
	internal void AddEventsToExitApp() {
		if(!ReferenceEquals(_exitAppWindowRef, null)) {
			// NGUI calls the methods by name on this object, which is why OnCloseApp and
			// OnExitAppCancel are public.
			_exitAppWindowRef.Button_01.onClick.Add(new EventDelegate(this, "OnCloseApp"));
			_exitAppWindowRef.Button_02.onClick.Add(new EventDelegate(this, "OnExitAppCancel"));
		}
	}
	
	internal void RemoveEventsToExitApp() {
		if(!ReferenceEquals(_exitAppWindowRef, null)) {
			// Builds delegates with the same target and method names as AddEventsToExitApp so the
			// matching handlers are removed.
			_exitAppWindowRef.Button_01.onClick.Remove(new EventDelegate(this, "OnCloseApp"));
			_exitAppWindowRef.Button_02.onClick.Remove(new EventDelegate(this, "OnExitAppCancel"));
		}
	}
	
	public void OnCloseApp()
	{
		_gameController.OnCloseApp();
	}
	
	public void OnExitAppCancel()
	{
		// Closes the exit panel through the helper rather than destroying it, so the next
		// OnOpenCloseExitApp reuses it.
		UtilityHelper.OpenCloseModelWindow(_exitAppWindowRef, false);
	}
	
	protected virtual void OnDestroy()
	{
		
	}
	
}
