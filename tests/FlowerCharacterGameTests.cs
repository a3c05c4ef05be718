/*
 * Plays the flower game automatically and checks both endings, one aiming for good elements and
 * one for bad. Play starts the scene, then every 0.05 s of game time finds the flower and the
 * falling elements still above y -4.7, lowest first. It chooses a target x, steers around unwanted
 * elements close to landing, and holds an arrow key or waits. Elements whose child index is below
 * 3 count as good. Play stops on the first GAME OVER line or after 2400 steps, which is 120 s.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class FlowerCharacterGameTests
{
    private readonly List<string> log = new List<string>();

    private int Lives => Engine.Find("LifeHUD").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);

    /// <summary>
    /// Plays by watching the falling elements: goes for the lowest wanted one (good or bad) and keeps out of the
    /// column of an unwanted one about to land, until the game is over (at most 120 s of game time).
    /// </summary>
    private FlowerCharacterGame Play(int seed, bool wantGood)
    {
        Engine.Log = log.Add;
        Runner.Start("FlowerCharacterGame", seed);
        for (int i = 0; i < 2400 && !log.Any(l => l.StartsWith("GAME OVER")); i++)
        {
            Transform flower = Engine.Roots.Single(r => r.GetComponent<FlowerPlayer>() != null).transform;
            float x = flower.position.x, goal = x;
            ObjectSequence[] falling = Engine.Roots.Select(r => r.GetComponent<ObjectSequence>())
                .Where(e => e != null && e.transform.position.y > -4.7f).OrderBy(e => e.transform.position.y).ToArray();
            // Compares the result of the index test with the flag: with wantGood true, the lowest
            // good element is the target.
            ObjectSequence wanted = falling.FirstOrDefault(e => e.CurrentChildIndex < 3 == wantGood);
            if (wanted != null)
            {
                goal = wanted.transform.position.x;
            }
            // Only unwanted elements below y -1.5 are avoided; higher ones still have time to be
            // passed.
            foreach (ObjectSequence e in falling.Where(e => e.CurrentChildIndex < 3 != wantGood && e.transform.position.y < -1.5f))
            {
                float ex = e.transform.position.x;
                // Dodges when the element is within 1.2 of the flower, lies between flower and
                // goal (the two differences have opposite signs), or is within 1.2 of the goal.
                // For example, x 0, goal 3 and element at 1 give 1 × -2 < 0.
                if (Math.Abs(ex - x) < 1.2f || (ex - x) * (ex - goal) < 0 || Math.Abs(ex - goal) < 1.2f)
                {
                    // The new goal is 1.5 past the element on the flower's own side. For example,
                    // x 0 and element 1 give goal -0.5.
                    goal = ex + (x < ex ? -1.5f : 1.5f);
                }
            }
            // Within 0.2 of the goal it only waits, so the flower does not jitter back and forth.
            Runner.Execute(Math.Abs(goal - x) < 0.2f ? "wait 0.05" : goal < x ? "hold LeftArrow 0.05" : "hold RightArrow 0.05");
        }
        return Engine.Find("FlowerCharacterGame").GetComponent<FlowerCharacterGame>();
    }

    [Fact]
    public void CatchingGoodElementsFillsTheBarsAndWins()
    {
        FlowerCharacterGame game = Play(1, true);
        Assert.Contains("GAME OVER: WON", log);
        Assert.Equal(new[] { 3, 3, 3 }, game.collected);
        // Three catches per bar scale each bar to 0.891 in y, checked to three decimals.
        Assert.All(game.bars, b => Assert.Equal(0.891f, b.localScale.y, 3));
        Assert.Equal(3, Lives);
        Assert.DoesNotContain("Bad hit!", log);
        Assert.NotNull(Engine.Find("happy"));
    }

    [Fact]
    public void ThreeBadElementsLose()
    {
        FlowerCharacterGame game = Play(2, false);
        Assert.Contains("GAME OVER: LOST", log);
        Assert.Equal(3, log.Count(l => l == "Bad hit!"));
        Assert.Equal(0, Lives);
        Assert.DoesNotContain("GAME OVER: WON", log);
    }
}
