/*
 * Plays AnimalTrackerGame through Runner with fixed seeds and learns each question from the game's
 * log, then checks both the winning and losing paths and that sums and pictures are well formed.
 * Start hooks the log before the game starts, and LastSum and LastAnimal parse the newest matching
 * line, so they only see the current question once the game has logged it. SolveSums answers one
 * sum per letter of the animal's name and reads the letters back from the signs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using EduUtils.Visual;
using Xunit;

public class AnimalTrackerGameTests
{
    /// <summary>
    /// Matches lines like "7-3=4": exactly three single digits, so every answer fits one of the
    /// buttons button0 to button9; groups 1, 2 and 3 hold 7, 3 and 4.
    /// </summary>
    private static readonly Regex Sum = new Regex(@"^(\d)-(\d)=(\d)$");
    /// <summary>
    /// Group 1 is the lowercase name in front of the bracketed number; only the name is used.
    /// </summary>
    private static readonly Regex Animal = new Regex(@"^([a-z]+)\((\d+)\)$");

    private readonly List<string> log = new List<string>();
    private AnimalTrackerGame game;

    private void Start(int seed)
    {
        // Hooked before Runner.Start so the lines logged during startup, the first sum and animal
        // among them, land in the list.
        Engine.Log = log.Add;
        Runner.Start("AnimalTrackerGame", seed);
        game = Engine.Find("AnimalTrackerGame").GetComponent<AnimalTrackerGame>();
    }

    private Match LastSum()
    {
        // Last throws InvalidOperationException when no line matches, so calling this before any
        // sum is logged fails the test.
        return log.Select(l => Sum.Match(l)).Last(m => m.Success);
    }

    private string LastAnimal()
    {
        return log.Select(l => Animal.Match(l)).Last(m => m.Success).Groups[1].Value;
    }

    /// <summary>Answers every sum of the current animal as the log asks; returns the letters its signs show.</summary>
    private string SolveSums()
    {
        string animal = LastAnimal();
        for (int i = 0; i < animal.Length; i++)
        {
            // Group 3 is the logged answer, and the button named after that digit is clicked.
            Runner.Execute("click button" + LastSum().Groups[3].Value);
            // Gives the game time to move on before the next loop step reads the log again.
            Runner.Execute("wait 1.1");
        }
        // Each sign must have exactly one active child, otherwise Single throws; the first
        // character of that child's name is taken as the letter.
        return new string(game.letterSings.Take(animal.Length)
            .Select(s => s.transform.Cast<Transform>().Single(t => t.gameObject.activeSelf).name[0]).ToArray());
    }

    private string[] Pictures()
    {
        // One name per picture, the child each picture currently shows.
        return game.animalPictures.Select(p => p.CurrentChild.name).ToArray();
    }

    [Fact]
    public void TwoAnimalsTrackedAndPickedWinThenWrongAnswersLose()
    {
        Start(1);
        for (int set = 0; set < 2; set++)
        {
            string animal = LastAnimal();
            // Both sides are sorted, so the letters must match the name as a multiset, in any
            // order.
            Assert.Equal(animal.OrderBy(c => c), SolveSums().OrderBy(c => c));
            Assert.Contains("First phase done!", log);
            Assert.Null(Engine.Find("button0"));
            // The first picture that is not the tracked animal; it is clicked twice, and the count
            // of two "Bad click!" lines over two sets below means a repeated wrong picture costs
            // only once per set.
            string wrong = "picture" + System.Array.FindIndex(Pictures(), p => p != animal);
            Runner.Execute("click " + wrong);
            Runner.Execute("click " + wrong);
            string picked = "picture" + System.Array.IndexOf(Pictures(), animal);
            Runner.Execute("click " + picked);
            // The pictures take no click once the right one is picked.
            Runner.Execute("click " + new[] { "picture0", "picture1", "picture2" }.First(p => p != wrong && p != picked));
            Runner.Execute("wait 1.1");
        }
        Assert.Equal(2, log.Count(l => l == "Bad click!"));
        Assert.Equal(2, game.setsAsked);
        Assert.Equal("GAME OVER: WON", log.Last());

        log.Clear();
        Start(2);
        // The second game, on seed 2, starts with a fresh log so the counts below cover only it.
        int right = int.Parse(LastSum().Groups[3].Value);
        // Takes four wrong digits from the list without the answer: if the answer is 8 the clicks
        // are 9, 9, 7 and 6; if it is 9 both nines drop out and 8, 7, 6 and 5 are used.
        foreach (int b in new[] { 9, 9, 8, 7, 6, 5 }.Where(b => b != right).Take(4))
        {
            Runner.Execute("click button" + b);
        }
        Runner.Execute("click button" + right);
        // The sum phase logs lowercase "bad click", not the picture phase's "Bad click!"; exactly
        // three are expected, and the right click at the end must not count.
        Assert.Equal(3, log.Count(l => l == "bad click"));
        Assert.DoesNotContain("good click", log);
        Assert.Equal("GAME OVER: LOST", log.Last());
    }

    /// <summary>
    /// Over many seeds: every sum is a true single-digit subtraction shown on the panel, none repeats within
    /// an animal, and the three pictures are three different animals, one of them the tracked one.
    /// </summary>
    [Fact]
    public void SumsAreTrueAndFreshAndPicturesOfferTheAnimalOnce()
    {
        for (int seed = 1; seed <= 15; seed++)
        {
            log.Clear();
            Start(seed);
            string animal = LastAnimal();
            HashSet<string> asked = new HashSet<string>();
            for (int i = 0; i < animal.Length; i++)
            {
                Match sum = LastSum();
                // n holds the first number, the number taken away and the result, in that order.
                int[] n = Enumerable.Range(1, 3).Select(g => int.Parse(sum.Groups[g].Value)).ToArray();
                Assert.Equal(n[0] - n[1], n[2]);
                Assert.InRange(n[1], 1, 5);
                // HashSet.Add gives false for a sum text already seen, and the set is new for each
                // seed, so repeats are checked within one animal only.
                Assert.True(asked.Add(sum.Value), "repeated " + sum.Value);
                // The panel's digit sequences show each operand as the index of their active
                // child.
                Assert.Equal(n[0], game.nr1Sprite.CurrentChildIndex);
                Assert.Equal(n[1], game.nr2Sprite.CurrentChildIndex);
                Assert.False(game.resultSprite.gameObject.activeSelf);
                // The footprint of the current question shows it by its first child being active.
                Assert.True(game.footprints[i].CurrentChild.transform.GetChild(0).gameObject.activeSelf);
                Runner.Execute("click button" + n[2]);
                Assert.True(game.resultSprite.gameObject.activeSelf);
                Runner.Execute("wait 1.1");
            }
            string[] pictures = Pictures();
            Assert.Equal(3, pictures.Distinct().Count());
            Assert.Single(pictures, animal);
            // Footprints past the length of the name stay hidden.
            Assert.All(game.footprints.Skip(animal.Length), f => Assert.False(f.gameObject.activeSelf));
        }
    }
}
