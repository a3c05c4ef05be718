using UnityEngine;
using EduUtils.Visual;

public static partial class Scenes
{
    /// <summary>
    /// Bunny Walk: two level prefabs drawn from text maps (S spawn, C carrot, X obstacle, D door, . walkable).
    /// Cell row r, column c is "rRcC" at (c, -r) inside the level's "grid"; the "replay" button sits left of it.
    /// </summary>
    public static void BunnyWalkLevelManager()
    {
        GameObject game = new GameObject("BunnyWalkLevelManager");
        BunnyWalkLevelManager manager = game.AddComponent<BunnyWalkLevelManager>();

        GameObject bunnyObject = new GameObject("bunny");
        Animator bunnyPrefab = bunnyObject.AddComponent<Animator>();
        bunnyPrefab.defaultState = "idle";
        Engine.MakePrefab(bunnyObject);

        ParticleSystemCleaner carrotEffect = Effect("carrotEffect", 0.5f);

        manager.levels = new BunnyWalkLevel[]
        {
            Level("level1", new[] { "S.C", ".X.", "D.C" }),
            Level("level2", new[] { "C..X", "SX.D", "..C." }),
        };

        manager.replayButton = Box(null, "replay", new Vector3(-3, 0, 0), Vector2.one);
        manager.lifeHUD = Lives(-3, 2);
        manager.goodFX = Clip("goodFX");
        manager.badFX = Clip("badFX");

        // A level prefab: its grid's cells in row-major order, each with a 1 x 1 collider, the hidden
        // highlight (walked), door and carrot, and "tiles" (dark, light, two rock pictures).
        BunnyWalkLevel Level(string name, string[] map)
        {
            GameObject levelObject = new GameObject(name);
            GameObject gridObject = Child(levelObject, "grid", Vector3.zero);
            for (int r = 0; r < map.Length; r++)
            {
                for (int c = 0; c < map[r].Length; c++)
                {
                    char kind = map[r][c];
                    GameObject cellObject = Box(gridObject, "r" + r + "c" + c, new Vector3(c, -r, 0), Vector2.one);
                    BunnyWalkCell cell = cellObject.AddComponent<BunnyWalkCell>();
                    cell.highlight = Hidden(cellObject, "walked");
                    cell.door = Hidden(cellObject, "door");
                    cell.carrot = Hidden(cellObject, "carrot");
                    cell.renderSequeunce = Sequence(cellObject, "tiles", cellObject.transform.position,
                        new[] { "dark", "light", "rock1", "rock2" });
                    cell.CType = kind == 'X' ? BunnyWalkCell.CellType.OBSTACLE
                        : (r + c) % 2 == 0 ? BunnyWalkCell.CellType.WALKABLE_LIGHT : BunnyWalkCell.CellType.WALKABLE_DARK;
                    cell.isSpawn = kind == 'S';
                    cell.isCarrot = kind == 'C';
                    cell.isDestination = kind == 'D';
                }
            }
            BunnyWalkGrid grid = gridObject.AddComponent<BunnyWalkGrid>();
            grid.rows = map.Length;
            grid.cols = map[0].Length;

            BunnyWalkLevel level = levelObject.AddComponent<BunnyWalkLevel>();
            level.grid = grid;
            level.bunnyPrefab = bunnyPrefab;
            level.carrotEffectPrefab = carrotEffect;
            Engine.MakePrefab(levelObject);
            return level;
        }
    }
}
