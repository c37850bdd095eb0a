/*
 * Validates the bundled puzzle XML for each difficulty. Each file must hold 250 puzzles that use
 * "." for blanks, have givens matching the solution, and have a solution whose rows, columns and
 * blocks each hold 1–9. Each puzzle must also have exactly one solution and at least the stated
 * number of givens. Solutions is a backtracking counter that stops at a limit, so asking for 2
 * tells unique from ambiguous puzzles without listing every solution.
 */
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

public class DataTests
{
    [Theory]
    [InlineData("Easy", 36)]
    [InlineData("Medium", 30)]
    [InlineData("Hard", 27)]
    [InlineData("Expert", 24)]
    public void EveryPuzzleAgreesWithItsValidUniqueSolution(string difficulty, int minGivens)
    {
        var file = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", "sudoku", difficulty + ".xml");
        var puzzles = XDocument.Load(file).Root.Elements("classic_sudoku").ToList();
        Assert.Equal(250, puzzles.Count);
        int lastGivens = 81;
        foreach (var p in puzzles)
        {
            Assert.Equal(difficulty, (string)p.Attribute("difficulty"));
            string start = p.Element("puzzle").Value, solution = p.Element("solution").Value;
            Assert.Equal(".", (string)p.Element("puzzle").Attribute("blank"));
            Assert.All(Enumerable.Range(0, 81), i => Assert.True(start[i] == '.' || start[i] == solution[i]));
            for (int u = 0; u < 9; u++)
            {
                Assert.Equal("123456789", new string(Enumerable.Range(0, 9).Select(k => solution[u * 9 + k]).OrderBy(c => c).ToArray()));
                Assert.Equal("123456789", new string(Enumerable.Range(0, 9).Select(k => solution[k * 9 + u]).OrderBy(c => c).ToArray()));
                // Block u starts at row u / 3 * 3 and column u % 3 * 3, and k walks its nine
                // cells. For example, u = 4 and k = 5 give row 4, column 5.
                Assert.Equal("123456789", new string(Enumerable.Range(0, 9).Select(k => solution[(u / 3 * 3 + k / 3) * 9 + u % 3 * 3 + k % 3]).OrderBy(c => c).ToArray()));
            }
            Assert.Equal(1, Solutions(start.Select(c => c == '.' ? 0 : c - '0').ToArray(), 2));
            lastGivens = start.Count(c => c != '.');
            Assert.True(lastGivens >= minGivens);
        }
    }

    static int Solutions(int[] g, int limit)
    {
        // Picks the blank with the fewest candidates; bestCount starts at 10, above the maximum of
        // 9, so any blank can be taken.
        int best = -1, bestCount = 10, bestMask = 0;
        for (int i = 0; i < 81; i++)
        {
            if (g[i] != 0) continue;
            int used = 0;
            for (int k = 0; k < 81; k++)
                if (g[k] != 0 && (k / 9 == i / 9 || k % 9 == i % 9 || (k / 27 == i / 27 && k % 9 / 3 == i % 9 / 3))) used |= 1 << g[k];
            // Bit d stands for digit d, and 0x3FE keeps bits 1–9, so mask holds the digits not yet
            // used in the cell's row, column or block.
            int mask = ~used & 0x3FE, count = System.Numerics.BitOperations.PopCount((uint)mask);
            // A blank with zero candidates wins with count 0, and the loop below then tries
            // nothing, so a dead end returns 0.
            if (count < bestCount) { best = i; bestCount = count; bestMask = mask; }
        }
        // No blank is left, so the grid is complete and counts as one solution.
        if (best < 0) return 1;
        int found = 0;
        for (int d = 1; d <= 9 && found < limit; d++)
        {
            if ((bestMask & 1 << d) == 0) continue;
            g[best] = d;
            // Passing limit - found shrinks the budget so the search stops once limit solutions
            // are counted. Resetting g[best] afterwards undoes the guess for the caller.
            found += Solutions(g, limit - found);
            g[best] = 0;
        }
        return found;
    }
}
