using UnityEngine;
using EduUtils.Characters;

public static partial class Scenes
{
    /// <summary>
    /// Flying Piggie: the pig (a RocketChar body with an Animator and a "head") drops from the spawn point (0, -5) onto
    /// the first booster "trampoline0" (0, -8.5), which throws it up about 7 m. Steered sideways (arrows or A/D, or the
    /// held mouse button toward the pointer) it takes "Hypno1" (3, -1.5), then "trampoline1" (-1, 3.5), which carries
    /// it into the "ceiling" trigger (y = 9): won. "obstacle1" (0, -0.5) and "obstacle2" (3, 3.5) stand right above the
    /// booster and Hypno1, so a pig that is not steered explodes; below y = -9.47 it has fallen. Hypno1 and trampoline1
    /// are the sparks: a lost life brings them and the first booster back.
    /// </summary>
    public static void FlyingPiggieGame()
    {
        FlyingPiggieGame game = new GameObject("FlyingPiggieGame").AddComponent<FlyingPiggieGame>();

        game.spawnPoint = Child(null, "spawnPoint", new Vector3(0, -5, 0)).transform;
        GameObject pig = Box(null, "pig", game.spawnPoint.position, new Vector2(0.8f, 0.8f));
        game.pig = pig.AddComponent<RocketChar>();
        game.pig.body = pig.AddComponent<Rigidbody2D>();
        game.pigAnimator = pig.AddComponent<Animator>();
        game.pigAnimator.defaultState = "up";
        game.head = Child(pig, "head", pig.transform.position + new Vector3(0.2f, 0.2f, 0)).AddComponent<SpriteRenderer>();
        game.normalHead = new Sprite { name = "normalHead" };
        game.badHead = new Sprite { name = "badHead" };
        game.head.sprite = game.normalHead;

        game.firstBooster = Box(null, "trampoline0", new Vector3(0, -8.5f, 0), new Vector2(2, 0.4f), true);
        game.sparks = new GameObject[]
        {
            Box(null, "Hypno1", new Vector3(3, -1.5f, 0), new Vector2(1, 1), true),
            Box(null, "trampoline1", new Vector3(-1, 3.5f, 0), new Vector2(2, 0.4f), true),
        };
        Box(null, "obstacle1", new Vector3(0, -0.5f, 0), new Vector2(2.4f, 0.6f));
        Box(null, "obstacle2", new Vector3(3, 3.5f, 0), new Vector2(2.4f, 0.6f));
        Box(null, "ceiling", new Vector3(0, 9, 0), new Vector2(20, 1), true);

        game.lifeHUD = Lives(-8, 8);
        game.explosionPrefab = Effect("explosion", 1f);
        game.goodFX = Clip("goodFX", 22050);
        game.badFX = Clip("badFX");
    }
}
