/*
 * Keeps the puzzle app's saved state: the user profile, the stored games keyed by set, difficulty
 * and ID, achievement unlocks, per-difficulty play counts and ad-pacing counters, all persisted
 * through Unity PlayerPrefs. Properties load lazily from PlayerPrefs on first read, and setters
 * write straight back, so reading UserData and UserGames before the members that use the raw
 * fields keeps them populated. A game moves from GetNextGame (a random unused ID) to GameSetupData
 * or AddUpdateGame (stored and made current) to BoxesStateData (cell inputs serialized into the
 * game record). GameList sorts the stored games newest first, and LimitGameList,
 * SetCompletedGameCount and the ad properties all work from that list. Listeners learn of changes
 * through the UserDataUpdated, GameDataUpdated, DeleteGameData and GlobalSettingsSet callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;

public class GameModel : Singleton<GameModel> {

    public static string DIFFICULTY_CURRENT = "current";
    public static string DIFFICULTY_EASY = "Easy";
    public static string DIFFICULTY_MEDIUM = "Medium";
    public static string DIFFICULTY_HARD = "Hard";
    public static string DIFFICULTY_MASTER = "Expert";

    //Achievement Keys===========================
    public static string GAME_ACHIEVE_COMPLETE_1_PUZZLE = "7AM6dLMOV";
    public static string GAME_ACHIEVE_SHARE_WITH_FRIEND = "WXklVLgoG";
    public static string GAME_ACHIEVE_HELPER = "J64RoK1jD";
    public static string GAME_ACHIEVE_COMPLETE_BLOCK = "N34odg8DV";
    public static string GAME_ACHIEVE_SOLVED_003_PUZZLES = "R7b3g2WNm";
    public static string GAME_ACHIEVE_SOLVED_007_PUZZLES = "baDj72zKJ";
    public static string GAME_ACHIEVE_SOLVED_015_PUZZLES = "XENqy08nX";
    public static string GAME_ACHIEVE_SOLVED_030_PUZZLES = "GnDrRkywV";
    public static string GAME_ACHIEVE_SOLVED_060_PUZZLES = "XENqy4wZO";
    public static string GAME_ACHIEVE_SOLVED_125_PUZZLES = "xo8WKpq0O";
    public static string GAME_ACHIEVE_SOLVED_250_PUZZLES = "L6QRvN0vg";
    public static string GAME_ACHIEVE_SOLVED_500_PUZZLES = "ym82Kjqgx";
    public static string GAME_ACHIEVE_SOLVED_EASY_005 = "6Do1Lr2ZR";
    public static string GAME_ACHIEVE_SOLVED_EASY_010 = "or82Knbr8";
    public static string GAME_ACHIEVE_SOLVED_EASY_025 = "DzyVLMmjV";
    public static string GAME_ACHIEVE_SOLVED_EASY_050 = "ZMqlRparD";
    public static string GAME_ACHIEVE_SOLVED_EASY_100 = "r782KJj6m";
    public static string GAME_ACHIEVE_SOLVED_EASY_200 = "ZMqlRpO0D";
    public static string GAME_ACHIEVE_SOLVED_MED_005 = "J6mjovAJD";
    public static string GAME_ACHIEVE_SOLVED_MED_010 = "lE82wdN4W";
    public static string GAME_ACHIEVE_SOLVED_MED_025 = "XENqyDbqN";
    public static string GAME_ACHIEVE_SOLVED_MED_050 = "lE82w7Er4";
    public static string GAME_ACHIEVE_SOLVED_MED_100 = "ZMqlR4nR3";
    public static string GAME_ACHIEVE_SOLVED_MED_200 = "3ARmdEOlz";
    public static string GAME_ACHIEVE_SOLVED_HARD_005 = "6Do1LOMgn";
    public static string GAME_ACHIEVE_SOLVED_HARD_010 = "ym82Kpy9d";
    public static string GAME_ACHIEVE_SOLVED_HARD_025 = "N3R1XVJA8";
    public static string GAME_ACHIEVE_SOLVED_HARD_050 = "1m2p9boLO";
    public static string GAME_ACHIEVE_SOLVED_HARD_100 = "N3R1XMv1g";
    public static string GAME_ACHIEVE_SOLVED_HARD_200 = "1m2p9bREA";
    public static string GAME_ACHIEVE_SOLVED_EXPERT_005 = "xo8WKnbMk";
    public static string GAME_ACHIEVE_SOLVED_EXPERT_010 = "va82KGdVZ";
    public static string GAME_ACHIEVE_SOLVED_EXPERT_025 = "DzyVLoxg8";
    public static string GAME_ACHIEVE_SOLVED_EXPERT_050 = "DzyVLo8P9";
    public static string GAME_ACHIEVE_SOLVED_EXPERT_100 = "or82K0xlv";
    public static string GAME_ACHIEVE_SOLVED_EXPERT_200 = "r782KPDZ6";

    public static string URL_DRALAZO = "http://publisher.example";
    public static string URL_TALBELIX_CROSSWORD_ANDROID = "https://play.google.com/store/apps/details?id=com.example.crosswordapp";
    public static string URL_JUMBO_CROSSWORD_ANDROID = "https://play.google.com/store/apps/details?id=com.example.bigcrosswords";
    public static string URL_DAILY_POP_CROSSWORD_ANDROID = "https://play.google.com/store/apps/details?id=com.example.dailycrosswords";
    public static string URL_TALBELIX_CROSSWORD_IOS = "itms-apps://itunes.apple.com/app/id000000001";
    public static string URL_JUMBO_CROSSWORD_IOS = "itms-apps://itunes.apple.com/app/id000000002";
    public static string URL_DAILY_POP_CROSSWORD_IOS = "itms-apps://itunes.apple.com/app/id000000003";
    public static string URL_TALBELIX_SUDOKU_FEEDBACK = "https://play.google.com/store/apps/details?id=com.example.numberpuzzle";
    public static string URL_TALBELIX_SUDOKU_EMAIL = "mailto:feedback@publisher.example";
    public static string URL_TALBELIX_SUDOKU_FEEDBACK_IOS = "itms-apps://itunes.apple.com/app/id000000004?action=write-review";
    public static string URL_PN_NEWSLETTER = "http://newsletter.publisher.example/subscribe?u=NEWSLETTER_USER_ID&id=NEWSLETTER_LIST_ID";
    public static string URL_PN_BLOG = "https://blog.publisher.example/";

    /// <summary>
    /// SetGlobalSettings overwrites this and NUMBER_OF_VID_AD_PLAYS at runtime, so these values
    /// hold only until remote settings arrive. NUM_AD_FREE_GAMES stays fixed.
    /// </summary>
    private static int DISABLE_ADS_FOR_HELPERS = 3;
    private static int NUMBER_OF_VID_AD_PLAYS = 1;
    private static int NUM_AD_FREE_GAMES = 3;
    public static int VERSION_CODE = 9;
    private static string PK_ACHIEVEMENTS_UNLOCKED = "UnlockedAchievementKeys";

    //Delegates================================
    public delegate void DelegateGetUserGameData(GameInfoVO currentGame);
    /// <summary>
    /// Invoked by UpdateUserDataViaHLStorage and GameDataUpdated by UpdateCurrentGameViaHLStorage,
    /// each only when a listener is attached.
    /// </summary>
    public Action UserDataUpdated;
    public Action GameDataUpdated;
    /// <summary>
    /// Called by RemoveGameData with the removed game, and only when that game's key was actually
    /// in the stored dictionary.
    /// </summary>
    public DelegateDeleteUserGameData DeleteGameData;
    public Action GlobalSettingsSet;
    public delegate void DelegateDeleteUserGameData(GameInfoVO currentGame);
    public delegate void DelegateGetUserGames(Dictionary<string, GameInfoVO> currentGames);
    public delegate void DelegateGetUserData(UserVO currentUser);
    public delegate void DelegateGetGlobalSettings(PNApiManager.SettingsApiResponse globalSettings);
    //==========================================

    private const int GAME_SET_00_START_ID = 1;
    /// <summary>
    /// Inclusive upper bound of the game IDs GetNextGameID draws from, so set 0 offers IDs 1
    /// through 250 per difficulty.
    /// </summary>
    private const int GAME_SET_00_END_ID = 250;
    public const int GAME_HISTORY_LIMIT = 30;

    /// <summary>
    /// Lazily filled from the comma-joined "AchievementQueue" preference by the AchievementIDQueue
    /// getter.
    /// </summary>
    private List<string> _achievementIDQueue;

    [HideInInspector]
    public List<string> ProductIDs = new List<string>();
    
    /// <summary>
    /// Game key in the form set-difficulty-id, for example "0-Easy-17". AddUpdateGame and
    /// GetGameVOByKey set it, and CurrentGame uses it for lookups.
    /// </summary>
    private string _gameKey = string.Empty;
    private GameInfoVO _currentGame = null;
    private UserVO _userData = null;
    private bool _hasGameCountMerged = false;
    private Dictionary<string, GameInfoVO> _userGames = null;
    private Dictionary<string, AchievementVO> _achievementList = null;
    /// <summary>
    /// Cache of the last sorted result built by the GameList getter, rebuilt on every read of that
    /// property.
    /// </summary>
    private GameInfoVO[] _gameList = null;
    private GameInfoVO _gameSetupData = null;
    private int _numGamePlays = 0;
    private int _completeGameCount = 0;
    /// <summary>
    /// Number of stored games seen by the last GameList read. AreAdsDisabledForHelpers only
    /// recounts completions while this is below 10.
    /// </summary>
    private int _internalGameCount = 0;

    private static int ENABLE_ADS_TYPE_VIDEO = 0;

    private bool _openFeedbackReviewWindow = true;

    private BoxDataVO[] _boxesStateData;

    protected GameModel() { }

    /// <summary>
    /// Current loaded game
    /// </summary>
    public GameInfoVO CurrentGame
    {
        get
        {
            // The guard tests _userData but reads _userGames, so _userGames must already be loaded
            // when user data is. TryGetValue sets _currentGame to null when _gameKey has no entry.
            if (!object.ReferenceEquals(_userData, null))
            {
                _userGames.TryGetValue(_gameKey, out _currentGame);
            }

            return _currentGame;
        }

        set
        {
            _currentGame = value;
            // Assigning writes the game under the current _gameKey and persists the whole
            // dictionary. If the dictionary was never loaded, only the field changes.
            if (!object.ReferenceEquals(_userGames, null))
            {
                _userGames[_gameKey] = _currentGame;
                StoreGameInfo();
            }
            else
            {
                if (UtilityHelper.DEBUG)
                {
                    Debug.Log("CurrentGame _userGames is null.");
                }
            }
        }
    }

    /// <summary>
    /// User profile
    /// </summary>
    public UserVO UserData { get {

            // Builds a default profile with zero counts for all four difficulties, then
            // GetUserInfo replaces it with the stored JSON profile if one exists.
            if (object.ReferenceEquals(_userData, null))
            {
                _userData = new UserVO( string.Empty, false, string.Empty, false, "easy=0,medium=0,hard=0,expert=0");
                GetUserInfo();
            }

            return _userData;
        }
        set {
            _userData = value;
            StoreUserInfo();
        }
    }

    /// <summary>
    /// Returns an updated count string and leaves userData unchanged. Entries are read by position,
    /// not by name, so the list must hold at least four "name=value" parts in the order easy,
    /// medium, hard, expert. Example: "easy=2,medium=0,hard=1,expert=0" with "Medium" gives
    /// "easy=2,medium=1,hard=1,expert=0". An unmatched difficulty returns the counts unchanged.
    /// </summary>
    public string SetUserGameCount(UserVO userData, string GameDifficulty)
    {
        string[] gameList = userData.GameCountList.Split(',');

        // Convert.ToInt16 throws on values above 32767 and on non-numeric text.
        int userGameCount_0 = System.Convert.ToInt16(gameList[0].Split('=').GetValue(1).ToString());
        int userGameCount_1 = System.Convert.ToInt16(gameList[1].Split('=').GetValue(1).ToString());
        int userGameCount_2 = System.Convert.ToInt16(gameList[2].Split('=').GetValue(1).ToString());
        int userGameCount_3 = System.Convert.ToInt16(gameList[3].Split('=').GetValue(1).ToString());

        if (GameDifficulty == DIFFICULTY_EASY)
        {
            userGameCount_0++;
        }
        else if (GameDifficulty == DIFFICULTY_MEDIUM)
        {
            userGameCount_1++;
        }
        else if (GameDifficulty == DIFFICULTY_HARD)
        {
            userGameCount_2++;
        }
        else if (GameDifficulty == DIFFICULTY_MASTER)
        {
            userGameCount_3++;
        }

        return "easy=" + userGameCount_0 + ",medium=" + userGameCount_1 + ",hard=" + userGameCount_2 + ",expert=" + userGameCount_3;
    }

    public bool HasGameCountMerged
    {
        get
        {
            int hasMerged = 0;

            // With no stored flag, the in-memory value is returned, which starts false. Any
            // non-zero stored int means merged.
            if (PlayerPrefs.HasKey("HasGameCountMerged"))
            {
                hasMerged = PlayerPrefs.GetInt("HasGameCountMerged");
                _hasGameCountMerged = hasMerged == 0 ? false : true;
            }

            return _hasGameCountMerged;
        }

        set
        {
            _hasGameCountMerged = value;
            int Merged = _hasGameCountMerged ? 1 : 0;
            PlayerPrefs.SetInt("HasGameCountMerged", Merged);
        }
    }

    /// <summary>
    /// Game profiles
    /// </summary>
    public Dictionary<string, GameInfoVO> UserGames
    {
        get
        {

            // An empty dictionary also triggers a reload from PlayerPrefs. If nothing is stored,
            // the fresh empty dictionary stays in place.
            if (object.ReferenceEquals(_userGames, null) || _userGames.Count <= 0)
            {
                _userGames = new Dictionary<string, GameInfoVO>();
                GetGameInfo();
            }

            return _userGames;
        }
        set
        {
            _userGames = value;
            StoreGameInfo();
        }
    }

    /// <summary>
    /// Achievements
    /// </summary>
    public Dictionary<string, AchievementVO> AchievementList
    {
        get
        {
            // Rebuilds from the bundled achievements resource whenever the cached dictionary is
            // null or empty, then reapplies the stored unlocks.
            if (object.ReferenceEquals(_achievementList, null) || _achievementList.Count <= 0)
            {
                _achievementList = GetAchievementDictionary();
            }

            return _achievementList;
        }
        set
        {
            _achievementList = value;
            StoreAchieveList();
        }
    }

    public GameInfoVO GameSetupData
    {
        get
        {
            // Reads _userData directly, so the profile must already be loaded (for example through
            // UserData) before this runs. The lookup also sets _gameKey to the profile's stored
            // key.
            if (object.ReferenceEquals(_gameSetupData, null) && UtilityHelper.NormalNull(_userData.CurrentGameKey) != string.Empty)
            {
                string key = _userData.CurrentGameKey;
                _gameSetupData = GetGameVOByKey(key);
            }

            return _gameSetupData;
        }

        set
        {
            _gameSetupData = value;
            // AddUpdateGame stores the game and sets _gameKey, which then becomes the profile's
            // CurrentGameKey, so the next session's getter can find it.
            AddUpdateGame(_gameSetupData);
            _userData.CurrentGameKey = _gameKey;
            StoreUserInfo();
        }
    }

    /// <summary>
    /// NumGamePlays decides if to run ad on game reset
    /// </summary>
    public int NumGamePlays
    {
        get
        {
            // During the first NUM_AD_FREE_GAMES completions the value is derived instead of
            // stored. With 1 video play and 3 free games, counts 1, 2 and 3 give -1, 0 and 1, so
            // ShouldADPlay stays false until the value turns positive.
            if(CompleteGameCount <= NUM_AD_FREE_GAMES)
            {
                _numGamePlays = (CompleteGameCount + NUMBER_OF_VID_AD_PLAYS) - NUM_AD_FREE_GAMES;
            }
            else if (PlayerPrefs.HasKey("NumGamePlays"))
            {
                _numGamePlays = PlayerPrefs.GetInt("NumGamePlays");
            }
            else
            {
                _numGamePlays = 0;
            }

            return _numGamePlays;
        }

        set
        {
            // Writes made during the ad-free phase are ignored and the derived value is kept, so
            // the stored counter starts only after more than NUM_AD_FREE_GAMES completions.
            if(CompleteGameCount <= NUM_AD_FREE_GAMES)
            {
                _numGamePlays = (CompleteGameCount + NUMBER_OF_VID_AD_PLAYS) - NUM_AD_FREE_GAMES;
            }
            else
            {
				_numGamePlays = value;
				PlayerPrefs.SetInt("NumGamePlays", _numGamePlays);
            }
        }
    }

	/// <summary>
	/// Are ads off for Helpers
	/// </summary>
    public bool AreAdsDisabledForHelpers
    {
        get {
            bool AreAdsDisabled = false;
            // Recounts completions only while fewer than 10 games are stored, as seen by the last
            // GameList read. From then on this always returns false.
            if(_internalGameCount < 10)
            {
                SetCompletedGameCount();
                int IntCount = CompleteGameCount;
                if (IntCount < DISABLE_ADS_FOR_HELPERS)
                {
                    AreAdsDisabled = true;
                }
            }
            return AreAdsDisabled;
        }
    }

	/// <summary>
	/// Should the next video ad play
	/// </summary>
    public bool ShouldADPlay
    {
        get
        {
            bool RunVideoAd = false;

			// A zero setting means every check plays the ad. Otherwise the ad plays when the
			// positive play counter is a multiple of the setting. With a setting of 2, counts 2, 4
			// and 6 play and 1, 3 and 5 do not.
			if (NUMBER_OF_VID_AD_PLAYS != 0)
			{
				if (NumGamePlays > 0)
				{
					int remainder = NumGamePlays % NUMBER_OF_VID_AD_PLAYS;

					if (remainder == 0)
					{
						RunVideoAd = true;
					}
				}
			}
			else
			{
				RunVideoAd = true;
			}

            
            return RunVideoAd;
        }
    }

    public bool UseVideoAd
    {
        get
        {
            bool useVideo = false;
            // Only the exact value 1 from the global settings turns on video ads. Any other value
            // leaves them off.
            if(ENABLE_ADS_TYPE_VIDEO == 1)
            {
                useVideo = true;
            }

            return useVideo;
        }
    }

    public void SetGlobalSettings(PNApiManager.SettingsApiResponse globalSettings)
    {
        // These fields are static, so the new values apply to every reader at once.
        // GlobalSettingsSet is invoked without a null check, so a listener must be attached before
        // this is called.
        NUMBER_OF_VID_AD_PLAYS = globalSettings.RunVideoAdAfter;
        DISABLE_ADS_FOR_HELPERS = globalSettings.PlaysToDisableAdsForHelpers;
        ENABLE_ADS_TYPE_VIDEO = globalSettings.EnableAdTypeVideo;
        GlobalSettingsSet();
    }

    public int CompleteGameCount
    {
        get
        {
            // Holds the value from the last SetCompletedGameCount call and is not recounted on
            // read.
            return _completeGameCount;
        }
    }

    public void SetCompletedGameCount()
    {
        // Works from GameList, so only games still in stored history are counted, and reading it
        // also refreshes _internalGameCount.
        GameInfoVO[] arrayGameVO = GameList;
        int completeGames = 0;
        
        for(int i = 0; i < arrayGameVO.Length; ++i)
        {
            GameInfoVO gameVO = arrayGameVO[i];
            if(IsGameComplete(gameVO))
            {
                completeGames++;
            }
        }
        _completeGameCount = completeGames;
    }

    /// <summary>
    /// A game counts as complete if it has either a non-zero score or a completion time (00:00:00 is none).
    /// </summary>
    private static bool IsGameComplete(GameInfoVO gameVO)
    {
        return gameVO.Score != GameInfoVO.SCORE_ZERO || (UtilityHelper.NormalNull(gameVO.TimeCompleted) != string.Empty && gameVO.TimeCompleted != "00:00:00");
    }

    public List<string> AchievementIDQueue
    {
        get
        {
            if (object.ReferenceEquals(_achievementIDQueue, null))
            {
                _achievementIDQueue = new List<string>();
                // Stored as a comma-joined string. An empty string yields an empty list instead of
                // a single empty entry.
                string achievementString = PlayerPrefs.GetString("AchievementQueue", string.Empty);
                
                if(achievementString != string.Empty)
                {
                    _achievementIDQueue = achievementString.Split(',').ToList<string>();
                }
            }

            return _achievementIDQueue;

        }
        set
        {
            _achievementIDQueue = value;
            // The setter persists the whole list, while changes made in place on the returned list
            // are not saved until it is assigned back.
            string achievementString = string.Join(",", _achievementIDQueue.ToArray());
            PlayerPrefs.SetString("AchievementQueue", achievementString);

        }
    }

    public BoxDataVO[] BoxesStateData
    {
        get
        {

            BoxDataVO[] boxesStateData;

            // Rebuilt from the current game's saved string on every read. Without a current game
            // or saved input, an array of GetNumBoxes null entries is returned.
            if (!object.ReferenceEquals( _currentGame, null) && _currentGame.SaveInputDataArray != string.Empty)
            {
                boxesStateData = ConvertStringToBoxDataVO(_currentGame.SaveInputDataArray);
            }
            else
            {
                boxesStateData = new BoxDataVO[GameDataManager.GetNumBoxes()];
            }

            this._boxesStateData = boxesStateData;
            return _boxesStateData;
        }
        set
        {
            _boxesStateData = value;

            if (!object.ReferenceEquals(_currentGame, null))
            {
                // Reassigning CurrentGame writes the game back into the dictionary under _gameKey
                // and persists it.
                _currentGame.SaveInputDataArray = ConvertBoxDataVOToString(_boxesStateData);
                CurrentGame = _currentGame;
            }
        }
    }

    /// <summary>
    /// Should we open the feedback / write a review window
    /// </summary>
    public bool OpenFeedbackReviewWindow
    {
        get
        {
            if (PlayerPrefs.HasKey("FeedbackReviewWindowInt"))
            {
                // Stored as 1 for open and -1 for closed. With no stored key, the in-memory
                // default of true is returned.
                _openFeedbackReviewWindow = PlayerPrefs.GetInt("FeedbackReviewWindowInt", -1) == -1 ? false : true;
            }

            return _openFeedbackReviewWindow;
        }

        set
        {
            _openFeedbackReviewWindow = value;
            int IntValueReviewWindow = _openFeedbackReviewWindow ? 1 : -1;
            PlayerPrefs.SetInt("FeedbackReviewWindowInt", IntValueReviewWindow);
        }
    }

    /// <summary>
    /// HL call to update the GameModel current game
    /// </summary>
    public void UpdateCurrentGameViaHLStorage()
    {
        if (!object.ReferenceEquals(GameDataUpdated, null))
        {
            GameDataUpdated();
        }
    }

    /// <summary>
    /// HL call to update the GameModel user data
    /// </summary>
    public void UpdateUserDataViaHLStorage()
    {
        if (!object.ReferenceEquals(UserDataUpdated, null))
        {
            UserDataUpdated();
        }
    }



    /// <summary>
    /// Store the game completion and current game id
    /// </summary>
    private void StoreGameInfo()
    {
        if (!object.ReferenceEquals(_userGames, null))
        {
            // Rewrites the whole dictionary into a single preference on every call, using the
            // key*json@ format from ConvertGameVOToString.
            string gameString = ConvertGameVOToString(_userGames);
            PlayerPrefs.SetString("SudokuUserGames", gameString);
        }
        else
        {
            if (UtilityHelper.DEBUG)
            {
                Debug.Log("StoreGameInfo() - _userGames is null.");
            }
        }
    }

    /// <summary>
    /// Store the user information
    /// </summary>
    private void StoreUserInfo()
    {
        if (!object.ReferenceEquals(_userData, null))
        {
            PlayerPrefs.SetString("SudokuUser", JsonUtility.ToJson(_userData));
        }
        else
        {
            if (UtilityHelper.DEBUG)
            {
                Debug.Log("StoreUserInfo() - _userData is null.");
            }
        }
    }

    /// <summary>
    /// Get the achievement data
    /// </summary>
    private Dictionary<string, AchievementVO> GetAchievementDictionary()
    {

        // Expects a TextAsset named "achievements" under a Resources folder, whose JSON has an
        // "achievements" array matching AchievementData.
        TextAsset achievementJSON = Resources.Load<TextAsset>("achievements");

        AchievementData asset = JsonUtility.FromJson<AchievementData>(achievementJSON.text);
        List<AchievementVO> achievementList = asset.achievements;
        // ToDictionary throws if two achievements share a Key.
        Dictionary<string, AchievementVO> achievementDict = achievementList.ToDictionary(a => a.Key, a => a);


        if (PlayerPrefs.HasKey(PK_ACHIEVEMENTS_UNLOCKED))
        {
            List<string> keys = new List<string>(PlayerPrefs.GetString(PK_ACHIEVEMENTS_UNLOCKED, string.Empty).Split(','));

            foreach (string key in keys)
            {
                if (key != string.Empty)
                {
                    // A stored key missing from the bundled list throws KeyNotFoundException.
                    // Empty parts from the comma split are skipped.
                    achievementDict[key].Completed = true;
                }
            }

        }

        return achievementDict;
    }

    /// <summary>
    /// Store the achievement completed keys
    /// </summary>
    private void StoreAchieveList()
    {

        if (!object.ReferenceEquals(_achievementList, null))
        {
            List<string> keys = new List<string>();

            foreach (AchievementVO currentAchievement in _achievementList.Values)
            {
                if (currentAchievement.Completed)
                {
                    keys.Add(currentAchievement.Key);
                }
            }

            // Only completed keys are written, so unlocks survive while locked achievements are
            // rebuilt from the resource each load.
            PlayerPrefs.SetString(PK_ACHIEVEMENTS_UNLOCKED, string.Join(",", keys.ToArray()));

        }
        else
        {
            if (UtilityHelper.DEBUG)
            {
                Debug.Log("StoreAchieveList() - _achievementList is null.");
            }
        }
    }



    /// <summary>
    /// Get saved game data
    /// </summary>
    private void GetGameInfo()
    {
        if (PlayerPrefs.HasKey("SudokuUserGames"))
        {
            string gameInfo = PlayerPrefs.GetString("SudokuUserGames", string.Empty);
            // Replaces the dictionary outright. When no key is stored, the caller's empty
            // dictionary remains.
            _userGames = ConvertStringToGameVO(gameInfo);
        }
    }

    /// <summary>
    /// Get the stored user info
    /// </summary>
    private void GetUserInfo()
    {
        if (PlayerPrefs.HasKey("SudokuUser"))
        {
            string userData = PlayerPrefs.GetString("SudokuUser", string.Empty);
            // The stored profile replaces the default built by the UserData getter.
            _userData = JsonUtility.FromJson<UserVO>(userData);
        }
    }

    /// <summary>
    /// Get a GameInfoVO based on a GameKey
    /// </summary>
    private GameInfoVO GetGameVOByKey(string key)
    {
        GameInfoVO foundGame = null;

        // A missing key leaves foundGame null, but _gameKey is still switched to the requested
        // key.
        if (!UserGames.TryGetValue(key, out foundGame))
        {
            if (UtilityHelper.DEBUG)
            {
                Debug.Log("GameModel - GetGameVOByKey() Cant find GameVO");
            }
        }
        _gameKey = key;

        return foundGame;
    }


    /// <summary>
    /// Get a the next loaded game
    /// </summary>
    public GameInfoVO GetNextGame(string difficulty = "Easy")
    {
        // Both stamps are taken now. The new game is not stored here; it is saved when passed to
        // AddUpdateGame or GameSetupData.
        DateTime startGame = System.DateTime.Now;
        DateTime updateDateTime = System.DateTime.Now;

        int pickedGameID = 0;

        //Clear inputs for previous game
        if (!object.ReferenceEquals(_gameSetupData, null))
        {
            // Clearing the cell inputs and reassigning through GameSetupData persists the emptied
            // game. An incomplete game is then removed from the dictionary, which is only saved by
            // the next StoreGameInfo call.
            _gameSetupData.SaveInputDataArray = string.Empty;
            
            GameSetupData = _gameSetupData;

            if (!IsGameComplete(_gameSetupData))
            {
                RemoveGameData(_gameSetupData);
            }
        }

        pickedGameID = GetNextGameID(difficulty);
        
        // Score 0, text boxes and "00:00:00" mean IsGameComplete treats the new game as not
        // complete until play changes those fields.
        return new GameInfoVO(difficulty, pickedGameID.ToString(), updateDateTime.ToString(), startGame.ToString(), 0, GameInfoVO.eBoxType.TEXT, false, "00:00:00");
    }

    /// <summary>
    /// Clear the previous game input
    /// </summary>
    public void ClearInputData(GameInfoVO gameInfo)
    {
        gameInfo.SaveInputDataArray = string.Empty;
        // Builds the same set-difficulty-id key that AddUpdateGame uses. Writes to _userGames
        // directly, so the dictionary must already be loaded.
        string gameKey = gameInfo.GameSetNumber + "-" + gameInfo.GameDifficulty + "-" + gameInfo.GameID;
        _userGames[gameKey] = gameInfo;
        StoreGameInfo();
    }

    /// <summary>
    /// Get a game id
    /// </summary>
    private int GetNextGameID(string difficulty)
    {

        int pickedGameID = 0;

        const int SET_ID = 0;
        string key = string.Empty;

        do
        {
            // Unity's integer Random.Range excludes its maximum, hence the +1 to include ID 250.
            pickedGameID = UnityEngine.Random.Range(GAME_SET_00_START_ID, GAME_SET_00_END_ID + 1);
            // The loop repeats until it draws a key that has no stored game. Because set 0 is
            // hard-wired here, only games stored with GameSetNumber 0 count as used.
            key = SET_ID + "-" + difficulty + "-" + pickedGameID;
        } while (UserGames.ContainsKey(key));

        if (UtilityHelper.DEBUG)
        {
            Debug.Log("GetNextGameID - GameKey " + key);
        }

        return pickedGameID;
    }

    /// <summary>
    /// Get a list of games
    /// </summary>
    public GameInfoVO[] GameList
    {
        get
        {
            GameInfoVO gameInfoVO;
            GameInfoVO[] gameArray = null;
            int itemCount = UserGames.Count;

            if (itemCount > 0)
            {
                gameArray = new GameInfoVO[itemCount];
                _userGames.Values.CopyTo(gameArray, 0);

                // DateComparer parses the start strings, so the newest game comes first and index
                // 0 is the most recent. Strings that do not parse under the current culture throw
                // FormatException.
                IOrderedEnumerable<GameInfoVO> gameList = gameArray.OrderByDescending(i => i.StartDateString, new DateComparer());

                // This test always passes inside the outer branch. The sorted sequence is copied
                // into the _gameList cache element by element.
                if (itemCount > 0)
                {
                    _gameList = new GameInfoVO[itemCount];

                    for (int i = 0; i < itemCount; ++i)
                    {
                        gameInfoVO = gameList.ElementAt(i);
                        _gameList[i] = gameInfoVO;
                    }
                }
            }
            else
            {
                _gameList = new GameInfoVO[0];
            }

            // Updated on every read, including when the list is empty.
            _internalGameCount = itemCount;
            return _gameList;
        }
    }

    /// <summary>
    /// Removes game data after 29 games.
    /// </summary>
    public void LimitGameList()
    {
        GameInfoVO[] gameList = GameList;
        int games = gameList.Count();
        // Keeps GAME_HISTORY_LIMIT - 1 = 29 games. With 32 games, i runs 3, 2, 1 and removes
        // indexes 31, 30 and 29, the three oldest. With 29 or fewer, the loop does not run.
        int minCount = GAME_HISTORY_LIMIT - 1;

        if (games > 0)
        {
            for (int i = (games - minCount); i > 0; i--)
            {
                GameInfoVO gameInfo = gameList[i + (minCount - 1)];
                // Removal only changes the in-memory dictionary. The trimmed list reaches
                // PlayerPrefs on the next StoreGameInfo call.
                RemoveGameData(gameInfo);
            }
        }
    }

    /// <summary>
    /// Adds the two count strings per difficulty, treating an empty string as all zeros, and
    /// records the merge. Example: "easy=2,medium=1,hard=0,expert=0" plus
    /// "easy=3,medium=0,hard=4,expert=1" gives "easy=5,medium=1,hard=4,expert=1". Each non-empty
    /// string needs four positional "name=value" parts.
    /// </summary>
    public string MergeGameCount(string gameList_1, string gameList_2)
    {
        int mergedEasy, mergedMedium, mergedHard, mergedExpert;

        int gameOneEasy;
        int gameOneMedium;
        int gameOneHard;
        int gameOneExpert;

        if (gameList_1 != string.Empty)
        {
            string[] gameOne = gameList_1.Split(',');
            gameOneEasy = System.Convert.ToInt16(gameOne[0].Split('=').GetValue(1).ToString());
            gameOneMedium = System.Convert.ToInt16(gameOne[1].Split('=').GetValue(1).ToString());
            gameOneHard = System.Convert.ToInt16(gameOne[2].Split('=').GetValue(1).ToString());
            gameOneExpert = System.Convert.ToInt16(gameOne[3].Split('=').GetValue(1).ToString());
        }
        else
        {
            int defaultVal = 0;
            gameOneEasy = defaultVal;
            gameOneMedium = defaultVal;
            gameOneHard = defaultVal;
            gameOneExpert = defaultVal;
        }

        int gameTwoEasy;
        int gameTwoMedium;
        int gameTwoHard;
        int gameTwoExpert;

        if (gameList_2 != string.Empty)
        {
            string[] gameTwo = gameList_2.Split(',');
            gameTwoEasy = System.Convert.ToInt16(gameTwo[0].Split('=').GetValue(1).ToString());
            gameTwoMedium = System.Convert.ToInt16(gameTwo[1].Split('=').GetValue(1).ToString());
            gameTwoHard = System.Convert.ToInt16(gameTwo[2].Split('=').GetValue(1).ToString());
            gameTwoExpert = System.Convert.ToInt16(gameTwo[3].Split('=').GetValue(1).ToString());
        }
        else
        {
            int defaultVal = 0;
            gameTwoExpert = defaultVal;
            gameTwoHard = defaultVal;
            gameTwoMedium = defaultVal;
            gameTwoEasy = defaultVal;
        }
        mergedEasy = gameOneEasy + gameTwoEasy;
        mergedMedium = gameOneMedium + gameTwoMedium;
        mergedHard = gameOneHard + gameTwoHard;
        mergedExpert = gameOneExpert + gameTwoExpert;

        string mergedGameCountList = "easy=" + mergedEasy + ",medium=" + mergedMedium + ",hard=" + mergedHard + ",expert=" + mergedExpert;

        // Persists the merged flag through the property setter, so HasGameCountMerged reads true
        // in later sessions.
        HasGameCountMerged = true;

        return mergedGameCountList;
    }

    /// <summary>
    /// Same parsing as MergeGameCount, but keeps the larger count per difficulty and leaves the
    /// merged flag alone. With the inputs from MergeGameCount, the result is
    /// "easy=3,medium=1,hard=4,expert=1".
    /// </summary>
    public string SyncGameCount(string gameList_1, string gameList_2)
    {
        int mergedEasy, mergedMedium, mergedHard, mergedExpert;

        int gameOneEasy;
        int gameOneMedium;
        int gameOneHard;
        int gameOneExpert;

        if (gameList_1 != string.Empty)
        {
            string[] gameOne = gameList_1.Split(',');
            gameOneEasy = System.Convert.ToInt16(gameOne[0].Split('=').GetValue(1).ToString());
            gameOneMedium = System.Convert.ToInt16(gameOne[1].Split('=').GetValue(1).ToString());
            gameOneHard = System.Convert.ToInt16(gameOne[2].Split('=').GetValue(1).ToString());
            gameOneExpert = System.Convert.ToInt16(gameOne[3].Split('=').GetValue(1).ToString());
        }
        else
        {
            int defaultVal = 0;
            gameOneEasy = defaultVal;
            gameOneMedium = defaultVal;
            gameOneHard = defaultVal;
            gameOneExpert = defaultVal;
        }

        int gameTwoEasy;
        int gameTwoMedium;
        int gameTwoHard;
        int gameTwoExpert;

        if (gameList_2 != string.Empty)
        {
            string[] gameTwo = gameList_2.Split(',');
            gameTwoEasy = System.Convert.ToInt16(gameTwo[0].Split('=').GetValue(1).ToString());
            gameTwoMedium = System.Convert.ToInt16(gameTwo[1].Split('=').GetValue(1).ToString());
            gameTwoHard = System.Convert.ToInt16(gameTwo[2].Split('=').GetValue(1).ToString());
            gameTwoExpert = System.Convert.ToInt16(gameTwo[3].Split('=').GetValue(1).ToString());
        }
        else
        {
            int defaultVal = 0;
            gameTwoExpert = defaultVal;
            gameTwoHard = defaultVal;
            gameTwoMedium = defaultVal;
            gameTwoEasy = defaultVal;
        }
        mergedEasy = Mathf.Max(gameOneEasy, gameTwoEasy);
        mergedMedium = Mathf.Max(gameOneMedium, gameTwoMedium);
        mergedHard = Mathf.Max(gameOneHard, gameTwoHard);
        mergedExpert = Mathf.Max(gameOneExpert, gameTwoExpert);

        string mergedGameCountList = "easy=" + mergedEasy + ",medium=" + mergedMedium + ",hard=" + mergedHard + ",expert=" + mergedExpert;

        return mergedGameCountList;
    }

    /// <summary>
    /// Remove the gameinfo.
    /// </summary>
    private void RemoveGameData(GameInfoVO gameInfo)
    {
        string gameKey = gameInfo.GameSetNumber + "-" + gameInfo.GameDifficulty + "-" + gameInfo.GameID;

        // Unknown games are ignored, and DeleteGameData is not raised for them.
        if (_userGames.ContainsKey(gameKey))
        {
            _userGames.Remove(gameKey);

            if (!object.ReferenceEquals(DeleteGameData, null))
            {
                DeleteGameData(gameInfo);
            }
        }
    }

    /// <summary>
    /// Add a new Game to the list or update the current one.
    /// </summary>
    public void AddUpdateGame(GameInfoVO game)
    {
        // The key is built from the game's own fields, which replaces the current key, so later
        // CurrentGame reads resolve to this game.
        _gameKey = game.GameSetNumber + "-" + game.GameDifficulty + "-" + game.GameID;
        GameInfoVO currentGame;

        // Reading UserGames here loads the dictionary before the direct _userGames.Add, so the add
        // never hits a null field.
        if (!UserGames.TryGetValue(_gameKey, out currentGame))
        {
            //if new
            _userGames.Add(_gameKey, game);
            currentGame = game;
        }

        // Every add or update is stamped with the local time string. An existing stored game is
        // stamped and kept, and the passed-in object is not used for it.
        currentGame.UpdateDateString = System.DateTime.Now.ToString();
        _currentGame = currentGame;
        UserGames[_gameKey] = _currentGame;
        StoreGameInfo();
    }

    /// <summary>
    /// Produces "key*json@key*json" with the trailing separator trimmed. Keys and JSON must not
    /// contain '*' or '@', or ConvertStringToGameVO will misalign the pairs.
    /// </summary>
    public string ConvertGameVOToString(Dictionary<string, GameInfoVO> d)
    {
        StringBuilder builder = new StringBuilder();
        string s;

        foreach (KeyValuePair<string, GameInfoVO> pair in d)
        {
            s = JsonUtility.ToJson(pair.Value);
            builder.Append(pair.Key).Append("*").Append(s).Append("@");
        }

        return builder.ToString().TrimEnd('@');
    }

    public Dictionary<string, GameInfoVO> ConvertStringToGameVO(string s)
    {
        Dictionary<string, GameInfoVO> gameListData = new Dictionary<string, GameInfoVO>();

        // Both separators split the same way, so even entries are keys and odd entries are JSON.
        // An empty string yields an empty dictionary. A repeated key makes Add throw.
        string[] keyValuePair = s.Split(new[] { '*', '@' }, System.StringSplitOptions.RemoveEmptyEntries);

        for (int i = 0; i < keyValuePair.Length; i += 2)
        {
            string key = keyValuePair[i];
            string value = keyValuePair[i + 1];

            GameInfoVO gameVO = JsonUtility.FromJson<GameInfoVO>(value);

            gameListData.Add(key, gameVO);
        }

        return gameListData;
    }

    public string ConvertBoxDataVOToString(BoxDataVO[] array)
    {
        StringBuilder builder = new StringBuilder();

        for (int i = 0; i < array.Count(); i++)
        {
            // Null slots are written as a blank box, so the string always holds one JSON entry per
            // array element, joined by '#'.
            BoxDataVO boxData = array[i] == null ? new BoxDataVO(GameDataManager.GetBlank(), false, string.Empty, 0) : array[i];

            string arrayString = JsonUtility.ToJson(boxData);
            builder.Append(arrayString).Append("#");
        }

        return builder.ToString().TrimEnd('#');
    }

    public BoxDataVO[] ConvertStringToBoxDataVO(string arrayString)
    {
        // The result always has GetNumBoxes entries, and slots beyond the parsed data stay null.
        // More stored entries than boxes would overrun the array.
        BoxDataVO[] boxStateData = new BoxDataVO[GameDataManager.GetNumBoxes()];

        string[] boxArrayValues = arrayString.Split(new[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < boxArrayValues.Count(); i++)
        {
            string s = boxArrayValues[i];
            BoxDataVO boxVO = JsonUtility.FromJson<BoxDataVO>(s);
            boxStateData[i] = boxVO;
        }

        return boxStateData;
    }

    /// <summary>
    /// Used for Android notification tests.
    /// </summary>
    public void TestAndSetStoredData()
    {
        //check test data being loaded.
        if (PlayerPrefs.HasKey("SudokuUser"))
        {
            if (UtilityHelper.DEBUG)
            {
                Debug.Log(PlayerPrefs.GetString("SudokuUser", string.Empty));
            }
        }

        if (PlayerPrefs.HasKey("SudokuUserGames"))
        {
            if (UtilityHelper.DEBUG)
            {
                Debug.Log(PlayerPrefs.GetString("SudokuUserGames", string.Empty));
            }
        }
    }

    /// <summary>
    /// Wrapper needed because JsonUtility cannot parse a top-level array. The field name must match
    /// the resource's "achievements" key.
    /// </summary>
    [System.Serializable]
    private class AchievementData
    {
        public List<AchievementVO> achievements;
    }
}

/// <summary>
/// Compares score strings numerically, so "9" sorts before "10". Values outside the Int16 range or
/// non-numeric text throw.
/// </summary>
public class ScoreComparer : IComparer<string>
{
    public int Compare(string d1, string d2)
    {
		int first = System.Convert.ToInt16(d1);
		int second = System.Convert.ToInt16(d2);

        return first.CompareTo(second);
    }
}

/// <summary>
/// Parses both strings with the current culture, matching the DateTime.Now.ToString() stamps this
/// model writes. GameList sorts by descending order of this comparison.
/// </summary>
public class DateComparer : IComparer<string>
{
    public int Compare(string d1, string d2)
    {
        DateTime first = System.Convert.ToDateTime(d1);
        DateTime second = System.Convert.ToDateTime(d2);

        return first.CompareTo(second);
    }
}
