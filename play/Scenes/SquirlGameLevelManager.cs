using UnityEngine;
using EduUtils.Visual;

public static partial class Scenes
{
    /// <summary>
    /// Squirrel cannon: two level prefabs, each a cannon at (-6, -3) whose child "spawnPoint" sits 1 unit along its
    /// aim (so `show` tells where it points), and floating acorns "acorn1".. (static boxes); level 1 has two, level 2
    /// three. Point anywhere to aim; hold the mouse on an acorn ("down acorn1" ... "up", or "click acorn1" for one
    /// shot) to fire the squirrel at it. A shot is cleared when it falls below y = -7. "replay" rebuilds the level.
    /// </summary>
    public static void SquirlGameLevelManager()
    {
        Camera.main.gameObject.AddComponent<EDUCam>();

        SquirlGameLevelManager game = new GameObject("SquirlGameLevelManager").AddComponent<SquirlGameLevelManager>();
        game.clickFX = Clip("clickFX", 22050);
        game.goodFX = Clip("goodFX");
        game.replayButton = Box(null, "replay", new Vector3(-7, 4, 0), Vector2.one);

        GameObject squirrel = Box(null, "squirrel", Vector3.zero, new Vector2(0.5f, 0.5f));
        Rigidbody2D squirrelBody = squirrel.AddComponent<Rigidbody2D>();
        Engine.MakePrefab(squirrel);

        game.levels = new SquirlCannonLevel[]
        {
            Level("level1", squirrelBody, new Vector3(0, -1, 0), new Vector3(4, 1, 0)),
            Level("level2", squirrelBody, new Vector3(-1, 2, 0), new Vector3(3, -2, 0), new Vector3(6, 3, 0)),
        };

        // The default squirlSpeed of 4 reaches about 1.6 m; 15 reaches every acorn here.
        static SquirlCannonLevel Level(string name, Rigidbody2D squirrel, params Vector3[] acorns)
        {
            GameObject root = new GameObject(name);
            SquirlCannonLevel level = root.AddComponent<SquirlCannonLevel>();
            level.squirlSpeed = 15;
            level.squirlPrefab = squirrel;
            level.cannon = Child(root, "cannon", new Vector3(-6, -3, 0)).transform;
            level.spawnPoint = Child(level.cannon.gameObject, "spawnPoint", new Vector3(-5, -3, 0)).transform;
            for (int i = 0; i < acorns.Length; i++)
            {
                Box(root, "acorn" + (i + 1), acorns[i], new Vector2(0.6f, 0.6f));
            }
            Engine.MakePrefab(root);
            return level;
        }
    }
}
