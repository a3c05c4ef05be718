/*
 * Drives ResourcePopperGame on a grid of 7 rows by 15 columns, where a cell's ChildType is −1 when
 * the cell is empty. Lay overwrites the types in columns 7 to 13, Row renders a row as digits with
 * dots, and Ready checks that a cell holds a type and has settled. Together they let the tests set
 * up a known board and read the result after clicks named r{row}c{col}. The tests cover popping
 * groups to a win, column pushes from the button, Space and the timer, flood fill, gravity, and
 * closing empty columns.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ResourcePopperGameTests
{
    private readonly List<string> log = new List<string>();
    private ResourcePopperGame game;

    private void Start(int seed = 1)
    {
        Engine.Log = log.Add;
        Runner.Start("ResourcePopperGame", seed);
        game = Engine.Find("ResourcePopperGame").GetComponent<ResourcePopperGame>();
    }

    /// <summary>Sets the types ('0'..'3') of the filled columns 7..13, one string per row, row 0 on top.</summary>
    private void Lay(params string[] rows)
    {
        for (int r = 0; r < 7; r++)
        {
            for (int c = 7; c < 14; c++)
            {
                // Subtracting '0' turns the digit character into an index; '2' becomes 2.
                game.grid[r][c].Child.CurrentChildIndex = rows[r][c - 7] - '0';
            }
        }
    }

    /// <summary>Row r as Lay writes it.</summary>
    private string Row(int r)
    {
        // All 15 columns are rendered, so each row is 15 characters even though Lay writes only 7.
        return new string(Enumerable.Range(0, 15).Select(c => game.grid[r][c].ChildType < 0 ? '.' : (char)('0' + game.grid[r][c].ChildType)).ToArray());
    }

    /// <summary>The cell holds type and has settled.</summary>
    private bool Ready(int r, int c, int type)
    {
        // The bounds are checked first, so a neighbour off the grid returns false before any
        // indexing.
        return r >= 0 && r < 7 && c >= 0 && c < 15 && game.grid[r][c].ChildType == type && !game.grid[r][c].needsAnimation;
    }

    [Fact]
    public void PoppingGroupsFillsEveryBarAndWins()
    {
        Start();
        for (int turn = 0; turn < 60 && !log.Contains("GAME OVER: WON"); turn++)
        {
            string pick = null;
            // The first settled cell, scanning row by row, whose bar is below 100 and which has a
            // settled cell of the same type below it or to its right is picked.
            for (int r = 0; r < 7 && pick == null; r++)
            {
                for (int c = 0; c < 15 && pick == null; c++)
                {
                    int t = game.grid[r][c].ChildType;
                    if (t >= 0 && game.bars[t].precentage < 100 && Ready(r, c, t) && (Ready(r + 1, c, t) || Ready(r, c + 1, t)))
                    {
                        pick = "r" + r + "c" + c;
                    }
                }
            }
            // With no pair found, one second passes, letting new columns arrive.
            Runner.Execute(pick == null ? "wait 1" : "click " + pick);
            Runner.Execute("wait 0.6");
        }
        Assert.Contains("end game good!", log);
        Assert.Contains("GAME OVER: WON", log);
        Assert.All(game.bars, b => Assert.Equal(100f, b.precentage));
    }

    [Fact]
    public void ButtonSpaceAndTimerPushUntilColumnZeroFalls()
    {
        Start();
        // A push logs clickFX and switches the button to child 1; column 5's bottom cell is still
        // empty while columns 6 to 13 are filled.
        Runner.Execute("click pushButton");
        Assert.Contains("sound: clickFX", log);
        Assert.Equal(1, game.pushButton.CurrentChildIndex);
        Assert.Equal(-1, game.grid[6][5].ChildType);
        Assert.All(Enumerable.Range(6, 8), c => Assert.NotEqual(-1, game.grid[6][c].ChildType));
        Runner.Execute("key Space");
        Assert.Equal(-1, game.grid[6][5].ChildType); // still cooling down
        // After one second the button is back to child 0 and Space pushes again.
        Runner.Execute("wait 1");
        Assert.Equal(0, game.pushButton.CurrentChildIndex);
        Runner.Execute("key Space");
        Assert.NotEqual(-1, game.grid[6][5].ChildType);

        // A forced push restarts the timer: the next timed push comes 1 + 10 s later.
        Runner.Execute("wait 10.5");
        // At 10.5 s after the forced push, column 4 is still empty; by 11.5 s it is filled.
        Assert.Equal(-1, game.grid[6][4].ChildType);
        Runner.Execute("wait 1");
        Assert.NotEqual(-1, game.grid[6][4].ChildType);

        // Up to eight Space presses, 1.1 s apart, which is longer than the 1 s cooldown, until the
        // loss is logged.
        for (int i = 0; i < 8 && !log.Contains("End game bad!"); i++)
        {
            Runner.Execute("key Space");
            Runner.Execute("wait 1.1");
        }
        Runner.Execute("wait 2");
        Assert.Contains("sound: badFX", log);
        Assert.Contains("GAME OVER: LOST", log);
        // After the loss, fallHolder is turned to 90° and holds every cell of column 0.
        Assert.Equal(90f, game.fallHolder.transform.eulerAngles.z, 3);
        Assert.All(Enumerable.Range(0, 7), r => Assert.Same(game.fallHolder.transform, game.grid[r][0].transform.parent));
    }

    [Fact]
    public void FloodFillTakesSettledEdgeNeighboursOfOneType()
    {
        Start();
        // A checkerboard of 1 and 2 with an L of four 0s, a 0 touching it only at a corner and a lone 3.
        Lay("1212123",
            "2121212",
            "1212121",
            "2101212",
            "1012121",
            "2021212",
            "0012121");
        // A lone 0 touching the L only at a corner, the lone 3, and r0c0 are each expected to pop
        // nothing.
        Runner.Execute("click r3c9");
        Runner.Execute("click r0c13");
        Runner.Execute("click r0c0");
        Assert.DoesNotContain("sound: goodFX", log);

        // The L of four 0s pops and gives 40, so each cell is worth 10.
        Runner.Execute("click r6c7");
        Assert.Single(log, "sound: goodFX");
        Assert.Equal(40f, game.bars[0].precentage);
        Assert.Equal(0, game.grid[3][9].ChildType);

        // Column 8 fell three rows: r6c8 now matches r6c9, but not while it is still falling.
        Runner.Execute("click r6c9");
        Assert.Equal(0f, game.bars[1].precentage);
        Runner.Execute("wait 1");
        Runner.Execute("click r6c9");
        Assert.Equal(20f, game.bars[1].precentage);
    }

    [Fact]
    public void GravityDropsColumnsAndSqueezeClosesEmptyOnes()
    {
        Start();
        Lay("0123012",
            "1203120",
            "2013231",
            "0123332",
            "1203010",
            "2013121",
            "0123202");
        // Column 10 is all 3s and joins r3c11, r3c12 and r2c12: ten cells fill bars[3] to 100.
        Runner.Execute("click r0c10");
        Runner.Execute("wait 2");
        Assert.Equal(100f, game.bars[3].precentage);
        // Columns 7 to 9 shift one place right into the emptied column 10, while columns 11 and 12
        // drop their remaining cells to the bottom.
        Assert.Equal(new[]
        {
            "........012..2.",
            "........1200.0.",
            "........201111.",
            "........012222.",
            "........120010.",
            "........201121.",
            "........012202.",
        }, Enumerable.Range(0, 7).Select(Row));
        foreach (ResourceCell cell in game.grid)
        {
            // Every cell has settled, and each child sits at its cell's local origin.
            Assert.False(cell.needsAnimation);
            Assert.True(cell.Child == null || cell.Child.transform.localPosition == Vector3.zero);
        }
    }
}
