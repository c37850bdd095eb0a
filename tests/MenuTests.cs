/*
 * Drives the app through its screens as a player would, with the Do, Shown and Get helpers from
 * GameTest and PuzzleTest. Each test then checks the current scene, label texts, saved model
 * values and the lines written to Device.Events. The tests cover guest play and sign-in, the ad
 * window that gates new puzzles once the history holds three completed games, the more-games
 * panel, purchases, the audio toggles, the exit window, rotation, and the options, leaderboard and
 * designer scenes. Every test starts on a freshly booted app, so none depends on another running
 * first.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : PuzzleTest
{
    [Fact]
    public void GuestGoesToThePuzzleMenu()
    {
        Do("tap PlayAsGuestButton");
        Assert.Equal(GameController.SCENE_PUZZLE_MENU, EngineLoop.CurrentScene);
        Assert.True(Shown("PlayNowButton"));
        // Playing as a guest leaves the stored sign-in id empty.
        Assert.Equal(string.Empty, Model.UserData.UserFBID);
    }

    [Fact]
    public void SignInSavesTheUserAndTheMenuShowsHappySolving()
    {
        // The two-second wait lets the sign-in finish before the scene and the stored id are read.
        Do("tap FBLoginButton", "wait 2");
        Assert.Equal(GameController.SCENE_PUZZLE_MENU, EngineLoop.CurrentScene);
        Assert.Equal(Facebook.Unity.FB.LocalUserId, Model.UserData.UserFBID);
        Assert.True(Shown("HappySolvingIMG"));
        // The qualified path limits the check to the login button under PuzzleMenu.
        Assert.False(Shown("PuzzleMenu/FBLoginButton"));
    }

    [Fact]
    public void SignInOfflineGivesThePromptAndACancelledOneStillGoesOn()
    {
        // With the network off, the sign-in tap is answered by the prompt window rather than by a
        // scene change.
        Do("network off", "tap FBLoginButton");
        Assert.Equal("Oops, No Connection!", Get<UILabel>("PromptWindowPanel/Label_02").text);
        Do("tap PromptWindowPanel/Button_01", "network on");
        // CancelLogin is global state that Restart resets for each test. Here it makes the next
        // attempt end as if the player backed out.
        Facebook.Unity.FB.CancelLogin = true;
        Do("tap FBLoginButton");
        // A cancelled sign-in still moves on to the puzzle menu, with the id left empty as for a
        // guest.
        Assert.Equal(GameController.SCENE_PUZZLE_MENU, EngineLoop.CurrentScene);
        Assert.Equal(string.Empty, Model.UserData.UserFBID);
        Do("network off", "tap FBLoginButton");
        // From the puzzle menu, the offline attempt puts LOGIN_STATUS_NO_NETWORK in Label_01, not
        // the Label_02 message seen on the intro screen.
        Assert.Equal(FacebookManager.LOGIN_STATUS_NO_NETWORK, Get<UILabel>("PromptWindowPanel/Label_01").text);
        Do("tap PromptWindowPanel/Button_01", "network on");
        // Cancelling must be switched off before the last attempt, or that attempt would also end
        // unsigned and HappySolvingIMG would not appear.
        Facebook.Unity.FB.CancelLogin = false;
        Do("tap FBLoginButton", "wait 2");
        Assert.True(Shown("HappySolvingIMG"));
    }

    [Fact]
    public void AdWindowGatesNewPuzzlesAfterTheFreeGames()
    {
        // With only two completed games in the history, leaving a puzzle and starting another
        // still goes straight to gameplay.
        Completed(2);
        Do("tap PlayAsGuestButton", "tap PlayNowButton", "tap Button_03", "tap BackButton", "tap PlayNowButton", "tap Button_01");
        Assert.Equal(GameController.SCENE_GAMEPLAY, EngineLoop.CurrentScene);
        // Completed(3, 2) adds only the third game, key 0-Easy-202, beside the two already added.
        // From three completed games on, starting a puzzle meets the ad window.
        Completed(3, 2);
        Do("tap BackButton", "tap PlayNowButton", "tap Button_01");
        Assert.True(Shown("AdPanelWindow"));
        // Button_03 dismisses the ad window without starting a game, which leaves the difficulty
        // panel up for Button_01.
        Do("tap AdPanelWindow/Button_03");
        Assert.False(Shown("AdPanelWindow"));
        // Button_01 on the ad window tries the REMOVE_ADS purchase. With no store connection it is
        // logged as unpaid, the no-connection prompt appears and the purchase flag stays false.
        Do("tap Button_01", "tap AdPanelWindow/Button_01");
        Assert.Contains("[billing] purchase REMOVE_ADS: unpaid", Device.Events);
        Assert.Equal("Oops, No Connection!", Get<UILabel>("PromptWindowPanel/Label_02").text);
        Assert.False(Model.UserData.PurchasedHideAds);
        // Once the prompt is closed, Button_02 plays an interstitial and then starts the game.
        Do("tap PromptWindowPanel/Button_01", "tap AdPanelWindow/Button_02");
        Assert.Contains("[ads] interstitial ad shown", Device.Events);
        Assert.Equal(GameController.SCENE_GAMEPLAY, EngineLoop.CurrentScene);
    }

    [Fact]
    public void AnAdThatIsNotReadyStartsTheGameAtOnce()
    {
        Completed(3);
        // The ads none command leaves no ad ready. Button_02 therefore skips the interstitial and
        // starts the Expert game chosen by Button_04 at once.
        Do("ads none", "tap PlayAsGuestButton", "tap PlayNowButton", "tap Button_04", "tap AdPanelWindow/Button_02");
        Assert.DoesNotContain("[ads] interstitial ad shown", Device.Events);
        Assert.Equal("Difficulty : Expert", Get<UILabel>("StatusLabel").text);
    }

    [Fact]
    public void BackFromAPuzzleGoesToTheMenuAndKeepsItInPlay()
    {
        Play();
        int i = Open();
        // The digit placed here is the progress the resumed game must still show.
        Place(i, Solution(i));
        Do("tap BackButton");
        Assert.Equal(GameController.SCENE_PUZZLE_MENU, EngineLoop.CurrentScene);
        Assert.True(Model.GameSetupData.IsInPlay);
        // Button_05 on the difficulty panel resumes the game kept in play.
        Do("tap PlayNowButton", "tap Button_05");
        Assert.Equal(Solution(i), At(i).BoxValue);
    }

    [Fact]
    public void MoreGamesOpensEachUrlAndCloses()
    {
        Do("tap PlayAsGuestButton", "tap MoreGamesButton");
        Assert.True(Shown("MoreGamePanel"));
        // urls[b - 1] holds the link expected from Button_0b. The null slot is Button_03, which
        // closes the panel and opens no link.
        var urls = new[] { GameModel.URL_TALBELIX_CROSSWORD_ANDROID, GameModel.URL_JUMBO_CROSSWORD_ANDROID, null,
            GameModel.URL_DAILY_POP_CROSSWORD_ANDROID, GameModel.URL_PN_BLOG, GameModel.URL_PN_NEWSLETTER };
        for (int b = 1; b <= 6; b++)
        {
            // Reopening the panel whenever a button has closed it makes every button get tapped on
            // an open panel.
            if (!Shown("MoreGamePanel")) Do("tap MoreGamesButton");
            Do("tap MoreGamePanel/Button_0" + b);
            // Only the newest [url] line counts, so a link from an earlier button cannot satisfy a
            // later check.
            if (urls[b - 1] != null) Assert.Equal("[url] " + urls[b - 1], Device.Events.Last(e => e.StartsWith("[url]")));
        }
        Do("tap MoreGamePanel/Button_03");
        Assert.False(Shown("MoreGamePanel"));
    }

    [Fact]
    public void HideAdAndRestoreAnswerUnpaidAndAdsStay()
    {
        Play();
        // In gameplay, HideAdButton starts the same REMOVE_ADS purchase as the ad window and fails
        // the same way offline, and the button stays shown.
        Do("tap HideAdButton");
        Assert.Contains("[billing] purchase REMOVE_ADS: unpaid", Device.Events);
        Assert.Equal("Oops, No Connection!", Get<UILabel>("PromptWindowPanel/Label_02").text);
        Assert.True(Shown("HideAdButton"));
        Do("tap BackButton");
        // Restore is invoked on the menu's HomeMenuMediator directly rather than through a tap.
        // The two-second wait lets its failure reach RestorePurchasesWindow.
        Get<HomeMenuMediator>("PuzzleMenu").OnRestorePurchases();
        Do("wait 2");
        Assert.Equal("Restore Purchases failed. Please check your network connection and Apple ID then try again.", Get<UILabel>("RestorePurchasesWindow/Label_01").text);
        Assert.False(Model.UserData.PurchasedHideAds);
    }

    [Fact]
    public void SoundAndMusicTogglesSwitchPersistAndSwapSprites()
    {
        var effects = Get<AudioSource>("AudioSystem");
        // The sound toggle switches the AudioSystem volume between 0 and 1, saves On or Off under
        // SOUND_TOGGLE and swaps the toggle's sprite.
        Do("tap SoundToggle");
        Assert.Equal(0, effects.volume);
        Assert.Equal("Off", PlayerPrefs.GetString(AudioManager.SOUND_TOGGLE));
        Assert.Equal("P_game_audioOff", Get<UISprite>("SoundToggle").spriteName);
        Do("tap SoundToggle");
        Assert.Equal(1, effects.volume);

        var music = Get<AudioSource>("BackgroundMusic");
        // Music starts switched off here, so the first tap saves On. The volume fades rather than
        // jumps, which is why seven seconds pass before it must reach 0.65, and again before it
        // must fall to 0.
        Do("tap PlayAsGuestButton", "tap SoundSettingsButton", "tap BGMusicToggle", "wait 7");
        Assert.Equal("On", PlayerPrefs.GetString(AudioManager.BG_MUSIC_TOGGLE));
        Assert.True(music.volume >= 0.65f);
        Do("tap BGMusicToggle", "wait 7");
        Assert.True(music.volume <= 0);
        Assert.Equal("P_game_audioOff", Get<UISprite>("BGMusicToggle").spriteName);
    }

    [Fact]
    public void AdsPauseTheMusicAndMusicSwitchedOffStaysOff()
    {
        var controller = Get<GameController>("GameController");
        var music = Get<AudioSource>("BackgroundMusic");
        AudioManager.SetBGMusicState(true);
        Do("wait 7");
        // Pausing silences the music within a tenth of a second, and resuming restores 0.65.
        controller.PauseMusic(true);
        Do("wait 0.1");
        Assert.Equal(0, music.volume);
        controller.PauseMusic(false);
        Do("wait 0.1");
        Assert.Equal(0.65f, music.volume);
        // With music switched off, a pause and resume leaves the volume at 0, so resuming does not
        // override the player's setting.
        AudioManager.SetBGMusicState(false);
        Do("wait 7");
        controller.PauseMusic(true);
        controller.PauseMusic(false);
        Do("wait 0.1");
        Assert.Equal(0, music.volume);
    }

    [Fact]
    public void BackKeyOpensTheExitWindowCancelClosesOkQuits()
    {
        // The exit window is instantiated on demand, hence the (Clone) suffix in its name.
        // Button_02 cancels it and Button_01 requests quitting.
        Do("key Escape");
        Assert.True(Shown("ExitAppWindowPanel(Clone)"));
        Do("tap ExitAppWindowPanel(Clone)/Button_02");
        Assert.False(Shown("ExitAppWindowPanel(Clone)"));
        Do("key Escape", "tap ExitAppWindowPanel(Clone)/Button_01");
        Assert.True(EngineLoop.QuitRequested);
    }

    [Fact]
    public void WithAdsRemovedTheLogoShowsAndOpensItsUrl()
    {
        // Setting the purchase flag before entering the menu is enough to show PNLogo and, in
        // gameplay, to drop HideAdButton.
        Model.UserData.PurchasedHideAds = true;
        Do("tap PlayAsGuestButton");
        Assert.True(Shown("PuzzleMenu/PNLogo"));
        Play();
        Assert.False(Shown("HideAdButton"));
        Do("tap PNLogo");
        Assert.Equal("[url] " + GameModel.URL_DRALAZO, Device.Events.Last());
    }

    [Fact]
    public void RotatingRelaysTheScreenAndRequestsTheBanner()
    {
        Play();
        // Events are cleared after the game starts, so the banner line checked below can only come
        // from the rotation.
        Device.Events.Clear();
        Do("rotate", "wait 1");
        Assert.True(Get<Background>("Game/BackgroundIMG").isOrientationHorizontal);
        Assert.Equal("L_game_timer", Get<UISprite>("ForegroundTimerBorder").spriteName);
        Assert.Contains(Device.Events, e => e.StartsWith("[ads] banner") && e.EndsWith("shown"));
        // Rotating back restores the P_ sprite.
        Do("rotate");
        Assert.Equal("P_game_timer", Get<UISprite>("ForegroundTimerBorder").spriteName);
    }

    [Fact]
    public void OptionsClearAllDataAndGoBack()
    {
        Play();
        // Play first leaves saved history for ClearGameData to purge. The options scene is loaded
        // by name.
        Do("tap BackButton", "scene OptionsScene", "tap ClearGameData");
        Assert.Equal("All saved data has been purged. Please close and restart app.", Get<UILabel>("PromptLabel").text);
        // The history is saved under SudokuUserGames; clearing deletes that key and empties
        // UserGames in memory.
        Assert.False(PlayerPrefs.HasKey("SudokuUserGames"));
        Assert.Empty(Model.UserGames);
        Do("tap BackButton");
        Assert.Equal(GameController.SCENE_PUZZLE_MENU, EngineLoop.CurrentScene);
    }

    [Fact]
    public void LeaderboardHelpOpensAndContinueOrCloseShutsIt()
    {
        // Both Button_02 and Button_01 close the help window, and the whole visit must log no
        // errors.
        Do("scene LeaderboardScene", "tap HelpButton");
        Assert.True(Shown("HelpPanelWindow"));
        Do("tap HelpPanelWindow/Button_02");
        Assert.False(Shown("HelpPanelWindow"));
        Do("tap HelpButton", "tap HelpPanelWindow/Button_01");
        Assert.False(Shown("HelpPanelWindow"));
        Do("tap BackButton");
        Assert.Equal(GameController.SCENE_PUZZLE_MENU, EngineLoop.CurrentScene);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void DesignerSceneWidgetsDoTheirPart()
    {
        // TestButton starts a TweenColor on spriteElement, and five seconds later the sprite is
        // white.
        Do("scene DesignerScene", "tap TestButton");
        Assert.True(Get<TweenColor>("spriteElement").enabled);
        Do("wait 5");
        Assert.Equal(Color.white, Get<UISprite>("spriteElement").color);
        Assert.Equal("version " + Application.version + " build " + Device.VersionCode, Get<UILabel>("VersionBuildLabel").text);
        Assert.Equal(System.DateTime.Today.ToString("MMMM dd, yyyy"), Get<UILabel>("DateDisplay").text);
        var dropdown = Get<DifficultyDropdown>("DifficultyDropdown");
        // The dropdown upper-cases what it is given, so expert reads back as EXPERT.
        dropdown.Value = "expert";
        Assert.Equal("EXPERT", dropdown.Value);
        var price = Get<SelectSudokuButton>("SelectSudokuButton");
        price.IsLocked = false;
        Assert.False(price.LockSprite.gameObject.activeSelf);
        var trigger = Get<UIEventTrigger>("CustomScrollBar");
        // Running the scrollbar's drag-start delegates enables the UIScrollBar.
        EventDelegate.Execute(trigger.onDragStart);
        Assert.True(Get<UIScrollBar>("CustomScrollBar").enabled);
        Assert.Equal(0, Get<UI2DSprite>("BannerADComponent").alpha);
    }
}
