/*
 * Plays the MeasurmentGame scene. The two sets are shown in turn, six questions each, and every
 * thing in a set is measured in three rows. The answer is the number of unit children in the
 * active row. The helpers find the single visible thing and count its active row. The tests check
 * that twelve right answers win and that wrong clicks cost one life per question until the loss.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MeasurmentGameTests
{
    private readonly List<string> log = new List<string>();
    private MeasurmentGame game;

    private void StartGame(int seed)
    {
        Engine.Log = log.Add;
        Runner.Start("MeasurmentGame", seed);
        game = Engine.Find("MeasurmentGame").GetComponent<MeasurmentGame>();
    }

    /// <summary>The thing shown and the units of the row shown, as the player counts them.</summary>
    private MeasurmentElement Shown => game.firstSet.Concat(game.secondSet).Single(e => e.gameObject.activeInHierarchy);

    /// <summary>
    /// The answer is the child count of the one active row; the number display shows it at index
    /// answer - 1, so an answer of 1 maps to index 0.
    /// </summary>
    private int Answer => Shown.measurmentSets.Single(r => r.gameObject.activeSelf).childCount;

    private int Lives => Engine.Find("LifeHUD").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);

    [Fact]
    public void TwoSetsOfTwoThingsMeasuredThreeWaysWin()
    {
        StartGame(5);
        for (int q = 0; q < 12; q++)
        {
            int set = q < 6 ? 0 : 1;
            Assert.True(game.setParents[set].activeSelf);
            Assert.False(game.setParents[1 - set].activeSelf);
            Assert.Contains(Shown, set == 0 ? game.firstSet : game.secondSet);
            // q % 3 selects the row: questions 0, 1, 2 use highlights and numbers 0, 1, 2, and the
            // cycle repeats for the next thing.
            Assert.True(game.highlights[q % 3].activeSelf);
            Assert.True(Shown.measurmentSets[q % 3].gameObject.activeSelf);

            int answer = Answer;
            Runner.Execute("click " + answer);
            Assert.True(game.numbers[q % 3].gameObject.activeSelf);
            Assert.Equal(answer - 1, game.numbers[q % 3].CurrentChildIndex);
            Runner.Execute("wait 1.2");
        }
        Assert.Equal(12, log.Count(l => l == "Good click!"));
        Assert.Equal(new[] { "end game good!", "GAME OVER: WON" }, log.Skip(log.Count - 2));
    }

    [Fact]
    public void AWrongButtonCostsOneLifeEachQuestionUntilTheLoss()
    {
        StartGame(3);
        // Two wrong clicks on the same question cost only one life, from 3 to 2, as asserted
        // below.
        string wrong = Answer == 1 ? "2" : "1";
        Runner.Execute("click " + wrong);
        Runner.Execute("click " + wrong);
        Assert.Equal(2, Lives);
        Runner.Execute("click " + Answer);
        Runner.Execute("wait 1.2");

        wrong = Answer == 1 ? "2" : "1";
        Runner.Execute("click " + wrong);
        Runner.Execute("click " + wrong);
        Assert.Equal(1, Lives);
        // 9 is wrong unless the answer is 9. This third lost life ends the game, giving three Bad
        // click lines.
        Runner.Execute("click " + (Answer == 9 ? 8 : 9));
        Assert.Equal(3, log.Count(l => l == "Bad click!"));
        Assert.Equal(new[] { "END GAME BAD", "GAME OVER: LOST" }, log.Skip(log.Count - 2));
    }
}
