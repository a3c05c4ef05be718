using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Jump Car: the car (a body with two wheels and a trigger bumper in front) starts at x = 0 on the first stretch of
    /// ground (top at y = -2, x -3..8), which ends at a gap; the second stretch runs x 10.5..22. Obstacles "obstacle1"
    /// (x = 5) and "obstacle2" (x = 16) stand on the ground; checkpoints at x = 7, 12 and 20 each have a hidden marker.
    /// A click anywhere (e.g. "click ground") jumps while a wheel is on the ground.
    /// </summary>
    public static void JumpCarGame()
    {
        JumpCarGame game = new GameObject("JumpCarGame").AddComponent<JumpCarGame>();

        Box(null, "ground", new Vector3(2.5f, -2.5f, 0), new Vector2(11, 1));
        Box(null, "ground", new Vector3(16.25f, -2.5f, 0), new Vector2(11.5f, 1));
        Box(null, "obstacle1", new Vector3(5, -1.7f, 0), new Vector2(0.5f, 0.6f)).tag = "Obstacle";
        Box(null, "obstacle2", new Vector3(16, -1.7f, 0), new Vector2(0.5f, 0.6f)).tag = "Obstacle";

        // The car rests with its wheels on the ground; the wheels keep clear of the body's box, so a wheel's
        // overlaps are the ground and what stands on it. Gravity is doubled for a jump of about 4 m over 1.3 s.
        GameObject car = Box(null, "car", new Vector3(0, -1.45f, 0), new Vector2(1.2f, 0.4f));
        game.body = car.AddComponent<Rigidbody2D>();
        game.body.gravityScale = 2;
        game.wheels = new Collider2D[]
        {
            Box(car, "wheelBack", new Vector3(-0.4f, -1.85f, 0), new Vector2(0.3f, 0.3f)).GetComponent<Collider2D>(),
            Box(car, "wheelFront", new Vector3(0.4f, -1.85f, 0), new Vector2(0.3f, 0.3f)).GetComponent<Collider2D>(),
        };
        game.bumper = Box(car, "bumper", new Vector3(0.75f, -1.45f, 0), new Vector2(0.3f, 0.3f), true);

        game.checkPoints = CheckPoints(7, 12, 20);
        game.lifeHUD = Lives(-6, 4);
        game.explosionPrefab = Effect("explosion", 1f);
        game.clickFX = Clip("clickFX", 22050);
        game.goodFX = Clip("goodFX");
        game.boomFX = Clip("boomFX");
    }
}
