/*
 * Checks the best-times scene after 30 completed games and one achievement marked done: the score
 * list must hold 25 rows ordered by time with one row flagged, and the achievement icons must
 * update once the network returns.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BestTimesTests : PuzzleTest
{
    [Fact]
    public void BestTimesListsAtMost25GamesByTimeAndAchievementsCompletedFirst()
    {
        Completed(30);
        Model.AchievementList[GameModel.GAME_ACHIEVE_SOLVED_EXPERT_200].Completed = true;
        Do("tap PlayAsGuestButton", "tap ScoresButton");
        Assert.Equal(GameController.SCENE_BEST_TIMES, EngineLoop.CurrentScene);

        var rows = Get<UIGrid>("ScoresListGrid").GetChildList().Select(t => t.GetComponent<ListEntryItem>()).ToList();
        // The test treats the grid's first and last children as non-score rows. With 30 games
        // completed, the 25 it expects show that the list is capped.
        var scores = rows.Skip(1).Take(rows.Count - 2).ToList();
        Assert.Equal(25, scores.Count);
        Assert.Equal(scores.Select(r => r.Label_03.text).OrderBy(t => t), scores.Select(r => r.Label_03.text));
        // The fastest time expected is 600 - 7 * 29 = 397 seconds, shown as 00:06:37. Those
        // fixed-width texts are why the ordinal string sort in the line above matches time order.
        Assert.Equal(System.TimeSpan.FromSeconds(600 - 7 * 29).ToString(), scores[0].Label_03.text);
        Assert.Equal("Easy", scores[0].Label_02.text);
        Assert.Equal(System.DateTime.Now.AddDays(-30).ToString("MMM, dd, yyyy"), scores[0].Label_01.text);
        Assert.True(scores[0].Image_01.gameObject.activeSelf);
        Assert.Single(rows, r => r.Image_01.gameObject.activeSelf);

        var achievements = Get<UIGrid>("AchieveListGrid").GetChildList().Select(t => t.GetComponent<ListEntryItem>()).ToList();
        Assert.Equal("Solve 200 Expert puzzles.", achievements[0].Label_01.text);
        Assert.Equal("U_achvmentCheck", achievements[0].Image_01.spriteName);
        Assert.Equal("U_achvmentLock", achievements[1].Image_01.spriteName);

        Do("network off");
        Model.AchievementList[GameModel.GAME_ACHIEVE_HELPER].Completed = true;
        Do("network on");
        // The achievement was completed while offline, and its check icon is asserted only after
        // the network is back on.
        Assert.Equal("U_achvmentCheck", achievements[1].Image_01.spriteName);
        Do("tap BackButton");
        Assert.Equal(GameController.SCENE_PUZZLE_MENU, EngineLoop.CurrentScene);
        Assert.Empty(Debug.Errors);
    }
}
