/*
 * Exercises the shared visual and game-end components in isolation. Each test resets the engine
 * with a seed, sends log lines into the log list, and builds objects inside Engine.Load. It then
 * steps or runs simulated time and checks which children are active, which event was raised, or
 * which lines were logged. WithChildren builds a parent with numbered children, and Shown reads
 * back the indices of the active ones, so most assertions compare an expected index array with
 * Shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EduUtils.Common;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class LibraryVisualTests
{
    /// <summary>
    /// Reset does not clear this list, so a test that runs several cases in one method clears it
    /// itself before each case.
    /// </summary>
    private readonly List<string> log = new List<string>();

    /// <summary>
    /// Called first in each test here, before Engine.Load builds anything. The seed goes to
    /// Engine.Reset, and StartRandomKeepsAnIndexSetBeforeStart varies it to get different random
    /// starts.
    /// </summary>
    private void Reset(int seed = 1)
    {
        Engine.Reset(seed);
        Engine.Log = log.Add;
    }

    /// <summary>A GameObject with count active children named c0, c1, ...</summary>
    private static GameObject WithChildren(string name, int count)
    {
        GameObject go = new GameObject(name);
        for (int i = 0; i < count; i++)
        {
            new GameObject("c" + i).transform.parent = go.transform;
        }
        return go;
    }

    private static int[] Shown(GameObject go)
    {
        // The index is taken before filtering, so it matches GetChild order; children that are
        // off, on, off give {1}.
        return go.transform.Cast<Transform>().Select((t, i) => t.gameObject.activeSelf ? i : -1).Where(i => i >= 0).ToArray();
    }

    [Fact]
    public void ObjectSequenceShowsExactlyOneChild()
    {
        Reset();
        ObjectSequence plain = null, preset = null;
        Engine.Load(() =>
        {
            plain = WithChildren("plain", 3).AddComponent<ObjectSequence>();
            preset = WithChildren("preset", 3).AddComponent<ObjectSequence>();
            // Set inside the load callback, before the first Step, so the test checks that a
            // preset index survives start-up instead of falling back to 0.
            preset.setCurrentChildIndex(2);
        });
        Engine.Step();
        Assert.Equal(new[] { 0 }, Shown(plain.gameObject));
        Assert.Equal(new[] { 2 }, Shown(preset.gameObject));

        plain.CurrentChildIndex = 1;
        Assert.Equal(new[] { 1 }, Shown(plain.gameObject));
        Assert.Same(plain.transform.GetChild(1).gameObject, plain.CurrentChild);

        // The random index is not known ahead, so the assertion reads it back and checks that only
        // that child is shown.
        plain.setRandomCurrentChildIndex();
        Assert.Equal(new[] { plain.CurrentChildIndex }, Shown(plain.gameObject));
    }

    [Fact]
    public void StartRandomKeepsAnIndexSetBeforeStart()
    {
        var randomStarts = new HashSet<int>();
        // One seed may pick the same start as another, so the test only requires more than one
        // distinct start across the six seeds.
        for (int seed = 1; seed <= 6; seed++)
        {
            Reset(seed);
            ObjectSequence prefab = null;
            Engine.Load(() =>
            {
                prefab = WithChildren("seq", 10).AddComponent<ObjectSequence>();
                prefab.startRandom = true;
                Engine.MakePrefab(prefab.gameObject);
            });
            ObjectSequence kept = UnityEngine.Object.Instantiate(prefab);
            // Set on the instance after Instantiate but before Engine.Step, so startRandom must
            // not overwrite an index chosen before start-up.
            kept.setCurrentChildIndex(7);
            ObjectSequence free = UnityEngine.Object.Instantiate(prefab);
            Engine.Step();

            Assert.Equal(7, kept.CurrentChildIndex);
            Assert.Equal(new[] { 7 }, Shown(kept.gameObject));
            Assert.Equal(new[] { free.CurrentChildIndex }, Shown(free.gameObject));
            randomStarts.Add(free.CurrentChildIndex);
        }
        Assert.True(randomStarts.Count > 1);
    }

    [Fact]
    public void LifeHUDHidesOneLifePerCallDownToZero()
    {
        Reset();
        LifeHUD hud = null;
        Engine.Load(() => hud = WithChildren("LifeHUD", 3).AddComponent<LifeHUD>());

        var left = new List<int>();
        // Four calls against three lives: the fourth checks the count stays at 0 instead of going
        // negative, and each returned count must equal the number of visible children.
        for (int i = 0; i < 4; i++)
        {
            left.Add(hud.decreaseLifes());
            Assert.Equal(left[i], Shown(hud.gameObject).Length);
        }
        Assert.Equal(new[] { 2, 1, 0, 0 }, left);
    }

    [Fact]
    public void ParticleSystemCleanerReportsOnceAfterItsDurationThenGoes()
    {
        Reset();
        GameObject go = null;
        ParticleSystemCleaner fx = null;
        Engine.Load(() =>
        {
            go = new GameObject("fx");
            fx = go.AddComponent<ParticleSystemCleaner>();
            fx.duration = 0.5f;
        });
        var done = new List<ParticleSystemEvent>();
        fx.ParticleSystemDone += done.Add;

        // 0.4 s is under the 0.5 s duration and the next 0.2 s crosses it, so done is empty first
        // and holds fx after; the last 1 s run checks the event is not raised again.
        Engine.Run(0.4f);
        Assert.Empty(done);
        // Unity's overloaded == reports a destroyed object as null, which is how the test sees the
        // GameObject removed.
        Assert.False(go == null);

        Engine.Run(0.2f);
        // fx sits in a ParticleSystemEvent array, so the event is expected to carry the cleaner
        // itself.
        Assert.Equal(new ParticleSystemEvent[] { fx }, done);
        Assert.True(go == null);

        Engine.Run(1f);
        Assert.Single(done);
    }

    [Fact]
    public void DieLogsTheFirstEndOnlyWithWonAndLostMapped()
    {
        // Only the first call decides the result: 1 and FINISH_GOOD_GAME map to WON, while 0, no
        // argument and FINISH_BAD_GAME map to LOST.
        var cases = new (Action<MainGameScript> first, string expected)[]
        {
            (g => g.die(1), "GAME OVER: WON"),
            (g => g.die(0), "GAME OVER: LOST"),
            (g => g.die(), "GAME OVER: LOST"),
            (g => g.die(GameDataManager.GameEndState.FINISH_GOOD_GAME), "GAME OVER: WON"),
            (g => g.die(GameDataManager.GameEndState.FINISH_BAD_GAME), "GAME OVER: LOST"),
        };
        foreach (var (first, expected) in cases)
        {
            Reset();
            log.Clear();
            MainGameScript game = null;
            Engine.Load(() => game = new GameObject("game").AddComponent<MainGameScript>());

            first(game);
            // The second call passes the opposite code (0 after a WON case, 1 after a LOST case),
            // and the third uses the default, so any extra GAME OVER line would fail the test.
            game.die(expected.EndsWith("WON") ? 0 : 1);
            game.die();

            Assert.True(game.gameIsDead);
            Assert.Equal(new[] { expected }, log.Where(l => l.StartsWith("GAME OVER")));
        }
    }
}
