/*
 * Tests Connect Four in two ways: a whole round played by column clicks against the computer, and
 * the line checks and computer choices on tokens placed directly into cells. StartBlue starts the
 * scene with a seed, picks blue and keeps the ConnectFour component in game. Put then uses that
 * component to drop tokens into chosen cells without turns or animation. Row numbers grow
 * downward, so row 5 is the bottom row, and the checks count runs of four from the cell given.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Visual;
using Xunit;

public class ConnectFourTests
{
    private readonly List<string> log = new List<string>();
    /// <summary>
    /// Set by StartBlue; every test calls it before touching the grid.
    /// </summary>
    private ConnectFour game;

    /// <summary>Builds the scene, picks blue (the human is player0 with blue tokens) and lets Start run.</summary>
    private void StartBlue(int seed = 1)
    {
        Engine.Log = log.Add;
        Runner.Start("ConnectFour", seed);
        Runner.Execute("click blueSelector");
        game = Engine.Find("ConnectFour").GetComponent<ConnectFour>();
    }

    /// <summary>Drops a token of player0 ('x') or player1 ('o') straight into a cell.</summary>
    private void Put(char who, params (int row, int col)[] cells)
    {
        foreach (var (row, col) in cells)
        {
            // Each token is a fresh instance of the game's own prefab, and its owner is set to
            // match: 'x' is player0 with blue tokens, 'o' is player1 with red.
            Jeton piece = Object.Instantiate(who == 'x' ? game.bluePiece : game.redPiece);
            piece.owner = who == 'x' ? game.player0 : game.player1;
            // PutCandy fills the cell directly, so no gravity is applied and tokens can sit
            // anywhere the test needs.
            game.grid[row][col].PutCandy(piece);
        }
    }

    [Fact]
    public void RoundPlayedByCommandsEndsAndScores()
    {
        StartBlue();
        int[] order = { 3, 2, 4, 1, 5, 0, 6 };
        int moves = 0;
        // Each turn the human drops into the first column with room, searching outward from column
        // 3, then waits 1.5 s for the computer's reply. The loop ends on a win or draw line, or
        // after 21 human moves.
        while (!log.Any(l => l.EndsWith("won the game!") || l == "Game was a draw") && moves < 21)
        {
            // HasEmptyCell skips full columns, so the click always lands.
            int col = order.First(c => game.grid.HasEmptyCell(c));
            Runner.Execute("click col" + col);
            Runner.Execute("wait 1.5");
            moves++;
        }

        Assert.Contains("player1 won the game!", log);
        Assert.Contains("end level bad!", log);
        Assert.Contains("sound: badFX", log);
        int tokens = 0;
        foreach (Cell cell in game.grid)
        {
            tokens += cell.isEmpty ? 0 : 1;
        }
        // Each logged "colIndex: " line is one drop by either side, so it must equal the number of
        // filled cells.
        Assert.Equal(log.Count(l => l.StartsWith("colIndex: ")), tokens);
        Assert.Equal(2, Engine.Find("LifeHUD").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
        // The score digits show 0 for player0 and 1 for player1 after the computer's win.
        Assert.Equal(0, game.numbers[0].CurrentChildIndex);
        Assert.Equal(1, game.numbers[1].CurrentChildIndex);
        // Exactly one highlight object across all cells is active when the round ends.
        Assert.Single(game.grid.Cast<Cell>().SelectMany(c => c.highlights), h => h.activeSelf);

        Runner.Execute("wait 2");
        // Two seconds later every cell is empty again for the next round, and the column buttons
        // still exist.
        Assert.All(game.grid.Cast<Cell>(), c => Assert.True(c.isEmpty));
        Assert.NotNull(Engine.Find("col3"));
    }

    [Fact]
    public void VerticalCheckNeedsFourDownFromItsTop()
    {
        StartBlue();
        Put('x', (5, 6), (4, 6), (3, 6), (2, 6));
        Put('o', (1, 6));
        // From (2,6) the four x tokens down to row 5 make a win, and LastWin holds those four
        // cells. From (3,6) only three lie below, and (1,6) holds an o.
        Assert.Equal("player0", game.VerticalCheck(2, 6, 4, game.grid));
        Assert.Equal(4, game.LastWin.Count);
        Assert.Equal("", game.VerticalCheck(3, 6, 4, game.grid));
        Assert.Equal("", game.VerticalCheck(1, 6, 4, game.grid));
    }

    [Fact]
    public void HorizontalCheckCountsBothWaysToTheEdge()
    {
        StartBlue();
        Put('x', (5, 3), (5, 4), (5, 5), (5, 6));
        Put('o', (5, 2));
        Put('x', (5, 1), (5, 0));
        // From (5,4) the count runs left to column 3 and right to column 6, giving four. From
        // (5,6) it runs only left. From (5,1) the o at column 2 stops the run at two.
        Assert.Equal("player0", game.HorizontalCheck(5, 4, 4, game.grid));
        Assert.Equal("player0", game.HorizontalCheck(5, 6, 4, game.grid));
        Assert.Equal("", game.HorizontalCheck(5, 1, 4, game.grid));
    }

    [Fact]
    public void LeftUpDiagonalCheckFollowsOnlyItsDiagonal()
    {
        StartBlue();
        Put('x', (2, 0), (3, 1), (4, 2), (5, 3));
        Assert.Equal("player0", game.LeftUpDiagonalCheck(3, 1, 4, game.grid));
        Assert.Equal("", game.RightUpDiagonalCheck(3, 1, 4, game.grid));
        Put('o', (1, 4), (2, 5), (3, 6));
        // The three o tokens, with nothing at (0,3), fall short of four on their diagonal.
        Assert.Equal("", game.LeftUpDiagonalCheck(2, 5, 4, game.grid));
    }

    [Fact]
    public void RightUpDiagonalCheckFollowsOnlyItsDiagonal()
    {
        StartBlue();
        Put('o', (5, 3), (4, 4), (3, 5), (2, 6));
        Assert.Equal("player1", game.RightUpDiagonalCheck(4, 4, 4, game.grid));
        Assert.Equal("", game.LeftUpDiagonalCheck(4, 4, 4, game.grid));
        Put('x', (5, 0), (4, 1), (3, 2));
        Assert.Equal("", game.RightUpDiagonalCheck(4, 1, 4, game.grid));
    }

    [Fact]
    public void ComputerTakesItsWinBeforeBlocking()
    {
        StartBlue();
        Put('o', (5, 6), (4, 6), (3, 6));
        Put('x', (5, 0), (5, 1), (5, 2));
        AIPlayer ai = (AIPlayer)game.player1;
        // Player1 has three in column 6 with row 2 free, and player0 has three on row 5. The
        // computer picks column 6 to win rather than column 3 to block.
        Assert.Equal(6, ai.ExpertDifficultyAIPosition(game.grid, 5, 2, "player0", "player1", 4));
    }

    [Fact]
    public void ComputerBlocksAThree()
    {
        StartBlue();
        Put('x', (5, 0), (5, 1), (5, 2));
        Put('o', (4, 0), (4, 1));
        AIPlayer ai = (AIPlayer)game.player1;
        // Player0's three in a row on the bottom row are blocked at column 3.
        Assert.Equal(3, ai.ExpertDifficultyAIPosition(game.grid, 5, 2, "player0", "player1", 4));

        StartBlue();
        Put('x', (5, 4), (4, 4), (3, 4));
        Put('o', (5, 3), (5, 5));
        ai = (AIPlayer)game.player1;
        // Player0's three stacked in column 4 are blocked by dropping onto that column.
        Assert.Equal(4, ai.ExpertDifficultyAIPosition(game.grid, 3, 4, "player0", "player1", 4));
    }
}
