/*
 * Tests the jumping car: clicks on the ground make it jump over obstacles and a gap, and crashes
 * or falls cost lives and restart it at the last checkpoint reached. Start starts a seeded scene
 * and keeps the game component. CarX reads the car's rigidbody position, and WaitUntil polls in
 * 0.05 s steps for at most 10 s.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class JumpCarGameTests
{
    private readonly List<string> log = new List<string>();
    private JumpCarGame game;

    private void Start(int seed)
    {
        Engine.Log = log.Add;
        Runner.Start("JumpCarGame", seed);
        game = Engine.Find("JumpCarGame").GetComponent<JumpCarGame>();
    }

    private float CarX => game.body.position.x;

    private int Lives => Engine.Find("LifeHUD").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);

    /// <summary>Waits in short steps until the condition holds (at most 10 s of game time).</summary>
    private void WaitUntil(Func<bool> condition)
    {
        for (int i = 0; i < 200 && !condition(); i++)
        {
            Runner.Execute("wait 0.05");
        }
        Assert.True(condition());
    }

    [Fact]
    public void JumpsOverObstaclesAndTheGapToTheLastCheckpoint()
    {
        Start(1);
        // Jumps at x 2.8 and 7.5 clear the obstacles, and the one at 13.5 clears the gap. Each
        // click logs one click sound.
        foreach (float jumpAt in new[] { 2.8f, 7.5f, 13.5f })
        {
            WaitUntil(() => CarX >= jumpAt);
            Runner.Execute("click ground");
        }
        Runner.Execute("wait 3");

        Assert.Contains("GAME OVER: WON", log);
        Assert.Equal(3, log.Count(l => l == "sound: clickFX"));
        Assert.DoesNotContain("explode!", log);
        Assert.Equal(3, Lives);
        // The last checkpoint ends the game before its marker would be shown.
        Assert.Equal(new[] { true, true, false }, game.checkPoints.Select(c => c.transform.GetChild(0).gameObject.activeSelf));
    }

    [Fact]
    public void CrashAndFallCostALifeAndRestartAtTheLastCheckpoint()
    {
        Start(2);
        // Without clicks the car crashes within 2 s: one explosion is logged and the car is
        // hidden, but the life is taken only when it reappears.
        Runner.Execute("wait 2");
        Assert.Single(log, "explode!");
        Assert.False(game.body.gameObject.activeSelf);
        Assert.Equal(3, Lives);
        WaitUntil(() => game.body.gameObject.activeSelf);
        Assert.Equal(2, Lives);
        // The first restart puts the car at the start, x 0 to 0.2.
        Assert.InRange(CarX, 0f, 0.2f);

        // A click in the air does not jump again.
        WaitUntil(() => CarX >= 2.8f);
        Runner.Execute("click ground");
        Runner.Execute("wait 0.3");
        // The second click comes 0.3 s after the jump, while the car is in the air, so it logs no
        // second click sound.
        Runner.Execute("click ground");
        Assert.Single(log, "sound: clickFX");

        // Past checkpoint 1 the car falls into the gap and comes back at the checkpoint.
        WaitUntil(() => log.Count(l => l == "explode!") == 2);
        Assert.True(game.checkPoints[0].transform.GetChild(0).gameObject.activeSelf);
        WaitUntil(() => game.body.gameObject.activeSelf);
        Assert.Equal(1, Lives);
        // After the fall the car reappears at checkpoint 1, near x 7.
        Assert.InRange(CarX, 7f, 7.2f);

        Runner.Execute("wait 3");
        // The third explosion ends the game lost, and the car stays hidden.
        Assert.Equal(3, log.Count(l => l == "explode!"));
        Assert.Contains("GAME OVER: LOST", log);
        Assert.False(game.body.gameObject.activeSelf);
    }
}
