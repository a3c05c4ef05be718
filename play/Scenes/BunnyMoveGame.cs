using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;

public static partial class Scenes
{
    /// <summary>
    /// Bunny Move: a 4 x 4 GridRep (cell row r, column c is "rRcC" at (c, -r)) with the bunny in r0c0,
    /// three questions of 2, 3 and 3 moves that stay inside the grid, a star per question, the "relisten" button.
    /// </summary>
    public static void BunnyMoveGame()
    {
        const int size = 4;

        GameObject game = new GameObject("BunnyMoveGame");
        BunnyMoveGame bunnyMove = game.AddComponent<BunnyMoveGame>();

        GameObject gridObject = new GameObject("grid");
        for (int r = 0; r < size; r++)
        {
            for (int c = 0; c < size; c++)
            {
                Child(gridObject, "r" + r + "c" + c, new Vector3(c, -r, 0)).AddComponent<BoxCollider2D>().size = Vector2.one;
            }
        }
        GridRep grid = gridObject.AddComponent<GridRep>();
        grid.rows = size;
        grid.cols = size;
        bunnyMove.grid = grid;

        bunnyMove.bunny = Child(gridObject.transform.GetChild(0).gameObject, "bunny", Vector3.zero).AddComponent<Animator>();
        bunnyMove.bunny.defaultState = "idle";

        var R = global::BunnyMoveGame.MoveDirection.RIGHT;
        var L = global::BunnyMoveGame.MoveDirection.LEFT;
        var D = global::BunnyMoveGame.MoveDirection.DOWN;
        bunnyMove.directions = new[] { R, D, R, R, D, L, D, L };
        bunnyMove.directionsToGive = new[] { 2, 3, 3 };

        bunnyMove.speechFX = new AudioClip[4];
        string[] words = { "down", "up", "left", "right" };
        for (int i = 0; i < words.Length; i++)
        {
            bunnyMove.speechFX[i] = AudioClip.Create(words[i], 22050, 1, 44100, false);
        }
        bunnyMove.goodFX = AudioClip.Create("goodFX", 44100, 1, 44100, false);
        bunnyMove.badFX = AudioClip.Create("badFX", 44100, 1, 44100, false);

        bunnyMove.stars = new ObjectSequence[bunnyMove.directionsToGive.Length];
        for (int q = 0; q < bunnyMove.stars.Length; q++)
        {
            GameObject star = Child(null, "star" + q, new Vector3(5, -q, 0));
            Child(star, "empty", star.transform.position);
            Child(star, "full", star.transform.position);
            bunnyMove.stars[q] = star.AddComponent<ObjectSequence>();
        }

        bunnyMove.relistenButton = Child(null, "relisten", new Vector3(-2, 0, 0));
        bunnyMove.relistenButton.AddComponent<BoxCollider2D>().size = Vector2.one;

        GameObject lives = new GameObject("LifeHUD");
        for (int i = 0; i < 3; i++)
        {
            Child(lives, "life" + i, new Vector3(-2 + i, 2, 0));
        }
        bunnyMove.lifeHUD = lives.AddComponent<LifeHUD>();

        GameObject effect = new GameObject("goodEffect");
        effect.AddComponent<ParticleSystemCleaner>().duration = 0.5f;
        bunnyMove.goodEffectPrefab = Engine.MakePrefab(effect).GetComponent<ParticleSystemCleaner>();

        static GameObject Child(GameObject parent, string name, Vector3 at)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.parent = parent.transform;
            }
            go.transform.position = at;
            return go;
        }
    }
}
