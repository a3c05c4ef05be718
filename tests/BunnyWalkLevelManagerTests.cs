/*
 * Drives the bunny-walk game through the test runner with key and click commands, then checks
 * which cell the bunny stands in, the hearts shown and the lines the engine logs. Play sends each
 * command followed by a short wait, and BunnyCell reads the bunny's position from its parent
 * cell's name. Engine.Log is pointed at the log list before each run, so every count the tests
 * take covers only what the game said since then.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BunnyWalkLevelManagerTests
{
    /// <summary>
    /// Collects every line the engine logs, sounds included, once Engine.Log is set to its Add
    /// method.
    /// </summary>
    private readonly List<string> log = new List<string>();

    private void Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            Runner.Execute(command);
            // The 0.6 s of game time after each command lets a step or replay finish before the
            // next command is read.
            Runner.Execute("wait 0.6");
        }
    }

    /// <summary>The name of the cell the bunny stands in.</summary>
    private static string BunnyCell()
    {
        // The bunny instance is parented to the grid cell it occupies, so the parent's name, such
        // as r0c1, is its position.
        return Engine.Find("bunny(Clone)").transform.parent.name;
    }

    [Fact]
    public void BothLevelsWalkedByKeysAndClicksWinAndThreeReplaysLose()
    {
        Engine.Log = log.Add;
        Runner.Start("BunnyWalkLevelManager", 1);
        Play("key RightArrow", "click replay");
        Assert.Equal("r0c0", BunnyCell());
        // Counts the active heart children under LifeHUD: after one replay, two remain shown.
        Assert.Equal(2, Engine.Find("LifeHUD").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));

        Play("click r0c1", "key D", "key S", "click r2c2", "key A", "key LeftArrow");
        Assert.Single(log, "Level done!");
        Assert.Equal(2, log.Count(l => l == "sound: goodFX"));
        // Finishing level 1 destroys its instance, and the bunny starts level 2 in cell r1c0.
        Assert.Null(Engine.Find("level1(Clone)"));
        Assert.Equal("r1c0", BunnyCell());

        Play("click r0c0", "key D", "click r0c2", "key DownArrow", "click r2c2", "click r2c3", "key UpArrow");
        Assert.Equal(new[] { "Level done!", "End game good!", "GAME OVER: WON" }, log.Skip(log.Count - 3));

        log.Clear();
        Runner.Start("BunnyWalkLevelManager", 2);
        Play("click replay", "click replay", "click replay", "click replay");
        // Four replay clicks log only three bad sounds, and the last two lines show that the game
        // was lost.
        Assert.Equal(3, log.Count(l => l == "sound: badFX"));
        Assert.Equal(new[] { "END GAME BAD", "GAME OVER: LOST" }, log.Skip(log.Count - 2));
    }

    [Fact]
    public void BunnyRefusesObstaclesWalkedCellsAndTheDoorBeforeTheCarrots()
    {
        Engine.Log = log.Add;
        Runner.Start("BunnyWalkLevelManager", 1);
        // After the first step to r0c1, the other moves and clicks are refused, including the step
        // back onto the walked cell r0c0, so the bunny stays at r0c1.
        Play("key RightArrow", "key LeftArrow", "key DownArrow", "click r1c1", "click r1c2");
        Assert.Equal("r0c1", BunnyCell());
        Play("key RightArrow");
        Assert.Equal("r0c2", BunnyCell());
        // Leaving a cell turns on its walked marker.
        Assert.True(Engine.Find("r0c1/walked").activeSelf);

        Play("click replay", "key S", "key S");
        Assert.Equal("r1c0", BunnyCell());
        Assert.DoesNotContain("Level done!", log);
        // Replay puts the bunny back and removes the walked markers. The second S is refused, and
        // no level completion is logged.
        Assert.Null(Engine.Find("r0c1/walked"));
    }
}
