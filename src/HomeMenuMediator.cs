/*
 * Runs the home menu scene: it binds the NGUI buttons to handlers, plays the menu's opening and
 * closing animations, and lays out every panel for landscape or portrait. It also routes the
 * player into a new or resumed puzzle. Start finds the ad and purchase managers by tag, calls Init
 * to bind handlers, applies the current orientation, then schedules the scene setup by name. Every
 * path that starts a game ends in PlayCurrentGame, which prepares the game record in the shared
 * game model and loads the gameplay scene. _hideAds mirrors the user's remove-ads purchase; Update
 * keeps it in sync and the purchase and restore handlers set it directly.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;


/// <summary>
/// Fields such as _gameController, _orientationMgr, _gameModel and _facebookMgr, the PROMPT_TEXT_
/// strings and helpers like SetTweenPosition, SetSize and OnFireClickSFX are not declared here and
/// come from BaseMediator.
/// </summary>
public class HomeMenuMediator : BaseMediator, ISceneMediator
{
    /// <summary>
    /// The game record the menu is acting on. It stays null until Play Now is pressed, then holds
    /// the model's GameSetupData. Its IsInPlay flag decides between resuming that game and fetching
    /// a new one in SetupCurrentGame, and it also picks the difficulty panel position.
    /// </summary>
    GameInfoVO _gameInfoData = null;
    /// <summary>
    /// Taken from _gameModel.UserData in Start. The purchase handlers change it and write it back
    /// to the model, and the FB checks read its UserFBID.
    /// </summary>
    UserVO _currentUser = null;

    // Access to Ad/Purchase Manager
    AdManager _adManager = null;
    /// <summary>
    /// Both managers are looked up by tag in Start and stay null if the lookup throws. Every use of
    /// _adManager in this class checks for null first.
    /// </summary>
    PurchaseManager _purchaseManager = null;

    // Sponsor Ads
    bool _hideAds = false;

    // Game Logic
    const string POST_SETUP_FUNCTION = "PostSetup";
    /// <summary>
    /// PostSetup is reached through Invoke by its name string, so this constant must match the
    /// method name exactly. CallSetupScene waits POST_SETUP_TIME seconds, while HandleFBLinkSuccess
    /// passes its own 1.5 seconds.
    /// </summary>
    const float POST_SETUP_TIME = 1.0f;

    //UI Elements
    public UISprite GameTitle = null;
    public UIButton PlayNowButton = null;

    // UI Containers
    public ModalWindowPanel PromptWindowPanel = null;
    /// <summary>
    /// Shown before a new game when the model says an ad is due. Button_01 buys ad removal,
    /// Button_02 plays a video ad, and Button_03 only closes the window.
    /// </summary>
    public ModalWindowPanel AdPanelWindow = null;
    public ModalWindowPanel VideoAdWindowPanel = null;
    /// <summary>
    /// Button_01 to Button_04 start easy, medium, hard and expert games, and Button_05 resumes the
    /// game in play. Its ClosePlayPanelAction event brings back the main menu.
    /// </summary>
    public PlayGamePanel DifficultyPanel = null;
    /// <summary>
    /// Button_01, Button_02 and Button_04 open store pages, and Button_03 closes the panel.
    /// Button_05 opens the blog and Button_06 the newsletter.
    /// </summary>
    public MoreGamesPopupWindow MoreGamePanel = null;
    public ModalWindowPanel RestorePurchasesWindow = null;
    public ModalWindowPanel BusyIndicatorWindow = null;
    public ModalWindowPanel DebugWindow = null;
    public UIPanel PuzzlePanel = null;

    //Logo
    public UIButton PNLogo = null;

    //UI Art Components
    public Background BackgroundIMG = null;
    public UI2DSprite SelectPanelBGIMG = null;
    public UISprite GameBlockGradientBG = null;
    public UIButton ScoresButton = null;
    public UIButton MoreGamesButton = null;
    public UIButton RestorePurchases = null;
    public UISprite GameBlockPortrait = null;
    public UIButton FBLoginButton = null;
    public UISprite HappySolvingIMG = null;

    //Bottom Buttons
    public UITable BottomButtonsTable = null;
    public SoundToggleButton SoundToggle = null;

    //Main Menu
    bool _isMainMenuDisplayed = true;

    //Event Delegates
    EventDelegate EvtDelOnClosePromptWindow = null;
    EventDelegate EvtDelOnCloseRestorePurchaseWindow = null;
    EventDelegate EvtDelOnCloseAdPurchaseWindow = null;
    EventDelegate EvtDelOnOpenVideoAd = null;
    EventDelegate EvtDelOnCloseCancelAdWindow = null;
    EventDelegate EvtDelOnCloseVideoAdWindow = null;

    /// <summary>
    /// Each field keeps the exact EventDelegate instance added in AddEventHandlers, so
    /// RemoveEventHandlers can pass that same instance to onClick.Remove.
    /// </summary>
    EventDelegate EvtDelOnClickPlayNowButton = null;
    EventDelegate EvtDelOnOpenScoresScene = null;
    EventDelegate EvtDelOnOpenMoreGames = null;
    EventDelegate EvtDelOnRestorePurchases = null;
    EventDelegate EvtDelOnSelectEasyDifficulty = null;
    EventDelegate EvtDelOnSelectMedDifficulty = null;
    EventDelegate EvtDelOnSelectHardDifficulty = null;
    EventDelegate EvtDelOnSelectExpertDifficulty = null;
    EventDelegate EvtDelOnSelectResumePuzzle = null;
    EventDelegate EvtDelOnLogoClick = null;
    EventDelegate EvtDelOnClickLoginFB = null;
    EventDelegate EvtDelOnSelectTalbeLixApp = null;
    EventDelegate EvtDelOnSelectJumboCrossApp = null;
    EventDelegate EvtDelOnMoreGamesExit = null;
    EventDelegate EvtDelOnSelectDailyPop = null;
    EventDelegate EvtDelOnOpenNewsletter = null;
    EventDelegate EvtDelOnOpenBlog = null;

    /// <summary>
    /// Set by the four difficulty handlers and by OnSelectResumePuzzle, then read by
    /// PlayCurrentGame. It keeps the last choice while the ad or purchase windows are open, so the
    /// game started after an ad or a purchase has the difficulty chosen before it.
    /// </summary>
    string _selectedDifficulty = string.Empty;

    /// <summary>
    /// These private events serve only as delegate holders for purchase callbacks. Delegates are
    /// immutable, so passing PurchaseSuccess hands the purchase manager the combination subscribed
    /// at that moment. The later -= in the handlers changes only this class's copy, which stops the
    /// next attempt from holding a second copy of each handler.
    /// </summary>
    event Action PurchaseSuccess;
    event Action PurchaseFail;
    event Action PurchaseError;

    /// <summary>
    /// Order matters here. _gameModel must be set before Init, which reads _gameModel.UserData.
    /// Init must run before ChangeOrientation, which reads the _hideAds value that Init sets.
    /// </summary>
    protected void Start()
    {
        if (_gameController != null)
        {

            // Copies the controller's forced-landscape setting before the first layout is applied.
            _orientationMgr.ForceHorizontal = _gameController.GlobalForceHorizontal;
        }

        _gameModel = GameModel.Instance;

        //Find Ad Manager
        try
        {
            if (_adManager == null)
            {
                // If no object carries the tag, FindGameObjectWithTag returns null and
                // GetComponent throws. The catch below then leaves _adManager null, and the scene
                // requests no banner and plays no video ad.
                _adManager = GameObject.FindGameObjectWithTag("AdManager").GetComponent<AdManager>();
                // Assigned as the AdManager's AdComplete callback, so a finished video ad ends in
                // OnCloseVideoAdWindow, which starts the game.
                _adManager.AdComplete = OnCloseVideoAdWindow;
            }
            else
            {
                if (UtilityHelper.DEBUG)
                {
                    Debug.LogWarning("Ad Manager does not exist.");
                }
            }
        }
        catch (Exception e)
        {
            if (UtilityHelper.DEBUG)
            {
                Debug.LogWarning("Error : MainScene must be loaded first, in includes AdManager." + e.Message);
            }
        }

        //Find Purchase Manager
        try
        {
            if (_purchaseManager == null)
            {
                // Same tag lookup as for the AdManager; a failure leaves _purchaseManager null and
                // is only logged when UtilityHelper.DEBUG is set.
                _purchaseManager = GameObject.FindGameObjectWithTag("PurchaseManager").GetComponent<PurchaseManager>();
            }
            else
            {
                if (UtilityHelper.DEBUG)
                {
                    Debug.LogWarning("Purchase Manager does not exist.");
                }
            }
        }
        catch (Exception e)
        {
            if (UtilityHelper.DEBUG)
            {
                Debug.LogWarning("Error : MainScene must be loaded first, in includes PurchaseManager." + e.Message);
            }
        }

        //User Info
        _currentUser = _gameModel.UserData;

        //UI
        Init();

        ChangeOrientation();

        // Schedules the inherited setup-scene function by name after CALL_SETUP_SCENE_TIME
        // seconds, so it runs after the layout above has been applied.
        Invoke(CALL_SETUP_SCENE_FUNCTION, CALL_SETUP_SCENE_TIME);
    }

    /// <summary>
    /// Builds the EventDelegates, binds them, hides the restore button and sets the starting ad
    /// state. NGUI's EventDelegate finds each handler by its method name string, so renaming a
    /// handler without changing its string leaves the button with no handler.
    /// </summary>
    void Init()
    {
        //Event Delegates That Remove Themselves At the End
        EvtDelOnClosePromptWindow = new EventDelegate(this, "OnClosePromptWindow");
        EvtDelOnCloseRestorePurchaseWindow = new EventDelegate(this, "OnCloseRestorePurchaseWindow");
        EvtDelOnCloseAdPurchaseWindow = new EventDelegate(this, "OnCloseAdPurchaseWindow");
        EvtDelOnOpenVideoAd = new EventDelegate(this, "OnOpenVideoAd");
        EvtDelOnCloseCancelAdWindow = new EventDelegate(this, "OnCloseCancelAdWindow");
        EvtDelOnCloseVideoAdWindow = new EventDelegate(this, "OnCloseVideoAdWindow");

        EvtDelOnClickPlayNowButton = new EventDelegate(this, "OnClickPlayNowButton");
        EvtDelOnOpenScoresScene = new EventDelegate(this, "OnOpenScoresScene");
        EvtDelOnOpenMoreGames = new EventDelegate(this, "OnOpenMoreGames");
        EvtDelOnRestorePurchases = new EventDelegate(this, "OnRestorePurchases");
        EvtDelOnSelectEasyDifficulty = new EventDelegate(this, "OnSelectEasyDifficulty");
        EvtDelOnSelectMedDifficulty = new EventDelegate(this, "OnSelectMedDifficulty");
        EvtDelOnSelectHardDifficulty = new EventDelegate(this, "OnSelectHardDifficulty");
        EvtDelOnSelectExpertDifficulty = new EventDelegate(this, "OnSelectExpertDifficulty");
        EvtDelOnSelectResumePuzzle = new EventDelegate(this, "OnSelectResumePuzzle");
        EvtDelOnLogoClick = new EventDelegate(this, "OnLogoClick");
        EvtDelOnClickLoginFB = new EventDelegate(this, "OnClickLoginFB");
        EvtDelOnSelectTalbeLixApp = new EventDelegate(this, "OnSelectTalbeLixApp");
        EvtDelOnSelectJumboCrossApp = new EventDelegate(this, "OnSelectJumboCrossApp");
        EvtDelOnMoreGamesExit = new EventDelegate(this, "OnMoreGamesExit");
        EvtDelOnSelectDailyPop = new EventDelegate(this, "OnSelectDailyPop");
        EvtDelOnOpenNewsletter = new EventDelegate(this, "OnOpenNewsletter");
        EvtDelOnOpenBlog = new EventDelegate(this, "OnOpenBlog");

        AddEventHandlers();

        // Hiding a child of the UITable leaves a gap. Setting repositionNow and calling
        // Reposition() at once closes it in this frame.
        RestorePurchases.gameObject.SetActive(false);

        BottomButtonsTable.repositionNow = true;
        BottomButtonsTable.Reposition();

        // Shown later only by PostSetup or HandleFBLinkSuccess, once the user has an FB ID.
        HappySolvingIMG.gameObject.SetActive(false);

        //Set Ad State
        _hideAds = _gameModel.UserData.PurchasedHideAds;
        // PNLogo is visible only while ads are hidden. Update and the purchase handlers switch it
        // on when the purchase appears.
        if (!_hideAds)
        {
            PNLogo.gameObject.SetActive(false);
        }

        // Function called when app dies
        _gameController.OnExitApp = OnOpenCloseExitApp;
    }

    /// <summary>
    /// The four modal windows are optional, and a missing one is only logged when
    /// UtilityHelper.DEBUG is set. Every other referenced button is used without a check. Each Add
    /// here has a matching Remove in RemoveEventHandlers, so the two lists must change together.
    /// </summary>
    void AddEventHandlers()
    {
        if (PromptWindowPanel != null)
        {
            //Prompt Window
            PromptWindowPanel.Button_01.onClick.Add(EvtDelOnClosePromptWindow);
        }
        else
        {

            if (UtilityHelper.DEBUG)
            {
                Debug.Log("PuzzleMenuMediator Init() - PromptWindowPanel is not available");
            }
        }

        if (RestorePurchasesWindow != null)
        {
            //Restore Purchases Window
            RestorePurchasesWindow.Button_01.onClick.Add(EvtDelOnCloseRestorePurchaseWindow);
        }
        else
        {

            if (UtilityHelper.DEBUG)
            {
                Debug.Log("PuzzleMenuMediator Init() - PromptWindowPanel is not available");
            }
        }

        //Ad Window
        if (AdPanelWindow != null)
        {
            AdPanelWindow.Button_01.onClick.Add(EvtDelOnCloseAdPurchaseWindow);
            AdPanelWindow.Button_02.onClick.Add(EvtDelOnOpenVideoAd);
            AdPanelWindow.Button_03.onClick.Add(EvtDelOnCloseCancelAdWindow);
        }
        else
        {

            if (UtilityHelper.DEBUG)
            {
                Debug.Log("PuzzleMenuMediator Init() - AdPanelWindow is not available");
            }
        }

        //Video Ad Window
        if (VideoAdWindowPanel != null)
        {
            VideoAdWindowPanel.Button_01.onClick.Add(EvtDelOnCloseVideoAdWindow);
        }
        else
        {

            if (UtilityHelper.DEBUG)
            {
                Debug.Log("PuzzleMenuMediator Init() - VideoAdWindowPanel is not available");
            }
        }

        //Main Buttons
        PlayNowButton.onClick.Add(EvtDelOnClickPlayNowButton);
        ScoresButton.onClick.Add(EvtDelOnOpenScoresScene);
        MoreGamesButton.onClick.Add(EvtDelOnOpenMoreGames);
        RestorePurchases.onClick.Add(EvtDelOnRestorePurchases);

        //Difficulty
        DifficultyPanel.Button_01.onClick.Add(EvtDelOnSelectEasyDifficulty);
        DifficultyPanel.Button_02.onClick.Add(EvtDelOnSelectMedDifficulty);
        DifficultyPanel.Button_03.onClick.Add(EvtDelOnSelectHardDifficulty);
        DifficultyPanel.Button_04.onClick.Add(EvtDelOnSelectExpertDifficulty);
        DifficultyPanel.Button_05.onClick.Add(EvtDelOnSelectResumePuzzle);
        // This is a plain C# event rather than an EventDelegate, so it is removed with -= in
        // RemoveEventHandlers.
        DifficultyPanel.ClosePlayPanelAction += HandleOnExitPlayPanel;

        //Logo
        PNLogo.onClick.Add(EvtDelOnLogoClick);

        //FB Login
        FBLoginButton.onClick.Add(EvtDelOnClickLoginFB);

        //More Games Panel
        MoreGamePanel.Button_01.onClick.Add(EvtDelOnSelectTalbeLixApp);
        MoreGamePanel.Button_02.onClick.Add(EvtDelOnSelectJumboCrossApp);
        MoreGamePanel.Button_03.onClick.Add(EvtDelOnMoreGamesExit);
        MoreGamePanel.Button_04.onClick.Add(EvtDelOnSelectDailyPop);
        MoreGamePanel.Button_05.onClick.Add(EvtDelOnOpenBlog);
        MoreGamePanel.Button_06.onClick.Add(EvtDelOnOpenNewsletter);
    }

    /// <summary>
    /// Called from OnDestroy. It mirrors AddEventHandlers and applies the same null checks to the
    /// optional windows.
    /// </summary>
    void RemoveEventHandlers()
    {
        if (PromptWindowPanel != null)
        {
            //Prompt Window
            PromptWindowPanel.Button_01.onClick.Remove(EvtDelOnClosePromptWindow);
        }

        //Restore Purchases Window
        if (RestorePurchasesWindow != null)
        {
            RestorePurchasesWindow.Button_01.onClick.Remove(EvtDelOnCloseRestorePurchaseWindow);
        }

        //Ad Window
        if (AdPanelWindow != null)
        {
            AdPanelWindow.Button_01.onClick.Remove(EvtDelOnCloseAdPurchaseWindow);
            AdPanelWindow.Button_02.onClick.Remove(EvtDelOnOpenVideoAd);
            AdPanelWindow.Button_03.onClick.Remove(EvtDelOnCloseCancelAdWindow);
        }

        //Video Ad Window
        if (VideoAdWindowPanel != null)
        {
            VideoAdWindowPanel.Button_01.onClick.Remove(EvtDelOnCloseVideoAdWindow);
        }

        //Main Buttons
        PlayNowButton.onClick.Remove(EvtDelOnClickPlayNowButton);
        ScoresButton.onClick.Remove(EvtDelOnOpenScoresScene);
        MoreGamesButton.onClick.Remove(EvtDelOnOpenMoreGames);
        RestorePurchases.onClick.Remove(EvtDelOnRestorePurchases);

        //Difficulty
        DifficultyPanel.Button_01.onClick.Remove(EvtDelOnSelectEasyDifficulty);
        DifficultyPanel.Button_02.onClick.Remove(EvtDelOnSelectMedDifficulty);
        DifficultyPanel.Button_03.onClick.Remove(EvtDelOnSelectHardDifficulty);
        DifficultyPanel.Button_04.onClick.Remove(EvtDelOnSelectExpertDifficulty);
        DifficultyPanel.Button_05.onClick.Remove(EvtDelOnSelectResumePuzzle);
        DifficultyPanel.ClosePlayPanelAction -= HandleOnExitPlayPanel;

        //Logo
        PNLogo.onClick.Remove(EvtDelOnLogoClick);

        //FB Login
        FBLoginButton.onClick.Remove(EvtDelOnClickLoginFB);

        //More Games Panel
        MoreGamePanel.Button_01.onClick.Remove(EvtDelOnSelectTalbeLixApp);
        MoreGamePanel.Button_02.onClick.Remove(EvtDelOnSelectJumboCrossApp);
        MoreGamePanel.Button_03.onClick.Remove(EvtDelOnMoreGamesExit);
        MoreGamePanel.Button_04.onClick.Remove(EvtDelOnSelectDailyPop);
        MoreGamePanel.Button_05.onClick.Remove(EvtDelOnOpenBlog);
        MoreGamePanel.Button_06.onClick.Remove(EvtDelOnOpenNewsletter);
    }

    /// <summary>
    /// Opens the home elements through AnimAlphaScale, passing a larger first argument to each call
    /// than to the one before. The FB login button is animated in only while the user has no FB ID.
    /// PostSetup follows after POST_SETUP_TIME seconds.
    /// </summary>
    void CallSetupScene()
    {
        GameBlockPortrait.GetComponent<AnimAlphaScale>().AnimOpening(0.0f, false);

        ScoresButton.GetComponent<AnimAlphaScale>().AnimOpening(0.08f, true);

        MoreGamesButton.GetComponent<AnimAlphaScale>().AnimOpening(0.13f, true);

        PlayNowButton.GetComponent<AnimAlphaScale>().AnimOpening(0.18f, true);

        if (_currentUser.UserFBID == string.Empty)
        {
            FBLoginButton.GetComponent<AnimAlphaScale>().AnimOpening(0.23f, true);
        }

        Invoke(POST_SETUP_FUNCTION, POST_SETUP_TIME);
    }

    /// <summary>
    /// Runs once the opening animations have had POST_SETUP_TIME to play. It shows HappySolvingIMG
    /// for a user with an FB ID and repositions the bottom table, because activating a child
    /// changes the table's layout.
    /// </summary>
    void PostSetup()
    {
        ///If User Is FB Logged In
        if (_currentUser.UserFBID != string.Empty)
        {
            HappySolvingIMG.gameObject.SetActive(true);
        }

        BottomButtonsTable.repositionNow = true;
        BottomButtonsTable.Reposition();
    }

    /// <summary>
    /// Reverses CallSetupScene when the difficulty panel opens. For a user with an FB ID,
    /// HappySolvingIMG is hidden at once; otherwise the login button is animated closed.
    /// </summary>
    void CloseDownScene()
    {
        GameBlockPortrait.GetComponent<AnimAlphaScale>().AnimClose();

        ScoresButton.GetComponent<AnimAlphaScale>().AnimClose();

        MoreGamesButton.GetComponent<AnimAlphaScale>().AnimClose();

        PlayNowButton.GetComponent<AnimAlphaScale>().AnimClose();

        if (_currentUser.UserFBID != string.Empty)
        {
            HappySolvingIMG.gameObject.SetActive(false);
        }
        else
        {
            FBLoginButton.GetComponent<AnimAlphaScale>().AnimClose();
        }
    }

    /// <summary>
    /// Polls the user's purchase flag each frame, so a change made anywhere shows up here. When the
    /// flag becomes true, the banner is hidden and PNLogo shown, and the return skips the line that
    /// hides the logo. When it becomes false, only the logo is hidden. The purchase handlers set
    /// _hideAds together with the flag, so after them this block finds no difference and does
    /// nothing.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        if (_gameModel.UserData.PurchasedHideAds != _hideAds)
        {
            _hideAds = _gameModel.UserData.PurchasedHideAds;
            if (_hideAds)
            {
                if (_adManager != null)
                {
                    _adManager.HideBannerAd();
                }

                PNLogo.gameObject.SetActive(true);
                return;
            }

            PNLogo.gameObject.SetActive(false);
        }
    }

    void OnDebugWindowExit()
    {
        OnFireClickSFX();
        UtilityHelper.OpenCloseModelWindow(DebugWindow, false);
    }

    /// <summary>
    /// Logs the target URL to analytics before Application.OpenURL leaves the app.
    /// </summary>
    void OnLogoClick()
    {
        Dictionary<string, object> PNClick = new Dictionary<string, object>();
        PNClick.Add("URL", GameModel.URL_DRALAZO);
        AnalyticsServices.TrackEvent("PN_LOGO_GO_TO_STORE", PNClick);

        Application.OpenURL(GameModel.URL_DRALAZO);
    }

    /// <summary>
    /// Re-lays out the menu for the current orientation from fixed coordinates. The restore and
    /// more-games windows are moved only while open; a closed window gets its layout when it opens.
    /// SetOrientationDifficultyPanel reads _gameInfoData, which is null before Play Now is pressed,
    /// so the no-game-in-play position applies at startup.
    /// </summary>
    public override void ChangeOrientation()
    {
        //Handle Orientation for background
        if (_orientationMgr.IsHorizontal)
        {
            if (BackgroundIMG.enabled)
            {
                BackgroundIMG.isOrientationHorizontal = true;
            }

            // The selection background reappears in landscape only while the main menu, not the
            // difficulty panel, is showing.
            if (_isMainMenuDisplayed)
            {
                SelectPanelBGIMG.enabled = true;
            }

            GameBlockPortrait.gameObject.SetActive(true);

            SetTweenPosition(GameTitle.gameObject, 0f, 320f);
            SetSize(GameTitle.gameObject, 776, 476);
            SetTweenPosition(PuzzlePanel.gameObject, 16f, -130f);

            //Update Ad Placeholder
            if (_hideAds)
            {
                // PNLogo gets the same position, (0, -320), in both orientations.
                SetTweenPosition(PNLogo.gameObject, 0f, -320f);
            }

            SetOrientationDifficultyPanel();

            //Difficulty Panel
            SetSize(DifficultyPanel.Button_01.gameObject, 325, 100);
            SetSize(DifficultyPanel.Button_02.gameObject, 325, 100);
            SetSize(DifficultyPanel.Button_03.gameObject, 325, 100);
            SetSize(DifficultyPanel.Button_04.gameObject, 325, 100);

            SetTweenPosition(DifficultyPanel.BorderBackground.gameObject, 7f, 245f);
            SetSize(DifficultyPanel.BorderBackground, 812, 405);

            DifficultyPanel.ChangeTable(true);

            // A portrait layout still waiting from a rotation just before would overwrite this one.
            StopCoroutine("ResetDiffTablePortrait");
            // Landscape applies the difficulty table layout at once, while portrait waits for
            // ResetDiffTablePortrait.
            SetTweenPosition(DifficultyPanel.DifficultyTable.gameObject, 0f, 335f);
            SetTweenPosition(DifficultyPanel.Button_05.gameObject, 0f, -51f);
            SetSize(DifficultyPanel.Button_05.gameObject, 512, 120);
            SetTweenPosition(DifficultyPanel.TitleLabel.gameObject, 0f, 382f);
            SetSize(DifficultyPanel.TitleLabel.gameObject, 582, 82);
            SetTweenPosition(DifficultyPanel.ExitButton.gameObject, 432f, 500f);
            SetSize(DifficultyPanel.ExitButton.gameObject, 75, 75);

            SetTweenPosition(SoundToggle.gameObject, 424f, 462f);

            // These coordinates repeat the ones the restore handlers use, so the handlers must
            // change together with this line.
            if (RestorePurchasesWindow.ShowPanel)
            {
                SetTweenPosition(RestorePurchasesWindow.gameObject, new Vector3(-454f, -129f, 0f));
            }

            if (!_hideAds && _adManager != null)
            {
                // A banner is requested again after each rotation, in both branches, but only
                // while ads are shown and an AdManager exists.
                _adManager.RequestBanner(null, AdPosition.Bottom);
            }
        }
        else
        {
            if (BackgroundIMG.enabled)
            {
                BackgroundIMG.isOrientationHorizontal = false;
            }

            // Portrait turns off the selection and gradient backgrounds whatever the menu state.
            SelectPanelBGIMG.enabled = false;
            GameBlockGradientBG.enabled = false;

            SetTweenPosition(GameTitle.gameObject, 0f, 148f);
            SetSize(GameTitle.gameObject, 847, 577);
            SetTweenPosition(PuzzlePanel.gameObject, 0f, -865f);

            //Update Ad Placeholder
            if (_hideAds)
            {
                SetTweenPosition(PNLogo.gameObject, 0f, -320f);
            }

            SetOrientationDifficultyPanel();

            //Difficulty Panel
            SetSize(DifficultyPanel.Button_01.gameObject, 331, 149);
            SetSize(DifficultyPanel.Button_02.gameObject, 331, 149);
            SetSize(DifficultyPanel.Button_03.gameObject, 331, 149);
            SetSize(DifficultyPanel.Button_04.gameObject, 331, 149);

            SetTweenPosition(DifficultyPanel.BorderBackground.gameObject, 10f, -10f);
            SetSize(DifficultyPanel.BorderBackground, 791, 825);

            DifficultyPanel.ChangeTable(false);

            SetTweenPosition(SoundToggle.gameObject, 478f, 409f);

            if (RestorePurchasesWindow.ShowPanel)
            {
                SetTweenPosition(RestorePurchasesWindow.gameObject, new Vector3(0.0f, -370.0f, 0f));
            }

            if (!_hideAds && _adManager != null)
            {
                _adManager.RequestBanner(null, AdPosition.Bottom);
            }

            // Started by name so that the landscape branch can stop it with StopCoroutine using
            // the same string; Unity stops a coroutine by name only if it was started that way.
            StartCoroutine("ResetDiffTablePortrait");
        }

        // The more-games window is re-laid out here only if it is open. Otherwise OnOpenMoreGames
        // lays it out just before opening it.
        if (MoreGamePanel.ShowPanel)
        {
            MoreGamesChangeOrientation(_orientationMgr.IsHorizontal);
        }
    }

    /// <summary>
    /// Applies the portrait layout of the difficulty table, resume button, title and exit button
    /// after waiting CALL_SETUP_SCENE_TIME seconds. The landscape values for the same elements are
    /// set directly in ChangeOrientation, so a change to one layout usually needs the other too.
    /// </summary>
    IEnumerator ResetDiffTablePortrait()
    {
        yield return new WaitForSeconds(CALL_SETUP_SCENE_TIME);

        //Reposition
        SetTweenPosition(DifficultyPanel.DifficultyTable.gameObject, 0f, 290f);
        SetTweenPosition(DifficultyPanel.Button_05.gameObject, 5f, -557f);
        SetSize(DifficultyPanel.Button_05.gameObject, 722, 169);
        SetTweenPosition(DifficultyPanel.TitleLabel.gameObject, -22f, 330f);
        SetSize(DifficultyPanel.TitleLabel.gameObject, 572, 106);
        SetSize(DifficultyPanel.ExitButton.gameObject, 85, 85);
        SetTweenPosition(DifficultyPanel.ExitButton.gameObject, 421f, 462f);
    }

    /// <summary>
    /// Swaps the window sprite and size, 1412 by 755 in landscape or 870 by 1410 in portrait, then
    /// moves the six buttons and the label. The landscape branch returns early so that the portrait
    /// values below never overwrite it.
    /// </summary>
    public void MoreGamesChangeOrientation(bool IsHorizontal)
    {
        if (IsHorizontal)
        {
            MoreGamePanel.WindowDisplay.sprite2D = MoreGamePanel.LandscapeBackground;
            SetSize(MoreGamePanel.WindowDisplay.gameObject, 1412, 755);
            SetTweenPosition(MoreGamePanel.Button_01.gameObject, -296f, -43f);
            SetTweenPosition(MoreGamePanel.Button_02.gameObject, -296f, -261f);
            SetTweenPosition(MoreGamePanel.Button_03.gameObject, 766f, 345f);
            SetTweenPosition(MoreGamePanel.Button_04.gameObject, -304f, 180f);
            SetTweenPosition(MoreGamePanel.Button_05.gameObject, 362f, 81f);
            SetTweenPosition(MoreGamePanel.Button_06.gameObject, 362f, -150f);
            SetTweenPosition(MoreGamePanel.Label_01.gameObject, 362f, -329f);
            return;
        }

        MoreGamePanel.WindowDisplay.sprite2D = MoreGamePanel.PortraitBackground;
        SetSize(MoreGamePanel.WindowDisplay.gameObject, 870, 1410);
        SetTweenPosition(MoreGamePanel.Button_01.gameObject, 0f, 226f);
        SetTweenPosition(MoreGamePanel.Button_02.gameObject, 0f, -38f);
        SetTweenPosition(MoreGamePanel.Button_03.gameObject, 449f, 703f);
        SetTweenPosition(MoreGamePanel.Button_04.gameObject, 0f, 479f);
        SetTweenPosition(MoreGamePanel.Button_05.gameObject, 0f, -294f);
        SetTweenPosition(MoreGamePanel.Button_06.gameObject, 0f, -528f);
        SetTweenPosition(MoreGamePanel.Label_01.gameObject, 0f, -713f);
    }

    /// <summary>
    /// Refreshes _gameInfoData from the model first, because both the ResumeViewState argument and
    /// SetOrientationDifficultyPanel read it. ResumeViewState gets false for a missing record or
    /// one not in play, and true otherwise. DisplayMainMenu(false) sets _isMainMenuDisplayed before
    /// CloseDownScene animates the menu away.
    /// </summary>
    public void OnClickPlayNowButton()
    {
        OnFireClickSFX();

        _gameInfoData = _gameModel.GameSetupData;

        if (_gameInfoData == null || !_gameInfoData.IsInPlay)
        {
            UtilityHelper.OpenCloseModelWindow(DifficultyPanel, true);
            DifficultyPanel.ResumeViewState(false);
        }
        else
        {
            UtilityHelper.OpenCloseModelWindow(DifficultyPanel, true);
            DifficultyPanel.ResumeViewState(true);
        }

        SetOrientationDifficultyPanel();

        DisplayMainMenu(false);

        AnalyticsServices.TrackEvent("HOME_MENU_PRESS_PLAY", null);

        CloseDownScene();
    }

    /// <summary>
    /// Picks one of four panel positions. In landscape, y is -330 with no game in play and -275
    /// with one; in portrait it is -570 or -455. For example, a resumable game in portrait puts the
    /// panel at (0, -455).
    /// </summary>
    void SetOrientationDifficultyPanel()
    {
        if (_orientationMgr.IsHorizontal)
        {
            if (_gameInfoData == null || !_gameInfoData.IsInPlay)
            {
                SetTweenPosition(DifficultyPanel.gameObject, 34f, -330f);
            }
            else
            {
                SetTweenPosition(DifficultyPanel.gameObject, 34f, -275f);
            }
        }
        else
        {
            if (_gameInfoData == null || !_gameInfoData.IsInPlay)
            {
                SetTweenPosition(DifficultyPanel.gameObject, 0f, -570f);
            }
            else
            {
                SetTweenPosition(DifficultyPanel.gameObject, 0f, -455);
            }
        }
    }

    /// <summary>
    /// Raised by the difficulty panel's ClosePlayPanelAction. It shows the main menu again, which
    /// replays the setup animations, then closes the panel.
    /// </summary>
    void HandleOnExitPlayPanel()
    {
        OnFireClickSFX();

        DisplayMainMenu(true);

        //Close Window
        UtilityHelper.OpenCloseModelWindow(DifficultyPanel, false);
    }

    /// <summary>
    /// Records the menu state for ChangeOrientation and toggles PuzzlePanel. Showing the menu
    /// invokes the setup function with zero delay, so the opening animations play again.
    /// </summary>
    public void DisplayMainMenu(bool show)
    {
        _isMainMenuDisplayed = show;

        PuzzlePanel.gameObject.SetActive(show);

        if (show)
        {
            Invoke(CALL_SETUP_SCENE_FUNCTION, 0f);
        }
    }

    /// <summary>
    /// The four difficulty handlers differ only in the constant they set. _selectedDifficulty is
    /// set before OnOpenGame because PlayCurrentGame reads it, perhaps only after an ad or a
    /// purchase. The analytics event is sent even when OnOpenGame only shows a prompt or the ad
    /// window.
    /// </summary>
    public void OnSelectEasyDifficulty()
    {

        _selectedDifficulty = GameModel.DIFFICULTY_EASY;
        OnOpenGame();

        Dictionary<string, object> ButtonProperties = new Dictionary<string, object>();
        ButtonProperties.Add("Difficulty", _selectedDifficulty);
        AnalyticsServices.TrackEvent("HOME_MENU_PRESS_DIFFICULTY", ButtonProperties);
    }

    public void OnSelectMedDifficulty()
    {
        _selectedDifficulty = GameModel.DIFFICULTY_MEDIUM;
        OnOpenGame();

        Dictionary<string, object> ButtonProperties = new Dictionary<string, object>();
        ButtonProperties.Add("Difficulty", _selectedDifficulty);
        AnalyticsServices.TrackEvent("HOME_MENU_PRESS_DIFFICULTY", ButtonProperties);
    }

    public void OnSelectHardDifficulty()
    {
        _selectedDifficulty = GameModel.DIFFICULTY_HARD;
        OnOpenGame();

        Dictionary<string, object> ButtonProperties = new Dictionary<string, object>();
        ButtonProperties.Add("Difficulty", _selectedDifficulty);
        AnalyticsServices.TrackEvent("HOME_MENU_PRESS_DIFFICULTY", ButtonProperties);
    }

    public void OnSelectExpertDifficulty()
    {
        _selectedDifficulty = GameModel.DIFFICULTY_MASTER;
        OnOpenGame();

        Dictionary<string, object> ButtonProperties = new Dictionary<string, object>();
        ButtonProperties.Add("Difficulty", _selectedDifficulty);
        AnalyticsServices.TrackEvent("HOME_MENU_PRESS_DIFFICULTY", ButtonProperties);
    }

    /// <summary>
    /// Resume skips OnOpenGame, so there is no ad check, no network check and no analytics event.
    /// The DIFFICULTY_CURRENT value tells PlayCurrentGame to keep the existing game.
    /// </summary>
    public void OnSelectResumePuzzle()
    {
        _selectedDifficulty = GameModel.DIFFICULTY_CURRENT;
        OnResumeGame();
    }

    /// <summary>
    /// Clears IsInPlay on the held record so that SetupCurrentGame fetches a new game instead of
    /// keeping the unfinished one. It does nothing when there is no record or the record is not in
    /// play.
    /// </summary>
    void EndResumedGame()
    {
        if (_gameInfoData != null && _gameInfoData.IsInPlay)
        {
            _gameInfoData.IsInPlay = false;
        }
    }

    /// <summary>
    /// Trims the model's game list, then fetches a new game for the difficulty unless the held
    /// record is still in play, and publishes it as GameSetupData. The record goes through
    /// AddUpdateGame only when both it and UserData exist, but user data is saved in every case.
    /// Example: with _gameInfoData null and the hard difficulty, GetNextGame supplies the record,
    /// which becomes GameSetupData and is added before saving.
    /// </summary>
    public void SetupCurrentGame(string difficulty)
    {
        _gameModel.LimitGameList();

        if (_gameInfoData == null)
        {
            _gameInfoData = _gameModel.GetNextGame(difficulty);
            _gameModel.GameSetupData = _gameInfoData;
        }
        else
        {
            if (!_gameInfoData.IsInPlay)
            {
                _gameInfoData = _gameModel.GetNextGame(difficulty);
                _gameModel.GameSetupData = _gameInfoData;
            }
        }

        if (_gameInfoData != null && _gameModel.UserData != null)
        {
            _gameModel.AddUpdateGame(_gameInfoData);
        }
        else
        {
            if (UtilityHelper.DEBUG)
            {
                Debug.Log("PuzzleMenuMediator - Init() - Something went wrong with initialization");
            }
        }

        _gameModel.UpdateUserDataViaHLStorage();
    }

    /// <summary>
    /// Runs before every new game. With ads hidden, the game starts at once. Otherwise a network
    /// connection is required: the model updates its completed-game count, and ShouldADPlay chooses
    /// between the ad window and a direct start. Offline, only the no-network prompt appears and no
    /// game starts.
    /// </summary>
    public void OnOpenGame()
    {

        OnFireClickSFX();


        if (_gameModel == null)
        {
            if (UtilityHelper.DEBUG)
            {
                Debug.Log("OnOpenGame() _gameModel is null - something went wrong");
            }
        }

        if (UtilityHelper.DEBUG)
        {
            Debug.Log("OnOpenGame() - check logic for OpenAdWindow / PlayCurrentGame / _hideAds: " + _hideAds);
        }

        if (_hideAds)
        {
            PlayCurrentGame();
        }
        else
        {
            if (_gameController.IsConnected)
            {
                _gameModel.SetCompletedGameCount();

                if (_gameModel.ShouldADPlay)
                {
                    OpenAdWindow();
                }
                else
                {
                    // Counts the plays started without an ad; OnCloseVideoAdWindow resets this
                    // count to 0.
                    _gameModel.NumGamePlays++;
                    PlayCurrentGame();
                }
            }
            else
            {
                if (UtilityHelper.DEBUG)
                {
                    Debug.Log("Video Not Ready");
                }

                PromptWindowPanel.Label_02.text = PROMPT_TEXT_DEFAULT_TITLE;
                PromptWindowPanel.Label_01.text = PROMPT_TEXT_NO_NETWORK;
                UtilityHelper.OpenCloseModelWindow(PromptWindowPanel, true);
            }
        }
    }

    /// <summary>
    /// Goes straight to PlayCurrentGame with no ad check and no network check.
    /// </summary>
    public void OnResumeGame()
    {
        OnFireClickSFX();

        if (_gameModel == null)
        {
            if (UtilityHelper.DEBUG)
            {
                Debug.Log("OnResumeGame _gameModel is null - something went wrong");
            }
        }

        PlayCurrentGame();
    }

    /// <summary>
    /// For a new game, it ends the previous one and sets up a fresh record. For a resume, it leaves
    /// GameSetupData as it is. The record becomes CurrentGame before the gameplay scene loads, and
    /// the banner is then hidden.
    /// </summary>
    void PlayCurrentGame()
    {
        if (_selectedDifficulty != GameModel.DIFFICULTY_CURRENT)
        {
            EndResumedGame();

            SetupCurrentGame(_selectedDifficulty);
        }

        // GameSetupData is read without a null check, so it must already be set at this point.
        GameInfoVO Current = _gameModel.GameSetupData;
        if (!Current.IsInPlay)
        {
            // Only a record not yet in play gets a start stamp, in the current culture's
            // DateTime.ToString() format. A resumed game keeps its original stamp.
            Current.StartDateString = DateTime.Now.ToString();
            _gameModel.GameSetupData = Current;
        }

        _gameModel.CurrentGame = Current;
        _gameController.LoadNewScene(GameController.SCENE_GAMEPLAY);

        //Hide Banner
        if (_adManager != null)
        {
            _adManager.HideBannerAd();
        }
    }

    void OpenAdWindow()
    {
        UtilityHelper.OpenCloseModelWindow(AdPanelWindow, true);
    }

    public void OnOpenScoresScene()
    {
        OnFireClickSFX();

        AnalyticsServices.TrackEvent("HOME_MENU_PRESS_SCORES", null);
        _gameController.LoadNewScene(GameController.SCENE_BEST_TIMES);
    }

    /// <summary>
    /// Reuses the prompt window with an empty title and placeholder text.
    /// </summary>
    public void OnOpenOptions()
    {
        OnFireClickSFX();

        PromptWindowPanel.Label_02.text = string.Empty;
        PromptWindowPanel.Label_01.text = PROMPT_TEXT_PLACE_HOLDER;
        UtilityHelper.OpenCloseModelWindow(PromptWindowPanel, true);
    }

    /// <summary>
    /// Lays the panel out for the current orientation before opening it. While it stays open,
    /// ChangeOrientation handles later rotations.
    /// </summary>
    public void OnOpenMoreGames()
    {

        OnFireClickSFX();

        AnalyticsServices.TrackEvent("HOME_MENU_PRESS_MORE_GAMES", null);

        MoreGamesChangeOrientation(_orientationMgr.IsHorizontal);

        UtilityHelper.OpenCloseModelWindow(MoreGamePanel, true);
    }

    /// <summary>
    /// Shows the busy window, subscribes the two restore handlers and passes both events to the
    /// purchase manager. Each handler closes the busy window and unsubscribes both handlers.
    /// </summary>
    public void OnRestorePurchases()
    {
        OnFireClickSFX();

        UtilityHelper.OpenCloseModelWindow(BusyIndicatorWindow, true);

        PurchaseSuccess += HandleRestorePurchaseSuccess;
        PurchaseFail += HandleRestorePurchaseFail;

        _purchaseManager.RestorePurchases(PurchaseSuccess, PurchaseFail);
    }

    /// <summary>
    /// Sets the field and the user record to ads removed in one chained assignment, saves, hides
    /// the banner and shows PNLogo. It then reports success in the restore window, placed for the
    /// current orientation.
    /// </summary>
    public void HandleRestorePurchaseSuccess()
    {
        PurchaseSuccess -= HandleRestorePurchaseSuccess;
        PurchaseFail -= HandleRestorePurchaseFail;

        UtilityHelper.OpenCloseModelWindow(BusyIndicatorWindow, false);

        _currentUser.PurchasedHideAds = _hideAds = true;
        _gameModel.UserData = _currentUser;

        _gameModel.UpdateUserDataViaHLStorage();

        if (_adManager != null)
        {
            _adManager.HideBannerAd();
        }
        PNLogo.gameObject.SetActive(true);

        RestorePurchasesWindow.Label_01.text = PROMPT_TEXT_RESTORE_SUCCESS;
        UtilityHelper.OpenCloseModelWindow(RestorePurchasesWindow, true);
        if (_orientationMgr.IsHorizontal)
        {
            SetTweenPosition(RestorePurchasesWindow.gameObject, new Vector3(-454f, -129f, 0f));
        }
        else
        {
            SetTweenPosition(RestorePurchasesWindow.gameObject, new Vector3(0f, -370f, 0f));
        }
    }

    /// <summary>
    /// When a restore is cancelled while online, the handler returns quietly, after the busy window
    /// is already closed. Otherwise the message depends on RestorePurchaseNotFound: one text for
    /// nothing to restore, another for an error. Example: a cancelled restore while offline falls
    /// through the check and shows one of those two messages.
    /// </summary>
    public void HandleRestorePurchaseFail()
    {
        PurchaseSuccess -= HandleRestorePurchaseSuccess;
        PurchaseFail -= HandleRestorePurchaseFail;

        UtilityHelper.OpenCloseModelWindow(BusyIndicatorWindow, false);

        if(UtilityHelper.DEBUG)
        {
            Debug.Log("HandleRestorePurchaseFail occured / RestorePurchaseCancelled " + _purchaseManager.RestorePurchaseCancelled);
        }

        if (_purchaseManager.RestorePurchaseCancelled && _gameController.IsConnected)
        {
            return;
        }

        if (_purchaseManager.RestorePurchaseNotFound)
        {
            RestorePurchasesWindow.Label_01.text = PROMPT_TEXT_RESTORE_FAIL_NOTHING;
        }
        else
        {
            RestorePurchasesWindow.Label_01.text = PROMPT_TEXT_RESTORE_FAIL_ERROR;
        }

        UtilityHelper.OpenCloseModelWindow(RestorePurchasesWindow, true);

        if (_orientationMgr.IsHorizontal)
        {
            SetTweenPosition(RestorePurchasesWindow.gameObject, new Vector3(-454f, -129f, 0f));
        }
        else
        {
            SetTweenPosition(RestorePurchasesWindow.gameObject, new Vector3(0f, -370f, 0f));
        }
    }

    public void OnContinueHelp()
    {
        OnFireClickSFX();
        return;
    }

    public void OnClosePromptWindow()
    {
        OnFireClickSFX();
        UtilityHelper.OpenCloseModelWindow(PromptWindowPanel, false);
    }

    public void OnCloseRestorePurchaseWindow()
    {
        OnFireClickSFX();
        UtilityHelper.OpenCloseModelWindow(RestorePurchasesWindow, false);
    }

    /// <summary>
    /// Closing through the cancel button starts no game, and the difficulty panel stays open behind
    /// it.
    /// </summary>
    public void OnCloseCancelAdWindow()
    {
        OnFireClickSFX();
        UtilityHelper.OpenCloseModelWindow(AdPanelWindow, false);
    }

    /// <summary>
    /// Bound to Button_01 of the ad window to buy ad removal. The purchase proceeds only when the
    /// purchase manager is initialized and the device is online; otherwise the no-network prompt
    /// opens over the ad window, which stays open.
    /// </summary>
    public void OnCloseAdPurchaseWindow()
    {

        if (UtilityHelper.DEBUG)
        {
            Debug.Log("_purchaseManager.isInitialized " + _purchaseManager.isInitialized);
            Debug.Log("NetworkManager.IsConnected() " + _gameController.IsConnected);
        }
        AnalyticsServices.TrackEvent("HOME_MENU_HIDE_AD", null);
        if (_purchaseManager.isInitialized && _gameController.IsConnected)
        {
            PurchaseSuccess += HandlePurchaseSuccess;
            PurchaseFail += HandlePurchaseFail;
            PurchaseError += HandlePurchaseError;

            // All three handlers are subscribed, so whichever one the purchase manager raises can
            // remove all three.
            _purchaseManager.purchaseProductIDWithCallbacks(PurchaseManager.PRODUCT_ID_REMOVE_ADS, PurchaseSuccess, PurchaseFail, PurchaseError);
        }
        else
        {
            PromptWindowPanel.Label_02.text = PROMPT_TEXT_DEFAULT_TITLE;
            PromptWindowPanel.Label_01.text = PROMPT_TEXT_NO_NETWORK;
            UtilityHelper.OpenCloseModelWindow(PromptWindowPanel, true);
        }
    }

    /// <summary>
    /// Makes the same state change as a successful restore, then closes the ad window and starts a
    /// game at the difficulty chosen before that window opened.
    /// </summary>
    public void HandlePurchaseSuccess()
    {
        PurchaseSuccess -= HandlePurchaseSuccess;
        PurchaseFail -= HandlePurchaseFail;
        PurchaseError -= HandlePurchaseError;

        AnalyticsServices.TrackEvent("IAP_PURCHASE_SUCCESSFUL", null);

        _currentUser.PurchasedHideAds = _hideAds = true;
        _gameModel.UserData = _currentUser;

        _gameModel.UpdateUserDataViaHLStorage();

        if (_adManager != null)
        {
            _adManager.HideBannerAd();
        }
        PNLogo.gameObject.SetActive(true);


        UtilityHelper.OpenCloseModelWindow(AdPanelWindow, false);

        PlayCurrentGame();
    }

    /// <summary>
    /// Unsubscribes all three purchase handlers and shows the no-network prompt. The ad window
    /// stays open, so the player can choose another option.
    /// </summary>
    public void HandlePurchaseFail()
    {
        PurchaseSuccess -= HandlePurchaseSuccess;
        PurchaseFail -= HandlePurchaseFail;
        PurchaseError -= HandlePurchaseError;

        if (UtilityHelper.DEBUG)
        {
            Debug.Log("HandlePurchaseFail occured");
        }

        PromptWindowPanel.Label_02.text = PROMPT_TEXT_DEFAULT_TITLE;
        PromptWindowPanel.Label_01.text = PROMPT_TEXT_NO_NETWORK;
        UtilityHelper.OpenCloseModelWindow(PromptWindowPanel, true);
    }

    /// <summary>
    /// Handled the same way as HandlePurchaseFail.
    /// </summary>
    public void HandlePurchaseError()
    {
        PurchaseSuccess -= HandlePurchaseSuccess;
        PurchaseFail -= HandlePurchaseFail;
        PurchaseError -= HandlePurchaseError;

        if (UtilityHelper.DEBUG)
        {
            Debug.Log("HandlePurchaseError occured");
        }

        PromptWindowPanel.Label_02.text = PROMPT_TEXT_DEFAULT_TITLE;
        PromptWindowPanel.Label_01.text = PROMPT_TEXT_NO_NETWORK;
        UtilityHelper.OpenCloseModelWindow(PromptWindowPanel, true);
    }

    /// <summary>
    /// Music is paused while the ad runs. Offline, the no-network prompt appears, music resumes and
    /// no game starts. Online with no ad played, the failure is tracked and the game starts anyway,
    /// so a missing ad never blocks play. When the ad did play, nothing more happens here and the
    /// game starts from OnCloseVideoAdWindow.
    /// </summary>
    public void OnOpenVideoAd()
    {
        OnFireClickSFX();

        AdPanelWindow.KillClose();
        UtilityHelper.OpenCloseModelWindow(AdPanelWindow, false);
        AnalyticsServices.TrackEvent("HOME_MENU_VIEW_AD", null);


        // PlayAd is called only when an AdManager exists, and its result chooses the branch below.
        bool adPlayed = _adManager != null && _adManager.PlayAd();
        _gameController.PauseMusic(true);

        if (UtilityHelper.DEBUG)
        {
            Debug.Log("OnOpenVideoAd() - isConnected " + _gameController.IsConnected);
        }

        if (!_gameController.IsConnected)
        {
            if (UtilityHelper.DEBUG)
            {
                Debug.Log("User is not connected.");
            }
            PromptWindowPanel.Label_02.text = PROMPT_TEXT_DEFAULT_TITLE;
            PromptWindowPanel.Label_01.text = PROMPT_TEXT_NO_NETWORK;
            UtilityHelper.OpenCloseModelWindow(PromptWindowPanel, true);
            _gameController.PauseMusic(false);
        }
        else if (!adPlayed)
        {
            if (UtilityHelper.DEBUG)
            {
                Debug.Log("Supersonic Video Ad is not ready.");
            }

            AnalyticsServices.TrackEvent("ADS_SUPERSONIC_FAILED", null);

            _gameController.PauseMusic(false);
            PlayCurrentGame();
        }
    }

    /// <summary>
    /// Reached through the AdManager's AdComplete callback or VideoAdWindowPanel's button. It
    /// resumes music, resets NumGamePlays to 0 and starts the chosen game.
    /// </summary>
    public void OnCloseVideoAdWindow()
    {

        _gameController.PauseMusic(false);
        UtilityHelper.OpenCloseModelWindow(VideoAdWindowPanel, false);
        _gameModel.NumGamePlays = 0;
        PlayCurrentGame();
    }

    /// <summary>
    /// LoginStatusDelegate must be assigned before LoginToFB starts, so the login result reaches
    /// it. Offline, the prompt uses FacebookManager's no-network text rather than the menu's own.
    /// </summary>
    public void OnClickLoginFB()
    {

        OnFireClickSFX();
        if (_gameController.IsConnected)
        {
            _facebookMgr.GetLoginStatus = LoginStatusDelegate;
            _facebookMgr.LoginToFB();
        }
        else
        {
            PromptWindowPanel.Label_02.text = PROMPT_TEXT_DEFAULT_TITLE;
            PromptWindowPanel.Label_01.text = FacebookManager.LOGIN_STATUS_NO_NETWORK;
            UtilityHelper.OpenCloseModelWindow(PromptWindowPanel, true);
        }
    }

    /// <summary>
    /// After the base handling, a user who now has an FB ID sees HappySolvingIMG and the login
    /// button animates away. PostSetup then runs after 1.5 seconds to reposition the bottom table
    /// once that animation has had time to play.
    /// </summary>
    protected override void HandleFBLinkSuccess()
    {
        base.HandleFBLinkSuccess();

        if (UtilityHelper.DEBUG)
        {
            Debug.Log("HomeMenuMediator - HandleFBLinkSuccess");
        }

        if (_currentUser.UserFBID != string.Empty)
        {
            HappySolvingIMG.gameObject.SetActive(true);
            FBLoginButton.GetComponent<AnimAlphaScale>().AnimClose();
            Invoke(POST_SETUP_FUNCTION, 1.5f);
        }
    }

    protected override void HandleFBLinkFail()
    {
        base.HandleFBLinkFail();

        if (UtilityHelper.DEBUG)
        {
            Debug.Log("HomeMenuMediator - HandleFBLinkFail");
        }
    }

    /// <summary>
    /// Each store link tracks the chosen URL, opens it and closes the more-games panel.
    /// </summary>
    void OnSelectTalbeLixApp()
    {
        Dictionary<string, object> MoreGamesClick = new Dictionary<string, object>();
        MoreGamesClick.Add("URL", GameModel.URL_TALBELIX_CROSSWORD_ANDROID);
        AnalyticsServices.TrackEvent("HOME_MENU_MORE_GAMES_GAME_SELECTED", MoreGamesClick);

        Application.OpenURL(GameModel.URL_TALBELIX_CROSSWORD_ANDROID);

        UtilityHelper.OpenCloseModelWindow(MoreGamePanel, false);
    }

    void OnSelectJumboCrossApp()
    {
        Dictionary<string, object> MoreGamesClick = new Dictionary<string, object>();
        MoreGamesClick.Add("URL", GameModel.URL_JUMBO_CROSSWORD_ANDROID);
        AnalyticsServices.TrackEvent("HOME_MENU_MORE_GAMES_GAME_SELECTED", MoreGamesClick);

        Application.OpenURL(GameModel.URL_JUMBO_CROSSWORD_ANDROID);

        UtilityHelper.OpenCloseModelWindow(MoreGamePanel, false);
    }

    void OnMoreGamesExit()
    {
        //SFX
        OnFireClickSFX();

        UtilityHelper.OpenCloseModelWindow(MoreGamePanel, false);
    }

    void OnSelectDailyPop()
    {
        Dictionary<string, object> MoreGamesClick = new Dictionary<string, object>();
        MoreGamesClick.Add("URL", GameModel.URL_DAILY_POP_CROSSWORD_ANDROID);
        AnalyticsServices.TrackEvent("HOME_MENU_MORE_GAMES_GAME_SELECTED", MoreGamesClick);

        Application.OpenURL(GameModel.URL_DAILY_POP_CROSSWORD_ANDROID);

        UtilityHelper.OpenCloseModelWindow(MoreGamePanel, false);
    }

    /// <summary>
    /// The newsletter and blog links open with no click sound and no analytics, and they leave the
    /// panel open.
    /// </summary>
    void OnOpenNewsletter()
    {
        Application.OpenURL(GameModel.URL_PN_NEWSLETTER);
    }

    void OnOpenBlog()
    {
        Application.OpenURL(GameModel.URL_PN_BLOG);
    }

    /// <summary>
    /// Removes every button binding made in AddEventHandlers before the controller's exit hook is
    /// cleared.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        RemoveEventHandlers();

        if (_gameController != null)
        {
            // Clears the exit callback set in Init so that the game controller holds no callback
            // into this destroyed mediator.
            _gameController.OnExitApp = null;


            RemoveEventsToExitApp();
        }
    }
}
