using UnityEngine;
using EduUtils.Interface;
using EduUtils.Visual;

public static partial class Scenes
{
    /// <summary>
    /// Minefield: two level prefabs, "level0" (4 x 4, two bombs) and "level1" (5 x 5, four bombs). Each has a
    /// MinefieldGrid "grid" of cells "r0c0".. (row r, column c at (c, -r), row 0 on top), the palette "flag0".."flag3"
    /// (faces red, blue, green, yellow), and the clue pairs "rowClue0"/"colClue0".. whose shown child is the row and
    /// column of bomb i (row-major order). Beside them: "replay", the "LifeHUD" with three lives.
    /// </summary>
    public static void MinefieldLevelManager()
    {
        GameObject game = new GameObject("MinefieldLevelManager");
        MinefieldLevelManager manager = game.AddComponent<MinefieldLevelManager>();

        string[] faces = { "red", "blue", "green", "yellow" };

        GameObject flagObject = new GameObject("flag");
        foreach (string face in faces)
        {
            Child(flagObject, face, Vector3.zero);
        }
        ObjectSequence flagPrefab = flagObject.AddComponent<ObjectSequence>();
        Engine.MakePrefab(flagObject);

        GameObject mouse = new GameObject("mouse");
        Animator animator = mouse.AddComponent<Animator>();
        animator.defaultState = "walk";
        animator.enabled = false;
        Engine.MakePrefab(mouse);

        GameObject explosion = new GameObject("explosion");
        explosion.AddComponent<ParticleSystemCleaner>().duration = 1f;
        ParticleSystemCleaner explosionPrefab = Engine.MakePrefab(explosion).GetComponent<ParticleSystemCleaner>();

        // S spawn, E exit, B bomb.
        manager.levels = new MinefieldLevel[]
        {
            Level("level0", new[] { "...E", ".B..", "..B.", "S..." }),
            Level("level1", new[] { "..B.E", ".B...", "...B.", "B....", "S...." }),
        };

        manager.replayButton = new GameObject("replay");
        manager.replayButton.transform.position = new Vector3(8, 2, 0);
        manager.replayButton.AddComponent<BoxCollider2D>().size = Vector2.one;

        GameObject lives = new GameObject("LifeHUD");
        for (int i = 0; i < 3; i++)
        {
            Child(lives, "life" + i, new Vector3(-3 + i, 2, 0));
        }
        manager.lifeHUD = lives.AddComponent<LifeHUD>();

        manager.clickFX = AudioClip.Create("clickFX", 4410, 1, 44100, false);
        manager.goodFX = AudioClip.Create("goodFX", 44100, 1, 44100, false);
        manager.boomFX = AudioClip.Create("boomFX", 44100, 1, 44100, false);

        MinefieldLevel Level(string name, string[] map)
        {
            int rows = map.Length;
            int cols = map[0].Length;
            GameObject root = new GameObject(name);
            MinefieldLevel level = root.AddComponent<MinefieldLevel>();

            GameObject gridObject = Child(root, "grid", Vector3.zero);
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < cols; c++)
                {
                    GameObject cellObject = Child(gridObject, "r" + r + "c" + c, new Vector3(c, -r, 0));
                    cellObject.AddComponent<BoxCollider2D>().size = Vector2.one;
                    MinefieldCell cell = cellObject.AddComponent<MinefieldCell>();
                    cell.isSpawn = map[r][c] == 'S';
                    cell.isExit = map[r][c] == 'E';
                    cell.hasBomb = map[r][c] == 'B';
                }
            }
            level.grid = gridObject.AddComponent<MinefieldGrid>();
            level.grid.rows = rows;
            level.grid.cols = cols;

            level.flags = new ObjectSequence[faces.Length];
            level.rowIndicators = new ObjectSequence[faces.Length];
            level.colIndicators = new ObjectSequence[faces.Length];
            for (int i = 0; i < faces.Length; i++)
            {
                level.flags[i] = Sequence(root, "flag" + i, new Vector3(7, -i, 0), faces);
                level.flags[i].CurrentChildIndex = i;
                level.rowIndicators[i] = Sequence(root, "rowClue" + i, new Vector3(-3, -i, 0), Digits(rows));
                level.colIndicators[i] = Sequence(root, "colClue" + i, new Vector3(-2, -i, 0), Digits(cols));
            }

            level.flagPrefab = flagPrefab;
            level.charPrefab = mouse;
            level.explosionPrefab = explosionPrefab;
            Engine.MakePrefab(root);
            return level;
        }

        static string[] Digits(int count)
        {
            string[] digits = new string[count];
            for (int d = 0; d < count; d++)
            {
                digits[d] = d.ToString();
            }
            return digits;
        }

        // An ObjectSequence whose children are the named images.
        static ObjectSequence Sequence(GameObject parent, string name, Vector3 at, string[] images)
        {
            GameObject holder = Child(parent, name, at);
            foreach (string image in images)
            {
                Child(holder, image, at);
            }
            return holder.AddComponent<ObjectSequence>();
        }

        static GameObject Child(GameObject parent, string name, Vector3 at)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            go.transform.position = at;
            return go;
        }
    }
}
