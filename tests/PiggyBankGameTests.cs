/*
 * Plays the piggy bank game through Runner commands and checks the messages that Engine.Log routes
 * into the log list, along with the game's public fields. StartGame must run first, because the
 * Asked and Counts helpers read the game it finds. Take pays an amount by clicking banks greedily
 * and then waits for the notes. One test plays a game to a win and another to a loss. The second
 * test checks that a wrong sum refunds the banks, that a clicked note is put back, and which
 * amounts are asked once the banks run low.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PiggyBankGameTests
{
    private readonly List<string> log = new List<string>();
    private PiggyBankGame game;

    private void StartGame(int seed)
    {
        Engine.Log = log.Add;
        Runner.Start("PiggyBankGame", seed);
        game = Engine.Find("PiggyBankGame").GetComponent<PiggyBankGame>();
    }

    /// <summary>
    /// The asked amount is the bubble's shown child index plus one, so child 4 means an amount of
    /// 5.
    /// </summary>
    private int Asked => game.qBubble.CurrentChildIndex + 1;

    /// <summary>
    /// A fresh snapshot in piggyBanks order: index 2 is checked against clicks on bank5, and index
    /// 0 is the bank the last test counts as four 1s.
    /// </summary>
    private int[] Counts => game.piggyBanks.Select(b => b.Count).ToArray();

    /// <summary>Takes notes worth amount out of the banks, largest value first, and lets them land.</summary>
    private void Take(int amount)
    {
        // Greedy payment, for example 8: 8 ≥ 5 clicks bank5 leaving 3, 3 ≥ 2 clicks bank2 leaving
        // 1, and 1 ≥ 1 clicks bank1 leaving 0.
        foreach (int value in new[] { 5, 2, 1 })
        {
            for (; amount >= value; amount -= value)
            {
                Runner.Execute("click bank" + value);
            }
        }
        Runner.Execute("wait 0.6");
    }

    [Fact]
    public void PlayedToTheWinAndToTheLoss()
    {
        StartGame(3);
        // The loop is capped at ten rounds, so a game that never logs the win message still ends
        // the loop.
        for (int round = 0; round < 10 && !log.Contains("GAME OVER: WON"); round++)
        {
            Take(Asked);
            Runner.Execute("click check");
        }
        // Six good clicks are expected, which matches asked reaching toAsk below.
        Assert.Equal(6, log.Count(l => l == "Good click"));
        Assert.Equal(new[] { "end game good", "GAME OVER: WON" }, log.Skip(log.Count - 2));
        Assert.Equal(game.toAsk, game.asked);

        // The log list outlives the first game, so its lines would otherwise be counted in the
        // second game's asserts.
        log.Clear();
        StartGame(4);
        for (int i = 0; i < 4; i++)
        {
            // Nothing is taken, so every check is wrong; only three of the four clicks are
            // expected to log "Bad click".
            Runner.Execute("click check");
        }
        Assert.Equal(3, log.Count(l => l == "Bad click"));
        Assert.Equal(new[] { "END GAME BAD", "GAME OVER: LOST" }, log.Skip(log.Count - 2));
    }

    [Fact]
    public void OnlyTheExactSumPassesAndAWrongOneRefundsTheBanks()
    {
        StartGame(1);
        int amount = Asked;
        int[] start = Counts;

        // One over the asked amount, so the sum is wrong.
        Take(amount + 1);
        // Each note now in currentUsedNotes is one fewer note in the banks.
        Assert.Equal(start.Sum() - game.currentUsedNotes.Count, Counts.Sum());
        Runner.Execute("click check");
        // The bad click is expected as the second-to-last log line, with one more line logged
        // after it.
        Assert.Equal("Bad click", log[log.Count - 2]);
        Assert.Equal(start, Counts);
        Assert.Empty(game.currentUsedNotes);
        Assert.DoesNotContain(Engine.Roots, g => g.name.StartsWith("note"));
        Assert.Null(Engine.Find("life2"));
        // After a wrong check, the same amount is still asked.
        Assert.Equal(amount, Asked);

        // A click on any note puts back the newest note of its value.
        Runner.Execute("click bank5");
        Runner.Execute("click bank5");
        Runner.Execute("wait 0.6");
        Runner.Execute("click note5(Clone)");
        Assert.Equal(start[2] - 1, game.piggyBanks[2].Count);
        // Exactly one note must remain, and it rests at y −0.5 to three decimals.
        BankNote left = Assert.Single(game.currentUsedNotes);
        Assert.Equal(-0.5f, left.transform.position.y, 3);
        Runner.Execute("click note5(Clone)");
        Assert.Equal(start, Counts);

        Take(amount);
        int[] spent = Counts;
        Runner.Execute("click check");
        Assert.Contains("Good click", log);
        Assert.Equal(2, game.asked);
        // A right check leaves the 2 and 5 banks as they were after paying, while bank 0 is
        // expected to hold four.
        Assert.Equal(spent.Skip(1), Counts.Skip(1));
        Assert.Equal(4, game.piggyBanks[0].Count);

        // With the 5s and 2s spent, only amounts that the four 1s make are asked.
        Take(Asked);
        for (int round = 0; round < 3; round++)
        {
            // Emptying the 2 and 5 banks before each check means any new amount must be payable in
            // 1s, so the asked amount must lie between 2 and 4.
            game.piggyBanks[2].Count = 0;
            game.piggyBanks[1].Count = 0;
            Runner.Execute("click check");
            Assert.InRange(Asked, 2, 4);
            for (int note = Asked; note > 0; note--)
            {
                Runner.Execute("click bank1");
            }
            Runner.Execute("wait 0.6");
        }
    }
}
