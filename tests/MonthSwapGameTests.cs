/*
 * Plays the MonthSwapGame scene. Twelve slots show month pictures in shuffled order, clicking two
 * slots swaps them, and the check passes only when slot i shows month i. A passed check opens a
 * quiz of four season pages, each asking for that season's picture. Sort and Choice work out the
 * right clicks from the current state. The tests cover the win, the loss, swap behaviour and the
 * check result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MonthSwapGameTests
{
    private readonly List<string> log = new List<string>();
    private MonthSwapGame game;

    private void StartGame(int seed)
    {
        Engine.Log = log.Add;
        Runner.Start("MonthSwapGame", seed);
        game = Engine.Find("MonthSwapGame").GetComponent<MonthSwapGame>();
    }

    private int[] Shown => game.monthButtons.Select(b => b.CurrentChildIndex).ToArray();

    /// <summary>
    /// Slot names count from 1 and indices from 0; the 0.6 s wait lets the swap movement finish.
    /// </summary>
    private void Swap(int a, int b)
    {
        Runner.Execute("click slot" + (a + 1));
        Runner.Execute("click slot" + (b + 1));
        Runner.Execute("wait 0.6");
    }

    private void Sort()
    {
        // Position i takes month i from wherever it is, so at most 11 swaps are needed; Shown is
        // re-read each time because every swap changes it.
        for (int i = 0; i < 12; i++)
        {
            if (Shown[i] != i)
            {
                Swap(i, Array.IndexOf(Shown, i));
            }
        }
    }

    /// <summary>The quiz button of season page s whose picture is season `picture`.</summary>
    private string Choice(int s, int picture)
    {
        // Each season page orders its buttons differently, so the index is searched for: picture 2
        // on button 0 gives "choice0".
        return "choice" + Array.FindIndex(game.coverSubGame.seasons[s].buttons, b => b.CurrentChildIndex == picture);
    }

    [Fact]
    public void PlayedToTheWinAndToTheLoss()
    {
        StartGame(1);
        Sort();
        Runner.Execute("click check");
        for (int s = 0; s < 4; s++)
        {
            Runner.Execute("click " + Choice(s, s));
            Runner.Execute("wait 1.1");
        }
        // One good click for the check plus one for each of the four season pages.
        Assert.Equal(5, log.Count(l => l == "good click!"));
        Assert.Equal(new[] { "end game good!", "GAME OVER: WON" }, log.Skip(log.Count - 2));
        // With no wrong clicks, life2 is still present.
        Assert.NotNull(Engine.Find("life2"));

        // Lost in the quiz: a wrong button costs a life once, however often it is clicked.
        log.Clear();
        StartGame(5);
        Sort();
        Runner.Execute("click check");
        // Three different wrong pictures for page 0, whose right picture is 0.
        int[] wrong = { 1, 2, 3 };
        Runner.Execute("click " + Choice(0, wrong[0]));
        Runner.Execute("click " + Choice(0, wrong[0]));
        // The repeated wrong button cost only one life, so life1 remains.
        Assert.NotNull(Engine.Find("life1"));
        Runner.Execute("click " + Choice(0, wrong[1]));
        Runner.Execute("click " + Choice(0, wrong[2]));
        Assert.Equal(3, log.Count(l => l == "bad click!"));
        Assert.Equal(new[] { "END GAME BAD", "GAME OVER: LOST" }, log.Skip(log.Count - 2));
    }

    [Fact]
    public void SwapExchangesPicturesAndCheckPassesOnlyWithNoneOutOfPlace()
    {
        StartGame(2);
        // The shuffle leaves at least five months out of place, so the check cannot pass at once.
        Assert.True(Shown.Where((m, i) => m != i).Count() >= 5);
        GameObject slot1 = Engine.Find("slot1");
        GameObject highlight = slot1.transform.GetChild(0).gameObject;

        Runner.Execute("click slot1");
        Assert.True(highlight.activeSelf);
        Runner.Execute("click slot1");
        Assert.False(highlight.activeSelf);

        int[] before = Shown;
        Vector3 at1 = slot1.transform.position;
        Vector3 at2 = Engine.Find("slot2").transform.position;
        Runner.Execute("click slot1");
        Runner.Execute("click slot2");
        // Clicked while the swap is still moving, slot5 is ignored: its highlight stays off and
        // the other slots keep their order.
        Runner.Execute("click slot5");
        // Before the wait the slots are still moving; after it each is back in its own position
        // with the pictures swapped.
        Assert.NotEqual(at1, slot1.transform.position);
        Runner.Execute("wait 0.6");
        Assert.Equal(new[] { before[1], before[0] }, Shown.Take(2));
        Assert.Equal(before.Skip(2), Shown.Skip(2));
        Assert.Equal(at1, slot1.transform.position);
        Assert.Equal(at2, Engine.Find("slot2").transform.position);
        Assert.False(highlight.activeSelf);
        Assert.False(Engine.Find("slot5").transform.GetChild(0).gameObject.activeSelf);

        Sort();
        // Exchanging months 0 and 11 leaves two out of place, so the check fails and removes
        // life2; swapping back passes and opens the cover page.
        Swap(0, 11);
        Runner.Execute("click check");
        Assert.Equal("bad click!", log[log.Count - 2]);
        Assert.Null(Engine.Find("life2"));
        Swap(0, 11);
        Runner.Execute("click check");
        Assert.Equal("good click!", log[log.Count - 2]);
        Assert.NotNull(Engine.Find("MonthCover/WinterPage"));
    }
}
