/*
 * Plays AnimalTypeGame through Runner and reads the asked type from the last "Asking type:" line,
 * then clicks the target of that name. Seed 1 answers every question, with two wrong targets on
 * the first two, and must win; seed 2 clicks every other target on the first question and must
 * lose.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EduUtils.Visual;
using Xunit;

public class AnimalTypeGameTests
{
    private readonly List<string> log = new List<string>();
    private AnimalTypeGame game;

    private void Start(int seed)
    {
        Engine.Log = log.Add;
        Runner.Start("AnimalTypeGame", seed);
        game = Engine.Find("AnimalTypeGame").GetComponent<AnimalTypeGame>();
    }

    private string Asked()
    {
        // Last throws when no question has been logged yet.
        return log.Last(l => l.StartsWith("Asking type:")).Substring("Asking type:".Length);
    }

    [Fact]
    public void TenRightTypesWinThenThreeWrongTargetsLose()
    {
        Start(1);
        List<string> seen = new List<string>();
        for (int i = 0; i < game.toAnswer; i++)
        {
            string type = Asked();
            // Exactly one animal holder is active and it is named after the asked type.
            ObjectSequence holder = game.animalHolders.Single(h => h.gameObject.activeSelf);
            Assert.Equal(type, holder.name);
            // Stored as "type/animal" so the repeat check below can group by type.
            seen.Add(type + "/" + holder.CurrentChild.name);
            if (i < 2)
            {
                // A wrong target costs a life once per question, however often it is clicked.
                string wrong = game.targets.First(t => t.name != type).name;
                Runner.Execute("click " + wrong);
                Runner.Execute("click " + wrong);
            }
            Runner.Execute("click " + type);
            Runner.Execute("wait 1.1");
        }
        Assert.Equal(2, log.Count(l => l == "Bad click!"));
        // These counts are literal while the loop runs game.toAnswer times, so the test expects
        // toAnswer to be 10.
        Assert.Equal(10, log.Count(l => l == "Good click!"));
        Assert.Equal(10, log.Count(l => l.StartsWith("Asking type:")));
        // Each type's animals come without repeats until all of them were shown.
        Assert.All(seen.GroupBy(s => s.Split('/')[0]), g => Assert.Equal(g.Take(3).Count(), g.Take(3).Distinct().Count()));
        Assert.Equal("GAME OVER: WON", log.Last());

        log.Clear();
        Start(2);
        string asked = Asked();
        // Three "Bad click!" lines are expected however many other targets there are, and the
        // right click afterwards must not log "Good click!".
        foreach (GameObject target in game.targets.Where(t => t.name != asked))
        {
            Runner.Execute("click " + target.name);
        }
        Runner.Execute("click " + asked);
        Runner.Execute("wait 1.1");
        Assert.Equal(3, log.Count(l => l == "Bad click!"));
        Assert.DoesNotContain("Good click!", log);
        Assert.Equal("GAME OVER: LOST", log.Last());
    }
}
