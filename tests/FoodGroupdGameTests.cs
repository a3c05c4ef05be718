/*
 * Tests the food-group quiz: a spinning wheel picks a group, a voice names it, and the player
 * clicks the one of four buttons that shows that group. Start clears the log and starts a seeded
 * scene. Asked reads the chosen group from the log, and RightButton finds the button showing it.
 * Each question waits 8 s so the wheel, which spins for at most 7.8 s, has stopped.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EduUtils.Visual;
using Xunit;

public class FoodGroupdGameTests
{
    private readonly List<string> log = new List<string>();
    private FoodGroupdGame game;

    private void Start(int seed)
    {
        log.Clear();
        Engine.Log = log.Add;
        Runner.Start("FoodGroupdGame", seed);
        game = Engine.Find("FoodGroupdGame").GetComponent<FoodGroupdGame>();
    }

    /// <summary>The group the voice will name (the wheel's spin takes at most 7.8 s).</summary>
    private int Asked => int.Parse(log.Last(l => l.StartsWith("asking for cat:")).Substring("asking for cat:".Length));

    /// <summary>
    /// A button shows a group through its current child index, so the matching button has that
    /// index.
    /// </summary>
    private string RightButton => game.buttons.First(b => b.CurrentChildIndex == Asked).name;

    [Fact]
    public void FiveGroupsAnsweredWinAndThreeMissesLose()
    {
        Start(3);
        // toAsk is 5: the fifth right answer wins.
        for (int i = 0; i < 5; i++)
        {
            Runner.Execute("wait 8");
            Runner.Execute("click " + RightButton);
        }
        Assert.Equal("GAME OVER: WON", log.Last());
        // The five questions asked five different groups.
        Assert.Equal(5, log.Where(l => l.StartsWith("asking for cat:")).Distinct().Count());

        Start(5);
        Runner.Execute("wait 8");
        // Clicks every button except the right one. With four buttons that is three wrong answers,
        // which spend all the lives.
        foreach (ObjectSequence button in game.buttons.Where(b => b.CurrentChildIndex != Asked))
        {
            Runner.Execute("click " + button.name);
        }
        Assert.Equal("GAME OVER: LOST", log.Last());
        Assert.Equal(0, Engine.Find("LifeHUD").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
    }

    [Fact]
    public void WheelStopsOnTheAskedGroupWhichOneButtonShows()
    {
        Start(1);
        for (int q = 0; q < 2; q++)
        {
            // Clicks wait for the wheel.
            Runner.Execute("click " + RightButton);
            Assert.Equal(q, log.Count(l => l == "good click"));
            Runner.Execute("wait 8");
            // The voice clip is named after the asked group's wheel segment.
            Assert.Equal("sound: voice_" + game.wheel.GetChild(Asked).name, log.Last());

            // The asked group's segment has turned to the top, from wherever the last spin left the wheel.
            Vector3 top = game.wheel.GetChild(Asked).position;
            // The asked segment ends at x 0, y 3.5, the top of the wheel, whichever position the
            // previous spin left it in.
            Assert.Equal(0f, top.x, 3);
            Assert.Equal(3.5f, top.y, 3);

            int[] shown = game.buttons.Select(b => b.CurrentChildIndex).ToArray();
            Assert.Equal(4, shown.Distinct().Count());
            Assert.Contains(Asked, shown);
            // Each button's shown child has exactly one active child of its own.
            Assert.All(game.buttons, b => Assert.Single(b.CurrentChild.transform.Cast<Transform>(), f => f.gameObject.activeSelf));

            Runner.Execute("click " + RightButton);
            Assert.Equal(q + 1, log.Count(l => l == "good click"));
        }
    }
}
