/*
 * Plays the MinefieldLevelManager scene with seed 1, and the click paths depend on that layout.
 * Each level starts with a placement stage, where flags from a palette go onto cells and can be
 * taken back; gameState then moves to 1. In the next stage the mouse walks one side neighbour at a
 * time. The tests cover winning both levels, losing to three bomb steps, returning flags, and the
 * step rules.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MinefieldLevelManagerTests
{
    private readonly List<string> log = new List<string>();

    private void Start()
    {
        Engine.Log = log.Add;
        Runner.Start("MinefieldLevelManager", 1);
    }

    /// <summary>Clicks each cell, waiting out the 0.5 s move after each step of the mouse.</summary>
    private static void Click(params string[] cells)
    {
        // Each cell gets the same 0.6 s wait, even while placing flags, so a move has always
        // finished before the next click.
        foreach (string cell in cells)
        {
            Runner.Execute("click " + cell);
            Runner.Execute("wait 0.6");
        }
    }

    private static MinefieldLevel Level(int index)
    {
        // Levels appear as clones named level0, level1 and so on, hence the (Clone) suffix.
        return Engine.Find("level" + index + "(Clone)").GetComponent<MinefieldLevel>();
    }

    [Fact]
    public void BothLevelsWonByWalkingToTheExitAndLostOnBombs()
    {
        Start();
        // Two flags placed on level 0 end its placement stage.
        Click("r1c1", "r2c2");
        Assert.Contains("Stage 0 ended!", log);
        Click("r2c0", "r1c0", "r0c0", "r0c1", "r0c2", "r0c3");
        // Gives level 1 time to come up before its cells are clicked.
        Runner.Execute("wait 1.5");
        // The first flag taken back and placed again: the next two flags are still to place.
        Click("r0c2", "r1c1", "r0c2", "r0c2", "r2c3", "r3c0");
        // Indices 0 to 3 all present means four flags placed in total, each palette flag once
        // despite the one taken back.
        Assert.Equal(new[] { 0, 1, 2, 3 }, Level(1).grid.Cast<MinefieldCell>().Where(c => c.hasFlag).Select(c => c.originalFlagIndex).OrderBy(i => i));
        Click("r4c1", "r3c1", "r2c1", "r2c2", "r1c2", "r1c3", "r1c4", "r0c4");
        Assert.Equal("GAME OVER: WON", log.Last());
        Assert.Equal(2, log.Count(l => l == "sound: goodFX"));

        log.Clear();
        Start();
        for (int life = 0; life < 3; life++)
        {
            // Flags go on r0c1 and r0c2 and the walk reaches r1c1, which the test expects to blow
            // up the mouse; the 2.5 s wait covers the restart.
            Click("r0c1", "r0c2", "r2c0", "r1c0", "r1c1");
            Assert.False(Level(0).currentChacaterCell.character.activeSelf);
            Runner.Execute("wait 2.5");
        }
        Assert.Equal(3, log.Count(l => l == "sound: boomFX"));
        // Only two restarts are logged, because the third loss ends the game instead.
        Assert.Equal(2, log.Count(l => l == "end level bad, restarting!"));
        Assert.Contains("GAME OVER: LOST", log);
        Assert.DoesNotContain(Engine.Find("LifeHUD").transform.Cast<Transform>(), t => t.gameObject.activeSelf);
    }

    [Fact]
    public void FlagTakenBackReturnsToThePaletteAndIsPlacedAgain()
    {
        Start();
        MinefieldLevel level = Level(0);
        MinefieldCell a = level.grid[0][0];
        MinefieldCell b = level.grid[1][1];

        // Clicking the same cell twice places a flag and takes it back, leaving gameState at 0 and
        // palette flag 0 visible again.
        Click("r0c0", "r0c0");
        Assert.False(a.hasFlag);
        Assert.True(level.flags[0].gameObject.activeSelf);
        Assert.Equal(0, level.gameState);

        Click("r1c1");
        Assert.Equal(0, b.originalFlagIndex);
        // Flag 0 shows its red child and flag 1 its blue one; the returned flag is the first to be
        // placed again.
        Assert.Equal("red", b.flag.transform.Cast<Transform>().Single(t => t.gameObject.activeSelf).name);
        Assert.False(level.flags[0].gameObject.activeSelf);
        Assert.Equal(0, level.gameState);

        Click("r0c0");
        Assert.Equal(1, a.originalFlagIndex);
        Assert.Equal("blue", a.flag.transform.Cast<Transform>().Single(t => t.gameObject.activeSelf).name);
        Assert.Equal(1, level.gameState);
        Assert.Single(log, "Stage 0 ended!");
    }

    [Fact]
    public void MouseStepsOnlyToASideNeighbourAndOnlyAfterItsMove()
    {
        Start();
        MinefieldLevel level = Level(0);
        Click("r0c0", "r0c1");
        MinefieldCell spawn = level.currentChacaterCell;

        // None of these cells is a side neighbour of the spawn cell, so the mouse must not move.
        Click("r2c1", "r3c2", "r1c0");
        Assert.Same(spawn, level.currentChacaterCell);

        Runner.Execute("click r2c0");
        // Clicked while the step to r2c0 is still moving, so it is ignored and the mouse ends on
        // r2c0.
        Runner.Execute("click r3c1");
        Runner.Execute("wait 0.6");
        Assert.Same(level.grid[2][0], level.currentChacaterCell);
        // The character is reparented under the cell it stands on.
        Assert.Same(level.grid[2][0].transform, level.currentChacaterCell.character.transform.parent);

        // Replay puts level 0 back into placement with the mouse on a spawn cell.
        Runner.Execute("click replay");
        Runner.Execute("wait 0.1");
        Assert.Equal(0, Level(0).gameState);
        Assert.True(Level(0).currentChacaterCell.isSpawn);
    }
}
