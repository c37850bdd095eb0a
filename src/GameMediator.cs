using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PN;

public class GameMediator:BaseMediator, ISceneMediator 
{
	private System.Action OnAdCallCompleteFunction;
	private System.Action OnAdCallCancelFunction;

	private System.Action OnFeedbackCallCompleteFunction;
	private System.Action OnFeedbackCallCancelFunction;

	private bool _isGameOver = false;

	// Manages game information (create a new game or load the current or a saved game if user exited from the game last time)
	private GameDataManager _gameDataManager;
	
	// Working holder for game object
	private GameInfoVO _currentGame;
	private UserVO _currentUser;
	
	private int _penaltyToScore = 0;
	
	private PurchaseManager _purchaseManager;
	private AdManager _adManager;
	private bool _hideAds = false;

	private bool _enableTimerFirstPass = false;

	////////////////// Scene Class - Variables //////////////////
	private const float ORIENTATION_COMPLETE_DELAY = 0.5f;
	private const string ORIENTATION_COMPLETE_FUNCTION = "OrientationComplete"; 

	private const float GAMEOVER_DELAY = 1f;

	private const int EASY_BASE_SCORE = 2000;
	private const int EASY_MIN_SCORE = 250;	

	private const int MEDIUM_BASE_SCORE = 3000;
	private const int MEDIUM_MIN_SCORE = 250;

	private const int HARD_BASE_SCORE = 4000;
	private const int HARD_MIN_SCORE = 250;

	private const int MASTER_BASE_SCORE = 5000;
	private const int MASTER_MIN_SCORE = 250;

	private const int ACHIEVEMENTS_3 = 3;
	private const int ACHIEVEMENTS_5 = 5;
	
	private const int ACHIEVEMENTS_7 = 7;
	private const int ACHIEVEMENTS_10 = 10;
	private const int ACHIEVEMENTS_15 = 15;
	
	private const int ACHIEVEMENTS_25 = 25;
	private const int ACHIEVEMENTS_30 = 30;
	private const int ACHIEVEMENTS_50 = 50;
	
	private const int ACHIEVEMENTS_60 = 60;
	private const int ACHIEVEMENTS_100 = 100;
	
	private const int ACHIEVEMENTS_125 = 125;
	private const int ACHIEVEMENTS_200 = 200;
	private const int ACHIEVEMENTS_250 = 250;
	private const int ACHIEVEMENTS_500 = 500;
	private const int ACHIEVEMENTS_600 = 600;

	////////////////// Game Class - Variables //////////////////
	private const string STORE_CURRENT_TIME_FUNCTION = "StoreCurrentTime";
	private const float STORE_CURRENT_INVOKE_TIME = 10f;
	private const float STORE_CURRENT_TIME_REPEAT = 10f;
	
	private const string ERASER_BUTTON_STATE_UP_LANDSCAPE = "L_game_eraseBtn_UP";
	private const string ERASER_BUTTON_STATE_DOWN_LANDSCAPE = "L_game_eraseBtn_DWN";
	private const string GAME_TIMER_FOREGROUND_LANDSCAPE = "L_game_timer";
	private const string NUMPAD_FOREGROUND_LANDSCAPE = "L_game_foreground_numpad";
	
	private const string ERASER_BUTTON_STATE_UP_PORTRAIT = "P_game_eraseBtn_UP";
	private const string ERASER_BUTTON_STATE_DOWN_PORTRAIT = "P_game_eraseBtn_DWN";
	private const string GAME_TIMER_FOREGROUND_PORTRAIT = "P_game_timer";
	private const string NUMPAD_FOREGROUND_PORTRAIT = "P_game_foreground_numpad";

	public SoundToggleButton SoundToggle;
	public UIButton BackButton;
	public UIButton HelpButton;
	
	public CustomToggleButton SolveButton;
	public CustomToggleButton ShowErrorsButton;
	public UIButton EraserButton;
	public UIButton RandomSolveButton;
	public UIButton HideAdButton;
	public UIButton CandidateButton;
	
	public ModalWindowPanel HelpPanelWindow;
	public CelebrateWindowPanel CompletePanelWindow;
	public ModalWindowPanel PromptWindowPanel;
	public TutorialPanel TutorialWindowPanel;
	public AchievementPopupPanel AchievementPopupPanel;
	public ModalWindowPanel AdPanelWindow;
	public ModalWindowPanel VideoAdWindowPanel;
	public ModalWindowPanel FeedbackWindow;
	public ModalWindowPanel BusyIndicatorWindow;
	public UILabel StatusLabel;
	public BlocksPanel BlocksPanel;
	public NumPadPanel NumPadPanel;
	public TimeDisplay ElapsedTimeLabel;
	public UIButton PNLogo;
	public UIButton TimerHiddenButton;

	public Background BackgroundIMG;

	public UISprite ForegroundTimerBorder;
	public UI2DSprite ForegroundGridBorder;
	public UISprite ForegroundNumpadBorder;

	private UIToggle _eraserToggle;
	private UIToggle _candidateToggle;
	private UISprite _eraserButtonSprite;
	private bool _errorInPuzzleHasPopup = false;
	private bool _adViewStateEnabled = true;


	private bool _feedbackViewStateEnabled = true;
	
	private bool _isPerfectSolveGame = true;

	//cb Specific to Game Scene
	private float PENALTY_BIG = 1000;
	private float PENALTY_MED = 100;
	private float PENALTY_SMALL = 10;
	
	private string _currentValue = string.Empty;
	/////////////////////////////// Start of code ///////////////////////////////

	public string CurrentValue
	{
		get { return _currentValue; }
	}

	private event System.Action PurchaseSuccess;
	private event System.Action PurchaseFail;
	private event System.Action PurchaseError;

	// Use this for initialization
	void Start () 
	{          
		_gameDataManager = GetComponent<GameDataManager>();

		try
		{
			if(object.ReferenceEquals(_adManager, null))
			{
				_adManager = GameObject.FindGameObjectWithTag("AdManager").GetComponent<AdManager>();

				_adManager.AdComplete = OnCloseVideoAdWindow;
			}
			else
			{
				if(UtilityHelper.DEBUG)
				{
					Debug.LogWarning("Ad Manager does not exist.");
				}
			}
		}
		catch(System.Exception ex)
		{
			if(UtilityHelper.DEBUG)
			{
				Debug.LogWarning("Error : MainScene must be loaded first, in includes AdManager." + ex.Message);
			}
		}

		try
		{
			if(object.ReferenceEquals(_purchaseManager, null))
			{
				_purchaseManager = GameObject.FindGameObjectWithTag("PurchaseManager").GetComponent<PurchaseManager>();
			}
			else
			{
				Debug.LogWarning("Purchase Manager does not exist.");
			}
		}
		catch(System.Exception ex)
		{
			if(UtilityHelper.DEBUG)
			{
				Debug.LogWarning("Error : MainScene must be loaded first, in includes PurchaseManager." + ex.Message);
			}
		}

		Init();
	}

	public void Init()
	{
		////////////////// Game Info //////////////////       
		_currentGame = _gameModel.CurrentGame;
		_currentUser = _gameModel.UserData;

		UpdateHideAdsState();

		// Get the game details
		if(!object.ReferenceEquals(_currentGame, null))
		{
			SetStartPlay();

			// PAUSE TIMER WHILE PLAYING TUTORIAL
			if(_currentUser.ViewedTutorial) //cb - Custom to this game
			{
				// Display game elapsed time
				ElapsedTimeLabel.PlayTimer(false, _currentGame.StartDateString, _currentGame.UpdateDateString);
				// start timer to save current elapsed time
				InvokeRepeating(STORE_CURRENT_TIME_FUNCTION, STORE_CURRENT_TIME_REPEAT, STORE_CURRENT_TIME_REPEAT);
			}			
			
			//Set up the game
			_gameDataManager.GameSetup(_currentGame.GameDifficulty, _currentGame.GameID);
			// get game data from the game 
			GameDataManager.sudokuSaveInputDataArray = _gameModel.BoxesStateData;
			
			// get numPad disabled buttons
			NumPadPanel.DisabledValues = _currentGame.DisabledValues;
		}
		else 
		{
			if(UtilityHelper.DEBUG)
			{
				Debug.LogWarning ("To play this game as expected, you must run this project from MainScene. Running this scene independently, is for display update.");
			}
			// Set up the game by default
			_gameDataManager.GameSetup(GameModel.DIFFICULTY_EASY, "1");
			
			// Game is not found - start the clock
			ElapsedTimeLabel.PlayTimer(false, System.DateTime.Now.ToString(), System.DateTime.Now.ToString());						
		}
		////////////////// Game AdPanelWindow //////////////////
		if(!object.ReferenceEquals(AdPanelWindow, null))
		{
			AdPanelWindow.Button_01.onClick.Add(new EventDelegate(this, "OnHideAD"));
			AdPanelWindow.Button_02.onClick.Add(new EventDelegate(this, "OnOpenVideoAd"));
			AdPanelWindow.Button_03.onClick.Add(new EventDelegate(this, "OnCloseCancelAdWindow"));
		}
		else
		{
			if(UtilityHelper.DEBUG)
			{
				Debug.Log ("PuzzleMenuMediator Init() - AdPanelWindow is not available");
			}
		}

		////////////////// Game VideoAdPanelWindow //////////////////
		if(!object.ReferenceEquals(VideoAdWindowPanel, null))
		{
			VideoAdWindowPanel.Button_01.onClick.Add(new EventDelegate(this, "OnCloseVideoAdWindow"));
		}
		else
		{
			if(UtilityHelper.DEBUG)
			{
				Debug.Log ("PuzzleMenuMediator Init() - VideoAdWindowPanel is not available");
			}
		}

		////////////////// Game Tutorial //////////////////        
		TutorialWindowPanel.ViewStateChanged = onTutorialPanelViewStateChange;
		TutorialWindowPanel.SelectTutorialValue = OnSelectTutorialValue;
		TutorialWindowPanel.TutorialEnded = OnEndOfTutorial;
		// new user - show tutorial
		if(!object.ReferenceEquals(_currentUser, null) && !_currentUser.ViewedTutorial)
		{
			TutorialWindowPanel.ShowPanel = true;

			_currentUser.ViewedTutorial = true;
			_gameModel.UserData = _currentUser;
			_gameModel.UpdateUserDataViaHLStorage();

			// Let OnEndOfTutorial restart timer
			_enableTimerFirstPass = true;
		}
		
		////////////////// Game MAIN //////////////////
		// Update NumPadPanel
		NumPadPanel.OrientationMgr = _orientationMgr;
		NumPadPanel.uiRootCam = CurrentCamera;
		
		// Update BlocksPanel
		BlocksPanel.OrientationMgr = _orientationMgr;

		
		if(!object.ReferenceEquals(_gameController, null))
		{
			this._orientationMgr.ForceHorizontal = _gameController.GlobalForceHorizontal;
		}
		// deactivate gameobjects if it needs to be for the selected orientation.
		StartCoroutine(DelayInitialOrientation());
		
		BlocksPanel.SetupInit();

		// default to blank value
		_currentValue = GameDataManager.GetBlank();

		if(!object.ReferenceEquals(_currentGame, null))
		{
			string strGameInfo = string.Concat("Diff: ", _currentGame.GameDifficulty, " Game ID: ", _currentGame.GameID, " Game Slot: ", _currentGame.GameSetNumber);
			
			if(UtilityHelper.DEBUG)
			{
				Debug.Log ("GameMediator - Init() - Game : " + strGameInfo);
			}
			
			StatusLabel.text = "Difficulty : " + _currentGame.GameDifficulty;
		}

		////////////////// Add dependencies //////////////////
		_eraserToggle = EraserButton.GetComponent<UIToggle>();
		_candidateToggle = CandidateButton.GetComponent<UIToggle>();

		RandomSolveButton.defaultColor = Color.white;
	
		_errorInPuzzleHasPopup = false;

		AddHandlers();

		Invoke(CALL_SETUP_SCENE_FUNCTION, CALL_SETUP_SCENE_TIME);
	}

	private IEnumerator DelayInitialOrientation()
	{
		yield return new WaitForFixedUpdate();

		ChangeOrientation();
	}

