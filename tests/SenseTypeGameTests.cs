/*
 * Tests SenseTypeGame, where the asked sense is the index of the active question holder and the
 * right answer is the button at that same index in senseButtons. Start clears the log, because one
 * test starts two games. The tests check a win after six right answers, a loss after three misses,
 * and that clicks made during the good effect are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EduUtils.Visual;
using Xunit;

public class SenseTypeGameTests
{
    private readonly List<string> log = new List<string>();
    private SenseTypeGame game;

    private void Start(int seed)
    {
        log.Clear();
        Engine.Log = log.Add;
        Runner.Start("SenseTypeGame", seed);
        game = Engine.Find("SenseTypeGame").GetComponent<SenseTypeGame>();
    }

    private int AskedSense => Array.FindIndex(game.senseQuestionsHolders, h => h.gameObject.activeSelf);

    /// <summary>
    /// Holders and buttons are paired by index.
    /// </summary>
    private string RightButton => game.senseButtons[AskedSense].name;

    [Fact]
    public void SixRightSensesWinAndThreeMissesLose()
    {
        Start(4);
        // toAsk is 6: the sixth right answer wins.
        for (int i = 0; i < 6; i++)
        {
            // Voices are stored sense by sense: the one played names the picture shown.
            ObjectSequence holder = game.senseQuestionsHolders[AskedSense];
            Assert.Single(game.senseQuestionsHolders, h => h.gameObject.activeSelf);
            // The most recent voice line must name the holder's current child.
            Assert.Equal("sound: voice_" + holder.CurrentChild.name, log.Last(l => l.StartsWith("sound: voice_")));
            Runner.Execute("click " + RightButton);
            // The 1.2 s wait lets the good effect finish before the next click.
            Runner.Execute("wait 1.2");
        }
        Assert.Equal("GAME OVER: WON", log.Last());
        // One voice is played per question, and none after the win.
        Assert.Equal(6, log.Count(l => l.StartsWith("sound: voice_")));

        Start(2);
        // The wrong button is chosen once from the first question and then clicked three times.
        string wrong = game.senseButtons.First(b => b.name != RightButton).name;
        for (int i = 0; i < 3; i++)
        {
            Runner.Execute("click " + wrong);
        }
        Assert.Equal("GAME OVER: LOST", log.Last());
        // No life icon is left active.
        Assert.Equal(0, Engine.Find("LifeHUD").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
    }

    [Fact]
    public void ClicksWaitForTheGoodEffectAndEveryClickAnimatesItsButton()
    {
        Start(1);
        string right = RightButton;
        string wrong = game.senseButtons.First(b => b.name != right).name;
        // The second right click and the wrong click come during the good effect, so only one good
        // click counts and asked stays 1.
        Runner.Execute("click " + right);
        Runner.Execute("click " + right);
        Runner.Execute("click " + wrong);
        Assert.Single(log, "Good click!");
        Assert.DoesNotContain("Bad click!", log);
        Assert.Equal(1, game.asked);
        // The right button's animator plays the "click" clip, while the wrong button's stays on
        // "idle".
        Assert.Equal("click", Engine.Find(right + "/anim").GetComponent<Animator>().GetCurrentAnimatorClipInfo(0)[0].clip.name);
        Assert.Equal("idle", Engine.Find(wrong + "/anim").GetComponent<Animator>().GetCurrentAnimatorClipInfo(0)[0].clip.name);

        Runner.Execute("wait 1");
        Assert.Equal(2, game.asked);
        // After one second, asked is 2 and the effect object is gone.
        Assert.DoesNotContain("goodEffect(Clone)", Engine.Roots.Select(r => r.name));
    }
}
