/*
 * Plays the LockCalculator scene through Runner commands. The player reads two addend displays and
 * clicks the button numbered with their sum; each right answer sets one of four lock wheels, and a
 * wrong one costs a life. One test follows the win path and checks the logged questions and the
 * final lock position. The other checks the loss after three wrong clicks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LockCalculatorTests
{
    private readonly List<string> log = new List<string>();
    private LockCalculator game;

    private void StartGame(int seed)
    {
        Engine.Log = log.Add;
        Runner.Start("LockCalculator", seed);
        game = Engine.Find("LockCalculator").GetComponent<LockCalculator>();
    }

    /// <summary>The sum as the player reads it off the two addend displays.</summary>
    private int Sum => game.calcNr1.CurrentChildIndex + game.calcNr2.CurrentChildIndex;

    /// <summary>
    /// Counts the visible life icons under LifeHUD; both tests start from 3.
    /// </summary>
    private int Lives => Engine.Find("LifeHUD").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);

    [Fact]
    public void EachRightSumSetsAWheelAndTheLockDropsOpen()
    {
        StartGame(1);
        List<int> answers = new List<int>();
        for (int wheel = 0; wheel < 4; wheel++)
        {
            Assert.Equal(wheel, game.selector.CurrentChildIndex);
            Assert.False(game.calcResult.gameObject.activeSelf);
            int sum = Sum;
            answers.Add(sum);
            Runner.Execute("click button" + sum);
            Assert.True(game.calcResult.gameObject.activeSelf);
            // While the effect plays, another right or a wrong click counts for nothing.
            Runner.Execute("click button" + sum);
            // sum + 1 is always wrong and still a real button, except at 9, where 1 is used. The
            // final Lives == 3 shows these extra clicks cost nothing.
            Runner.Execute("click button" + (sum == 9 ? 1 : sum + 1));
            // 1.2 s lets the result effect end and the next wheel come up before the loop checks
            // the selector again.
            Runner.Execute("wait 1.2");
        }
        Runner.Execute("wait 1");
        Assert.Equal(3, Lives);
        Assert.Equal(4, log.Count(l => l == "Good click!"));
        Assert.DoesNotContain("Bad click!", log);
        Assert.Equal(answers, game.lockNumbers.Select(w => w.CurrentChildIndex));
        // Once all four wheels are set, the lock body is expected to rest at y = -1.07.
        Assert.Equal(new Vector3(0, -1.07f, 0), game.lockBody.localPosition);
        Assert.Equal(new[] { "End game good!", "GAME OVER: WON" }, log.Skip(log.Count - 2));

        // Four different sums, each with addends of at least 1 and a result a button shows.
        string[] asked = log.Where(l => l.StartsWith("Asking: ")).ToArray();
        Assert.Equal(4, asked.Distinct().Count());
        foreach (string line in asked)
        {
            // Substring(8) skips "Asking: ", so "Asking: 3+4=7" splits into {3, 4, 7}.
            int[] n = line.Substring(8).Split('+', '=').Select(int.Parse).ToArray();
            Assert.True(n[0] >= 1 && n[1] >= 1 && n[0] + n[1] == n[2] && n[2] <= 9, line);
        }
    }

    [Fact]
    public void ThreeWrongButtonsLoseTheGame()
    {
        StartGame(7);
        // Any number other than the current sum is wrong; 2 is used only when the sum is 1.
        int wrong = Sum == 1 ? 2 : 1;
        Runner.Execute("click button" + wrong);
        Runner.Execute("click button" + wrong);
        Assert.Equal(1, Lives);
        Runner.Execute("click button" + wrong);
        // The right sum clicked after the third wrong answer must not set a wheel, so the selector
        // stays at 0.
        Runner.Execute("click button" + Sum);
        Runner.Execute("wait 2");
        Assert.Equal(new[] { "END GAME BAD", "GAME OVER: LOST" }, log.Skip(log.Count - 2));
        Assert.Equal(0, game.selector.CurrentChildIndex);
    }
}