	private void AddHandlers()
	{
		BackButton.onClick.Add(new EventDelegate(this, "OnClickBack"));
		HelpButton.onClick.Add(new EventDelegate(this, "OnOpenTutorialHelp"));
		
		SolveButton.MainButton.onClick.Add(new EventDelegate(this, "EnableSolveCell"));
		ShowErrorsButton.MainButton.onClick.Add(new EventDelegate(this, "EnableShowErrorsState"));
		EraserButton.onClick.Add(new EventDelegate(this, "OnPressErase"));
		RandomSolveButton.onClick.Add(new EventDelegate(this, "OnRandomSolve"));
		CandidateButton.onClick.Add(new EventDelegate(this, "OnCandidateMode"));
		if(!_hideAds)
		{
			HideAdButton.onClick.Add(new EventDelegate(this, "OnHideAD"));
		}

		HelpPanelWindow.Button_01.onClick.Add(new EventDelegate(this, "OnCloseHelp"));
		
		CompletePanelWindow.Button_01.onClick.Add(new EventDelegate(this, "OnShowRank"));
		CompletePanelWindow.Button_02.onClick.Add(new EventDelegate(this, "OnClickCloseCompleteWindow"));
		CompletePanelWindow.Button_03.onClick.Add(new EventDelegate(this, "OnClickOpenShareWindow"));		
		CompletePanelWindow.Button_04.onClick.Add(new EventDelegate(this, "OnClickCloseCompleteWindow"));		
		CompletePanelWindow.Button_05.onClick.Add(new EventDelegate(this, "OnOpenPromptWindow"));
		CompletePanelWindow.HandleBlockerClose += OnClickCloseCompleteWindow;
		
		if(PromptWindowPanel != null)
		{
			PromptWindowPanel.Button_01.onClick.Add(new EventDelegate(this, "OnClosePromptWindow"));
		}
		
		HelpButton.GetComponent<UIEventTrigger>().onPress.Add(new EventDelegate(this, "OnSecretSolveAll"));
		SolveButton.MainButton.GetComponent<UIEventTrigger>().onPress.Add(new EventDelegate(this, "OnSecretSolveAll"));
		PNLogo.onClick.Add(new EventDelegate(this, "OnLogoClick"));
		
		NumPadPanel.EnteredValue += NumPadEnteredValue;
		BlocksPanel.SettingValue += SetValue;
		BlocksPanel.EmptySelectEvent += OnOpenEmptySelectionPromptWindow;
		BlocksPanel.ValueRemoved += OnValueRemoved;
		BlocksPanel.ValueAdded += OnValueAdded;

		BlocksPanel.SolveCell += OnSolveCell;
		BlocksPanel.FireClickSFX += OnFireClickSFX;

		BlocksPanel.AllCellsCompleteAction += OnHandleAllCellsComplete;
		BlocksPanel.ErrorInPuzzleCompleteAction += OnErrorInPuzzleComplete;

		if(!object.ReferenceEquals(_gameController, null))
		{
			_gameController.OpenAchievement += OnAchievementOpen;
		}
		AchievementPopupPanel.AchievementDisplayed += OnAchievementDisplayed;
		AchievementPopupPanel.AchievementClosed += OnAchievementClosed;

		if(!object.ReferenceEquals(FeedbackWindow, null)) 
		{
			FeedbackWindow.Button_01.onClick.Add(new EventDelegate(this, "OnOpenFeedbackReview"));
			FeedbackWindow.Button_02.onClick.Add(new EventDelegate(this, "OnOpenFeedbackReview"));
			FeedbackWindow.Button_03.onClick.Add(new EventDelegate(this, "OnCloseFeedbackWindow"));
			FeedbackWindow.Button_04.onClick.Add(new EventDelegate(this, "OnCloseFeedbackReviewForever"));
		}	

		ElapsedTimeLabel.GetComponent<UIEventTrigger>().onPress.Add(new EventDelegate(this, "OnTapTimer"));	
		TimerHiddenButton.onClick.Add(new EventDelegate(this, "OnTapTimer"));	

		DeviceChange.isAlive = true;		
		DeviceChange.OnOrientationChange += OnOrientationChangeCode;
	}

	private void RemoveHandlers()
	{
		DeviceChange.isAlive = false;
		DeviceChange.OnOrientationChange -= OnOrientationChangeCode;

		NumPadPanel.EnteredValue -= NumPadEnteredValue;
		BlocksPanel.SettingValue -= SetValue;		
		BlocksPanel.EmptySelectEvent -= OnOpenEmptySelectionPromptWindow;
		BlocksPanel.ValueRemoved -= OnValueRemoved;
		BlocksPanel.ValueAdded -= OnValueAdded;
		BlocksPanel.SolveCell -= OnSolveCell;
		
		CompletePanelWindow.HandleBlockerClose -= OnClickCloseCompleteWindow;
		BlocksPanel.AllCellsCompleteAction -= OnHandleAllCellsComplete;
		BlocksPanel.ErrorInPuzzleCompleteAction -= OnErrorInPuzzleComplete;

		if(!object.ReferenceEquals(_gameController, null))
		{
			_gameController.OpenAchievement -= OnAchievementOpen;  
		}
		
		AchievementPopupPanel.AchievementDisplayed -= OnAchievementDisplayed;
		AchievementPopupPanel.AchievementClosed -= OnAchievementClosed;

	}


	private void CallSetupScene()
	{
		NumPadPanel.SetupInit();

		RandomSolveButton.GetComponent<AnimAlphaScale>().AnimOpening(CALL_SETUP_SCENE_TIME, true);
		ShowErrorsButton.GetComponent<AnimAlphaScale>().AnimOpening(0.2f, true); //Delay
		SolveButton.GetComponent<AnimAlphaScale>().AnimOpening(0.3f, true);  //Delay
		EraserButton.GetComponent<AnimAlphaScale>().AnimOpening(0.4f, true);  //Delay
		CandidateButton.GetComponent<AnimAlphaScale>().AnimOpening(0.5f, true);  //Delay

		// Update Ad visibility logic relative to users IAP purchase
		if(!_hideAds)
		{
			HideAdButton.GetComponent<AnimAlphaScale>().AnimOpening(0.6f, true);  //Delay
		}
	}
	
	private void SetStartPlay()
	{
		//////////////////////////////////////
		if(!_currentGame.IsInPlay)
		{
			_currentGame.StartDateString = System.DateTime.Now.ToString();
			_currentGame.IsInPlay = true;	
			
			_gameModel.CurrentGame = _currentGame;
			_gameModel.UpdateCurrentGameViaHLStorage();	
			
			InvokeRepeating(STORE_CURRENT_TIME_FUNCTION, STORE_CURRENT_INVOKE_TIME, STORE_CURRENT_TIME_REPEAT);
		}    
	}

	private void OpenAdWindow()
	{
		UtilityHelper.OpenCloseModelWindow(AdPanelWindow, true);
	}

	//cb -  triggered by AD panel CANCEL button
	public void OnCloseCancelAdWindow()
	{
		OnFireClickSFX();
		
		if(!object.ReferenceEquals(OnAdCallCancelFunction, null))
		{
			OnAdCallCancelFunction();
		}
		UtilityHelper.OpenCloseModelWindow(AdPanelWindow, false);
	}

	
	////////////////// Game Class - Functions //////////////////

	/// <summary>
	/// Opens the complete window.
	/// </summary>
	private void OpenComplete()
	{		
		AudioManager.PlayAudio(AudioManager.SFX_PUZZLE_COMPLETE);
		
		UtilityHelper.OpenCloseModelWindow(CompletePanelWindow, true);
	}
	
	
	/// <summary>
	/// Toggle the timer box on/off
	/// </summary>
	private void OnTapTimer()
	{
		bool isActive = ElapsedTimeLabel.gameObject.activeSelf;
		ElapsedTimeLabel.gameObject.SetActive(!isActive);
		TimerHiddenButton.gameObject.SetActive(isActive);
	}

	/// <summary>
	/// Monitor update on hide ad
	/// </summary>
	protected override void Update(){
		base.Update();		

		ElapsedTimeLabel.HandleUpdate();

		// ad changes state
		if(_gameModel.UserData.PurchasedHideAds != _hideAds)
		{
			UpdateHideAdsState();
		}

	    if(Input.GetKeyDown(KeyCode.W))
	    {
	        OnSolvePuzzle();
	    }


		// syncing OnGame (ShowErrorsButton) UI to ShowError feature while solving the game
		if(ShowErrorsButton.ToggleButton.value != BlocksPanel.EnableShowErrors)
		{
			ShowErrorsButton.ToggleButton.value = BlocksPanel.EnableShowErrors;
		}	

	}	

	/// <summary>
	/// Update visibility logic relative to users IAP purchase
	/// </summary>
	private void UpdateHideAdsState()
	{		
		_hideAds = _gameModel.UserData.PurchasedHideAds;

		if(_hideAds)
		{
			HideAdButton.gameObject.SetActive(false);
			PNLogo.gameObject.SetActive(true);

			if(!object.ReferenceEquals(_adManager, null))
			{
				_adManager.HideBannerAd();
			}
		}
		else
		{
			PNLogo.gameObject.SetActive(false);
		}
	}	

	private void OnOrientationChangeCode(DeviceOrientation orientation)
	{
		if(UtilityHelper.DEBUG)
		{
			Debug.Log ("---- OnOrientationChangeCode() orientation = " + orientation);
		}

		// movie ad/banner ad workaround for first ad load
		_adManager.HideBannerAd();
		
		Invoke(ORIENTATION_COMPLETE_FUNCTION, ORIENTATION_COMPLETE_DELAY);
	}
	
	private void OrientationComplete()
	{
		NumPadPanel.UpdateOrientation();
	}
	
