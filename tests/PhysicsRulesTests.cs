/*
 * Checks physics-driven helpers against the engine's 2D simulation. It covers trigger and
 * collision forwarding by ColliderEventSystem, the launch velocity from Geom.launchObj, and
 * RocketChar's jump and hit reporting. Box builds a positioned BoxCollider2D, and Ball adds a
 * Rigidbody2D to a 0.5-unit box. Each test sets up a small scene in Engine.Load, then steps or
 * runs time.
 */
using System.Collections.Generic;
using EduUtils.Characters;
using EduUtils.Events;
using EduUtils.GameUtil;
using UnityEngine;
using Xunit;

public class PhysicsRulesTests
{
    private static GameObject Box(string name, Vector3 at, Vector2 size, bool trigger = false)
    {
        GameObject go = new GameObject(name);
        go.transform.position = at;
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }

    private static Rigidbody2D Ball(Vector3 at) => Box("ball", at, new Vector2(0.5f, 0.5f)).AddComponent<Rigidbody2D>();

    [Fact]
    public void ColliderEventSystemForwardsEachMessageWithTheOtherCollider()
    {
        List<string> seen = new List<string>();
        Engine.Reset(1);
        Engine.Load(() =>
        {
            // The ball falls from y = 4 through the trigger zone spanning 1.5 to 2.5, then lands
            // on the floor whose top is at y = 0, so the order is in, out, hit.
            Box("zone", new Vector3(0, 2, 0), new Vector2(2, 1), true);
            Box("floor", new Vector3(0, -0.5f, 0), new Vector2(4, 1));
            ColliderEventSystem events = Ball(new Vector3(0, 4, 0)).gameObject.AddComponent<ColliderEventSystem>();
            events.TriggerEntered += (target, other) => seen.Add("in " + other.name);
            events.TriggerExited += (target, other) => seen.Add("out " + other.name);
            events.ColliderEntered += (target, other) => seen.Add("hit " + other.name);
        });
        Engine.Run(3);
        Assert.Equal(new[] { "in zone", "out zone", "hit floor" }, seen);
    }

    [Theory]
    [InlineData(4f, 1f, 9f, 1f)]
    [InlineData(-5f, -2f, 10f, 2f)]
    public void LaunchObjFliesThroughTheTarget(float toX, float toY, float speed, float gravityScale)
    {
        Rigidbody2D body = null;
        Engine.Reset(1);
        Engine.Load(() => body = Ball(Vector3.zero));
        body.gravityScale = gravityScale;
        Vector3 to = new Vector3(toX, toY, 0);
        Geom.launchObj(body, Vector3.zero, to, speed);
        // Only the speed is fixed by the caller; the velocity's magnitude must match it to three
        // decimals.
        Assert.Equal(speed, body.velocity.magnitude, 3);

        Vector2 before = body.position;
        // Steps until the ball passes the target's x or drops below -20, which stops a miss from
        // looping forever.
        while (System.Math.Abs(body.position.x) < System.Math.Abs(toX) && body.position.y > -20)
        {
            before = body.position;
            Engine.Step();
        }
        Vector2 after = body.position;
        // Interpolates linearly between the last two positions to get y where x equals toX: before
        // (3.8, 1.2) and after (4.1, 0.9) give 1.2 + (-0.3)(0.2 / 0.3) = 1.0.
        float yAtTarget = before.y + (after.y - before.y) * (toX - before.x) / (after.x - before.x);
        Assert.InRange(yAtTarget, toY - 0.1f, toY + 0.1f);
    }

    [Fact]
    public void RocketCharJumpsToItsHeightAndReportsHitsOnlyWhileItCanMove()
    {
        RocketChar pig = null;
        List<Vector2> hits = new List<Vector2>();
        Engine.Reset(1);
        Engine.Load(() =>
        {
            Box("floor", new Vector3(0, -0.5f, 0), new Vector2(4, 1));
            // The ball's centre at 0.25 with a 0.25 half-height puts its bottom on the floor top
            // at y = 0.
            pig = Ball(new Vector3(0, 0.25f, 0)).gameObject.AddComponent<RocketChar>();
            pig.RocketCharHit += (p, other, col) => hits.Add(col.contacts[0].point);
        });
        Engine.Run(0.5f);
        Assert.Single(hits);
        // The contact point lies on the floor top, at y = 0.
        Assert.Equal(0f, hits[0].y, 2);

        pig.addJump();
        // addJump sets the velocity straight up at jumpForce.
        Assert.Equal(new Vector2(0, pig.jumpForce), pig.body.velocity);
        float top = 0f;
        for (int i = 0; i < 120; i++)
        {
            Engine.Step();
            // Height of the ball's bottom above the floor: its centre y minus the 0.25
            // half-height.
            top = System.Math.Max(top, pig.body.position.y - 0.25f);
        }
        // The peak is v² / (2g) with g = 9.81, so a jumpForce of 5 gives 25 / 19.62 ≈ 1.27.
        float expected = pig.jumpForce * pig.jumpForce / (2 * 9.81f);
        Assert.InRange(top, expected - 0.2f, expected + 0.2f);

        // With canMove false, the landing must add no hit, and the body is expected to settle and
        // sleep.
        pig.canMove = false;
        Engine.Run(2);
        Assert.Single(hits);
        Assert.True(pig.body.IsSleeping());
    }
}
