/*
 * Calls GameModel directly, without the UI. It checks how server settings and the completed-game
 * count set the ad pacing, how the per-difficulty count strings are built and combined, how the
 * history is trimmed, and that profile, current game and achievements outlive a restart from a
 * saved preferences file.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ModelTests : GameTest
{
    [Fact]
    public void ServerAdSettingsChangeThePacing()
    {
        bool raised = false;
        // This replaces the base constructor's no-op hook to record whether SetGlobalSettings
        // raises it.
        Model.GlobalSettingsSet = () => raised = true;
        for (int k = 0; k < 5; k++) Model.UserGames.Add("0-Hard-" + k, new GameInfoVO("Hard", k.ToString(), System.DateTime.Now.ToString()) { Score = "900" });
        Model.SetCompletedGameCount();
        Model.NumGamePlays = 1;
        // One play is enough for an ad under the default settings. RunVideoAdAfter = 2 then needs
        // a second play.
        Assert.True(Model.ShouldADPlay);
        Model.SetGlobalSettings(new PNApiManager.SettingsApiResponse { RunVideoAdAfter = 2, PlaysToDisableAdsForHelpers = 6, EnableAdTypeVideo = 1 });
        Assert.True(raised);
        Assert.False(Model.ShouldADPlay);
        Model.NumGamePlays = 2;
        Assert.True(Model.ShouldADPlay);
        Assert.True(Model.UseVideoAd);
        Assert.True(Model.AreAdsDisabledForHelpers);
    }

    [Fact]
    public void AdPacingIsDerivedDuringTheFreeGames()
    {
        Model.SetCompletedGameCount();
        Model.NumGamePlays = 7;
        // With no completed games, the play count is derived rather than stored as given: 7 reads
        // back as -2.
        Assert.Equal(-2, Model.NumGamePlays);
        Assert.False(Model.ShouldADPlay);
        Assert.True(Model.AreAdsDisabledForHelpers);
        for (int k = 0; k < 4; k++) Model.UserGames.Add("0-Easy-" + k, new GameInfoVO("Easy", k.ToString(), System.DateTime.Now.ToString()) { TimeCompleted = "00:01:00" });
        Model.SetCompletedGameCount();
        Model.NumGamePlays = 0;
        // After four completed games, 0 is kept as set and helpers are no longer exempt from ads.
        Assert.Equal(0, Model.NumGamePlays);
        Assert.False(Model.ShouldADPlay);
        Assert.False(Model.AreAdsDisabledForHelpers);
    }

    [Fact]
    public void CountStringsAddMergeAndSync()
    {
        var user = new UserVO(gameCountList: "easy=2,medium=0,hard=1,expert=0");
        // Each call starts again from hard=1, so the user's string is left unchanged.
        // DIFFICULTY_MASTER counts under expert, and an unknown name changes nothing.
        Assert.Equal("easy=2,medium=0,hard=2,expert=0", Model.SetUserGameCount(user, GameModel.DIFFICULTY_HARD));
        Assert.Equal("easy=2,medium=0,hard=1,expert=1", Model.SetUserGameCount(user, GameModel.DIFFICULTY_MASTER));
        Assert.Equal("easy=2,medium=0,hard=1,expert=0", Model.SetUserGameCount(user, "Impossible"));

        Assert.False(Model.HasGameCountMerged);
        // SyncGameCount keeps the larger count per difficulty (easy 2 and 3 give 3) and leaves
        // HasGameCountMerged false. MergeGameCount adds them (2 + 3 = 5), returns the first string
        // when the second is empty, and sets the flag.
        Assert.Equal("easy=3,medium=0,hard=1,expert=0", Model.SyncGameCount("easy=2,medium=0,hard=1,expert=0", "easy=3,medium=0,hard=0,expert=0"));
        Assert.False(Model.HasGameCountMerged);
        Assert.Equal("easy=5,medium=0,hard=1,expert=0", Model.MergeGameCount("easy=2,medium=0,hard=1,expert=0", "easy=3,medium=0,hard=0,expert=0"));
        Assert.Equal("easy=2,medium=0,hard=1,expert=0", Model.MergeGameCount("easy=2,medium=0,hard=1,expert=0", string.Empty));
        Assert.True(Model.HasGameCountMerged);
    }

    [Fact]
    public void HistoryKeepsTheNewest29Games()
    {
        // Game k was updated k minutes ago, so games 0 to 28 are the 29 newest and games 29 to 34
        // are dropped.
        for (int k = 0; k < 35; k++)
            Model.UserGames.Add("0-Easy-" + k, new GameInfoVO("Easy", k.ToString(), System.DateTime.Now.AddMinutes(-k).ToString()));
        Model.LimitGameList();
        Assert.Equal(29, Model.UserGames.Count);
        Assert.Contains("0-Easy-28", Model.UserGames.Keys);
        Assert.DoesNotContain("0-Easy-29", Model.UserGames.Keys);

        // A new game drops the one before only when it was never completed.
        Assert.NotNull(Model.UserData);
        Model.GameSetupData = new GameInfoVO("Hard", "5", System.DateTime.Now.ToString()) { TimeCompleted = "00:04:00" };
        Model.GetNextGame("Hard");
        Assert.Contains("0-Hard-5", Model.UserGames.Keys);
        Model.GameSetupData = new GameInfoVO("Hard", "6", System.DateTime.Now.ToString());
        Model.GetNextGame("Hard");
        Assert.DoesNotContain("0-Hard-6", Model.UserGames.Keys);
    }

    [Fact]
    public void ProfileGamesAndAchievementsSurviveARestart()
    {
        // The second Restart reads back this fresh file, and the file is deleted at the end.
        string prefs = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid() + ".json");
        Restart(prefs);
        var user = Model.UserData;
        user.UserFBID = "someone";
        // Each change is assigned back through its setter before the quit command.
        Model.UserData = user;
        Model.GameSetupData = new GameInfoVO("Hard", "12", System.DateTime.Now.ToString());
        var achievements = Model.AchievementList;
        achievements[GameModel.GAME_ACHIEVE_HELPER].Completed = true;
        Model.AchievementList = achievements;
        Do("quit");
        Restart(prefs);
        Assert.Equal("someone", Model.UserData.UserFBID);
        Assert.Equal("12", Model.GameSetupData.GameID);
        Assert.True(Model.AchievementList[GameModel.GAME_ACHIEVE_HELPER].Completed);
        Assert.False(Model.AchievementList[GameModel.GAME_ACHIEVE_SHARE_WITH_FRIEND].Completed);
        System.IO.File.Delete(prefs);
    }
}