	public override void ChangeOrientation() 
	{
		if(object.ReferenceEquals(_eraserButtonSprite, null))
		{
			_eraserButtonSprite = EraserButton.gameObject.GetComponentsInChildren<UISprite>()[1];
		}

		if(_orientationMgr.IsHorizontal) 
		{ 
			BackgroundIMG.isOrientationHorizontal = true;

			EraserButton.normalSprite = EraserButton.pressedSprite = ERASER_BUTTON_STATE_UP_LANDSCAPE;
			TutorialWindowPanel.EraserButton.spriteName = ERASER_BUTTON_STATE_UP_LANDSCAPE;
			_eraserButtonSprite.spriteName = ERASER_BUTTON_STATE_DOWN_LANDSCAPE;
			ForegroundTimerBorder.spriteName = GAME_TIMER_FOREGROUND_LANDSCAPE; // swap asset depending on the orientation, due to shadow offset.
			ForegroundNumpadBorder.spriteName = NUMPAD_FOREGROUND_LANDSCAPE; // swap asset depending on the orientation, due to shadow offset.

			SetTweenPosition(TutorialWindowPanel.InstructionWindow.gameObject, 0f, 0f);
			SetSize(TutorialWindowPanel.HighlightIMG, 302, 304);

			if(_orientationMgr.ScreenAspectRatio == OrientationManager.SCREEN_RATIO_1_5 || _orientationMgr.ScreenAspectRatio == OrientationManager.SCREEN_RATIO_1_3)
			{
				SetTweenPosition(ElapsedTimeLabel.gameObject, 955f, 523f);   
				SetTweenPosition(StatusLabel.gameObject, 955f, 482f); 
				SetTweenPosition(SoundToggle.gameObject, 1204f, 533f);
				SetTweenPosition(BackButton.gameObject, 1305f, 505f);
				SetTweenPosition(HelpButton.gameObject, 1401f, 505f);   
				SetTweenPosition(RandomSolveButton.gameObject, 385f, 275f); SetSize(RandomSolveButton.gameObject, 173, 182);
				SetTweenPosition(ShowErrorsButton.gameObject, 385f, 65f); SetSize(ShowErrorsButton.gameObject, 173, 182);
				SetTweenPosition(SolveButton.gameObject, 385f, -143f); SetSize(SolveButton.gameObject, 173, 182);
				SetTweenPosition(EraserButton.gameObject, -77, -330f);  SetSize(EraserButton.gameObject, 366, 132);
				SetTweenPosition(CandidateButton.gameObject, 200, -330f); SetSize(CandidateButton.gameObject, 158, 132);
				if(!_hideAds)
				{
					SetTweenPosition(HideAdButton.gameObject, 384, -330); 
				}
				if(!_hideAds)
				{
					SetSize(HideAdButton.gameObject, 172, 136);
				}
				SetTweenPosition(NumPadPanel.gameObject, -3, 68f);
				SetTweenPosition(BlocksPanel.gameObject, 96, 2); 

				if(PNLogo.gameObject.activeSelf)
				{
					SetTweenPosition(PNLogo.gameObject, 98, -518f);   
				}

				SetTweenPosition(ForegroundTimerBorder.gameObject, 489, 508);  SetSize(ForegroundTimerBorder.gameObject, 555, 122);
				SetTweenPosition(ForegroundGridBorder.gameObject, -380, 0);  SetSize(ForegroundGridBorder.gameObject, 1170, 1170);
				SetTweenPosition(ForegroundNumpadBorder.gameObject, 484, 69); SetSize(ForegroundNumpadBorder.gameObject, 570, 630);  
				SetTweenPosition(TimerHiddenButton.gameObject, 960, 524); 

				// Instructions positions
				SetTweenPosition(TutorialWindowPanel.NumpadIMG.gameObject, 480, 71f); SetSize(TutorialWindowPanel.NumpadIMG, 565, 565); 
				SetTweenPosition(TutorialWindowPanel.HighlightIMG.gameObject, -636, 515); 
				SetTweenPosition(TutorialWindowPanel.HighlightCandidateIMG.gameObject, 70, -382); SetSize(TutorialWindowPanel.HighlightCandidateIMG.gameObject, 275, 275); 
				SetTweenPosition(TutorialWindowPanel.GridIMG.gameObject, -388, 0); SetSize(TutorialWindowPanel.GridIMG.gameObject, 1200, 1200); 
				SetTweenPosition(TutorialWindowPanel.EraserButton.gameObject, 400, -330); SetSize(TutorialWindowPanel.EraserButton.gameObject, 366, 132); 
				SetTweenPosition(TutorialWindowPanel.CandidateButton.gameObject, 676, -330); SetSize(TutorialWindowPanel.CandidateButton.gameObject, 158, 132); 
				SetTweenPosition(TutorialWindowPanel.RandomSolveButton.gameObject, 862, 275); SetSize(TutorialWindowPanel.RandomSolveButton.gameObject, 173, 182); 
				SetTweenPosition(TutorialWindowPanel.ShowErrorsButton.gameObject, 862, 65); SetSize(TutorialWindowPanel.ShowErrorsButton.gameObject, 173, 182); 
				SetTweenPosition(TutorialWindowPanel.SolveButton.gameObject, 862, -143); SetSize(TutorialWindowPanel.SolveButton.gameObject, 173, 182); 
				
				// Ad banner position adjustment to normal horizontal mode
				if(!_hideAds && !object.ReferenceEquals(_adManager, null))
				{
					if(_orientationMgr.ScreenAspectRatio == OrientationManager.SCREEN_RATIO_1_3)
					{
						_adManager.RequestBanner(new GoogleMobileAds.Api.AdSize(640, 50), GoogleMobileAds.Api.AdPosition.Bottom);
					}
					else
					{
						_adManager.RequestBanner(new GoogleMobileAds.Api.AdSize(320, 80), GoogleMobileAds.Api.AdPosition.BottomRight);
					}
				}

			}
			else if(_orientationMgr.ScreenAspectRatio == OrientationManager.SCREEN_RATIO_1_6)
			{
				SetTweenPosition(ElapsedTimeLabel.gameObject, 930, 500);   
				SetTweenPosition(StatusLabel.gameObject, 935, 450); 
				SetTweenPosition(SoundToggle.gameObject, 1180, 505);
				SetTweenPosition(BackButton.gameObject, 1292, 482);
				SetTweenPosition(HelpButton.gameObject, 1397, 482);   
				SetTweenPosition(RandomSolveButton.gameObject, 388, 290); SetSize(RandomSolveButton.gameObject, 173, 182);
				SetTweenPosition(ShowErrorsButton.gameObject, 388, 78); SetSize(ShowErrorsButton.gameObject, 173, 182);
				SetTweenPosition(SolveButton.gameObject, 388, -150); SetSize(SolveButton.gameObject, 173, 182);
				SetTweenPosition(EraserButton.gameObject, -106, -336); SetSize(EraserButton.gameObject, 366, 132);
				SetTweenPosition(CandidateButton.gameObject, 188, -336); SetSize(CandidateButton.gameObject, 158, 132);
				if(!_hideAds)
				{
					SetTweenPosition(HideAdButton.gameObject, 388, -336); 
				}
				if(!_hideAds)
				{
					SetSize(HideAdButton.gameObject, 172, 136);
				}
				SetTweenPosition(NumPadPanel.gameObject, -18, 68f);
				SetTweenPosition(BlocksPanel.gameObject, 81, 1); 

				if(PNLogo.gameObject.activeSelf)
				{
					SetTweenPosition(PNLogo.gameObject, 88, -498);   
				}

				SetTweenPosition(ForegroundTimerBorder.gameObject, 465, 481);  SetSize(ForegroundTimerBorder.gameObject, 555, 122);
				SetTweenPosition(ForegroundGridBorder.gameObject, -398, 0);  SetSize(ForegroundGridBorder.gameObject, 1135, 1135);
				SetTweenPosition(ForegroundNumpadBorder.gameObject, 470, 69); SetSize(ForegroundNumpadBorder.gameObject, 603, 663);  
				SetTweenPosition(TimerHiddenButton.gameObject, 935, 500); 

				// Instructions positions
				SetTweenPosition(TutorialWindowPanel.NumpadIMG.gameObject, 463, 70f); SetSize(TutorialWindowPanel.NumpadIMG, 585, 585); 
				SetTweenPosition(TutorialWindowPanel.HighlightIMG.gameObject, -636, 494); 
				SetTweenPosition(TutorialWindowPanel.HighlightCandidateIMG.gameObject, 45, -372); SetSize(TutorialWindowPanel.HighlightCandidateIMG.gameObject, 267, 267); 
				SetTweenPosition(TutorialWindowPanel.GridIMG.gameObject, -396, 0); SetSize(TutorialWindowPanel.GridIMG.gameObject, 1155, 1155); 
				SetTweenPosition(TutorialWindowPanel.EraserButton.gameObject, 377, -336); SetSize(TutorialWindowPanel.EraserButton.gameObject, 366, 132); 
				SetTweenPosition(TutorialWindowPanel.CandidateButton.gameObject, 668, -336); SetSize(TutorialWindowPanel.CandidateButton.gameObject, 158, 132); 
				SetTweenPosition(TutorialWindowPanel.RandomSolveButton.gameObject, 867, 291); SetSize(TutorialWindowPanel.RandomSolveButton.gameObject, 173, 182); 
				SetTweenPosition(TutorialWindowPanel.ShowErrorsButton.gameObject, 867, 77); SetSize(TutorialWindowPanel.ShowErrorsButton.gameObject, 173, 182); 
				SetTweenPosition(TutorialWindowPanel.SolveButton.gameObject, 867, -148); SetSize(TutorialWindowPanel.SolveButton.gameObject, 173, 182); 

				// Ad banner position adjustment to normal horizontal mode
				if(!_hideAds && !object.ReferenceEquals(_adManager, null))
				{
					_adManager.RequestBanner(new GoogleMobileAds.Api.AdSize(320, 50), GoogleMobileAds.Api.AdPosition.BottomRight);
				}
			}
			else // just for iPod 4s
			{
				SetTweenPosition(ElapsedTimeLabel.gameObject, 890, 482);   
				SetTweenPosition(StatusLabel.gameObject, 895, 438); 
				SetTweenPosition(SoundToggle.gameObject, 1138, 488);
				SetTweenPosition(BackButton.gameObject, 1274, 458);
				SetTweenPosition(HelpButton.gameObject, 1370, 458);   
				SetTweenPosition(RandomSolveButton.gameObject, 356, 284); SetSize(RandomSolveButton.gameObject, 173, 182);
				SetTweenPosition(ShowErrorsButton.gameObject, 356, 68); SetSize(ShowErrorsButton.gameObject, 173, 182);
				SetTweenPosition(SolveButton.gameObject, 356, -150); SetSize(SolveButton.gameObject, 173, 182);
				SetTweenPosition(EraserButton.gameObject, -164f, -340); SetSize(EraserButton.gameObject, 366, 132);
				SetTweenPosition(CandidateButton.gameObject, 138, -340); SetSize(CandidateButton.gameObject, 158, 132);
				if(!_hideAds)
				{
					SetTweenPosition(HideAdButton.gameObject, 359, -340); 
				}
				if(!_hideAds)
				{
					SetSize(HideAdButton.gameObject, 172, 136);
				}
				SetTweenPosition(NumPadPanel.gameObject, -76f, 68f);
				SetTweenPosition(BlocksPanel.gameObject, 53, 0 ); 

				if(PNLogo.gameObject.activeSelf)
				{
					SetTweenPosition(PNLogo.gameObject, 66, -482);   
				}

				SetTweenPosition(ForegroundTimerBorder.gameObject, 425, 466);  SetSize(ForegroundTimerBorder.gameObject, 555, 122);
				SetTweenPosition(ForegroundGridBorder.gameObject, -426, 0);  SetSize(ForegroundGridBorder.gameObject, 1075, 1075);
				SetTweenPosition(ForegroundNumpadBorder.gameObject, 412, 69); SetSize(ForegroundNumpadBorder.gameObject, 603, 663);  
				SetTweenPosition(TimerHiddenButton.gameObject, 894, 483); 

				// Instructions positions
				SetTweenPosition(TutorialWindowPanel.NumpadIMG.gameObject, 406, 69); SetSize(TutorialWindowPanel.NumpadIMG, 585, 585); 
				SetTweenPosition(TutorialWindowPanel.HighlightIMG.gameObject, -655, 466); 
				SetTweenPosition(TutorialWindowPanel.HighlightCandidateIMG.gameObject, -2, -352); SetSize(TutorialWindowPanel.HighlightCandidateIMG.gameObject, 257, 257); 
				SetTweenPosition(TutorialWindowPanel.GridIMG.gameObject, -422, 0); SetSize(TutorialWindowPanel.GridIMG.gameObject, 1105, 1105); 
				SetTweenPosition(TutorialWindowPanel.EraserButton.gameObject, 317, -340); SetSize(TutorialWindowPanel.EraserButton.gameObject, 366, 132); 
				SetTweenPosition(TutorialWindowPanel.CandidateButton.gameObject, 621, -340); SetSize(TutorialWindowPanel.CandidateButton.gameObject, 158, 132); 
				SetTweenPosition(TutorialWindowPanel.RandomSolveButton.gameObject, 837, 275); SetSize(TutorialWindowPanel.RandomSolveButton.gameObject, 173, 182); 
				SetTweenPosition(TutorialWindowPanel.ShowErrorsButton.gameObject, 837, 65); SetSize(TutorialWindowPanel.ShowErrorsButton.gameObject, 173, 182); 
				SetTweenPosition(TutorialWindowPanel.SolveButton.gameObject, 837, -149); SetSize(TutorialWindowPanel.SolveButton.gameObject, 173, 182); 

				// Ad banner position adjustment to normal horizontal mode
				if(!_hideAds && !object.ReferenceEquals(_adManager, null))
				{
					if(Screen.width <= 1136)
					{
						_adManager.RequestBanner(new GoogleMobileAds.Api.AdSize(245, 35), GoogleMobileAds.Api.AdPosition.BottomRight);
					}
					else
					{
						_adManager.RequestBanner(new GoogleMobileAds.Api.AdSize(280, 40), GoogleMobileAds.Api.AdPosition.BottomRight);
					}
				}			
			}
		}
		else 
		{ 
			BackgroundIMG.isOrientationHorizontal = false;

			EraserButton.normalSprite = EraserButton.pressedSprite = ERASER_BUTTON_STATE_UP_PORTRAIT; 
			TutorialWindowPanel.EraserButton.spriteName = ERASER_BUTTON_STATE_UP_PORTRAIT; 
			_eraserButtonSprite.spriteName = ERASER_BUTTON_STATE_DOWN_PORTRAIT;
			ForegroundTimerBorder.spriteName = GAME_TIMER_FOREGROUND_PORTRAIT; // swap asset depending on the orientation, due to shadow offset.
			ForegroundNumpadBorder.spriteName = NUMPAD_FOREGROUND_PORTRAIT; // swap asset depending on the orientation, due to shadow offset.

			SetTweenPosition(TutorialWindowPanel.InstructionWindow.gameObject, 411f, 188f); 	// need odd plate sizings
			SetSize(TutorialWindowPanel.HighlightIMG, 302, 304);
			
			if(_orientationMgr.ScreenAspectRatio == OrientationManager.SCREEN_RATIO_1_5 || _orientationMgr.ScreenAspectRatio == OrientationManager.SCREEN_RATIO_1_3)
			{
				SetTweenPosition(ElapsedTimeLabel.gameObject, 0, 405);   
				if(StatusLabel)
				{
					SetTweenPosition(StatusLabel.gameObject, 0, 354); 
				}
				SetTweenPosition(SoundToggle.gameObject, 238,415);
				SetTweenPosition(BackButton.gameObject, -476, 402);
				SetTweenPosition(HelpButton.gameObject, 476, 402);
				SetTweenPosition(RandomSolveButton.gameObject, -383, 11); SetSize(RandomSolveButton.gameObject, 340, 125);
				SetTweenPosition(ShowErrorsButton.gameObject, -383, -128); SetSize(ShowErrorsButton.gameObject, 340, 125);
				SetTweenPosition(SolveButton.gameObject, -383, -270); SetSize(SolveButton.gameObject, 340, 125);
				SetTweenPosition(EraserButton.gameObject, 455, -135); SetSize(EraserButton.gameObject, 158, 148);
				SetTweenPosition(CandidateButton.gameObject, 455, 11); SetSize(CandidateButton.gameObject, 158, 132);
				if(!_hideAds)
				{
					SetTweenPosition(HideAdButton.gameObject, 455, -280); 
				}
				if(!_hideAds)
				{
					SetSize(HideAdButton.gameObject, 158, 125);
				}
				SetTweenPosition(NumPadPanel.gameObject, 76, -117); 
				SetTweenPosition(BlocksPanel.gameObject, 0, -267); 

				if(PNLogo.gameObject.activeSelf)
				{
					SetTweenPosition(PNLogo.gameObject, 0, -430);   
				}

				SetTweenPosition(ForegroundTimerBorder.gameObject, 0, 870);  SetSize(ForegroundTimerBorder.gameObject, 555, 122);
				SetTweenPosition(ForegroundGridBorder.gameObject, 0, 210);  SetSize(ForegroundGridBorder.gameObject, 1200, 1200);
				SetTweenPosition(ForegroundNumpadBorder.gameObject, 77, -603); SetSize(ForegroundNumpadBorder.gameObject, 465, 430);  
				SetTweenPosition(TimerHiddenButton.gameObject, 0, 404); 

				// Instructions positions
				SetTweenPosition(TutorialWindowPanel.NumpadIMG.gameObject, 79, -598); SetSize(TutorialWindowPanel.NumpadIMG, 410, 410); 
				SetTweenPosition(TutorialWindowPanel.HighlightIMG.gameObject, -253, 728); 
				SetTweenPosition(TutorialWindowPanel.HighlightCandidateIMG.gameObject, 457, -167); SetSize(TutorialWindowPanel.HighlightCandidateIMG.gameObject, 275, 275); 
				SetTweenPosition(TutorialWindowPanel.GridIMG.gameObject, 0, 210); SetSize(TutorialWindowPanel.GridIMG.gameObject, 1200, 1200); 
				SetTweenPosition(TutorialWindowPanel.EraserButton.gameObject, 455, -615); SetSize(TutorialWindowPanel.EraserButton.gameObject, 158, 148); 
				SetTweenPosition(TutorialWindowPanel.CandidateButton.gameObject, 455, -469); SetSize(TutorialWindowPanel.CandidateButton.gameObject, 158, 132); 
				SetTweenPosition(TutorialWindowPanel.RandomSolveButton.gameObject, -383, -470); SetSize(TutorialWindowPanel.RandomSolveButton.gameObject, 340, 125); 
				SetTweenPosition(TutorialWindowPanel.ShowErrorsButton.gameObject, -383, -607); SetSize(TutorialWindowPanel.ShowErrorsButton.gameObject, 340, 125); 
				SetTweenPosition(TutorialWindowPanel.SolveButton.gameObject, -383, -747); SetSize(TutorialWindowPanel.SolveButton.gameObject, 340, 125); 

				// Ad banner position adjustment to normal portrait mode
				if(!_hideAds && !object.ReferenceEquals(_adManager, null))
				{
					if(_orientationMgr.ScreenAspectRatio == OrientationManager.SCREEN_RATIO_1_3)
					{
						_adManager.RequestBanner(new GoogleMobileAds.Api.AdSize(640, 50), GoogleMobileAds.Api.AdPosition.Bottom);
					}
					else
					{
						_adManager.RequestBanner(new GoogleMobileAds.Api.AdSize(320, 50), GoogleMobileAds.Api.AdPosition.Bottom);
					}
				}
			}
			else if(_orientationMgr.ScreenAspectRatio == OrientationManager.SCREEN_RATIO_1_6)
			{
				SetTweenPosition(ElapsedTimeLabel.gameObject, 0, 408);   
				if(StatusLabel)
				{
					SetTweenPosition(StatusLabel.gameObject, 0, 357); 
				}
				SetTweenPosition(SoundToggle.gameObject, 236,416);
				SetTweenPosition(BackButton.gameObject, -471, 404);
				SetTweenPosition(HelpButton.gameObject, 471, 404);
				SetTweenPosition(RandomSolveButton.gameObject, -377, 62); SetSize(RandomSolveButton.gameObject, 331, 148);
				SetTweenPosition(ShowErrorsButton.gameObject, -377, -93); SetSize(ShowErrorsButton.gameObject, 331, 148);
				SetTweenPosition(SolveButton.gameObject, -378, -251); SetSize(SolveButton.gameObject, 331, 148);
				SetTweenPosition(EraserButton.gameObject, 455, -96); SetSize(EraserButton.gameObject, 158, 148);
				SetTweenPosition(CandidateButton.gameObject, 455, 62); SetSize(CandidateButton.gameObject, 158, 132);
				if(!_hideAds)
				{
					SetTweenPosition(HideAdButton.gameObject, 456, -253); 
				}
				if(!_hideAds)
				{
					SetSize(HideAdButton.gameObject, 158, 148);
				}
				SetTweenPosition(NumPadPanel.gameObject, 76, -87f);
				SetTweenPosition(BlocksPanel.gameObject, -1, -239); 

				if(PNLogo.gameObject.activeSelf)
				{
					SetTweenPosition(PNLogo.gameObject, 0, -430);   
				}

				SetTweenPosition(ForegroundTimerBorder.gameObject, 0, 873);  SetSize(ForegroundTimerBorder.gameObject, 555, 122);
				SetTweenPosition(ForegroundGridBorder.gameObject, 0, 239);  SetSize(ForegroundGridBorder.gameObject, 1140, 1150);
				SetTweenPosition(ForegroundNumpadBorder.gameObject, 77, -571); SetSize(ForegroundNumpadBorder.gameObject, 538, 502);  
				SetTweenPosition(TimerHiddenButton.gameObject, 0, 407); 

				// Instructions positions
				SetTweenPosition(TutorialWindowPanel.NumpadIMG.gameObject, 78, -570); SetSize(TutorialWindowPanel.NumpadIMG, 465, 465); 
				SetTweenPosition(TutorialWindowPanel.HighlightIMG.gameObject, -242, 735); 
				SetTweenPosition(TutorialWindowPanel.HighlightCandidateIMG.gameObject, 441, -129); SetSize(TutorialWindowPanel.HighlightCandidateIMG.gameObject, 267, 267); 
				SetTweenPosition(TutorialWindowPanel.GridIMG.gameObject, 0, 236); SetSize(TutorialWindowPanel.GridIMG.gameObject, 1155, 1155); 
				SetTweenPosition(TutorialWindowPanel.EraserButton.gameObject, 455, -576); SetSize(TutorialWindowPanel.EraserButton.gameObject, 158, 148); 
				SetTweenPosition(TutorialWindowPanel.CandidateButton.gameObject, 455, -422); SetSize(TutorialWindowPanel.CandidateButton.gameObject, 158, 132); 
				SetTweenPosition(TutorialWindowPanel.RandomSolveButton.gameObject, -377, -423); SetSize(TutorialWindowPanel.RandomSolveButton.gameObject, 331, 148); 
				SetTweenPosition(TutorialWindowPanel.ShowErrorsButton.gameObject, -377, -576); SetSize(TutorialWindowPanel.ShowErrorsButton.gameObject, 331, 148); 
				SetTweenPosition(TutorialWindowPanel.SolveButton.gameObject, -378, -733); SetSize(TutorialWindowPanel.SolveButton.gameObject, 331, 148); 

				// Ad banner position adjustment to normal portrait mode
				if(!_hideAds && !object.ReferenceEquals(_adManager, null))
				{
					_adManager.RequestBanner(new GoogleMobileAds.Api.AdSize(320, 50), GoogleMobileAds.Api.AdPosition.Bottom);
				}
			}
			else // just for iPod 4s
			{
				SetTweenPosition(ElapsedTimeLabel.gameObject, 0, 400);   
				
				SetTweenPosition(SoundToggle.gameObject, 238, 410);       
				SetTweenPosition(BackButton.gameObject, -420, 395);
				SetTweenPosition(HelpButton.gameObject, 420, 395);
				SetTweenPosition(RandomSolveButton.gameObject, -360, 100); SetSize(RandomSolveButton.gameObject, 331, 148);
				SetTweenPosition(ShowErrorsButton.gameObject, -360, -68); SetSize(ShowErrorsButton.gameObject, 331, 148);
				SetTweenPosition(SolveButton.gameObject, -360, -236); SetSize(SolveButton.gameObject, 331, 148);
				SetTweenPosition(EraserButton.gameObject, 446, -64); SetSize(EraserButton.gameObject, 158, 148);
				SetTweenPosition(CandidateButton.gameObject, 446, 100); SetSize(CandidateButton.gameObject, 158, 132);
				if(!_hideAds)
				{
					SetTweenPosition(HideAdButton.gameObject, 446, -236); 
				}
				if(!_hideAds)
				{
					SetSize(HideAdButton.gameObject, 158, 148);
				}
				SetTweenPosition(NumPadPanel.gameObject, 86, -49);
				SetTweenPosition(BlocksPanel.gameObject, 0, -218); 

				if(StatusLabel)
				{
					SetTweenPosition(StatusLabel.gameObject, 0, 349); 
				}

				if(PNLogo.gameObject.activeSelf)
				{
					SetTweenPosition(PNLogo.gameObject, 0, -430);   
				}
				
				SetTweenPosition(ForegroundTimerBorder.gameObject, 0, 865);  SetSize(ForegroundTimerBorder.gameObject, 555, 122);
				SetTweenPosition(ForegroundGridBorder.gameObject, 0, 262);  SetSize(ForegroundGridBorder.gameObject, 1080, 1080);
				SetTweenPosition(ForegroundNumpadBorder.gameObject, 86, -534); SetSize(ForegroundNumpadBorder.gameObject, 556, 522);  
				SetTweenPosition(TimerHiddenButton.gameObject, 0, 400); 

				// Instructions positions
				SetTweenPosition(TutorialWindowPanel.NumpadIMG.gameObject, 83, -531);  SetSize(TutorialWindowPanel.NumpadIMG, 500, 500); 
				SetTweenPosition(TutorialWindowPanel.HighlightIMG.gameObject, -228f, 735); 
				SetTweenPosition(TutorialWindowPanel.HighlightCandidateIMG.gameObject, 423, -91); 
				SetTweenPosition(TutorialWindowPanel.GridIMG.gameObject, 0, 254); SetSize(TutorialWindowPanel.GridIMG.gameObject, 1105, 1105); 
				SetTweenPosition(TutorialWindowPanel.EraserButton.gameObject, 446, -540); SetSize(TutorialWindowPanel.EraserButton.gameObject, 158, 148); 
				SetTweenPosition(TutorialWindowPanel.CandidateButton.gameObject, 446, -381); SetSize(TutorialWindowPanel.CandidateButton.gameObject, 158, 132); 
				SetTweenPosition(TutorialWindowPanel.RandomSolveButton.gameObject, -360, -382); SetSize(TutorialWindowPanel.RandomSolveButton.gameObject, 331, 148); 
				SetTweenPosition(TutorialWindowPanel.ShowErrorsButton.gameObject, -360, -550); SetSize(TutorialWindowPanel.ShowErrorsButton.gameObject, 331, 148); 
				SetTweenPosition(TutorialWindowPanel.SolveButton.gameObject, -360, -716); SetSize(TutorialWindowPanel.SolveButton.gameObject, 331, 148); 

				// Ad banner position adjustment to normal portrait mode
				if(!_hideAds && !object.ReferenceEquals(_adManager, null))
				{
					_adManager.RequestBanner(null, GoogleMobileAds.Api.AdPosition.Bottom);
				}
			}
		}
		
		//cb - Call this to update the num-pad buttons and other orientation-dependent states
		OrientationComplete();
	}

