/*
 * Plays BunnyHopGame through Runner. Round lists the three free colonies among the four from
 * currentPosition, ordered by the number on their signs, and the right hop is always to the first
 * of them. One test makes five right hops to win and then loses on three misses; the other checks
 * that a miss costs a life and blocks other clicks until a wait.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BunnyHopGameTests
{
    private readonly List<string> log = new List<string>();
    private BunnyHopGame game;

    private void Start(int seed)
    {
        Engine.Log = log.Add;
        Runner.Start("BunnyHopGame", seed);
        game = Engine.Find("BunnyHopGame").GetComponent<BunnyHopGame>();
    }

    /// <summary>The colonies of this round, as a player reads them: the number on each sign, smallest first.</summary>
    private List<AntColony> Round()
    {
        // The colony holding the bunny is dropped, and the number is read from the name of the
        // sign's shown child.
        return game.antColonies.GetRange(game.currentPosition, 4).Where(c => !c.hasBunny)
            .OrderBy(c => int.Parse(c.numberSequeunce.CurrentChild.name)).ToList();
    }

    private int Lives()
    {
        return Engine.Find("LifeHUD").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);
    }

    [Fact]
    public void FiveHopsToTheSmallestNumberWinAndWrongClicksLose()
    {
        Start(3);
        for (int round = 0; round < 5; round++)
        {
            List<AntColony> colonies = Round();
            Assert.Equal(3, colonies.Count);
            Runner.Execute("click " + colonies[0].name);
            // Gives the hop time to finish before the bunny's new parent is checked.
            Runner.Execute("wait 2.3");
            Assert.Same(colonies[0].jumpTarget, game.bunny.transform.parent);
            Assert.False(colonies[0].sign.activeSelf);
            if (round < 4)
            {
                // The holder sits 4.81 units left per row position, compared to 3 decimals:
                // position 2 gives -9.62. The last round is skipped because the fifth hop ends the
                // game.
                Assert.Equal(-4.81f * colonies[0].positionInRow, game.holder.transform.position.x, 3);
                Assert.Equal(colonies[0].positionInRow, game.currentPosition);
            }
        }
        Assert.Equal(5, log.Count(l => l == "Good click!"));
        Assert.Equal(new[] { "end game good!", "GAME OVER: WON" }, log.Skip(log.Count - 2));

        log.Clear();
        Start(1);
        List<AntColony> first = Round();
        // Seed 1: the largest and the middle number cost two lives, then the smallest is clicked;
        // after the wait a wrong colony of the next round costs the third.
        Runner.Execute("click " + first[2].name);
        Runner.Execute("click " + first[1].name);
        Runner.Execute("click " + first[0].name);
        Runner.Execute("wait 1.3");
        Runner.Execute("click " + Round()[1].name);
        Assert.Equal(3, log.Count(l => l == "Bad click!"));
        Assert.Equal(new[] { "END GAME BAD", "GAME OVER: LOST" }, log.Skip(log.Count - 2));
    }

    [Fact]
    public void AWrongColonyCostsOneLifeARoundAndOthersTakeNoClicks()
    {
        Start(1);
        List<AntColony> colonies = Round();
        Runner.Execute("click " + colonies[1].name);
        Runner.Execute("click " + colonies[1].name);
        // A click on colony5 also leaves the count at 2, as does the repeated click above.
        Runner.Execute("click colony5");
        Assert.Equal(2, Lives());
        // The missed colony's ants play their "wrong" clip.
        Assert.Equal("wrong", colonies[1].antAnimator.GetCurrentAnimatorClipInfo(0)[0].clip.name);

        // During the miss, even the right colony takes no click and lives stay at 2.
        Runner.Execute("click " + colonies[0].name);
        Runner.Execute("click " + colonies[2].name);
        Assert.Equal(2, Lives());
        Runner.Execute("wait 1.3");
        // After the wait the same wrong colony costs a second life.
        Runner.Execute("click " + colonies[1].name);
        Assert.Equal(1, Lives());
    }
}
