using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ButterflyBoxLevelManagerTests
{
    private readonly List<string> log = new List<string>();

    /// <summary>The game's own lines, without the sounds.</summary>
    private IEnumerable<string> Said => log.Where(l => !l.StartsWith("sound: "));

    private static float FrameTopY => Engine.Find("frameTop").transform.position.y;

    /// <summary>Waits in short steps until the condition holds (at most 10 s of game time).</summary>
    private static void WaitUntil(Func<bool> condition)
    {
        for (int i = 0; i < 200 && !condition(); i++)
        {
            Runner.Execute("wait 0.05");
        }
        Assert.True(condition());
    }

    /// <summary>True when frame i, once moved, stays clear of every butterfly's wallCheck by a margin.</summary>
    private static bool Clear(ButterflyBoxLevel level, int i)
    {
        Bounds frame = level.frames[i].GetComponent<Collider2D>().bounds;
        Vector3 moved = frame.center + level.moveAmounts[i];
        return level.butterflies.All(b =>
        {
            Bounds check = b.wallCheckCollider.bounds;
            return Math.Abs(moved.x - check.center.x) > frame.extents.x + check.extents.x + 0.6f
                || Math.Abs(moved.y - check.center.y) > frame.extents.y + check.extents.y + 0.6f;
        });
    }

    [Fact]
    public void LostLevelRestartsAndEveryFrameMovedInTurnWinsBothLevels()
    {
        Engine.Log = log.Add;
        Runner.Start("ButterflyBoxLevelManager", 1);

        // The replay button puts a moved frame back.
        Runner.Execute("click frameTop");
        Assert.Equal(5f, FrameTopY);
        Runner.Execute("click replay");
        Runner.Execute("wait 0.1");
        Assert.Equal(5.5f, FrameTopY);

        // The butterfly flies up at the top frame: moving it onto the butterfly loses, and level 1 starts again.
        Runner.Execute("wait 1.3");
        Runner.Execute("click frameTop");
        Assert.Equal("end level bad, restarting!", Said.Last());
        Assert.Contains("sound: badFX", log);
        Runner.Execute("wait 1");
        Assert.Equal(5.5f, FrameTopY);
        Assert.NotNull(Engine.Find("level1(Clone)"));

        foreach (string name in new[] { "level1(Clone)", "level2(Clone)" })
        {
            ButterflyBoxLevel level = Engine.Find(name).GetComponent<ButterflyBoxLevel>();
            for (int k = 0; k < 4 * level.movesPerFrame; k++)
            {
                Runner.Execute("wait 0.2");
                WaitUntil(() => Clear(level, k % 4));
                Runner.Execute("click " + level.frames[k % 4].name);
            }
            Runner.Execute("wait 1.1");
        }
        Assert.Equal(new[] { "end level good!", "End game good!", "GAME OVER: WON" }, Said.TakeLast(3));
        Assert.Equal(2, log.Count(l => l == "end level good!"));
        Assert.Single(log, "end level bad, restarting!");
    }
}
