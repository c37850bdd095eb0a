/*
 * Tests board logic through GameDataManager and the playing scene. It covers the mapping between a
 * flat cell index 0–80 and block/box GridLocs, start values against saved input, refusal of a
 * digit that repeats in a row or column, what revealing a solution clears, and score arithmetic.
 * Cells are addressed by flat index k, with row k / 9, column k % 9 and 3×3 block given by k / 27
 * and k % 9 / 3.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests : PuzzleTest
{
    [Fact]
    public void IndexMappingGoesBothWays()
    {
        for (int i = 0; i < 81; i++)
        {
            GridLoc block = new GridLoc(), box = new GridLoc();
            GameDataManager.GetHighlightLocs(ref block, ref box, i);
            Assert.Equal(i, GameDataManager.GetGameBoxIndex(block, box));
            // Cell(i) must name the cell by its block and box GridLocs, so both mapping directions
            // and the naming agree for all 81 indexes.
            Assert.Equal(Cell(i), "Block: (" + block + ")/Box: (" + box + ")");
        }
        // A coordinate outside 0–2 in either GridLoc gives -1 instead of an index.
        Assert.Equal(-1, GameDataManager.GetGameBoxIndex(new GridLoc(3, 0), new GridLoc(0, 0)));
        Assert.Equal(-1, GameDataManager.GetGameBoxIndex(new GridLoc(0, 0), new GridLoc(0, -1)));
    }

    [Fact]
    public void StartStateUnlessSavedAndFoundBoxesStayFound()
    {
        new GameObject("data").AddComponent<GameDataManager>().GameSetup("Hard", "3");
        GridLoc first = new GridLoc(0, 0);
        // Box c of block (0,0) is at (c / 3, c % 3). The scan finds the first given box (start
        // value not ".") and, on the next line, the first blank one.
        int given = Enumerable.Range(0, 9).First(c => GameDataManager.GetBoxStartStateValue(first, new GridLoc(c / 3, c % 3), out bool f, out var l, out var v) != ".");
        int blank = Enumerable.Range(0, 9).First(c => GameDataManager.GetBoxStartStateValue(first, new GridLoc(c / 3, c % 3), out bool f, out var l, out var v) == ".");
        GridLoc givenLoc = new GridLoc(given / 3, given % 3), blankLoc = new GridLoc(blank / 3, blank % 3);

        GameDataManager.GetBoxStartStateValue(givenLoc, givenLoc, out bool found, out List<string> marks, out Box.ViewState view);
        GameDataManager.GetBoxStartStateValue(first, givenLoc, out found, out marks, out view);
        Assert.True(found);
        Assert.Empty(marks);

        GameDataManager.UpdateGameInputData(first, blankLoc, "7", false);
        GameDataManager.UpdateGameInputCandidate(first, blankLoc, new List<string> { "2", "5" });
        // Writing the blank over a given box must not undo it; the read below still reports it
        // found.
        GameDataManager.UpdateGameInputData(first, givenLoc, GameDataManager.GetBlank(), false);
        Assert.Equal("7", GameDataManager.GetBoxStartStateValue(first, blankLoc, out found, out marks, out view));
        Assert.False(found);
        Assert.Equal(new[] { "2", "5" }, marks);
        Assert.Equal(Box.ViewState.displayValue, view);
        GameDataManager.GetBoxStartStateValue(first, givenLoc, out found, out marks, out view);
        Assert.True(found);
        // After these updates every box has a non-null saved-input entry.
        Assert.Equal(GameDataManager.GetNumBoxes(), GameDataManager.sudokuSaveInputDataArray.Count(b => b != null));
    }

    [Fact]
    public void EntriesAreRefusedByRowAndColumnToo()
    {
        Play();
        // The loop runs once for rows and once for columns. Each lambda tells whether two flat
        // indexes share that kind of line.
        foreach (System.Func<int, int, bool> line in new System.Func<int, int, bool>[] { (a, b) => a / 9 == b / 9, (a, b) => a % 9 == b % 9 })
        {
            // Picks a blank cell and a digit whose only clash is in the tested line. The digit
            // must not be in the cell's 3×3 block or in the other kind of line, so a refusal can
            // come only from the tested line.
            var (i, d) = Enumerable.Range(0, 81).Where(k => At(k).BoxValue == ".")
                .SelectMany(k => Enumerable.Range(1, 9).Select(n => (k, n.ToString())))
                .First(c => Has(c.Item1, c.Item2, line) && !Has(c.Item1, c.Item2, (a, b) => a / 27 == b / 27 && a % 9 / 3 == b % 9 / 3)
                    && !Has(c.Item1, c.Item2, (a, b) => !line(a, b) && (a / 9 == b / 9 || a % 9 == b % 9)));
            Place(i, d);
            // A refused digit leaves the cell blank.
            Assert.Equal(".", At(i).BoxValue);
        }
    }

    /// <summary>
    /// True when some other cell k that stands in the given relation to i already shows digit d.
    /// </summary>
    static bool Has(int i, string d, System.Func<int, int, bool> unit)
    {
        return Enumerable.Range(0, 81).Any(k => k != i && unit(i, k) && At(k).BoxValue == d);
    }

    [Fact]
    public void RevealingASolutionClearsTheSameWrongDigitInItsLines()
    {
        Play();
        // Finds a blank i that sees another blank m where i's solution digit is legal but not m's
        // solution, so placing it in m is accepted yet wrong.
        int i = Enumerable.Range(0, 81).First(k => At(k).BoxValue == "." && Enumerable.Range(0, 81).Any(m => m != k && Sees(k, m)
            && At(m).BoxValue == "." && Allowed(m, Solution(k)) && Solution(m) != Solution(k)));
        int m2 = Enumerable.Range(0, 81).First(m => m != i && Sees(i, m) && At(m).BoxValue == "." && Allowed(m, Solution(i)) && Solution(m) != Solution(i));
        Place(m2, Solution(i));
        // Revealing i fills its solution and must also clear the wrong copy of that digit in m2,
        // which shares a line with i.
        Do("tap SolveButton", "tap " + Cell(i));
        Assert.Equal(Solution(i), At(i).BoxValue);
        Assert.Equal(".", At(m2).BoxValue);

        // The wrong digit sits in the first other block of the column and the reveal uses the digit
        // up: clearing the wrong one gives the digit back to the numpad.
        int y = Enumerable.Range(0, 81).First(k => At(k).BoxValue == "." && At(Twin(k)).BoxValue == "." && At(Wrong(k)).BoxValue == "." && Allowed(Wrong(k), Solution(k)));
        string d = Solution(y);
        Place(Wrong(y), d);
        // Leaving out y and Twin(y), the board then holds seven correct copies of d plus the wrong
        // one. Revealing y makes nine, and clearing Wrong(y) brings it back to eight, so d must
        // not stay disabled.
        foreach (int k in Enumerable.Range(0, 81).Where(k => Solution(k) == d && k != y && k != Twin(y) && At(k).BoxValue == ".").ToList()) Place(k, d);
        Do("tap SolveButton", "tap " + Cell(y));
        Assert.Equal(".", At(Wrong(y)).BoxValue);
        Assert.DoesNotContain(d, Get<NumPadPanel>("NumPadPanel").DisabledValues);
    }

    // The cell of k's digit in the first other block of k's column of blocks, and the cell in that
    // block's row and k's column.
    static int Twin(int k) { return Enumerable.Range(0, 81).First(m => Solution(m) == Solution(k) && m % 9 / 3 == k % 9 / 3 && m / 27 == (k / 27 == 0 ? 1 : 0)); }
    /// <summary>
    /// Row of Twin(k), column of k. For example, k = 4 (row 0, column 4) with Twin = 30 (row 3,
    /// column 3) gives 3 * 9 + 4 = 31. Twin already holds that digit in the same row and block, so
    /// it is never the solution there.
    /// </summary>
    static int Wrong(int k) { return Twin(k) / 9 * 9 + k % 9; }

    /// <summary>
    /// A digit is allowed in i when no cell that i sees already shows it.
    /// </summary>
    static bool Allowed(int i, string d) { return !Enumerable.Range(0, 81).Any(k => Sees(i, k) && At(k).BoxValue == d); }

    [Fact]
    public void ScoreIsTheBaseLessTimeAndPenaltiesWithAFloor()
    {
        Play();
        FillLast();
        var game = Model.CurrentGame;
        float time = Get<TimeDisplay>("ElapsedTimeLabel").CurrentTime;
        // With no helper used, the score is 2000 less the elapsed seconds, rounded.
        Assert.Equal(Mathf.Round(2000 - time).ToString(), game.Score);

        CloseAchievements();
        Do("tap CompletePanelWindow/Button_02", "tap BackButton", "tap PlayNowButton", "tap Button_04");
        // After six ShowErrors taps, the expected score is the floor of 250 whatever the time, and
        // the game counts as helped.
        for (int k = 0; k < 6; k++) Do("tap ShowErrorsButton");
        FillLast();
        Assert.Equal("250", Model.CurrentGame.Score);
        Assert.True(Model.CurrentGame.UsedHelper);
    }
}
