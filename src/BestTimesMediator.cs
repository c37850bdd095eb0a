/*
 * Builds and animates a screen with two lists read from _gameModel when the scene starts:
 * completed game times and achievements. Start wires the back button and orientation flag, then
 * Init fills the score grid, fastest first and capped at 25 rows with a blank row at each end. It
 * also fills the achievement grid, completed first and followed by a closing message row and a
 * half-height spacer, then lays out widgets through ChangeOrientation and schedules
 * SetupAnimationAchievements by name to fade and stagger the rows in. The achievement rows are
 * rebuilt or re-iconed when the controller's NetworkChanged event reports a new connection state,
 * and that subscription is dropped in OnDestroy. CompletedComparer and TimeComparer supply the
 * sort orders for the two lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Holds no score or achievement data itself; every row is built from _gameModel, and the
/// inspector-assigned public fields are all used without null checks.
/// </summary>
public class BestTimesMediator : BaseMediator, ISceneMediator
{
    /// <summary>
    /// Once the game list holds at least this many entries, BuildScoreList turns on drag scrolling;
    /// e.g. 8 games leave it off and 9 turn it on, counting games with no completed time too.
    /// </summary>
    private const int MAX_VIEWABLE_SCOREBOARD = 9;
    /// <summary>
    /// Upper bound on real score rows; the loop stops after the 25th one, so with the two blank
    /// rows the grid holds at most 27 children.
    /// </summary>
    private const int MAX_SCORES_SCOREBOARD = 25;
    /// <summary>
    /// Sprite names set on Image_01 of each achievement row: the check for completed achievements,
    /// the lock otherwise.
    /// </summary>
    private const string ACHIEVE_CHECK_SPRT = "U_achvmentCheck";
    private const string ACHIEVE_LOCK_SPRT = "U_achvmentLock";
    private const string MORE_ACHIEVE_LABEL = "More Achievements Coming Soon...";
    private const string HAPPY_SOLVING_LABEL = "Happy Solving!";
    /// <summary>
    /// Passed to MonoBehaviour.Invoke, which looks the method up by this string, so renaming
    /// SetupAnimationAchievements without updating it silently stops the intro animation.
    /// </summary>
    private const string SETUP_ANIMATION_ACHIEVEMENTS_FUNCTION = "SetupAnimationAchievements";
    /// <summary>
    /// Used both as the Invoke delay and as the starting delay for the scores background and the
    /// first achievement row.
    /// </summary>
    private const float SETUP_ANIMATION_ACHIEVEMENTS_TIME = 0.1f;
    /// <summary>
    /// Looked up by tag in Init; while it stays null, ChangeOrientation requests no banner.
    /// </summary>
    private AdManager _adManager = null;
    /// <summary>
    /// Last connection state acted on; it starts false, so the first NetworkChanged with a
    /// connected controller triggers an update.
    /// </summary>
    private bool _isNetworkStatusConnected = false;

    public UIButton BackButton;
    public UIPanel ScoreboardPanel;
    public UIPanel ScoreboardForegroundPanel;
    
    public UIPanel AchievementPanel;
    public UIPanel AchievementForegroundPanel;
    public UIButton PNLogo;
    public UILabel ScoreTitleLabel;
    public UIGrid ScoresListGrid;
    public ListEntryItem ScoresListTemplate;

    public UILabel AchieveTitleLabel;
    public UIGrid AchieveListGrid;
    public ListEntryItem AchieveListTemplate;
    public UI2DSprite ScoresBackground;
    public UI2DSprite AchieveBackground;
    public UILabel NoNetworkMessage;
    public UILabel NoScoresMessage;

    public UI2DSprite ScoreLeadFadeImageBottom;
    public UI2DSprite ScoreLeadFadeImageTop;
    public UI2DSprite AchieveFadeImageBottom;
    public UI2DSprite AchieveFadeImageTop;
    public GameObject ScoreboardDragScroll;
    public SoundToggleButton SoundToggle;
    
    /// <summary>
    /// Copied from the purchase flag in Init before ChangeOrientation runs; it decides whether the
    /// logo is positioned and whether banners are requested.
    /// </summary>
    private bool _hideAds;

    /// <summary>
    /// Ways to init
    /// </summary>
    private void Start()
    {
        // EventDelegate resolves OnClickBack by its name, so renaming the method breaks the button
        // without a compile error.
        BackButton.onClick.Add(new EventDelegate(this, "OnClickBack"));

        if (!ReferenceEquals(_gameController, null))
        {
            // Copied before Init so the flag is already set when Init calls ChangeOrientation.
            _orientationMgr.ForceHorizontal = _gameController.GlobalForceHorizontal;
        }

        Init();
    }

    private void Init()
    {
        // Go through high scores and add them
        BuildScoreList();

        // Go through list of achievements and add them
        BuildAchievementList();

        // Hide banner
        try
        {
            if (ReferenceEquals(_adManager, null))
            {
                _adManager = GameObject.FindGameObjectWithTag("AdManager").GetComponent<AdManager>();

                _adManager.HideBannerAd();
            }
            else
            {
                if (UtilityHelper.DEBUG) Debug.LogWarning("Ad Manager does not exist.");
            }
        }
        catch (Exception e)
        {
            if (UtilityHelper.DEBUG) Debug.LogWarning("Error : MainScene must be loaded first, in includes AdManager." + e.Message);
        }

        _hideAds = _gameModel.UserData.PurchasedHideAds;

        if (!_hideAds)
        {
            PNLogo.gameObject.SetActive(false);
        }
        
        // Network Status Changed Event
        if (!ReferenceEquals(_gameController, null))
        {
            // Subscribed only after both lists exist, since OnNetworkChange may read the
            // achievement rows; OnDestroy removes it.
            _gameController.NetworkChanged += OnNetworkChange;
        }

        PNLogo.onClick.Add(new EventDelegate(this, "OnLogoClick"));
        // Runs after _hideAds and _adManager are set, because both decide the logo placement and
        // the banner request.
        ChangeOrientation();

        //animation
        ScoreboardForegroundPanel.alpha = 0;
        // These widgets start fully transparent; SetupAnimationAchievements later adds alpha
        // tweens to the same objects.
        ScoreboardPanel.alpha = 0;

        SoundToggle.GetComponent<UISprite>().alpha = 0;
        BackButton.GetComponent<UISprite>().alpha = 0;

        // Scheduled rather than called directly, so the animations begin 0.1 s after Init returns.
        Invoke(SETUP_ANIMATION_ACHIEVEMENTS_FUNCTION, SETUP_ANIMATION_ACHIEVEMENTS_TIME);

    }

    private void OnNetworkChange()
    {
        // Only a change of state acts: repeated events with the same IsConnected value do nothing,
        // and the stored value is updated after the list has been refreshed.
        if (_gameController.IsConnected != _isNetworkStatusConnected)
        {
            UpdateAchievementList();
            _isNetworkStatusConnected = _gameController.IsConnected;
        }
    }

    /// <summary>
    /// Builds the score list.
    /// </summary>
    private void BuildScoreList()
    {
        GameInfoVO[] gameInfoList = _gameModel.GameList;
        // A null game list returns before any rows are added, leaving NoScoresMessage untouched.
        if (ReferenceEquals(gameInfoList, null)) return;

        // Sorted ascending by TimeCompleted through TimeComparer, so the fastest time comes first;
        // e.g. 00:04:10 ranks above 00:11:55.
        var sortedList = gameInfoList.OrderBy(i => i.TimeCompleted, new TimeComparer()); 

        string strDifficulty = System.String.Empty;
        GameInfoVO gameInfo;
        DateTime date;
        ListEntryItem entry;
        int j = 0;

        bool hasScoreToShow = false;

        // Blank leading row, matched by a blank trailing row after the loop, so the first real
        // score is the grid's second child.
        entry = NGUITools.AddChild(ScoresListGrid.gameObject, ScoresListTemplate.gameObject).GetComponent<ListEntryItem>();

        entry.Label_01.text = System.String.Empty;
        entry.Label_02.text = System.String.Empty;
        entry.Label_03.text = System.String.Empty;

        for (int i = 0; i < sortedList.Count(); i++)
        {
            gameInfo = sortedList.ElementAt(i);

            // Games whose time, after UtilityHelper.NormalNull, is empty or exactly 00:00:00 get
            // no row and don't count toward the cap.
            if (UtilityHelper.NormalNull(gameInfo.TimeCompleted) != System.String.Empty && gameInfo.TimeCompleted != "00:00:00")
            {
                entry = NGUITools.AddChild(ScoresListGrid.gameObject, ScoresListTemplate.gameObject).GetComponent<ListEntryItem>();

                // DateTime.Parse throws on a string it can't read, which would end the build here;
                // the date is shown as abbreviated month, day and year.
                date = DateTime.Parse(gameInfo.StartDateString);
                // Image_01 is shown only on rows of games played with the helper.
                if (gameInfo.UsedHelper)
                {
                    entry.Image_01.gameObject.SetActive(true);
                }
                else
                {
                    entry.Image_01.gameObject.SetActive(false);
                }

                
                entry.Label_01.text = date.ToString("MMM, dd, yyyy");

                strDifficulty = gameInfo.GameDifficulty;
                entry.Label_02.text = strDifficulty;
                entry.Label_03.text = gameInfo.TimeCompleted;

                ++j;
                hasScoreToShow = true;
            }
                        
            // Checked after every game, so with 30 finished games the loop stops once j reaches 25
            // and the rest are never shown.
            if (j >= MAX_SCORES_SCOREBOARD)
            {
                break;
            }
        }

        // Hidden only when at least one row was added; a list holding only unfinished games keeps
        // the message visible.
        if (gameInfoList.Length > 0 && hasScoreToShow)
        {
            NoScoresMessage.gameObject.SetActive(false);
        }

        if (gameInfoList.Length >= MAX_VIEWABLE_SCOREBOARD)
        {
            ScoreboardDragScroll.SetActive(true);
        }
        else
        {
            ScoreboardDragScroll.SetActive(false);
        }

        entry = NGUITools.AddChild(ScoresListGrid.gameObject, ScoresListTemplate.gameObject).GetComponent<ListEntryItem>();

        entry.Label_01.text = System.String.Empty;
        entry.Label_02.text = System.String.Empty;
        entry.Label_03.text = System.String.Empty;

        // Lays the children out in grid order once every row, blanks included, has been added.
        ScoresListGrid.Reposition();
    }

    /// <summary>
    /// Builds the achievement list.
    /// </summary>
    private void BuildAchievementList()
    {
        int size = _gameModel.AchievementList.Count;
        AchievementVO[] achievementArr = new AchievementVO[size];
        _gameModel.AchievementList.Values.CopyTo(achievementArr, 0);

        // Descending on Completed with CompletedComparer puts completed achievements first; LINQ's
        // sort is stable, so within each group the dictionary's value order is kept.
        var sortedList = achievementArr.OrderByDescending(obj => obj.Completed, new CompletedComparer());
        
        AchievementVO achievementVO;
        ListEntryItem entry;
        string achieveName = System.String.Empty;
        string achieveDescription = System.String.Empty;

        // With no achievements the no-network message shows and no rows are added, not even the
        // closing rows; UpdateAchievementList uses that visible message to know it must build from
        // scratch.
        if (sortedList.Count() <= 0)
        {
            NoNetworkMessage.gameObject.SetActive(true);

            return;
        }

        NoNetworkMessage.gameObject.SetActive(false);

        for (int i = 0; i < sortedList.Count(); i++)
        {
            achievementVO = sortedList.ElementAt(i);

            achieveName = achievementVO.Name;
            achieveDescription = achievementVO.Description;

            // Rows are added in sorted order, so child i of the grid is the i-th sorted
            // achievement; UpdateAchievementList relies on this.
            entry = NGUITools.AddChild(AchieveListGrid.gameObject, AchieveListTemplate.gameObject).GetComponent<ListEntryItem>();

            entry.Label_01.text = achieveDescription;
            entry.Label_02.text = achieveName;

            if (achievementVO.Completed)
            {
                entry.Image_01.spriteName = ACHIEVE_CHECK_SPRT;
            }
            else
            {
                entry.Image_01.spriteName = ACHIEVE_LOCK_SPRT;    
            }


        }

        // Extra entry
        entry = NGUITools.AddChild(AchieveListGrid.gameObject, AchieveListTemplate.gameObject).GetComponent<ListEntryItem>();
        // Closing row after the achievements; with n achievements the grid ends up with n + 2
        // children.
        entry.Label_01.text = MORE_ACHIEVE_LABEL;
        entry.Label_02.text = HAPPY_SOLVING_LABEL;
        entry.Image_01.gameObject.SetActive(true);
        entry.gameObject.transform.localScale = new Vector3(1, 1, 1);

        //extra space for background more acheivement coming soon
        entry = NGUITools.AddChild(AchieveListGrid.gameObject, AchieveListTemplate.gameObject).GetComponent<ListEntryItem>();
        entry.Label_01.text = System.String.Empty;
        entry.Label_02.text = System.String.Empty;
        entry.Image_01.gameObject.SetActive(false);
        // Half-height blank row that leaves space under the closing message; its icon is hidden.
        entry.gameObject.transform.localScale = new Vector3(1, 0.5f, 1);

        RepositionAchievementList();
    }

    private void UpdateAchievementList()
    {
        // Built while empty (the no-network message shows), so there are no rows to update yet.
        if (NoNetworkMessage.gameObject.activeSelf)
        {
            BuildAchievementList();
            return;
        }

        int size = _gameModel.AchievementList.Count;
        AchievementVO[] achievementArr = new AchievementVO[size];
        _gameModel.AchievementList.Values.CopyTo(achievementArr, 0);

        // Same sort as BuildAchievementList, so index i lines up with the row built for that
        // achievement as long as the dictionary's count and order match those at build time.
        var sortedList = achievementArr.OrderByDescending(obj => obj.Completed, new CompletedComparer());

        AchievementVO achievementVO;
        ListEntryItem entry;
        for (int i = 0; i < sortedList.Count(); i++)
        {
            achievementVO = sortedList.ElementAt(i);
            // Only the icon is refreshed; names and descriptions keep the text set during the
            // build.
            entry = AchieveListGrid.GetChild(i).GetComponent<ListEntryItem>();
            if (achievementVO.Completed)
            {
                entry.Image_01.spriteName = ACHIEVE_CHECK_SPRT;
            }
            else
            {
                entry.Image_01.spriteName = ACHIEVE_LOCK_SPRT;
            }
        }

        RepositionAchievementList();
    }

    private void RepositionAchievementList()
    {
        // Shared by build and refresh so both leave the grid laid out the same way, calling
        // Reposition and also setting repositionNow.
        AchieveListGrid.Reposition();
        AchieveListGrid.repositionNow = true;
    }

    private void SetupAnimationAchievements()
    {
        // The scores background opens at the same 0.1 s base delay, with false as its second
        // argument.
        ScoresBackground.GetComponent<AnimAlphaScale>().AnimOpening(SETUP_ANIMATION_ACHIEVEMENTS_TIME, false);

        UtilityHelper.AddAlphaTween(ScoreboardForegroundPanel.gameObject, null);
        UtilityHelper.AddAlphaTween(ScoreboardPanel.gameObject, null);
        UtilityHelper.AddAlphaTween(SoundToggle.gameObject, null);

        // Found by name once the back button's alpha tween finishes; the handler then sets the
        // button's default colour to white.
        EventDelegate alphaFinishedDelegate = new EventDelegate(this, "HandleAfterBackButtonAnimation");
        
        UtilityHelper.AddAlphaTween(BackButton.gameObject, alphaFinishedDelegate);

        var time = SETUP_ANIMATION_ACHIEVEMENTS_TIME;
        AnimAlphaScale achieveAnim;
        int i;
        var showAnim = true;
        // Walks every grid child, closing and spacer rows included, so each row from the template
        // needs an AnimAlphaScale component.
        for (i = 0; i < AchieveListGrid.GetChildList().Count; i++)        
        {
            achieveAnim = AchieveListGrid.GetChild(i).GetComponent<AnimAlphaScale>();
            // Only the first four rows (i = 0 to 3) get true; each row starts 0.02 s after the
            // previous, e.g. row 0 at 0.1 s, row 3 at 0.16 s, row 10 at 0.3 s.
            showAnim = i <= 3 ? true : false;
            achieveAnim.AnimOpening(time, showAnim);            
            time += 0.02f;
        }
    }

    private void HandleAfterBackButtonAnimation()
    {
        BackButton.defaultColor = Color.white;
    }

    /// <summary>
    /// Changes the orientation.
    /// </summary>
    public override void ChangeOrientation()
    {
        if (UtilityHelper.DEBUG)
        {
            Debug.Log("---- orientationMgr.ScreenAspectRatio " + _orientationMgr.ScreenAspectRatio);
        }

        // Positions are fixed local coordinates per orientation; each branch also places the logo
        // when ads are hidden and requests a bottom banner when they aren't.
        if (_orientationMgr.IsHorizontal)
        {
            SetTweenPosition(BackButton.gameObject, -383, 348);
            SetTweenPosition(SoundToggle.gameObject, 482f, 348f);

            SetTweenPosition(ScoresBackground.gameObject, 49, -79);
            SetTweenPosition(ScoreboardForegroundPanel.gameObject, 49, -52);

            SetTweenPosition(ScoreboardPanel.gameObject, 20, 113);
            SetTweenPosition(ScoreTitleLabel.gameObject, -4f, 438f);

            SetTweenPosition(ScoreLeadFadeImageTop.gameObject, 20, 215);
            SetTweenPosition(ScoreLeadFadeImageBottom.gameObject, 20, -260);

            SetTweenPosition(AchieveBackground.gameObject, 42, 0);
            SetTweenPosition(AchievementPanel.gameObject, 42, 43);
            SetTweenPosition(AchievementForegroundPanel.gameObject, 42, -46);

            SetTweenPosition(AchieveTitleLabel.gameObject, 0, 337);
            SetTweenPosition(AchieveFadeImageTop.gameObject, 0, 262);
            SetTweenPosition(AchieveFadeImageBottom.gameObject, 0, -297);


            if (_hideAds)
            {
                SetTweenPosition(PNLogo.gameObject, 35f, -484f);
            }

            if (!_hideAds && !ReferenceEquals(_adManager, null))
            {
                // For these two aspect ratios the horizontal layout passes a null banner size; any
                // other ratio asks for 640 by 50.
                if (_orientationMgr.ScreenAspectRatio == OrientationManager.SCREEN_RATIO_1_7 || _orientationMgr.ScreenAspectRatio == OrientationManager.SCREEN_RATIO_1_6)
                {
                    _adManager.RequestBanner(null, AdPosition.Bottom);
                }
                else
                {
                    _adManager.RequestBanner(new AdSize(640, 50), AdPosition.Bottom);
                }
                
            }
        }
        else
        {
            SetTweenPosition(BackButton.gameObject, -439, 370);
            SetTweenPosition(SoundToggle.gameObject, 431f, 370f);

            SetTweenPosition(ScoresBackground.gameObject, 0, -72);
            SetTweenPosition(ScoreboardPanel.gameObject, -30, 112);
            SetTweenPosition(ScoreboardForegroundPanel.gameObject, -30, -67);

            SetTweenPosition(ScoreTitleLabel.gameObject, 0f, 465f);
            SetTweenPosition(ScoreLeadFadeImageBottom.gameObject, -30, -240);
            SetTweenPosition(ScoreLeadFadeImageTop.gameObject, 0, 234);

            SetTweenPosition(AchieveBackground.gameObject, 0, 92);
            SetTweenPosition(AchievementPanel.gameObject, 0, 142);
            SetTweenPosition(AchievementForegroundPanel.gameObject, 0, 106);

            SetTweenPosition(AchieveTitleLabel.gameObject,0f, 276f);
            SetTweenPosition(AchieveFadeImageTop.gameObject, 0, 190);
            SetTweenPosition(AchieveFadeImageBottom.gameObject, 0, -360);

            if (_hideAds)
            {
                SetTweenPosition(PNLogo.gameObject, 0f, -423f);
            }

            if (!_hideAds && !ReferenceEquals(_adManager, null))
            {
                if (_orientationMgr.ScreenAspectRatio == OrientationManager.SCREEN_RATIO_1_7 || _orientationMgr.ScreenAspectRatio == OrientationManager.SCREEN_RATIO_1_6)
                {
                    // Portrait on the same two ratios asks for 320 by 40 instead of the 640 by 50
                    // used otherwise.
                    _adManager.RequestBanner(new AdSize(320, 40), AdPosition.Bottom);
                }
                else
                {
                    _adManager.RequestBanner(new AdSize(640, 50), AdPosition.Bottom);
                }
            }
        }
    }

    /// <summary>
    /// Raises the click back event.
    /// </summary>
    public void OnClickBack()
    {
        // The touch sound plays even when no controller exists to load the menu scene.
        AudioManager.PlayAudio(AudioManager.SFX_TOUCH_GRIDBOX);

        if (!ReferenceEquals(_gameController, null))
        {
            _gameController.LoadNewScene(GameController.SCENE_PUZZLE_MENU);
        }
        else
        {
            if (UtilityHelper.DEBUG) Debug.Log("OnClickBack() - GameController does not exist");
        }
    }

    private void OnLogoClick()
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("URL", GameModel.URL_DRALAZO);
        // The event carries the same URL under the key URL and is tracked before the URL is
        // opened.
        AnalyticsServices.TrackEvent("PN_LOGO_GO_TO_STORE", parameters);
        Application.OpenURL(GameModel.URL_DRALAZO);
    }

    protected override void OnDestroy()
    {
        // Unsubscribes so the controller's NetworkChanged no longer calls into this mediator after
        // it is destroyed.
        if (!ReferenceEquals(_gameController, null))
        {
            _gameController.NetworkChanged -= OnNetworkChange;
        }
    }
}

/// <summary>
/// Orders false before true, so the mediator's OrderByDescending puts completed achievements first.
/// </summary>
public class CompletedComparer : IComparer<bool>
{
    public int Compare(bool d1, bool d2)
    {
        return d1.CompareTo(d2);
    }
}

/// <summary>
/// Compares completion strings as DateTime values in ascending order.
/// </summary>
public class TimeComparer : IComparer<string>
{

    public int Compare(string d1, string d2)
    {
        // An empty string becomes default(DateTime) and sorts before any parsed time; any other
        // string Convert.ToDateTime can't read throws and aborts the sort.
        DateTime dTime1 = d1 == System.String.Empty ? default(System.DateTime) : Convert.ToDateTime(d1);
        DateTime dTime2 = d2 == System.String.Empty ? default(System.DateTime) : Convert.ToDateTime(d2);

        // Order asc
        return dTime1.CompareTo(dTime2);
    }
}
