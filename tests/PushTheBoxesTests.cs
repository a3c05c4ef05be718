/*
 * Plays the box-pushing game with Move, a scripted player that reads crate positions and
 * velocities each step and sends either a 0.02 s arrow hold or a 0.02 s wait. Start loads the game
 * and clicks a character choice before any Move can find an active character. The tests check a
 * win over three platforms, losing all life and the platform restart that follows, how long the
 * power-up lasts, and a restart after too many boxes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PushTheBoxesTests
{
    private readonly List<string> log = new List<string>();
    private PushTheBoxes game;

    private void Start(int seed, string choice)
    {
        Engine.Log = log.Add;
        Runner.Start("PushTheBoxes", seed);
        game = Engine.Find("PushTheBoxes").GetComponent<PushTheBoxes>();
        Runner.Execute("click " + choice);
    }

    /// <summary>
    /// Remaining life is read from the x scale of the life bar.
    /// </summary>
    private float Life => game.lifeTransform.localScale.x;

    /// <summary>
    /// One move of a player who sees the crates: a crate falling near the head is dodged (or, toHead, walked under);
    /// otherwise the player walks into the nearest crate on the ground that can move, pushing it off the ground.
    /// </summary>
    private void Move(bool toHead = false)
    {
        // The first active character is taken as the player.
        float x = game.characterObjs.First(c => c.activeInHierarchy).transform.position.x;
        Func<CrateController, float> dx = c => c.transform.position.x - x;
        var crates = game.crateControllers.Where(c => c != null).ToList();
        // A crate counts as falling if it moves down faster than 0.5 and is above y −1.5; the
        // lowest one is taken, and unless toHead, only within 1 unit horizontally.
        CrateController falling = crates.Where(c => c.thisRigidbody2D.velocity.y < -0.5f && c.transform.position.y > -1.5f)
            .OrderBy(c => c.transform.position.y).FirstOrDefault(c => toHead || Math.Abs(dx(c)) < 1f);
        // A pushable crate is one on the ground, below y −2.4, that is light, or heavy while
        // powerOn; the nearest one horizontally is chosen.
        CrateController pushed = crates.Where(c => c.transform.position.y < -2.4f && (!c.isHeavy || PushTheBoxes.powerOn))
            .OrderBy(c => Math.Abs(dx(c))).FirstOrDefault();
        // With a falling crate, the player walks away from it, or toward it when toHead; otherwise
        // the player walks toward the pushable crate, and with neither the offset is 0.
        float to = falling == null ? (pushed == null ? 0 : dx(pushed)) : toHead ? dx(falling) : -dx(falling);
        // Beyond |x| 3.4, a dodge toward the same wall is turned around; for example, at x 3.6
        // with a crate at 3.2, +0.4 becomes −0.4.
        if (falling != null && !toHead && Math.Abs(x) > 3.4f && Math.Sign(x) == Math.Sign(to))
        {
            to = -to;
        }
        // An offset under 0.1 waits instead of moving.
        Runner.Execute(Math.Abs(to) < 0.1f ? "wait 0.02" : to > 0 ? "hold RightArrow 0.02" : "hold LeftArrow 0.02");
    }

    [Fact]
    public void PushingFifteenCratesOffEachOfThreePlatformsWins()
    {
        Start(1, "bunnyChoice");
        for (int i = 0; i < 6000 && !log.Contains("GAME OVER: WON"); i++)
        {
            Move();
        }
        // Sound lines are filtered out before the last two messages are compared.
        Assert.Equal(new[] { "END GAME GOOD", "GAME OVER: WON" }, log.Where(l => !l.StartsWith("sound")).TakeLast(2));
        // Platform index 2 is the third platform.
        Assert.Equal(2, game.platform.CurrentChildIndex);
        Assert.Equal(15, game.score);
        Assert.Equal(1f, game.spwanTime);
    }

    [Fact]
    public void TenCratesOnTheHeadLoseAllLifeAndRestartThePlatform()
    {
        Start(2, "chickenChoice");
        // Two crates are pushed first, so the score of 2 can be checked to survive until the
        // restart.
        for (int i = 0; i < 3000 && game.score < 2; i++)
        {
            Move();
        }
        for (int i = 0; i < 6000 && !log.Contains("ALL LIFE LOST"); i++)
        {
            Move(toHead: true);
        }
        // Life drops by 0.1 a crate: the tenth goes below 0 (float) and is clamped to 0.
        Assert.Equal(10, log.Count(l => l == "sound: badFX"));
        Assert.Equal(0f, Life);
        // After 2.9 s the player is dead but the score is unchanged; 0.2 s later the platform has
        // restarted with full life, a score of 0, platform 0 and no game over.
        Runner.Execute("wait 2.9");
        Assert.True(game.isDead);
        Assert.Equal(2, game.score);

        Runner.Execute("wait 0.2");
        Assert.False(game.isDead);
        Assert.Equal(1f, Life);
        Assert.Equal(0, game.score);
        Assert.Equal(0, game.platform.CurrentChildIndex);
        Assert.DoesNotContain(log, l => l.StartsWith("GAME OVER"));
    }

    [Fact]
    public void PowerUpLastsFourSecondsAndTooManyBoxesRestartThePlatform()
    {
        Start(1, "bunnyChoice");
        // A 0.36 s walk right, followed by waiting in 0.02 s steps until "GIVE STRENGTH" is
        // logged.
        Runner.Execute("hold RightArrow 0.36");
        for (int i = 0; i < 300 && !log.Contains("GIVE STRENGTH"); i++)
        {
            Runner.Execute("wait 0.02");
        }
        GameObject aura = Engine.Find("bunny/aura");
        Assert.True(PushTheBoxes.powerOn && aura.activeSelf);
        // The power and the aura are still on at 3.95 s and off by 4.05 s.
        Runner.Execute("wait 3.95");
        Assert.True(PushTheBoxes.powerOn && aura.activeSelf);
        Runner.Execute("wait 0.1");
        Assert.False(PushTheBoxes.powerOn || aura.activeSelf);

        // Standing by the right wall, out of every crate's way, lets the crates pile up.
        Runner.Execute("hold RightArrow 0.3");
        for (int i = 0; i < 6000 && !log.Contains("TO MANY BOXES"); i++)
        {
            Runner.Execute("wait 0.1");
        }
        // The pile is expected to reach 16 crates, with at least one heavy crate whose constraints
        // are no longer FreezeRotation.
        Assert.Equal(16, game.crateControllers.Count);
        Assert.Contains(game.crateControllers, c => c.isHeavy && c.thisRigidbody2D.constraints != RigidbodyConstraints2D.FreezeRotation);
        // 3.1 s later every crate has been removed and life is full again.
        Runner.Execute("wait 3.1");
        Assert.Empty(game.crateControllers);
        Assert.Null(Engine.Find("crates(Clone)"));
        Assert.Equal(1f, Life);
    }
}