	private void onTutorialPanelViewStateChange(string viewState)
	{
		if(UtilityHelper.DEBUG)
		{
			Debug.Log ("onTutorialViewStateChange() viewState " + viewState);
		}

		if(_orientationMgr.IsHorizontal)
		{
			if(viewState == TutorialPanel.VIEW_STATE_DISPLAY_00)
			{
				SetTweenPosition(TutorialWindowPanel.NextButton.gameObject, -175, -144);
				SetTweenPosition(TutorialWindowPanel.ExitButton.gameObject, 18f, 345f);
			}
			else if(viewState == TutorialPanel.VIEW_STATE_DISPLAY_01)
			{
				SetTweenPosition(TutorialWindowPanel.BackButton.gameObject, -680, -144);
				SetTweenPosition(TutorialWindowPanel.NextButton.gameObject, -175, -144);
				SetTweenPosition(TutorialWindowPanel.ExitButton.gameObject, 18f, 345f);
			}
			else if(viewState == TutorialPanel.VIEW_STATE_DISPLAY_02
					|| viewState == TutorialPanel.VIEW_STATE_DISPLAY_03
					|| viewState == TutorialPanel.VIEW_STATE_DISPLAY_04
					|| viewState == TutorialPanel.VIEW_STATE_DISPLAY_05
					|| viewState == TutorialPanel.VIEW_STATE_DISPLAY_06
			)
			{
				SetTweenPosition(TutorialWindowPanel.BackButton.gameObject, -680, -144);
				SetTweenPosition(TutorialWindowPanel.NextButton.gameObject, -175, -144);
				SetTweenPosition(TutorialWindowPanel.ExitButton.gameObject, 18f, 345f);
			}
			else
			{
				
			}
		}
		else
		{
			if(viewState == TutorialPanel.VIEW_STATE_DISPLAY_00)
			{
				SetTweenPosition(TutorialWindowPanel.NextButton.gameObject, -175, -144);
				SetTweenPosition(TutorialWindowPanel.ExitButton.gameObject, 40f, 345f);
			}
			else if(viewState == TutorialPanel.VIEW_STATE_DISPLAY_01)
			{
				SetTweenPosition(TutorialWindowPanel.BackButton.gameObject, -680, -144);
				SetTweenPosition(TutorialWindowPanel.NextButton.gameObject, -175, -144);
				SetTweenPosition(TutorialWindowPanel.ExitButton.gameObject, 40f, 345f);
			}
			else if(viewState == TutorialPanel.VIEW_STATE_DISPLAY_02
			        || viewState == TutorialPanel.VIEW_STATE_DISPLAY_03
			        || viewState == TutorialPanel.VIEW_STATE_DISPLAY_04
			        || viewState == TutorialPanel.VIEW_STATE_DISPLAY_05
			        || viewState == TutorialPanel.VIEW_STATE_DISPLAY_06
			        )
			{
				SetTweenPosition(TutorialWindowPanel.BackButton.gameObject, -680, -144);
				SetTweenPosition(TutorialWindowPanel.NextButton.gameObject, -175, -144);
				SetTweenPosition(TutorialWindowPanel.ExitButton.gameObject, 40f, 345f);
			}
			else
			{
				if(UtilityHelper.DEBUG)
				{
					Debug.Log ("onTutorialPanelViewStateChange - tutorial step - not handled");
				}
			}
		}

		if(viewState != TutorialPanel.VIEW_STATE_DISPLAY_00)
        {
            OnFireClickSFX();
        }
	}

