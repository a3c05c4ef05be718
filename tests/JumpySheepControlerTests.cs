using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class JumpySheepControlerTests
{
    private readonly List<string> log = new List<string>();
    private JumpySheepControler game;
    private Rigidbody2D body;

    private void Start(int seed)
    {
        Engine.Log = log.Add;
        Runner.Start("JumpySheepControler", seed);
        game = Engine.Find("sheep").GetComponent<JumpySheepControler>();
        body = game.GetComponent<Rigidbody2D>();
    }

    private float SheepX => body.position.x;

    private int Count(string line) => log.Count(l => l == line);

    /// <summary>Waits in short steps until the condition holds (at most 20 s of game time).</summary>
    private void WaitUntil(Func<bool> condition)
    {
        for (int i = 0; i < 400 && !condition(); i++)
        {
            Runner.Execute("wait 0.05");
        }
        Assert.True(condition());
    }

    /// <summary>
    /// Waits for the next bounce and holds the mouse through it (1.5 s carry 2.25 m), but where that would land in a
    /// gap (x 4..5.5, 12..13.5, 20..21.5) only up to the gap's edge; with intoGap, a misjudged jump that lands in the
    /// middle of the second gap once it is in reach.
    /// </summary>
    private void Hop(bool intoGap = false)
    {
        int boings = Count("sound: boingFX");
        WaitUntil(() => Count("sound: boingFX") > boings);
        float hold = 1.5f;
        foreach (float gap in new[] { 4f, 12f, 20f })
        {
            float land = SheepX + 1.5f * hold;
            if (land > gap + 0.2f && land < gap + 1.3f)
            {
                hold = Math.Max(0f, (gap - SheepX) / 1.5f);
            }
        }
        if (intoGap && SheepX + 2.25f > 12.75f)
        {
            hold = (12.75f - SheepX) / 1.5f;
        }
        Runner.Execute("down ground");
        Runner.Execute("wait " + hold.ToString(System.Globalization.CultureInfo.InvariantCulture));
        Runner.Execute("up");
    }

    [Fact]
    public void BouncesOverTheGapsAndRespawnsAtTheLastCheckpointAfterAFall()
    {
        Start(1);
        for (int i = 0; i < 10 && SheepX < 7.5f; i++)
        {
            Hop();
        }
        Assert.Single(log, "sound: goodFX");
        Assert.True(game.checkPoints[0].transform.GetChild(0).gameObject.activeSelf);

        // A jump into the gap: the sheep falls, a ghost shows for 7 s (the held button moves nothing meanwhile),
        // then the sheep is back at checkpoint 1.
        for (int i = 0; i < 10 && SheepX + 2.25f <= 12.75f; i++)
        {
            Hop();
        }
        Hop(intoGap: true);
        WaitUntil(() => Count("sound: badFX") == 1);
        Runner.Execute("down ground");
        Assert.Equal(RigidbodyType2D.Static, body.bodyType);
        Vector2 fellAt = body.position;
        Assert.InRange(fellAt.x, 12f, 13.5f);
        Assert.NotNull(Engine.Find("ghost(Clone)"));
        Runner.Execute("wait 6.5");
        Assert.Equal(fellAt, body.position);
        Assert.DoesNotContain("Sheep is dead!", log);
        Runner.Execute("up");
        Runner.Execute("wait 0.6");
        Assert.Contains("Sheep is dead!", log);
        Assert.Null(Engine.Find("ghost(Clone)"));
        Assert.Equal(RigidbodyType2D.Dynamic, body.bodyType);
        Assert.InRange(SheepX, 7f, 7.01f);

        for (int i = 0; i < 20 && !log.Contains("GAME OVER: WON"); i++)
        {
            Hop();
        }
        Assert.Contains("GAME OVER: WON", log);
        Assert.Contains("end game good!", log);
        Assert.Equal(3, Count("sound: goodFX"));
        Assert.Equal(1, Count("sound: badFX"));
        Assert.Equal(new[] { true, true, false }, game.checkPoints.Select(c => c.transform.GetChild(0).gameObject.activeSelf));
        Runner.Execute("down ground");
        Runner.Execute("wait 2");
        Assert.Equal(RigidbodyType2D.Static, body.bodyType);
        Assert.InRange(SheepX, 25f, 25.1f);
    }
}
