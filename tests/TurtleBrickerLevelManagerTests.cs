using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TurtleBrickerLevelManagerTests
{
    private readonly List<string> log = new List<string>();

    private void Start(int seed)
    {
        Engine.Log = log.Add;
        Runner.Start("TurtleBrickerLevelManager", seed);
    }

    private void Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            Runner.Execute(command);
            Runner.Execute("wait 1.5");
        }
    }

    private static Vector3 Turtle => Engine.Find("turtle").transform.position;

    /// <summary>The look of the brick in the cell ("red_brick", "blue_arrow", ...), or null for an empty cell.</summary>
    private static string Look(string cell)
    {
        GameObject brick = Engine.Find(cell + "/brick");
        return brick == null ? null : brick.transform.GetChild(0).name;
    }

    [Fact]
    public void ClearingTheWayLetsTheTurtleSlideToBothExits()
    {
        Start(1);
        // Level 1: the greens go, the turtle lands on the blue arrow, blocked by the reds until they go too.
        Play("click r1c0/brick");
        Assert.Equal(new Vector3(0, -3.1f, 0), Turtle);
        Play("click r1c1/brick", "wait 1");
        Assert.Equal(new[] { "TURTLE EXITED LEVEL", "sound: goodFX" }, log.Skip(2));
        Assert.Null(Engine.Find("level1(Clone)"));

        // Level 2: the red row goes, the blues above fall into it and make a group of three with the one below.
        Play("click r2c1/brick");
        Assert.Equal(new[] { "blue_brick", "blue_brick", null }, new[] { Look("r2c1"), Look("r2c2"), Look("r1c1") });
        Play("click r2c1/brick", "wait 2");
        Assert.Equal(new Vector3(0, -4.1f, 0), Turtle);
        Assert.Equal(new[] { "TURTLE EXITED LEVEL", "sound: goodFX", "End game good!", "GAME OVER: WON" }, log.Skip(log.Count - 4));
        Assert.Equal(4, log.Count(l => l == "sound: clickFX"));
    }

    [Fact]
    public void RunningOutOfTimeRestartsTheLevelAndReplayReloadsIt()
    {
        Start(2);
        Play("click r1c1/brick");
        Runner.Execute("wait 13.5");
        Assert.Equal(0.5f, Engine.Find("progressBar/fill").transform.localScale.y, 2);
        Runner.Execute("wait 15.5");
        Assert.Equal("RAN OUT OF TIME", log.Last());
        Assert.Null(Look("r1c1"));
        Runner.Execute("wait 1");
        Assert.Equal("red_brick", Look("r1c1"));
        Assert.InRange(Engine.Find("progressBar/fill").transform.localScale.y, 0.95f, 1f);

        Play("click r1c1/brick", "click replay");
        Assert.Equal("red_brick", Look("r1c1"));
        Assert.Equal(new[] { "sound: clickFX", "RAN OUT OF TIME", "sound: clickFX", "sound: badFX" }, log);
    }

    [Fact]
    public void OnlyThreeOrMoreTouchingBricksOfOneKindClearAndTheBricksAboveFall()
    {
        Start(3);
        Engine.Find("TurtleBrickerLevelManager").GetComponent<TurtleBrickerLevelManager>().currentLevelIndex = 1;
        Play("click replay");
        // Two blues, and a blue arrow whose neighbours are of other kinds, stay.
        Play("click r1c1/brick", "click r3c3/brick");
        Assert.Equal(new[] { "blue_brick", "blue_brick", "blue_arrow" }, new[] { Look("r1c1"), Look("r1c2"), Look("r3c3") });
        Assert.DoesNotContain("sound: clickFX", log);

        // The green arrow goes with the two greens it touches; each column's bricks drop to the lowest empty cells.
        Play("click r4c3/brick");
        Assert.Equal(new[] { null, "blue_brick", "red_brick", null, "red_brick", "blue_arrow", "red_arrow" },
            new[] { "r2c2", "r3c2", "r4c2", "r2c3", "r3c3", "r4c3", "r4c1" }.Select(Look));
        GameObject fallen = Engine.Find("r3c2/brick");
        BrickController coords = fallen.GetComponent<BrickController>();
        Assert.Equal((3, 2), (coords.xCoord, coords.yCoord));
        Assert.Equal(Vector3.zero, fallen.transform.localPosition);
        Assert.Equal(new Vector3(3, -2.1f, 0), Turtle);
    }
}
