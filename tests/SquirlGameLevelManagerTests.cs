/*
 * Drives SquirlGameLevelManager, where each level is a root object carrying SquirlCannonLevel.
 * Level finds it and Children lists its direct children by name prefix. WaitUntil polls for at
 * most 100 waits of 0.1 s, which is 10 s of game time, and then asserts the condition. The tests
 * cover winning both levels, holding to refire, replaying a level and capping shot speed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SquirlGameLevelManagerTests
{
    private readonly List<string> log = new List<string>();

    private void Start(int seed)
    {
        Engine.Log = log.Add;
        Runner.Start("SquirlGameLevelManager", seed);
    }

    /// <summary>The live level copy (there is one at a time).</summary>
    private static SquirlCannonLevel Level => Engine.Roots.Select(r => r.GetComponent<SquirlCannonLevel>()).Single(l => l != null);

    private static string[] Children(string prefix) =>
        Level.transform.Cast<Transform>().Select(t => t.name).Where(n => n.StartsWith(prefix)).ToArray();

    private void WaitUntil(Func<bool> condition)
    {
        for (int i = 0; i < 100 && !condition(); i++)
        {
            Runner.Execute("wait 0.1");
        }
        Assert.True(condition());
    }

    [Fact]
    public void ShootingEveryAcornOfBothLevelsWins()
    {
        Start(1);
        // Level 1 has 2 acorns and level 2 has 3; after each click the test waits until no
        // Rigidbody2D is left in the level, meaning the shot has been cleared.
        foreach (int acorns in new[] { 2, 3 })
        {
            for (int i = 1; i <= acorns; i++)
            {
                Runner.Execute("click acorn" + i);
                WaitUntil(() => Level.gameObject.GetComponentInChildren<Rigidbody2D>() == null);
            }
        }

        // Five shots give five clickFX and five goodFX sounds, with one level-end message for each
        // of the two levels.
        Assert.Equal(2, log.Count(l => l == "End level good!"));
        Assert.Equal(5, log.Count(l => l == "sound: goodFX"));
        Assert.Equal(5, log.Count(l => l == "sound: clickFX"));
        Assert.Equal("GAME OVER: WON", log.Last());
    }

    [Fact]
    public void HoldingRefiresOnlyOnceTheShotIsClearedAndReplayBringsTheAcornsBack()
    {
        Start(2);
        Runner.Execute("point 3 3");
        // The cannon is expected to aim at atan2(6, 9) in degrees, about 33.69, to two decimals.
        Assert.Equal(Math.Atan2(6, 9) * 180 / Math.PI, Level.cannon.eulerAngles.z, 2);

        Runner.Execute("down acorn2");
        // During 240 held steps, at most one squirrel exists at any time, and two or three shots
        // are fired.
        for (int i = 0; i < 240; i++)
        {
            Engine.Step();
            Assert.True(Children("squirrel").Length <= 1);
        }
        Runner.Execute("up");
        Assert.InRange(log.Count(l => l == "sound: clickFX"), 2, 3);
        Assert.Equal(new[] { "acorn1" }, Children("acorn"));

        // Replay is clicked only once the cannon can shoot again; it reloads level 1 with both
        // acorns.
        WaitUntil(() => Level.canShoot);
        Runner.Execute("click replay");
        Runner.Execute("wait 0.5");
        Assert.Equal("level1(Clone)", Level.name);
        Assert.Equal(new[] { "acorn1", "acorn2" }, Children("acorn"));
    }

    [Fact]
    public void ShotSpeedIsCappedKeepingItsDirection()
    {
        Start(3);
        // The cap is lowered to 5 before the shot, so the speed limit must act.
        Level.squirlMaxSpeed = 5;
        Runner.Execute("down acorn1");
        Runner.Execute("wait 0.05");
        Rigidbody2D shot = Level.gameObject.GetComponentInChildren<Rigidbody2D>();
        Assert.Contains("Reducing speed!", log);
        // Capped in FixedUpdate; the step's gravity follows.
        Assert.InRange(shot.velocity.magnitude, 4.6f, 5.01f);
        // The shot still goes right and up, so only its length was cut.
        Assert.True(shot.velocity.x > 4 && shot.velocity.y > 0);
    }
}
