/*
 * Plays BodyMapGame through Runner: Asked reads the body part from the last "ask for: " line, and
 * Lives counts the active children of LifeHUD. One test answers six questions to win and then
 * shows that a miss costs a life once per question; the other checks hover highlighting and the
 * relisten button.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BodyMapGameTests
{
    private readonly List<string> log = new List<string>();
    private BodyMapGame game;

    private void Start(int seed)
    {
        // Start clears the log itself, so each game's assertions see only its own lines.
        log.Clear();
        Engine.Log = log.Add;
        Runner.Start("BodyMapGame", seed);
        game = Engine.Find("BodyMapGame").GetComponent<BodyMapGame>();
    }

    private string Asked => log.Last(l => l.StartsWith("ask for: ")).Substring("ask for: ".Length);

    private int Lives => Engine.Find("LifeHUD").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);

    [Fact]
    public void RightPartsShowThePiecesUntilTheMapWinsAndThreeMissesLose()
    {
        Start(3);
        for (int i = 0; i < 6; i++)
        {
            // Before the i-th answer exactly i map pieces are shown.
            Assert.Equal(i, game.mapPieces.Count(p => p.activeSelf));
            Runner.Execute("click " + Asked);
        }
        Assert.Equal(6, log.Where(l => l.StartsWith("ask for: ")).Distinct().Count());
        // After the sixth answer the whole map replaces the pieces, and the win is logged only
        // after the wait.
        Assert.True(game.map.activeSelf);
        Assert.DoesNotContain(game.mapPieces, p => p.activeSelf);
        Runner.Execute("wait 2");
        Assert.Equal("GAME OVER: WON", log.Last());

        // A part missed again in the same question costs no second life; in the next question it does.
        Start(5);
        // Two part names that differ from the first question's answer.
        string[] wrong = game.bodyParts.Select(p => p.name).Where(n => n != Asked).Take(2).ToArray();
        // Each wrong part is clicked twice; only two lives go, leaving one, so the repeats are
        // free.
        foreach (string name in wrong.Concat(wrong))
        {
            Runner.Execute("click " + name);
        }
        Assert.Equal(1, Lives);
        Runner.Execute("click " + Asked);
        Assert.Single(game.mapPieces, p => p.activeSelf);
        // A part missed in the first question, picked so it is not the new answer, now costs the
        // last life.
        Runner.Execute("click " + wrong.First(n => n != Asked));
        Assert.Equal(0, Lives);
        Assert.Equal("GAME OVER: LOST", log.Last());
        Assert.Equal(3, log.Count(l => l == "bad click!"));
    }

    [Fact]
    public void HoverLightsOnlyThePartUnderThePointerAndRelistenWaitsForTheVoice()
    {
        Start(1);
        // A part counts as lit when its first child is active.
        IEnumerable<string> lit() => game.bodyParts.Where(p => p.transform.GetChild(0).gameObject.activeSelf).Select(p => p.name);

        Runner.Execute("hover head");
        Assert.Equal(new[] { "head" }, lit());
        Runner.Execute("hover neck");
        Assert.Equal(new[] { "neck" }, lit());
        // Moves the pointer to a spot over no part, which must clear every highlight.
        Runner.Execute("point 0 -4");
        Assert.Empty(lit());

        string voice = "sound: voice_" + Asked;
        Runner.Execute("click relisten");
        Assert.Single(log, voice);
        // Only after this wait does a relisten add a second voice line.
        Runner.Execute("wait 1");
        Runner.Execute("click relisten");
        Assert.Equal(2, log.Count(l => l == voice));
    }
}
