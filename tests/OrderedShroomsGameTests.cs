/*
 * Plays the OrderedShroomsGame scene, where each round shows mushrooms with digits that must be
 * tapped in ascending order. The helpers read the mushrooms from the scene roots sorted by digit.
 * Each is named by its one visible graphic, which is the click target. The tests check that six
 * rounds of three to eight mushrooms win, and that out-of-order taps cost lives until the loss.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class OrderedShroomsGameTests
{
    private readonly List<string> log = new List<string>();

    private void StartGame(int seed)
    {
        Engine.Log = log.Add;
        Runner.Start("OrderedShroomsGame", seed);
        // The 0.5 s wait lets the first round appear before the tests read the mushrooms.
        Runner.Execute("wait 0.5");
    }

    /// <summary>The mushrooms in the scene, lowest digit first.</summary>
    private static OrderedShroom[] Shrooms => Engine.Roots.Select(r => r.GetComponent<OrderedShroom>())
        .Where(s => s != null).OrderBy(s => s.digits.CurrentChildIndex).ToArray();

    /// <summary>The name of the one mushroom graphic it shows, unique within a round.</summary>
    private static string Name(OrderedShroom shroom) => shroom.shrooms.Single(g => g.gameObject.activeSelf).name;

    private static int Lives => Engine.Find("LifeHUD").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);

    [Fact]
    public void RoundsOfThreeToEightMushroomsTappedInOrderWin()
    {
        StartGame(1);
        for (int count = 3; count <= 8; count++)
        {
            OrderedShroom[] round = Shrooms;
            Assert.Equal(count, round.Length);
            Assert.All(round, s => Assert.True(s.digits.gameObject.activeSelf));
            foreach (OrderedShroom shroom in round)
            {
                Runner.Execute("click " + Name(shroom));
                Assert.True(shroom.highlight.activeSelf);
            }
            Runner.Execute("wait 1.5");
        }
        // 3 + 4 + 5 + 6 + 7 + 8 = 33 good taps over the six rounds.
        Assert.Equal(33, log.Count(l => l == "Good click"));
        Assert.Equal(new[] { "End game good!", "GAME OVER: WON" }, log.Skip(log.Count - 2));
    }

    [Fact]
    public void OutOfOrderTapsCostLivesUntilTheLoss()
    {
        StartGame(4);
        OrderedShroom[] round = Shrooms;
        // Tapping the highest of three digits first is wrong: it stays unhighlighted and costs a
        // life, 3 to 2.
        Runner.Execute("click " + Name(round[2]));
        Assert.False(round[2].highlight.activeSelf);
        Assert.Equal(2, Lives);

        // A tapped mushroom is ignored when tapped again; the round waits for the rest.
        Runner.Execute("click " + Name(round[0]));
        Runner.Execute("click " + Name(round[0]));
        Runner.Execute("wait 1.5");
        Assert.Equal(2, Lives);
        // The same mushrooms remain after the wait, so the round does not end early.
        Assert.Equal(round, Shrooms);

        // round[2] is still out of turn because round[1] has not been tapped yet.
        Runner.Execute("click " + Name(round[2]));
        Assert.Equal(1, Lives);
        Runner.Execute("click " + Name(round[1]));
        Runner.Execute("click " + Name(round[2]));
        Assert.True(round[2].highlight.activeSelf);
        Runner.Execute("wait 1.5");
        // The next round brings four mushrooms.
        Assert.Equal(4, Shrooms.Length);

        // Shrooms[3] holds the highest digit, so tapping it first costs the last life.
        Runner.Execute("click " + Name(Shrooms[3]));
        Assert.Equal(new[] { "END GAME BAD", "GAME OVER: LOST" }, log.Skip(log.Count - 2));
        // The good taps are round[0], round[1] and round[2] in the first round.
        Assert.Equal(3, log.Count(l => l == "Good click"));
    }
}
