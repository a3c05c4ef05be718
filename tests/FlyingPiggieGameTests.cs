/*
 * Tests the flying pig game: a steered win, a loss by falling out of lives, the freeze and reset
 * after a hit, and steering with the held mouse. Start clears the log, starts a seeded scene and
 * keeps the game component. WaitUntil then polls a condition in 0.05 s steps. The tests read the
 * LifeHUD hearts, the pig's rigidbody, its head sprite and animator clip, and which items are
 * still active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FlyingPiggieGameTests
{
    private readonly List<string> log = new List<string>();
    private FlyingPiggieGame game;

    private void Start(int seed)
    {
        // Cleared here because one test starts two runs, and the counts must cover only the
        // current one.
        log.Clear();
        Engine.Log = log.Add;
        Runner.Start("FlyingPiggieGame", seed);
        game = Engine.Find("FlyingPiggieGame").GetComponent<FlyingPiggieGame>();
    }

    private int Lives => Engine.Find("LifeHUD").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);

    private int Count(string line) => log.Count(l => l == line);

    /// <summary>Waits in short steps until the condition holds (at most 10 s of game time).</summary>
    private void WaitUntil(Func<bool> condition)
    {
        // 200 steps of 0.05 s bound each wait at 10 s of game time, and the assert fails if the
        // condition still does not hold.
        for (int i = 0; i < 200 && !condition(); i++)
        {
            Runner.Execute("wait 0.05");
        }
        Assert.True(condition());
    }

    [Fact]
    public void SteeredUpThroughTheItemsWinsAndUnsteeredCrashesOutOfLives()
    {
        Start(1);
        // The first booster hides once the pig has used it, which marks the launch.
        WaitUntil(() => !game.firstBooster.activeSelf);
        Runner.Execute("hold RightArrow 0.6");
        WaitUntil(() => !game.sparks[0].activeSelf);
        Runner.Execute("hold LeftArrow 0.8");
        WaitUntil(() => log.Contains("GAME OVER: WON"));
        // The booster, Hypno1, trampoline1 and the ceiling.
        Assert.Equal(4, Count("sound: goodFX"));
        Assert.Equal(0, Count("sound: badFX"));
        Assert.Equal(3, Lives);
        // Winning makes the pig's body Static, so it no longer moves.
        Assert.Equal(RigidbodyType2D.Static, game.pig.body.bodyType);

        Start(2);
        // Without steering, 10 s is enough for three crashes, each logged with a bad sound.
        Runner.Execute("wait 10");
        Assert.Equal(3, Count("sound: badFX"));
        Assert.Equal(new[] { "END GAME BAD", "GAME OVER: LOST" }, log.Skip(log.Count - 2));
        Assert.Equal(0, Lives);
        Assert.Same(game.badHead, game.head.sprite);
        // Update reads no clip from the animator that hits and the end disable.
        Assert.DoesNotContain(log, l => l.StartsWith("exception"));
    }

    [Fact]
    public void AHitFreezesThePigWhileItExplodesAndTheResetBringsTheUsedItemsBack()
    {
        Start(3);
        WaitUntil(() => !game.firstBooster.activeSelf);
        // While rising from the booster, the animator plays the "up" clip.
        Assert.Equal("up", game.pigAnimator.GetCurrentAnimatorClipInfo(0)[0].clip.name);
        Runner.Execute("hold RightArrow 0.6");
        WaitUntil(() => Count("sound: badFX") == 1);

        // Straight up from Hypno1 into obstacle2's underside (y = 3.2).
        Vector3 boom = Engine.Find("explosion(Clone)").transform.position;
        Assert.Equal(3f, boom.x, 2);
        Assert.Equal(3.2f, boom.y, 2);
        Assert.Equal(2, Lives);
        Assert.Same(game.badHead, game.head.sprite);
        Vector2 frozen = game.pig.body.position;
        Runner.Execute("hold LeftArrow 0.5");
        // During the explosion the pig's body does not move, even with an arrow key held.
        Assert.Equal(frozen, game.pig.body.position);
        Assert.False(game.sparks[0].activeSelf);

        // The body turning Dynamic again marks the end of the reset. The pig is near (0,-5), the
        // used items are active again and the head is normal.
        WaitUntil(() => game.pig.body.bodyType == RigidbodyType2D.Dynamic);
        Assert.InRange((game.pig.body.position - new Vector2(0, -5)).magnitude, 0f, 0.05f);
        Assert.True(game.firstBooster.activeSelf && game.sparks.All(s => s.activeSelf));
        Assert.Same(game.normalHead, game.head.sprite);
        Runner.Execute("wait 0.3");
        Assert.Equal("down", game.pigAnimator.GetCurrentAnimatorClipInfo(0)[0].clip.name);
    }

    [Fact]
    public void TheHeldMouseSteersTowardThePointerAndEachFallCostsOneLife()
    {
        Start(4);
        // Holding the mouse down on Hypno1 steers the pig toward its x of 3.
        Runner.Execute("down Hypno1");
        WaitUntil(() => game.pig.transform.position.y < -9.47f);
        Assert.InRange(game.pig.transform.position.x, 2.9f, 3f);
        Runner.Execute("wait 0.4");
        // The life is not taken at the moment of the fall. It goes later, when the pig is put back
        // near (0,-5).
        Assert.Equal(3, Lives);
        WaitUntil(() => Lives == 2);
        Assert.InRange((game.pig.body.position - new Vector2(0, -5)).magnitude, 0f, 0.2f);

        WaitUntil(() => log.Contains("GAME OVER: LOST"));
        Assert.Equal(0, Lives);
        // A loss by falls alone logs no sound and no END GAME BAD line.
        Assert.DoesNotContain(log, l => l.StartsWith("sound") || l == "END GAME BAD");
    }
}
