/*
 * Plays puzzles on the board as a player would, using PuzzleTest's index helpers. Cells are
 * numbered 0 to 80 row by row, Cell turns an index into the block and box path that is tapped, and
 * Solution reads the answer. The tests cover loading from the difficulty's XML, placement rules,
 * candidate marks, the eraser, the helpers and their ad gate, completion and its windows, the
 * tutorial, the timer, and resuming after a restart. The secret solve fills cells 0 to 75 and
 * leaves some of the last five for the test to fill.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PuzzleTests : PuzzleTest
{
    [Fact]
    public void NewPuzzleShowsTheDataOfItsDifficultyWithTheTimerRunning()
    {
        Play("Button_02");
        Assert.Equal(GameController.SCENE_GAMEPLAY, EngineLoop.CurrentScene);
        Assert.Equal("Difficulty : Medium", Get<UILabel>("StatusLabel").text);
        var game = Model.CurrentGame;
        // GameID is a 1-based index into the classic_sudoku entries, so GameID 3 is ElementAt(2).
        // The puzzle text has one character per cell, with '.' for an empty one.
        var xml = System.Xml.Linq.XDocument.Parse(Resources.Load<TextAsset>("sudoku/Medium").text);
        var puzzle = xml.Root.Elements("classic_sudoku").ElementAt(int.Parse(game.GameID) - 1);
        string start = puzzle.Element("puzzle").Value;
        for (int i = 0; i < 81; i++)
        {
            // Givens count as found and show their digit, while empty cells show no text.
            Assert.Equal(start[i] != '.', At(i).IsBoxFound);
            Assert.Equal(start[i] == '.' ? "" : start[i].ToString(), At(i).BoxLabel.text);
        }
        var timer = Get<TimeDisplay>("ElapsedTimeLabel");
        float before = timer.CurrentTime;
        Do("wait 3");
        // Three seconds of waiting must add at least three to the timer, so it is running.
        Assert.True(timer.CurrentTime >= before + 3);
        Assert.Empty(Debug.Errors);

        // A menu scene opened without the ad manager still starts the puzzle.
        Do("tap BackButton");
        // With the AdManager object destroyed and the menu scene reloaded by name, Button_05 still
        // resumes the puzzle left by BackButton.
        Object.Destroy(GameObject.FindGameObjectWithTag("AdManager"));
        Do("scene " + GameController.SCENE_PUZZLE_MENU, "tap PlayNowButton", "tap Button_05");
        Assert.Equal(GameController.SCENE_GAMEPLAY, EngineLoop.CurrentScene);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void OfflineWithoutAdRemovalGivesTheNoNetworkPrompt()
    {
        // Offline and without the ad-removal purchase, starting a game keeps the player in the
        // menu behind the no-connection prompt.
        Do("tap PlayAsGuestButton", "network off", "tap PlayNowButton", "tap Button_01");
        Assert.Equal(GameController.SCENE_PUZZLE_MENU, EngineLoop.CurrentScene);
        Assert.Equal("Oops, No Connection!", Get<UILabel>("PromptWindowPanel/Label_02").text);
    }

    [Fact]
    public void PlacingChecksRowColumnAndBlockAndMarksUsedUpDigits()
    {
        Play();
        int i = Open();
        int j = OpenInBlockOf(i);
        Place(i, Solution(i));
        Assert.Equal(Solution(i), At(i).BoxValue);
        // j shares i's 3x3 block, so the same digit there is refused and j keeps '.'.
        Place(j, Solution(i));
        Assert.Equal(".", At(j).BoxValue);

        string digit = Solution(i);
        // Placing the digit in every empty cell whose solution it is puts all nine copies on the
        // board. The pad then lists it as disabled and colours its label ALL_SELECTED_TEXT_COLOR.
        foreach (int k in Enumerable.Range(0, 81).Where(k => Solution(k) == digit && At(k).BoxValue == ".").ToList()) Place(k, digit);
        Assert.Contains(digit, Get<NumPadPanel>("NumPadPanel").DisabledValues);
        Assert.Equal(NumPadPanel.ALL_SELECTED_TEXT_COLOR, Get<UILabel>(digit + "/Label").color);
    }

    [Fact]
    public void TappingACellWithNoDigitOpensTheHelpPanel()
    {
        Play();
        // No digit is selected, so tapping an empty cell opens the help panel instead of placing
        // anything.
        Do("tap " + Cell(Open()));
        Assert.True(Get<ModalWindowPanel>("HelpPanelWindow").ShowPanel);
    }

    [Fact]
    public void CandidatesAreAddedRemovedRefusedAndClearedByAPlacedValue()
    {
        Play();
        int i = OpenWithWrong();
        // The wrong digit clashes with nothing i sees, so it is accepted as a mark.
        string wrong = WrongButAllowed(i);
        Do("tap CandidateButton");
        Place(i, wrong);
        Assert.True(At(i).HasCandidate(wrong));
        // The digit stays selected, so tapping the cell again toggles the same mark off.
        Do("tap " + Cell(i));
        Assert.False(At(i).HasCandidate(wrong));

        // A digit already given in a cell that sees i is refused as a mark.
        string given = At(Enumerable.Range(0, 81).First(k => Sees(i, k) && At(k).IsBoxFound)).BoxValue;
        Place(i, given);
        Assert.False(At(i).HasCandidate(given));

        // A value placed in a cell that sees i clears that mark from i.
        int j = Enumerable.Range(0, 81).First(k => k != i && Sees(i, k) && At(k).BoxValue == "."
            && !Enumerable.Range(0, 81).Any(m => Sees(i, m) && At(m).BoxValue == Solution(k)));
        Place(i, Solution(j));
        Assert.True(At(i).HasCandidate(Solution(j)));
        // This tap returns to value mode, so j receives a real value.
        Do("tap CandidateButton");
        Place(j, Solution(j));
        Assert.False(At(i).HasCandidate(Solution(j)));
    }

    [Fact]
    public void EraserRemovesTheValueThenTheCandidates()
    {
        Play();
        int i = OpenWithWrong();
        Do("tap CandidateButton");
        Place(i, WrongButAllowed(i));
        Do("tap CandidateButton");
        Place(i, Solution(i));
        // The first eraser tap removes the value and brings back the marks beneath it. The second
        // tap clears the marks.
        Do("tap EraserButton", "tap " + Cell(i));
        Assert.Equal(".", At(i).BoxValue);
        Assert.True(At(i).IsBoxCandidatesOn);
        Assert.True(At(i).hasCandidates());
        Do("tap " + Cell(i));
        Assert.False(At(i).hasCandidates());

        // A refused entry leaves the marked cell as it was, so one erase clears its marks.
        Do("tap CandidateButton");
        Place(i, WrongButAllowed(i));
        Do("tap CandidateButton");
        // A digit given in a cell that sees i is refused as a value.
        Place(i, At(Enumerable.Range(0, 81).First(k => Sees(i, k) && At(k).IsBoxFound)).BoxValue);
        Assert.True(At(i).hasCandidates());
        Do("tap EraserButton", "tap " + Cell(i));
        Assert.False(At(i).hasCandidates());
    }

    [Fact]
    public void HelpersRevealCostScoreAndMarkTheGameAsHelped()
    {
        Play();
        int i = Open();
        // SolveButton followed by a cell reveals that cell and flags the game as helped.
        Do("tap SolveButton", "tap " + Cell(i));
        Assert.True(At(i).IsBoxFound);
        Assert.Equal(Solution(i), At(i).BoxValue);
        Assert.True(Model.CurrentGame.UsedHelper);

        int j = OpenWithWrong();
        Place(j, WrongButAllowed(j));
        Do("tap ShowErrorsButton");
        Assert.True(At(j).IsIncorrect);
        Assert.Equal(Box.INCORRECT_TEXT_COLOR, At(j).BoxLabel.color);

        // RandomSolveButton reveals exactly one cell, so the unfound count drops by one.
        int open = Enumerable.Range(0, 81).Count(k => !At(k).IsBoxFound);
        Do("tap RandomSolveButton");
        Assert.Equal(open - 1, Enumerable.Range(0, 81).Count(k => !At(k).IsBoxFound));
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void HelpersPassTheAdWindowAfterTheFirstGames()
    {
        Completed(3);
        Play();
        int i = Open();
        // With three completed games, the helper raises the ad window and reveals nothing until
        // Button_02 has played the interstitial.
        Do("tap SolveButton", "tap " + Cell(i));
        Assert.True(Get<ModalWindowPanel>("AdPanelWindow").ShowPanel);
        Assert.False(At(i).IsBoxFound);
        Do("tap AdPanelWindow/Button_02");
        Assert.Contains("[ads] interstitial ad shown", Device.Events);
        Assert.True(At(i).IsBoxFound);
    }

    [Fact]
    public void SecretSolveFillsAllButTheLastFiveCells()
    {
        Play();
        // Pressing HelpButton and SolveButton triggers the secret solve.
        Do("press HelpButton SolveButton");
        Assert.All(Enumerable.Range(0, 76), i => Assert.Equal(Solution(i), At(i).BoxValue));
        Assert.Contains(Enumerable.Range(76, 5), i => At(i).BoxValue == ".");
    }

    [Fact]
    public void FinishingRecordsTheGameShowsAchievementsThenTheCelebrateWindow()
    {
        Play();
        var game = Model.CurrentGame;
        // FillLast finishes the game. The achievement popup comes first, and the completion window
        // appears only after it is closed.
        FillLast();
        Assert.True(Get<AchievementPopupPanel>("AchievementPopupPanel").ShowPanel);
        Assert.True(Model.AchievementList[GameModel.GAME_ACHIEVE_COMPLETE_1_PUZZLE].Completed);
        CloseAchievements();
        Assert.Equal("You Won!", Get<UILabel>("CompletePanelWindow/Label_01").text);
        Assert.Equal("TIME : " + game.TimeCompleted, Get<UILabel>("CompletePanelWindow/Label_02").text);
        Assert.NotEqual(GameInfoVO.SCORE_ZERO, game.Score);
        Assert.False(game.IsInPlay);
        // Play's default Button_01 starts an Easy game, so the finish counts once under easy.
        Assert.Equal("easy=1,medium=0,hard=0,expert=0", Model.UserData.GameCountList);
        Assert.Empty(Debug.Errors);
    }

    [Fact]
    public void AllFilledWithErrorsGivesSoCloseAndACompletedBlockItsAchievement()
    {
        Play();
        // A wrong digit entered before the secret solve stays; the other open cells get their solution.
        var open = Enumerable.Range(76, 5).Where(i => At(i).BoxValue == ".").ToList();
        // The first of these cells that has a Wrong digit gets that digit before the secret solve.
        int cell = open.First(a => Enumerable.Range(1, 9).Any(d => Wrong(a, d.ToString(), open)));
        Place(cell, Enumerable.Range(1, 9).Select(d => d.ToString()).First(d => Wrong(cell, d, open)));
        FillLast();
        // A full board with an error gives SO CLOSE! instead of the win, and the completion time
        // stays at 00:00:00.
        Assert.Equal("SO CLOSE!", Get<UILabel>("PromptWindowPanel/Label_02").text);
        Assert.Equal("00:00:00", Model.CurrentGame.TimeCompleted);
        Assert.True(Model.AchievementList[GameModel.GAME_ACHIEVE_COMPLETE_BLOCK].Completed);
    }

    /// <summary>
    /// The digit must not be a's solution and must not be visible from a now. It must also not be
    /// the solution of another cell in open, so FillLast's own placements cannot clash with it and
    /// be refused.
    /// </summary>
    static bool Wrong(int a, string d, System.Collections.Generic.List<int> open)
    {
        return d != Solution(a) && !Enumerable.Range(0, 81).Any(k => Sees(a, k) && At(k).BoxValue == d)
            && !open.Any(b => b != a && Solution(b) == d);
    }

    [Fact]
    public void CelebrateWindowSharesShowsComingSoonAndGoesOnToBestTimes()
    {
        Play();
        FillLast();
        CloseAchievements();
        // Button_05 answers with the coming-soon prompt. Button_03 then shares, unlocking the
        // share achievement, whose popup has to be closed again.
        Do("tap CompletePanelWindow/Button_05");
        Assert.Equal("Leaderboard is coming soon.", Get<UILabel>("PromptWindowPanel/Label_01").text);
        Do("tap PromptWindowPanel/Button_01", "tap CompletePanelWindow/Button_03");
        Assert.Contains(Device.Events, e => e.StartsWith("[facebook] share"));
        Assert.True(Model.AchievementList[GameModel.GAME_ACHIEVE_SHARE_WITH_FRIEND].Completed);
        CloseAchievements();
        Do("tap CompletePanelWindow/Button_02");
        Assert.False(Shown("CompletePanelWindow"));
        // On a finished board, SolveButton reopens the completion window instead of helping.
        Do("tap SolveButton");
        Assert.True(Get<ModalWindowPanel>("CompletePanelWindow").ShowPanel);
        Do("tap CompletePanelWindow/Button_01");
        Assert.Equal(GameController.SCENE_BEST_TIMES, EngineLoop.CurrentScene);
    }

    [Theory]
    [InlineData("Button_01", true, false)]
    [InlineData("Button_03", false, true)]
    [InlineData("Button_04", false, false)]
    public void FeedbackWindowAfterTheSecondCompletion(string button, bool rated, bool askAgain)
    {
        // One earlier completion makes this the second, so closing the completion window shows the
        // feedback window. Button_01 opens the feedback link, Button_03 sets the window to ask
        // again, and Button_04 does neither.
        Completed(1);
        Play();
        FillLast();
        CloseAchievements();
        Do("tap CompletePanelWindow/Button_02");
        Assert.True(Shown("FeedbackWindow"));
        Do("tap FeedbackWindow/" + button);
        Assert.Equal(rated, Device.Events.Contains("[url] " + GameModel.URL_TALBELIX_SUDOKU_FEEDBACK));
        Assert.Equal(askAgain, Model.OpenFeedbackReviewWindow);
        Assert.False(Shown("FeedbackWindow"));
    }

    [Fact]
    public void TutorialOnTheFirstPuzzleHoldsTheTimerAndStepsThrough()
    {
        Do("tap PlayAsGuestButton", "tap PlayNowButton", "tap Button_01");
        var tutorial = Get<TutorialPanel>("TutorialWindowPanel");
        Assert.True(tutorial.ShowPanel);
        // With no completed games, the first puzzle opens the tutorial with the timer stopped.
        Assert.False(Get<TimeDisplay>("Game/ElapsedTimeLabel").IsRunning);
        // The tutorial starts at display 00, so six Next taps reach 06.
        for (int step = 1; step <= 6; step++) Do("tap TutorialWindowPanel/NextButton");
        Assert.Equal(TutorialPanel.VIEW_STATE_DISPLAY_06, tutorial.ViewState);
        Do("tap TutorialWindowPanel/BackButton");
        Assert.Equal(TutorialPanel.VIEW_STATE_DISPLAY_05, tutorial.ViewState);
        Do("tap TutorialWindowPanel/NextButton", "tap TutorialWindowPanel/FinishButton");
        Assert.False(tutorial.ShowPanel);
        Assert.True(Get<TimeDisplay>("ElapsedTimeLabel").IsRunning);
        // HelpButton reopens the tutorial from display 00.
        Do("tap HelpButton");
        Assert.True(tutorial.ShowPanel);
        Assert.Equal(TutorialPanel.VIEW_STATE_DISPLAY_00, tutorial.ViewState);
    }

    [Fact]
    public void TimerHidesOnTapIsSavedAndHeldDuringAds()
    {
        // Three completed games put the helpers behind the ad window.
        Completed(3);
        Play();
        var saved = Model.CurrentGame.UpdateDateString;
        Do("wait 11");
        // Within eleven seconds the game is saved again, which changes its update date string.
        Assert.NotEqual(saved, Model.CurrentGame.UpdateDateString);
        Do("tap ElapsedTimeLabel");
        Assert.True(Get<UIButton>("TimerHiddenButton").gameObject.activeSelf);
        Do("tap TimerHiddenButton");
        var timer = Get<TimeDisplay>("ElapsedTimeLabel");
        // The random helper passes through the ad window and its interstitial, and afterwards the
        // timer must be running.
        Do("tap RandomSolveButton", "tap AdPanelWindow/Button_02");
        Assert.True(timer.IsRunning);
    }

    [Fact]
    public void BackKeepsProgressAndResumeRestoresItAfterARestart()
    {
        // A temporary preferences file carries the game across the quit and the Restart.
        string prefs = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid() + ".json");
        Restart(prefs);
        Play();
        Do("key W", "wait 3");
        var open = Enumerable.Range(76, 5).Where(k => At(k).BoxValue == ".").ToList();
        // a and b are the first two cells the secret solve left open. a gets its solution as a
        // value, and b gets its solution only as a mark, with candidate mode toggled on and back
        // off around it.
        int a = open[0], b = open[1];
        Place(a, Solution(a));
        Do("tap CandidateButton");
        Place(b, Solution(b));
        Do("tap CandidateButton");
        string disabled = Get<NumPadPanel>("NumPadPanel").DisabledValues;
        // Nearly the whole board is solved, so some digits are used up and the pad lists them as
        // disabled.
        Assert.NotEmpty(disabled);
        float time = Get<TimeDisplay>("ElapsedTimeLabel").CurrentTime;
        Do("tap BackButton");
        Assert.Equal(GameController.SCENE_PUZZLE_MENU, EngineLoop.CurrentScene);
        Do("quit");
        Restart(prefs);
        Do("tap PlayAsGuestButton", "tap PlayNowButton");
        // A game left in play makes the difficulty panel offer Button_05 after the restart.
        Assert.True(Get<UIButton>("DifficultyPanel/Button_05").gameObject.activeInHierarchy);
        Do("tap Button_05");
        Assert.All(Enumerable.Range(0, 76), k => Assert.Equal(Solution(k), At(k).BoxValue));
        Assert.Equal(Solution(a), At(a).BoxValue);
        // The player's value in a is restored but not flagged as found.
        Assert.False(At(a).IsBoxFound);
        Assert.True(At(b).IsBoxCandidatesOn && At(b).HasCandidate(Solution(b)));
        Assert.Equal(disabled, Get<NumPadPanel>("NumPadPanel").DisabledValues);
        Assert.True(Get<TimeDisplay>("ElapsedTimeLabel").CurrentTime >= time);
        System.IO.File.Delete(prefs);
    }
}
