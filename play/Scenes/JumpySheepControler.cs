using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Jumpy Sheep: the sheep (0.8 x 0.8, starting at (-2, 0)) bounces on four stretches of ground (top at y = -2:
    /// x -4..4, 5.5..12, 13.5..20, 21.5..28) with 1.5 m gaps between them; checkpoints at x = 7, 15 and 25, each with
    /// a hidden marker. Holding the mouse button anywhere ("down ground", "wait 2", "up") moves the sheep right.
    /// </summary>
    public static void JumpySheepControler()
    {
        float[] groundFrom = { -4, 5.5f, 13.5f, 21.5f };
        float[] groundTo = { 4, 12, 20, 28 };
        for (int i = 0; i < groundFrom.Length; i++)
        {
            Box(null, "ground", new Vector3((groundFrom[i] + groundTo[i]) / 2, -2.5f, 0),
                new Vector2(groundTo[i] - groundFrom[i], 1));
        }

        // A kick of 400 over one 0.02 s step leaves the floor at about 7.8 m/s: a bounce of about 3 m lasting 1.6 s,
        // in which a held button carries the sheep 2.4 m.
        GameObject sheep = Box(null, "sheep", new Vector3(-2, 0, 0), new Vector2(0.8f, 0.8f));
        sheep.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        sheep.AddComponent<Animator>().defaultState = "up";
        JumpySheepControler game = sheep.AddComponent<JumpySheepControler>();
        game.jumpForce = 400;
        game.xSpeed = 1.5f;

        game.checkPoints = CheckPoints(7, 15, 25);

        game.ghostPrefab = Engine.MakePrefab(new GameObject("ghost"));

        game.badFX = Clip("badFX");
        game.goodFX = Clip("goodFX");
        game.boingFX = Clip("boingFX", 11025);
    }
}
