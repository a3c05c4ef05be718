using UnityEngine;
using EduUtils.Characters;
using EduUtils.Interface;
using EduUtils.Visual;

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
        GameObject pig = Box(null, "pig", game.spawnPoint.position, new Vector2(0.8f, 0.8f), false);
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
        Box(null, "obstacle1", new Vector3(0, -0.5f, 0), new Vector2(2.4f, 0.6f), false);
        Box(null, "obstacle2", new Vector3(3, 3.5f, 0), new Vector2(2.4f, 0.6f), false);
        Box(null, "ceiling", new Vector3(0, 9, 0), new Vector2(20, 1), true);

        GameObject lives = new GameObject("LifeHUD");
        for (int i = 0; i < 3; i++)
        {
            Child(lives, "life" + i, new Vector3(-8 + i, 8, 0));
        }
        game.lifeHUD = lives.AddComponent<LifeHUD>();

        GameObject explosion = new GameObject("explosion");
        explosion.AddComponent<ParticleSystemCleaner>().duration = 1f;
        game.explosionPrefab = Engine.MakePrefab(explosion).GetComponent<ParticleSystemCleaner>();

        game.goodFX = AudioClip.Create("goodFX", 22050, 1, 44100, false);
        game.badFX = AudioClip.Create("badFX", 44100, 1, 44100, false);

        static GameObject Box(GameObject parent, string name, Vector3 at, Vector2 size, bool trigger)
        {
            GameObject go = Child(parent, name, at);
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.size = size;
            box.isTrigger = trigger;
            return go;
        }

        static GameObject Child(GameObject parent, string name, Vector3 at)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent == null ? null : parent.transform;
            go.transform.position = at;
            return go;
        }
    }
}