	private void OnSelectTutorialValue()
	{
		OnFireClickSFX();
	}
	
	private void OnEndOfTutorial()
	{
		OnFireClickSFX();

		if(_enableTimerFirstPass)
		{
			_enableTimerFirstPass = false;

			_currentGame.StartDateString = System.DateTime.Now.ToString();
			_gameModel.CurrentGame = _currentGame;
			ElapsedTimeLabel.PlayTimer(false, _currentGame.StartDateString, System.DateTime.Now.ToString());

			InvokeRepeating(STORE_CURRENT_TIME_FUNCTION, STORE_CURRENT_TIME_REPEAT, STORE_CURRENT_TIME_REPEAT);
		}
		else
		{
			// Resume Timer
			ElapsedTimeLabel.PlayTimer(false, _currentGame.StartDateString, _currentGame.UpdateDateString);
		}
	}

	////////////////// Done Button event Handling //////////////////
	public void OnClickBack()
	{
		// Button Clicked Sound
		OnFireClickSFX();

		AnalyticsServices.TrackEvent("GAME_PRESS_BACK");

		if(!object.ReferenceEquals(_gameController, null))
		{
			_gameController.LoadNewScene(GameController.SCENE_PUZZLE_MENU);
		}
		else if(UtilityHelper.DEBUG)
		{
			Debug.Log("GameMediator - OnClickBack() - GameController does not exist");
		}
	}
	
	////////////////// Help Button Event Handling //////////////////
	public void OnOpenTutorialHelp()
	{
		// Button Clicked Sound
		OnFireClickSFX();
		
		// PAUSE TIMER WHILE PLAYING TUTORIAL
		ElapsedTimeLabel.StopTimer();

		// Store Timer
		StoreCurrentTime();
		
		// Start Tutorial
		AnalyticsServices.TrackEvent("GAME_VIEW_HELP");
		TutorialWindowPanel.ShowPanel = true;
	}
	
	public void OnCloseHelp()
	{
		OnFireClickSFX();
		UtilityHelper.OpenCloseModelWindow(HelpPanelWindow, false);
	}
	
	public void OnContinueHelp()
	{
		OnFireClickSFX();
	}

	public void OnCloseAdPurchaseWindow()
	{
		_currentUser.PurchasedHideAds = _hideAds = true;
		_gameModel.UserData = _currentUser;
		_gameModel.UpdateUserDataViaHLStorage();
		_adManager.HideBannerAd();

		UtilityHelper.OpenCloseModelWindow(AdPanelWindow, false);
	}
	
	public void OnOpenVideoAd()
	{
		// Button Clicked Sound
		OnFireClickSFX();

		// PAUSE TIMER WHILE PLAYING AD
		PauseCurrentTimer();
		
		AdPanelWindow.KillClose();

		UtilityHelper.OpenCloseModelWindow(AdPanelWindow, false);
		AnalyticsServices.TrackEvent("GAME_VIEW_AD");

		bool success = _adManager.PlayAd();
		_gameController.PauseMusic(true);

		if(UtilityHelper.DEBUG)
		{
			Debug.Log ("OnOpenVideoAd() - isConnected " + _gameController.IsConnected);
		}

		if(!_gameController.IsConnected) 
		{
			if(UtilityHelper.DEBUG)
            {
                Debug.Log ("Video Not Ready");
            }

			PromptWindowPanel.Label_02.text = PROMPT_TEXT_DEFAULT_TITLE;
			PromptWindowPanel.Label_01.text = PROMPT_TEXT_NO_NETWORK;
			UtilityHelper.OpenCloseModelWindow(PromptWindowPanel, true);
			_gameController.PauseMusic(false);

			// RESET TIMER AFTER AD
			ElapsedTimeLabel.PlayTimer(false, _currentGame.StartDateString, _currentGame.UpdateDateString);
		}
		else if(!success)
		{
			AnalyticsServices.TrackEvent("ADS_SUPERSONIC_FAILED");

			if(UtilityHelper.DEBUG)
			{
				Debug.Log ("Supersonic Video Ad is not ready.");
			}

			OnCloseVideoAdWindow();
		}
	}

	public void OnCloseVideoAdWindow()
	{
		_gameController.PauseMusic(false);

		// RESET TIMER AFTER AD
		ElapsedTimeLabel.PlayTimer(false, _currentGame.StartDateString, _currentGame.UpdateDateString);
		
		UtilityHelper.OpenCloseModelWindow(VideoAdWindowPanel, false);
		_adViewStateEnabled = false;
		OnAdCallCompleteFunction();
	}

	public void OnShowRank()
	{
		OnFireClickSFX();

		if(VerifyFeedback(OnShowRank))
		{
			return;
		}

		AnalyticsServices.TrackEvent("GAME_PRESS_NEXT");

		if(!object.ReferenceEquals(_gameController, null))
		{
			_gameController.LoadNewScene(GameController.SCENE_BEST_TIMES);
		}
		else if(UtilityHelper.DEBUG)
		{
			Debug.Log ("GameMediator - OnShowRank() - GameController does not exist");
		}
	}

	//cb -  triggered by CELEBRATE panel SHARE button
	public void OnClickOpenShareWindow()
	{
		AnalyticsServices.TrackEvent("GAME_SHARE_GAME_SCORE");
		
		if(_facebookMgr.IsFBUserLoggedIn && _gameController.IsConnected)
		{
			StartShareToFB();
		}
		else if(_gameController.IsConnected)
		{
			// Handle Delegate that triggers Success or Failure from Login attempt
			_facebookMgr.GetLoginStatus = LoginStatusDelegate;
			_facebookMgr.LoginToFB();
		}
		else
		{
			PromptWindowPanel.Label_02.text = PROMPT_TEXT_DEFAULT_TITLE;
			PromptWindowPanel.Label_01.text = PROMPT_TEXT_NO_NETWORK;
			UtilityHelper.OpenCloseModelWindow(PromptWindowPanel, true);
		}
	}
	
	/// <summary>
	/// Facebook - share the completed game for the current user
	/// </summary>
	private void StartShareToFB()
	{
		// Handle Delegate that triggers Success or Failure from Share attempt
		_facebookMgr.GetSharedStatus = ShareStatus;

		// Trigger FB Share	
		_facebookMgr.ShareToFB(_gameModel.UserData.UserFBID, ShareDescription());
	}

	private string ShareDescription()
	{
		string txt = string.Empty;
		string diff = string.Empty;
		
		if(_currentGame.GameDifficulty == GameModel.DIFFICULTY_EASY)
		{
			diff = "An Easy";
		}
		else if(_currentGame.GameDifficulty == GameModel.DIFFICULTY_MEDIUM)
		{
			diff = "A Medium";
		}
		else if(_currentGame.GameDifficulty == GameModel.DIFFICULTY_HARD)
		{
			diff = "A Hard";
		}
		else if(_currentGame.GameDifficulty == GameModel.DIFFICULTY_MASTER)
		{
			diff = "An Expert";
		}
		
		txt = SHARE_FB_INPUT_TEXT_01 + diff + SHARE_FB_INPUT_TEXT_02 + _currentGame.TimeCompleted + SHARE_FB_INPUT_TEXT_03; 	
		
		return txt;
	}

	protected override void HandleFBLinkSuccess()
	{
		base.HandleFBLinkSuccess();

		if(UtilityHelper.DEBUG)
		{
			Debug.Log ("GameMediator - HandleFBLinkSuccess");
		}

		StartShareToFB();
	}

	protected override void HandleFBLinkFail()
	{
		base.HandleFBLinkFail();

		if(UtilityHelper.DEBUG)
		{
			Debug.Log ("GameMediator - HandleFBLinkFail");
		}
	}
	
	//cb -  Handles the status update from FB after attempting to publish the update
	public void ShareStatus(bool successful, string message)
	{
		if(successful)
		{
			// verify achievement is not complete
			if(!object.ReferenceEquals(_gameController, null) && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SHARE_WITH_FRIEND))
			{
				_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SHARE_WITH_FRIEND);
			}

