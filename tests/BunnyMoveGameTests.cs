/*
 * Plays BunnyMoveGame through Runner, where the log lists the directions of each question, for
 * example "[RIGHT, DOWN]", and each step is made with arrow keys, WASD or a click on a
 * neighbouring cell. One test repeats three questions for a star each and then loses with three
 * wrong keys; the other checks which clicks count and when relisten is heard.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EduUtils.Visual;
using Xunit;

public class BunnyMoveGameTests
{
    private readonly List<string> log = new List<string>();

    /// <summary>
    /// Each command is followed by a wait of the given length, so a step's move or speech can
    /// finish first.
    /// </summary>
    private void Play(string wait, params string[] commands)
    {
        foreach (string command in commands)
        {
            Runner.Execute(command);
            Runner.Execute("wait " + wait);
        }
    }

    private static int Lives()
    {
        return Engine.Find("LifeHUD").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);
    }

    [Fact]
    public void ThreeQuestionsRepeatedWinAStarEachAndThreeWrongMovesLose()
    {
        Engine.Log = log.Add;
        Runner.Start("BunnyMoveGame", 1);
        BunnyMoveGame game = Engine.Find("BunnyMoveGame").GetComponent<BunnyMoveGame>();
        // log[0] is the first spoken direction, and log[1] the list for the first question.
        Assert.Equal("[RIGHT, DOWN]", log[1]);

        // RightArrow is the right first step and UpArrow a wrong second one, costing a life; the
        // click on r1c1 then completes the question.
        Play("0.6", "key RightArrow", "key UpArrow");
        Assert.Equal("r0c1", game.bunny.transform.parent.name);
        Assert.Equal(2, Lives());
        Play("1.2", "click r1c1");
        Assert.Equal(1, game.stars[0].CurrentChildIndex);
        Assert.Equal(0, game.stars[1].CurrentChildIndex);
        Assert.Equal("[RIGHT, RIGHT, DOWN]", log.Last(l => l.StartsWith("[")));

        // D and a click on r1c3 go right twice, S goes down; A, a click on r3c2 and LeftArrow make
        // the third question's path to r3c1.
        Play("0.6", "key D", "click r1c3");
        Play("1.2", "key S");
        Play("0.6", "key A", "click r3c2");
        Play("1.2", "key LeftArrow");
        Assert.Equal("r3c1", game.bunny.transform.parent.name);
        Assert.Equal(new[] { "end game good", "GAME OVER: WON" }, log.Skip(log.Count - 2));
        Assert.All(game.stars, s => Assert.Equal(1, s.CurrentChildIndex));
        // Only the UpArrow earlier cost a life.
        Assert.Equal(2, Lives());

        log.Clear();
        Runner.Start("BunnyMoveGame", 2);
        // Seed 2 expects W, A and S all to be wrong first steps, losing the three lives.
        Play("0.1", "key W", "key A", "key S");
        Assert.Equal(3, log.Count(l => l == "Bad direction!"));
        Assert.Equal(new[] { "END GAME BAD", "GAME OVER: LOST" }, log.Skip(log.Count - 2));
    }

    [Fact]
    public void OnlyNeighbourClicksCountAndRelistenWaitsForTheSpeech()
    {
        Engine.Log = log.Add;
        Runner.Start("BunnyMoveGame", 1);
        // r1c1 and r0c2 are not one step from the bunny, so neither costs a life, and a relisten
        // during the opening speech logs nothing.
        Play("0.1", "click r1c1", "click r0c2", "click relisten");
        Assert.Equal(3, Lives());
        Assert.Equal(new[] { "sound: right", "[RIGHT, DOWN]" }, log);

        Play("0.6", "click r0c1");
        Assert.Equal("r0c1", Engine.Find("bunny").transform.parent.name);
        Assert.Equal("sound: down", log[2]);
        // A relisten repeats the directions from the first, and the next one follows only after a
        // further second.
        Play("0.1", "click relisten");
        Assert.Equal(new[] { "sound: right" }, log.Skip(3));
        Play("1", "wait 0");
        Assert.Equal(new[] { "sound: right", "sound: down" }, log.Skip(3));
    }
}
