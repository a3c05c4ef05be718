using UnityEngine;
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

        ObjectSequence flagPrefab = Sequence(null, "flag", Vector3.zero, faces);
        Engine.MakePrefab(flagPrefab.gameObject);

        GameObject mouse = new GameObject("mouse");
        Animator animator = mouse.AddComponent<Animator>();
        animator.defaultState = "walk";
        animator.enabled = false;
        Engine.MakePrefab(mouse);

        ParticleSystemCleaner explosionPrefab = Effect("explosion", 1f);

        // S spawn, E exit, B bomb.
        manager.levels = new MinefieldLevel[]
        {
            Level("level0", new[] { "...E", ".B..", "..B.", "S..." }),
            Level("level1", new[] { "..B.E", ".B...", "...B.", "B....", "S...." }),
        };

        manager.replayButton = Box(null, "replay", new Vector3(8, 2, 0), Vector2.one);
        manager.lifeHUD = Lives(-3, 2);

        manager.clickFX = Clip("clickFX", 4410);
        manager.goodFX = Clip("goodFX");
        manager.boomFX = Clip("boomFX");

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
                    GameObject cellObject = Box(gridObject, "r" + r + "c" + c, new Vector3(c, -r, 0), Vector2.one);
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
                level.rowIndicators[i] = Sequence(root, "rowClue" + i, new Vector3(-3, -i, 0), DigitNames(rows));
                level.colIndicators[i] = Sequence(root, "colClue" + i, new Vector3(-2, -i, 0), DigitNames(cols));
            }

            level.flagPrefab = flagPrefab;
            level.charPrefab = mouse;
            level.explosionPrefab = explosionPrefab;
            Engine.MakePrefab(root);
            return level;
        }

        static string[] DigitNames(int count)
        {
            string[] digits = new string[count];
            for (int d = 0; d < count; d++)
            {
                digits[d] = d.ToString();
            }
            return digits;
        }
    }
}