			AnalyticsServices.TrackEvent("FB_SHARE_SUCCESSFUL");
		}
		else
		{
			PromptWindowPanel.Label_02.text = PROMPT_TEXT_DEFAULT_TITLE;
			PromptWindowPanel.Label_01.text = message;
			UtilityHelper.OpenCloseModelWindow(PromptWindowPanel, true);

			AnalyticsServices.TrackEvent("FB_SHARE_FAILED");
		}
	}
	
	public void OnClickCloseCompleteWindow()
	{	
		// same as the shuffle close window button
		OnFireClickSFX();

		if(VerifyFeedback(OnClickCloseCompleteWindow))
		{
			return;
		}

		UtilityHelper.OpenCloseModelWindow(CompletePanelWindow, false);
	}
	
	/// <summary>
	/// Events - NumPad Actions
	/// </summary>
	/// <param name="value">Value.</param>
	public void NumPadEnteredValue(string value)
	{
		//cb - leave erase mode when a value is entered
		if(_eraserToggle.value)
		{
			_eraserToggle.value = false;
			BlocksPanel.IsInEraseMode = false;
		}
		BlocksPanel.SolveBoxMode = SolveButton.ToggleButton.value = false;
		SolveButton.ChangeOnButtonText(false);
		
		_currentValue = value;

		// Setting the value of the Block Panel State
		BlocksPanel.currentValue = _currentValue;
		
		//cb - Alert the app to make the value appear on-screen for the selected cell AND lock it from editing
		BlocksPanel.SetSelectedValueOfBox(_currentValue);
		
		//spr - Plays sound only when non-blank value is selected
		if(_currentValue != GameDataManager.GetBlank())
		{
			AudioManager.PlayAudio(AudioManager.SFX_TOUCH_NUMPAD);
		}	
	}

	/////////////////////////////////////////////////////////////////
	////////////////// Manage selected highlight/toggle  ////////////////
	/////////////////////////////////////////////////////////////////

	// Handles the request to toggle the value inside the active box
	// NOTE - The logic here is supposed to handle both erase and normal use of the function
	// spr - Value input and game verification is handled here
	// spr - run through post game actions here (CheckGameOver, OnGameOver, DisplayCompleteWindow, CheckAchievements, etc)
	public void SetValue(string valueToRemove = "")
	{
		if(_isGameOver)
		{
			OpenComplete();
			return;
		}

		OnFireClickSFX();

		// Test if a highlight is active
		if(GameDataManager.GetCurHighlightedBox() == -1)
		{
			return;
		}

		// If so, get its info
		Box box = BlocksPanel.GetBox(GameDataManager.GetCurHighlightedBox());
		
		// Test if the box is read-only
		if(box.IsBoxFound)
		{
			return;
		}

		//cb - Remove any sudoku overlay muck
		box.ToggleBoxCandidates(false);	

		//then test to see if this value belongs       
		box.SetGuessValue(_currentValue);	
		
		//cb - Test to verify the value added to the cell was correct
		if(_currentValue != GameDataManager.GetBlank() && _currentValue != string.Empty)
		{
			bool isError = false;

			// Determine Correct/Incorrect, based on Error Toggle State
			if(BlocksPanel.EnableShowErrors)
			{
				isError = BlocksPanel.VerifyBoxForError(box);
			}

			// Animate the selected background to bring the player's attention to the value input
			TweenColor tween = UtilityHelper.AnimateColor(box.BackgroundSprite, global::BlocksPanel.TOUCH_ANIMATE_COLOR, Box.HIGHLIGHT_BACKGROUND_COLOR, global::BlocksPanel.TOUCH_ANIMATE_DURATION);
			tween.AddOnFinished(() => { BlocksPanel.SetSelectedValueOfBox(_currentValue); });

			if(isError)
			{
				box.BoxLabel.color = Box.INCORRECT_TEXT_COLOR;
			}
			else if(!box.IsBoxFound)
			{
				box.BoxLabel.color = Box.SELECTED_TEXT_COLOR;
			}
			
			//...tell the numberpad that it doesn't need to listen to the UI space key if there are no more values of this value left on the board
			if(BlocksPanel.IsValueUsedUp(_currentValue) && !this.NumPadPanel.DisabledValues.Contains(_currentValue))
			{
				ToggleNumPadButton(_currentValue);
			}
		}

		//...tell the numberpad that it needs to listen to the UI space key if there are more values of this value left on the board
		if(valueToRemove != string.Empty && valueToRemove != GameDataManager.GetBlank() && _currentValue != valueToRemove
			&&!BlocksPanel.IsValueUsedUp(valueToRemove) && this.NumPadPanel.DisabledValues.Contains(valueToRemove))
		{
			ToggleNumPadButton(valueToRemove);
		}
		
		// CHECK FOR COMPLETION
		_isGameOver = this.BlocksPanel.CheckForCompletion();
		if(_isGameOver)
		{
			GameOver();
		}	
	}

	//cb - ensures that no keyboard keys will be acted upon if there's no box selected, the puzzle's solved, or the currently-selected box is read-only
	private bool CanHighlightBoxChange()
	{
		//cb - Ensure there is a highlighted box selected
		if(GameDataManager.GetCurHighlightedBox() == -1)
		{
			return false;
		}
		
		//cb - Test to ensure the box is not read-only
		int boxID = GameDataManager.GetCurHighlightedBox();
		Box box = this.BlocksPanel.GetBox(boxID);
		if(box.IsBoxFound)
		{
			return false;
		}

		return true;
	}
	
	////////////////// Handling Erase Action //////////////////
	public void OnPressErase()
	{
		//spr note - sets the solve button to off mode
		BlocksPanel.SolveBoxMode = SolveButton.ToggleButton.value = false;
		SolveButton.ChangeOnButtonText(false);
		
		//spr note - sets the candidate button to off mode
		BlocksPanel.CandidateMode = _candidateToggle.value = false;

		//spr - Plays a click for the solve button
		OnFireClickSFX();
		
		NumPadPanel.ClearSelection(false);
		
		// Set Erase Mode
		BlocksPanel.IsInEraseMode = !_eraserToggle.value;
		BlocksPanel.RefreshOverlay(-1);
		
		// Handle Eraser Setting on the Selected box
		if(BlocksPanel.IsInEraseMode)
		{
			NumPadPanel.ClearSelection(false);
			BlocksPanel.currentValue = GameDataManager.GetBlank();
			_currentValue = GameDataManager.GetBlank();
			BlocksPanel.SetSelectedValueOfBox(string.Empty);
		}
		
	}

	/////////////////////////////////////////////////////////////////
	////////////////// Complete Window funcitons //////////////////
	/////////////////////////////////////////////////////////////////
	public void OnPressExitWindow()
	{
		UtilityHelper.OpenCloseModelWindow(CompletePanelWindow, false);
	}
	
	/////////////////////////////////////////////////////////////////
	////////////////// Solve Puzzle functions //////////////////
	/////////////////////////////////////////////////////////////////
	
	public void OnPressShowSolution()
	{
		BlocksPanel.ShowSolution();
		BlocksPanel.SetSelectedValueOfBox(string.Empty);
		NumPadPanel.ClearSelection(false);
		
		CompletePanelWindow.Label_01.text = PROMPT_TEXT_COMPLETED_GAME;
		OpenComplete();
		
		// STOP TIMER
		ElapsedTimeLabel.StopTimer();
	}

	/// <summary>
	/// Solve most of the puzzle
	/// </summary>
	private void OnSolvePuzzle()
	{
		OnFireClickSFX();

	    string[] solvedValues = BlocksPanel.SolveMostOfPuzzle();
	    string strCheckValue = string.Empty;
	    List<string> valueList = new List<string>() {"1", "2", "3", "4", "5", "6", "7", "8", "9"};
	    string strList = string.Empty;

	    // compare set to valueList
	    for(int i = 0; i < solvedValues.Length; i++)
	    {
	        strCheckValue = solvedValues[i];

	        for(int j = 0; j < valueList.Count; j++)
	        {
	            if(valueList[j] != null)
	            {
	                strList = valueList[j];

	                if(strCheckValue == strList)
	                {
	                    valueList.RemoveAt(j);
	                }
	            }
	        }
	    }

	    // left over values must be removed from the list
	    for(int k = 0; k < valueList.Count; k++)
	    {
	        strList = valueList[k];

	        ToggleNumPadButton(strList);
	    }
	}

	/////////////////////////////////////////////////////////////////
	////////////////// Toggle Solve Cell functions //////////////////
	/////////////////////////////////////////////////////////////////
	
	private void EnableSolveCell()
	{
		if(_isGameOver)
		{
			OpenComplete();
			return;
		}

		//spr - Makes sure you're in normal mode
		BlocksPanel.CandidateMode = _candidateToggle.value = false;
		BlocksPanel.IsInEraseMode = _eraserToggle.value = false;
		
		//spr - Plays a click for the solve button
		OnFireClickSFX();
		
		//spr - flip the toggle state of the Solve Cell button
		BlocksPanel.SolveBoxMode = !SolveButton.ToggleButton.value;

		if(BlocksPanel.SolveBoxMode)
		{
			AnalyticsServices.TrackEvent("GAME_SOLVE_CELL");
		}
	}
	
	
	//spr - Callback trigggered when EnableShowCell ENABLES the function
	public void OnSolveCell()
	{
		//spr - changed state back to reflect that your'e done solving
		BlocksPanel.SolveBoxMode = SolveButton.ToggleButton.value = false;

		//spr - changed button name
		SolveButton.ChangeOnButtonText(false);
		
		if(VerifyAdHide(OnSolveCell, OnSolveCellCancel))
		{
			return;
		}

		_adViewStateEnabled = true;

		// Not a perfect game.  Add help penalty to score
		_isPerfectSolveGame = false;

		if(!object.ReferenceEquals(_gameModel, null))
		{
			_gameModel.CurrentGame.UsedHelper = true;
		}
		
		
		//spr - execute the solve cell function on the BlocksPanel
		BlocksPanel.SolveABox();

		CurrentPenalty();
		_penaltyToScore += (int)PENALTY_MED;
		
		//spr - BEGIN PART OF POST GAME ACTION - Check for completion, out of time, etc
		// CHECK FOR COMPLETION
		_isGameOver = this.BlocksPanel.CheckForCompletion(true);
		if(_isGameOver)
		{
			GameOver();
		}	

	}

	private void OnSolveCellCancel()
	{
		if(UtilityHelper.DEBUG)
		{
			Debug.Log ("OnSolveCellCancel");
		}
	}

	////////////////// Secret Solve Event Handling //////////////////
	// Used to solve entire Puzzle without changing gameMode, assets or states
	private void OnSecretSolveAll()
	{
		if(HelpButton.state == UIButtonColor.State.Pressed && SolveButton.MainButton.state == UIButtonColor.State.Pressed)
		{
			OnSolvePuzzle();
		}
	}
	/////////////////////////////////////////////////////////////////
	////////////////// Toggle ShowErrors functions //////////////////
	/////////////////////////////////////////////////////////////////
	private void EnableShowErrorsState()
	{
		//spr - GET TO THIS FUNCTION BY PRESSING SHOWERRORSBUTTON
		if(_isGameOver)
		{
			OpenComplete();
			return;
		}

		//cb - If the toggle is off, put up the ad dialog	
		if(!BlocksPanel.EnableShowErrors)
		{
			if(VerifyAdHide(EnableShowErrorsState, OnChangeShowErrorsToggle))
			{
				return;
			}
		}
		else
		{
			// Play the close sound here - OnCloseAdWindow() doesn't get to play it...
			OnFireClickSFX();
		}

		_adViewStateEnabled = true;

		// Not a perfect game.  Add help penalty to score
		_isPerfectSolveGame = false;

		if(!object.ReferenceEquals(_gameModel, null))
		{
			_gameModel.CurrentGame.UsedHelper = true;
		}



		BlocksPanel.EnableShowErrors = !BlocksPanel.EnableShowErrors;

		if(BlocksPanel.EnableShowErrors)
		{
			AnalyticsServices.TrackEvent("GAME_SHOW_ERRORS");
		}

		OnChangeShowErrorsToggle();
		
		//cb - Set up the board immediately afterwards if the user turns on error responses this way
		if(BlocksPanel.EnableShowErrors)
		{
			BlocksPanel.ShowErrors();
			
			BlocksPanel.SetSelectedValueOfBox(_currentValue);

			// default penalty
			CurrentPenalty();
			_penaltyToScore += (int)PENALTY_BIG;
		}
		//cb - Or clean things up if the user turns the error responses off this way
		else
		{
			BlocksPanel.SetSelectedValueOfBox(_currentValue);
		}	
	}

	//spr - Changes the visual state and animation of the ShowErrors toggle-button
	private void OnChangeShowErrorsToggle()
	{
		ShowErrorsButton.ToggleButton.value = BlocksPanel.EnableShowErrors;
		ShowErrorsButton.ChangeOnButtonText(BlocksPanel.EnableShowErrors);
	}

	/// <summary>
	/// Shows the ad.
	/// </summary>
	private bool VerifyAdHide(System.Action CallFunctionComplete, System.Action CallFunctionCancel)
	{
		if(_hideAds || _gameModel.AreAdsDisabledForHelpers)
		{
			_adViewStateEnabled = false;

			// Play the close sound here - OnCloseAdWindow() doesn't get to play it...
			OnFireClickSFX();
		}

		//cb - If the toggle is off, put up the ad dialog	
		if(_adViewStateEnabled)
		{
			OnFireClickSFX();

			OpenAdWindow();

			OnAdCallCompleteFunction = CallFunctionComplete;

			if(!object.ReferenceEquals(CallFunctionCancel, null))
			{
				OnAdCallCancelFunction = CallFunctionCancel;
			}
		}

		return _adViewStateEnabled;
	}

	/////////////////////////////////////////////////////////////////
	////////////////// Solve Random functions //////////////////
	/////////////////////////////////////////////////////////////////
	private void OnRandomSolve()
	{
		if(_isGameOver)
		{
			OpenComplete();
			return;
		}

		//spr - Makes sure you're in normal mode
		BlocksPanel.SolveBoxMode = SolveButton.ToggleButton.value = false;
		SolveButton.ChangeOnButtonText(false);
		BlocksPanel.CandidateMode = _candidateToggle.value = false;
		BlocksPanel.IsInEraseMode = _eraserToggle.value = false;

		if(VerifyAdHide(OnRandomSolve, OnRandomSolveCancel))
		{
			return;
		}

		AnalyticsServices.TrackEvent("GAME_RANDOM_SOLVE");

		_adViewStateEnabled = true;

		// Not a perfect game.  Add help penalty to score
		_isPerfectSolveGame = false;

		if(!object.ReferenceEquals(_gameModel, null))
		{
			_gameModel.CurrentGame.UsedHelper = true;
		}

		//spr - execute the solve random cell function on the BlocksPanel
		BlocksPanel.RandomSolveABox();
		BlocksPanel.SetSelectedValueOfBox(BlocksPanel.currentValue);

		CurrentPenalty();
		_penaltyToScore += (int)PENALTY_SMALL;
		
		//spr - BEGIN PART OF POST GAME ACTION - Check for completion, out of time, etc
		// CHECK FOR COMPLETION
		_isGameOver = this.BlocksPanel.CheckForCompletion(true);
		if(_isGameOver)
		{
			GameOver();
		}	
	}
	
	private void OnRandomSolveCancel()
	{
		if(UtilityHelper.DEBUG)
		{
			Debug.Log ("OnRandomSolveCancel");
		}
	}
	
	/////////////////////////////////////////////////////////////////
	////////////////// Toggle HideAd function /////////////////
	/////////////////////////////////////////////////////////////////	
	private void OnHideAD()
	{	
		BlocksPanel.SolveBoxMode = SolveButton.ToggleButton.value = false;
		SolveButton.ChangeOnButtonText(false);
		BlocksPanel.IsInEraseMode = _eraserToggle.value = false;
		BlocksPanel.CandidateMode = _candidateToggle.value = false;

		OnFireClickSFX();

		AnalyticsServices.TrackEvent("GAME_HIDE_AD");

		if(_purchaseManager.isInitialized)
		{    
			// Observer to handle end of purchase events
			PurchaseSuccess += HandlePurchaseSuccess;
			PurchaseFail += HandlePurchaseFail;
			PurchaseError += HandlePurchaseError;
			
			_purchaseManager.purchaseProductIDWithCallbacks(PurchaseManager.PRODUCT_ID_REMOVE_ADS, PurchaseSuccess, PurchaseFail, PurchaseError);
		}
		else
		{
			// Game is winding down at the time of request
			PromptWindowPanel.Label_02.text = PROMPT_TEXT_DEFAULT_TITLE;
			PromptWindowPanel.Label_01.text = PROMPT_TEXT_NO_NETWORK;
			UtilityHelper.OpenCloseModelWindow(PromptWindowPanel, true);
		}

		// Close open Ad panel regardless
		UtilityHelper.OpenCloseModelWindow(AdPanelWindow, false);

	}
	
	////////////////// End of game stuff //////////////////
	
	private void GameOver()
	{
		//cb - This will prevent the player from making any input to the NumPad
		this.NumPadPanel.ClearSelection(true);
		
		//cb - Slightly delay the celebration window, so the user can see that the game's completed
		StartCoroutine(BeginGameOver());
	}
	
	private IEnumerator BeginGameOver(){

		yield return new WaitForSeconds(0.5f);
		
		UtilityHelper.OpenCloseModelWindow(BusyIndicatorWindow, true);

		StartCoroutine("MidGameOver");
		StartCoroutine("PostGameOver");
	}
	
	private IEnumerator MidGameOver()
	{
		yield return new WaitForSeconds(GAMEOVER_DELAY);
		
		// update celebrate label
		CompletePanelWindow.Label_01.text = PROMPT_TEXT_COMPLETED_GAME;
		
		//cb - Pause the timer
		_currentGame.IsInPlay = false;
		ElapsedTimeLabel.StopTimer();
		
		// update timer display data
		_currentGame.UpdateDateString = System.Convert.ToDateTime(_currentGame.StartDateString).AddSeconds(ElapsedTimeLabel.CurrentElapsedTime.TotalSeconds).ToString();
		_currentGame.TimeCompleted = ElapsedTimeLabel.CurrentElapsedTime.ToString();
		
		// update celeberate text
		CompletePanelWindow.Label_02.text = PROMPT_TEXT_YOUR_SCORE + _currentGame.TimeCompleted;
		
		// store score to game
		_currentGame.Score = GetScore(ElapsedTimeLabel.CurrentTime);
		
		//cb - Store the updated game info to the user and update the store
		_gameModel.CurrentGame = _currentGame;
		_gameModel.UpdateCurrentGameViaHLStorage();
		
		_currentUser.CurrentGameKey = string.Empty;
		_currentUser.GameCountList = _gameModel.SetUserGameCount(_currentUser, _gameModel.CurrentGame.GameDifficulty);
		_gameModel.UserData = _currentUser;
		_gameModel.UpdateUserDataViaHLStorage();
		
		AnalyticsServices.TrackEvent("GAME_COMPLETE");	
		
		// Increase game count per session
		_gameModel.SetCompletedGameCount();
		
		int COUNT_FEEDBACK_MOD = 2;
		
		if(_gameModel.OpenFeedbackReviewWindow)
		{
			// feedback can only open after every X game comletions
			if(_gameModel.CompleteGameCount % COUNT_FEEDBACK_MOD == 0)
			{
				_feedbackViewStateEnabled = true;
			}
			else
			{
				_feedbackViewStateEnabled = false;
			}
		}
		else
		{
			_feedbackViewStateEnabled = false;
		}
	}
	
	private IEnumerator PostGameOver()
	{
		yield return new WaitForSeconds(1f);
		
		UtilityHelper.OpenCloseModelWindow(BusyIndicatorWindow, false);
		
		// achievements will open celebration completion at the end of a wave of achievements
		if(!CheckDisplayAchievements())
		{
			OpenComplete();
		}

		BlocksPanel.SetSelectedValueOfBox(string.Empty);
	}

	/// <summary>
	/// Check for the achievement displays for Completes and Helper
	/// </summary>
	/// <returns><c>true</c>, if display achievements was checked, <c>false</c> otherwise.</returns>
	private bool CheckDisplayAchievements()
	{
		bool isAchievementComplete = false;

		bool isAchievementTotalComplete = false;
		bool isAchievementDifficultyComplete = false;
		bool isAchievementScoreComplete = false;

		// check if any achievements are pending
		if(_gameModel.AchievementList.Count <= 0)
		{
			return isAchievementComplete;
		}

		// verify completion achievements
		string[] arrCompletes = _currentUser.GameCountList.Split(',');

		var count_EASY = System.Convert.ToInt16(arrCompletes[0].Split('=')[1]);
		var count_MED = System.Convert.ToInt16(arrCompletes[1].Split('=')[1]);
		var count_HARD = System.Convert.ToInt16(arrCompletes[2].Split('=')[1]);
		var count_MASTER = System.Convert.ToInt16(arrCompletes[3].Split('=')[1]);

		var count_SUM = count_EASY + count_MED + count_HARD + count_MASTER;

		if(_isPerfectSolveGame && UtilityHelper.DEBUG)
		{
			Debug.Log ("CheckDisplayAchievements() - This is a perfect solve game");
		}

		if(!object.ReferenceEquals(_gameController, null))
		{
			// solve 1 puzzle achievement
			if(!_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_COMPLETE_1_PUZZLE))
			{
				isAchievementComplete = true;
				_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_COMPLETE_1_PUZZLE);
			}

			// used helps achievement
			if(_gameModel.CurrentGame.UsedHelper && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_HELPER))
			{
				isAchievementComplete = true;
				_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_HELPER);
			}

			// total completed
			isAchievementTotalComplete = GetTotalPuzzleAchievements(count_SUM);

			// difficulty completed
			// difficulty achievement worked in tandem with the perfect solve acheivements
			if(_gameModel.CurrentGame.GameDifficulty == GameModel.DIFFICULTY_EASY)
			{
				isAchievementDifficultyComplete = GetEasyAchievements(count_EASY);
			}

			if(_gameModel.CurrentGame.GameDifficulty == GameModel.DIFFICULTY_MEDIUM)
			{
				isAchievementDifficultyComplete = GetMediumAchievements(count_MED);
			}
			
			if(_gameModel.CurrentGame.GameDifficulty == GameModel.DIFFICULTY_HARD)
			{
				isAchievementDifficultyComplete = GetHardAchievements(count_HARD);
			}
			
			if(_gameModel.CurrentGame.GameDifficulty == GameModel.DIFFICULTY_MASTER)
			{
				isAchievementDifficultyComplete = GetExpertAchievements(count_MASTER);
			}
		}

		return isAchievementComplete || isAchievementDifficultyComplete || isAchievementTotalComplete || isAchievementScoreComplete;
	}

	private bool GetTotalPuzzleAchievements(int totalPuzzles)
	{
		bool isAchievementTotalPuzzleComplete = false;
		
		//spr - ensure taht the achievement will not be set more than once
		// total solve achievements
		if(totalPuzzles >= ACHIEVEMENTS_3 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_003_PUZZLES))
		{
			isAchievementTotalPuzzleComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_003_PUZZLES);
		}

		if(totalPuzzles >= ACHIEVEMENTS_7 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_007_PUZZLES))
		{
			isAchievementTotalPuzzleComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_007_PUZZLES);
		}
		
		if(totalPuzzles >= ACHIEVEMENTS_15 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_015_PUZZLES))
		{
			isAchievementTotalPuzzleComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_015_PUZZLES);
		}
		
		if(totalPuzzles >= ACHIEVEMENTS_30 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_030_PUZZLES))
		{
			isAchievementTotalPuzzleComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_030_PUZZLES);
		}
		
		if(totalPuzzles >= ACHIEVEMENTS_60 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_060_PUZZLES))
		{
			isAchievementTotalPuzzleComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_060_PUZZLES);
		}
		
		if(totalPuzzles >= ACHIEVEMENTS_125 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_125_PUZZLES))
		{
			isAchievementTotalPuzzleComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_125_PUZZLES);
		}

		if(totalPuzzles >= ACHIEVEMENTS_250 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_250_PUZZLES))
		{
			isAchievementTotalPuzzleComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_250_PUZZLES);
		}

		if(totalPuzzles >= ACHIEVEMENTS_500 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_500_PUZZLES))
		{
			isAchievementTotalPuzzleComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_500_PUZZLES);
		}

		return isAchievementTotalPuzzleComplete;
	}

	private bool GetEasyAchievements(int easyCount)
	{
		bool isAchievementEasyComplete = false;

		//spr - ensure taht the achievement will not be set more than once
		if(easyCount >= ACHIEVEMENTS_5 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_EASY_005))
		{
			isAchievementEasyComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_EASY_005);
		}
		
		if(easyCount >= ACHIEVEMENTS_10 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_EASY_010))
		{
			isAchievementEasyComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_EASY_010);
		}
		
		if(easyCount >= ACHIEVEMENTS_25 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_EASY_025))
		{
			isAchievementEasyComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_EASY_025);
		}
		
		if(easyCount >= ACHIEVEMENTS_50 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_EASY_050))
		{
			isAchievementEasyComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_EASY_050);
		}
		
		if(easyCount >= ACHIEVEMENTS_100 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_EASY_100))
		{
			isAchievementEasyComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_EASY_100);
		}

		if(easyCount >= ACHIEVEMENTS_200 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_EASY_200))
		{
			isAchievementEasyComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_EASY_200);
		}
		
		return isAchievementEasyComplete;
	}
	
	private bool GetMediumAchievements(int medCount)
	{
		bool isAchievementMedComplete = false;

		//spr - ensure taht the achievement will not be set more than once
		if(medCount >= ACHIEVEMENTS_5 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_MED_005))
		{
			isAchievementMedComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_MED_005);
		}
		
		if(medCount >= ACHIEVEMENTS_10 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_MED_010))
		{
			isAchievementMedComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_MED_010);
		}
		
		if(medCount >= ACHIEVEMENTS_25 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_MED_025))
		{
			isAchievementMedComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_MED_025);
		}
		
		if(medCount >= ACHIEVEMENTS_50 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_MED_050))
		{
			isAchievementMedComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_MED_050);
		}
		
		if(medCount >= ACHIEVEMENTS_100 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_MED_100))
		{
			isAchievementMedComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_MED_100);
		}

		if(medCount >= ACHIEVEMENTS_200 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_MED_200))
		{
			isAchievementMedComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_MED_200);
		}
		
		return isAchievementMedComplete;
	}
	
	private bool GetHardAchievements(int hardCount)
	{
		bool isAchievementHardComplete = false;

		//spr - ensure taht the achievement will not be set more than once
		if(hardCount >= ACHIEVEMENTS_5 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_HARD_005))
		{
			isAchievementHardComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_HARD_005);
		}
		
		if(hardCount >= ACHIEVEMENTS_10 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_HARD_010))
		{
			isAchievementHardComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_HARD_010);
		}
		
		if(hardCount >= ACHIEVEMENTS_25 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_HARD_025))
		{
			isAchievementHardComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_HARD_025);
		}
		
		if(hardCount >= ACHIEVEMENTS_50 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_HARD_050))
		{
			isAchievementHardComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_HARD_050);
		}
		
		if(hardCount >= ACHIEVEMENTS_100 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_HARD_100))
		{
			isAchievementHardComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_HARD_100);
		}

		if(hardCount >= ACHIEVEMENTS_200 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_HARD_200))
		{
			isAchievementHardComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_HARD_200);
		}
		
		return isAchievementHardComplete;
	}
	
	private bool GetExpertAchievements(int expertCount)
	{
		bool isAchievementExpertComplete = false;

		//spr - ensure taht the achievement will not be set more than once
		if(expertCount >= ACHIEVEMENTS_5 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_EXPERT_005))
		{
			isAchievementExpertComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_EXPERT_005);
		}
		
		if(expertCount >= ACHIEVEMENTS_10 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_EXPERT_010))
		{
			isAchievementExpertComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_EXPERT_010);
		}
		
		if(expertCount >= ACHIEVEMENTS_25 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_EXPERT_025))
		{
			isAchievementExpertComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_EXPERT_025);
		}
		
		if(expertCount >= ACHIEVEMENTS_50 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_EXPERT_050))
		{
			isAchievementExpertComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_EXPERT_050);
		}
		
		if(expertCount >= ACHIEVEMENTS_100 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_EXPERT_100))
		{
			isAchievementExpertComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_EXPERT_100);
		}

		if(expertCount >= ACHIEVEMENTS_200 && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_SOLVED_EXPERT_200))
		{
			isAchievementExpertComplete = true;
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_SOLVED_EXPERT_200);
		}
		
		return isAchievementExpertComplete;
	}	
	
	private string GetScore(float timeElapsed)
	{
		float baseScore = 0;
		float minScore = 0;
		
		// note = penalty reduces score. Minimum = default score
		if(_gameModel.CurrentGame.GameDifficulty.ToLower() == GameModel.DIFFICULTY_EASY.ToLower())
		{
			baseScore = EASY_BASE_SCORE;
			minScore = EASY_MIN_SCORE;
		}
		else if(_gameModel.CurrentGame.GameDifficulty.ToLower() == GameModel.DIFFICULTY_MEDIUM.ToLower())
		{
			baseScore = MEDIUM_BASE_SCORE;
			minScore = MEDIUM_MIN_SCORE;
		}
		else if(_gameModel.CurrentGame.GameDifficulty.ToLower() == GameModel.DIFFICULTY_HARD.ToLower())
		{
			baseScore = HARD_BASE_SCORE;
			minScore = HARD_MIN_SCORE;
		}
		else if(_gameModel.CurrentGame.GameDifficulty.ToLower() == GameModel.DIFFICULTY_MASTER.ToLower())
		{
			baseScore = MASTER_BASE_SCORE;
			minScore = MASTER_MIN_SCORE;
		}
		
		baseScore = baseScore - timeElapsed - _penaltyToScore;
		
		// score cannot go below the default min score
		if(baseScore < minScore) 
		{
			baseScore = minScore;
		}

		return Mathf.Round(baseScore).ToString();
	}
	
	private void CurrentPenalty()
	{
		float penaltyAmt_01 = 0.5f;
		float penaltyAmt_02 = 0.2f;
		float penaltyAmt_03 = 0.01f;

		//cb - adjust score depending on difficult
		if(_gameModel.CurrentGame.GameDifficulty.ToLower() == GameModel.DIFFICULTY_EASY.ToLower())
		{
			PENALTY_BIG = (EASY_BASE_SCORE - ElapsedTimeLabel.CurrentTime) * penaltyAmt_01;
			PENALTY_MED = (EASY_BASE_SCORE - ElapsedTimeLabel.CurrentTime) * penaltyAmt_02;
			PENALTY_SMALL = (EASY_BASE_SCORE - ElapsedTimeLabel.CurrentTime) * penaltyAmt_03;
		}
		else if(_gameModel.CurrentGame.GameDifficulty.ToLower() == GameModel.DIFFICULTY_MEDIUM.ToLower())
		{
			PENALTY_BIG = (MEDIUM_BASE_SCORE - ElapsedTimeLabel.CurrentTime) * penaltyAmt_01;
			PENALTY_MED = (MEDIUM_BASE_SCORE - ElapsedTimeLabel.CurrentTime) * penaltyAmt_02;
			PENALTY_SMALL = (MEDIUM_BASE_SCORE - ElapsedTimeLabel.CurrentTime) * penaltyAmt_03;
		}
		else if(_gameModel.CurrentGame.GameDifficulty.ToLower() == GameModel.DIFFICULTY_HARD.ToLower())
		{
			PENALTY_BIG = (HARD_BASE_SCORE - ElapsedTimeLabel.CurrentTime) * penaltyAmt_01;
			PENALTY_MED = (HARD_BASE_SCORE - ElapsedTimeLabel.CurrentTime) * penaltyAmt_02;
			PENALTY_SMALL = (HARD_BASE_SCORE - ElapsedTimeLabel.CurrentTime) * penaltyAmt_03;
		}
		else if(_gameModel.CurrentGame.GameDifficulty.ToLower() == GameModel.DIFFICULTY_MASTER.ToLower())
		{
			PENALTY_BIG = (MASTER_BASE_SCORE - ElapsedTimeLabel.CurrentTime) * penaltyAmt_01;
			PENALTY_MED = (MASTER_BASE_SCORE - ElapsedTimeLabel.CurrentTime) * penaltyAmt_02;
			PENALTY_SMALL = (MASTER_BASE_SCORE - ElapsedTimeLabel.CurrentTime) * penaltyAmt_03;
		}
	}
	
	public void OnOpenPromptWindow()
	{
		PromptWindowPanel.Label_02.text = string.Empty;
		PromptWindowPanel.Label_01.text = PROMPT_TEXT_LEADERBOARD_COMING_SOON;
		UtilityHelper.OpenCloseModelWindow(PromptWindowPanel, true);
	}

	public void OnOpenEmptySelectionPromptWindow()
	{
		OnFireClickSFX();
		UtilityHelper.OpenCloseModelWindow(HelpPanelWindow, true);
	}

	public void OnClosePromptWindow()
	{
		OnFireClickSFX();
		UtilityHelper.OpenCloseModelWindow(PromptWindowPanel, false);
	}
	
	//spr - connected to the value removed callback in BlocksPanel
	public void OnValueRemoved(string value = "")
	{
		//spr - reactivate the numpad button if there are still glyphs left on screen.  turns back on the numpad listening function for that value
		if(!BlocksPanel.IsValueUsedUp(value) && this.NumPadPanel.DisabledValues.Contains(value))
		{
			ToggleNumPadButton(value);
		}
	}
	
	public void OnValueAdded(string value)
	{
		if(BlocksPanel.IsValueUsedUp(value) && !this.NumPadPanel.DisabledValues.Contains(value))
		{
			ToggleNumPadButton(value);
		}
	}

	//cb - This method will be used to dispatch an event containing the purchased token
	public void HandlePurchaseSuccess()
	{
		PurchaseSuccess -= HandlePurchaseSuccess;
		PurchaseFail -= HandlePurchaseFail;
		PurchaseError -= HandlePurchaseError;

		AnalyticsServices.TrackEvent("IAP_PURCHASE_SUCCESSFUL");

		_currentUser.PurchasedHideAds = _hideAds = true;
		_gameModel.UserData = _currentUser;
		_gameModel.UpdateUserDataViaHLStorage();

		HideAdButton.gameObject.SetActive(false);
		_adManager.HideBannerAd();
	}
	
	//cb - This method will display a message to the user that there was a transaction failure
	public void HandlePurchaseFail()
	{
		PurchaseSuccess -= HandlePurchaseSuccess;
		PurchaseFail -= HandlePurchaseFail;
		PurchaseError -= HandlePurchaseError;

		if(UtilityHelper.DEBUG)
		{
			Debug.Log ("HandlePurchaseFail occured");
		}
		
		PromptWindowPanel.Label_02.text = PROMPT_TEXT_DEFAULT_TITLE;
		PromptWindowPanel.Label_01.text = PROMPT_TEXT_NO_NETWORK;
		UtilityHelper.OpenCloseModelWindow(PromptWindowPanel, true);
	}
	
	public void HandlePurchaseError()
	{
		PurchaseSuccess -= HandlePurchaseSuccess;
		PurchaseFail -= HandlePurchaseFail;
		PurchaseError -= HandlePurchaseError;

		if(UtilityHelper.DEBUG)
		{
			Debug.Log ("HandlePurchaseError occured");
		}
		
		PromptWindowPanel.Label_02.text = PROMPT_TEXT_DEFAULT_TITLE;
		PromptWindowPanel.Label_01.text = PROMPT_TEXT_NO_NETWORK;
		UtilityHelper.OpenCloseModelWindow(PromptWindowPanel, true);
	}

	private void OnHandleAllCellsComplete()
	{
		BlocksPanel.AllCellsCompleteAction -= OnHandleAllCellsComplete;

		if(!object.ReferenceEquals(_gameController, null) && !_gameController.CheckAchievementComplete(GameModel.GAME_ACHIEVE_COMPLETE_BLOCK))
		{
			PauseCurrentTimer();
			_gameController.DisplayAchievementPanel(GameModel.GAME_ACHIEVE_COMPLETE_BLOCK);
		}
	}

	private void OnErrorInPuzzleComplete()
	{
		if(!_errorInPuzzleHasPopup)
		{
			_errorInPuzzleHasPopup = true;
			
			_isPerfectSolveGame = false;
			
			PromptWindowPanel.Label_02.text = PROMPT_TEXT_ERRORS_IN_PUZZLE_TITLE;
			PromptWindowPanel.Label_01.text = PROMPT_TEXT_ERRORS_IN_PUZZLE;
			UtilityHelper.OpenCloseModelWindow(PromptWindowPanel, true);
		}
	}

	private void OnAchievementOpen(AchievementVO achieveData)
	{
		AchievementPopupPanel.AddAchievement(achieveData);
		AchievementPopupPanel.ShowPanel = true;
	}

	private void OnAchievementDisplayed()
	{	
		if(_isGameOver)
		{
			OpenComplete();
		}
	}

	private void OnAchievementClosed()
	{
		ReplayCurrentTimer();
		OnFireClickSFX();
	}

	private void OnCandidateMode()
	{
		BlocksPanel.SolveBoxMode = SolveButton.ToggleButton.value = false;
		SolveButton.ChangeOnButtonText(false);
		BlocksPanel.IsInEraseMode = _eraserToggle.value = false;

		BlocksPanel.CandidateMode = !_candidateToggle.value;

		OnFireClickSFX();

		if(BlocksPanel.CandidateMode)
		{
			AnalyticsServices.TrackEvent("GAME_ENABLE_CANDIDATES");
		}
	}

	////////////////// Logo //////////////////
	private void OnLogoClick()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("URL", GameModel.URL_DRALAZO);
		AnalyticsServices.TrackEvent("PN_LOGO_GO_TO_STORE", parameters);
		
		#if !UNITY_EDITOR
		// Test for web browser
		Application.OpenURL (GameModel.URL_DRALAZO);
		#else
		Debug.Log("GameMediator.OnLogoClick() - no web browser");
		#endif
	}

	private void ToggleNumPadButton(string value)
	{
		this.NumPadPanel.ToggleButton(value);

		// store disabled buttons
		if(_currentGame != null)
		{
			_currentGame.DisabledValues = this.NumPadPanel.DisabledValues;
			_gameModel.CurrentGame = _currentGame;
		}
	}

	////////////////////// Display Feedback panel /////////////////
	private bool VerifyFeedback(System.Action CallFunctionComplete)
	{
		if(_feedbackViewStateEnabled)
		{
			DisplayFeedbackReview();
			
			OnFeedbackCallCompleteFunction = CallFunctionComplete;
		}
		
		return _feedbackViewStateEnabled;
	}

	private void DisplayFeedbackReview()
	{
		if(_gameModel.OpenFeedbackReviewWindow)
		{
			UtilityHelper.OpenCloseModelWindow(FeedbackWindow, true);
			UtilityHelper.OpenCloseModelWindow(CompletePanelWindow, false);
		}
	}
	
	private void OnOpenFeedbackReview()
	{
		OnFireClickSFX();

		AnalyticsServices.TrackEvent("FEEDBACK_OPENED");
		
		#if !UNITY_EDITOR
		//cb - Ensure there's a web browser installed
		Application.OpenURL(GameModel.URL_TALBELIX_SUDOKU_FEEDBACK);
		#else
		Debug.Log("GameMediator.OnOpenFeedbackReview() - no webbrowser when running this on development");
		#endif
		
		UtilityHelper.OpenCloseModelWindow(FeedbackWindow, false);
		_feedbackViewStateEnabled = false;
		_gameModel.OpenFeedbackReviewWindow = false;
		OnFeedbackCallCompleteFunction();
	}
	
	private void OnCloseFeedbackReviewForever()
	{
		OnFireClickSFX();

		AnalyticsServices.TrackEvent("FEEDBACK_CLOSED_DISABLED");

		UtilityHelper.OpenCloseModelWindow(FeedbackWindow, false);
		_feedbackViewStateEnabled = false;
		_gameModel.OpenFeedbackReviewWindow = false;
		OnFeedbackCallCompleteFunction();
	}
	
	private void OnCloseFeedbackWindow()
	{
		UtilityHelper.OpenCloseModelWindow(FeedbackWindow, false);
		_feedbackViewStateEnabled = false;
		_gameModel.OpenFeedbackReviewWindow = true;
		OnFeedbackCallCompleteFunction();
	}

	////////////////////// Timer Store current time //////////////////
	private void StoreCurrentTime()
	{
		// do not save timer after game has been completed.
		if(!object.ReferenceEquals(_currentGame, null) && _currentGame.IsInPlay)
		{
			_currentGame.UpdateDateString = System.Convert.ToDateTime(_currentGame.StartDateString).AddSeconds(ElapsedTimeLabel.CurrentElapsedTime.TotalSeconds).ToString();
			_gameModel.CurrentGame = _currentGame;
		}
	}
	
	private void PauseCurrentTimer()
	{
		if(_currentGame.IsInPlay)
		{
			ElapsedTimeLabel.StopTimer();
			StoreCurrentTime();
		}
	}

	private void ReplayCurrentTimer()
	{
		if(_currentGame.IsInPlay)
		{
			// Replay current timer
			ElapsedTimeLabel.PlayTimer(false, _currentGame.StartDateString, _currentGame.UpdateDateString);
		}
	}

    protected override void OnDestroy()
	{
		StoreCurrentTime();

		base.OnDestroy();

		RemoveHandlers();
	}

	void OnApplicationQuit ()
	{
		StoreCurrentTime();
	}


}
