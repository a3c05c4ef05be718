using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.Visual;

public static partial class Scenes
{
    /// <summary>
    /// Turtle Bricker: two level prefabs drawn from maps, one token per cell: "." empty, "T" the turtle's start,
    /// "R"/"G"/"B" a red/green/blue brick, "B>" / "&lt;G" an arrow brick of that colour pointing right / left.
    /// Cell row r, column c is "rRcC" at (c, -r) in the level's "grid"; its brick is "rRcC/brick" (1 x 1).
    /// Row 0 is left empty (the slide looks at the row above a brick). Under the grid lie the floor boxes
    /// "platform" (lost) and one "goodExit" (won); the turtle (0.8 x 0.8, dynamic body) starts just above its brick.
    /// The "replay" button sits left of the grid.
    /// </summary>
    public static void TurtleBrickerLevelManager()
    {
        TurtleBrickerLevelManager manager = new GameObject("TurtleBrickerLevelManager").AddComponent<TurtleBrickerLevelManager>();
        manager.levels = new TurtleBricker[]
        {
            Level("level1", 2, new[] { "T . .", "G R .", "G R .", "G R .", "B> G> ." }),
            Level("level2", 0, new[] { ". . . .", ". B B T", ". R R R", ". B <G <B", ". <R G G" }),
        };
        manager.replayButton = Box(null, "replay", new Vector3(-3, -2, 0), Vector2.one);
        manager.clickFX = Clip("clickFX", 22050);
        manager.goodFX = Clip("goodFX");
        manager.badFX = Clip("badFX");

        TurtleBricker Level(string name, int exitColumn, string[] map)
        {
            GameObject levelObject = new GameObject(name);
            TurtleBricker level = levelObject.AddComponent<TurtleBricker>();
            GameObject gridObject = Child(levelObject, "grid", Vector3.zero);
            string[][] cells = System.Array.ConvertAll(map, row => row.Split(' '));
            int rows = cells.Length, cols = cells[0].Length;
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < cols; c++)
                {
                    string token = cells[r][c];
                    GameObject cell = Child(gridObject, "r" + r + "c" + c, new Vector3(c, -r, 0));
                    if (token == "T")
                    {
                        level.turtle = Box(levelObject, "turtle", new Vector3(c, -r, 0), new Vector2(0.8f, 0.8f));
                    }
                    else if (token != ".")
                    {
                        Brick(cell, token);
                    }
                }
            }
            GridRep grid = gridObject.AddComponent<GridRep>();
            grid.rows = rows;
            grid.cols = cols;
            level.grid = grid;

            // The turtle's looks: 0 idle, 1 moving, 2 sliding.
            level.turtleRigidBody2D = level.turtle.AddComponent<Rigidbody2D>();
            level.turtleCoords = level.turtle.AddComponent<BrickController>();
            foreach (string look in new[] { "idle", "moving", "sliding" })
            {
                Child(level.turtle, look, level.turtle.transform.position);
            }
            level.turtleSequence = level.turtle.AddComponent<ObjectSequence>();

            for (int c = 0; c < cols; c++)
            {
                Box(levelObject, c == exitColumn ? "goodExit" : "platform", new Vector3(c, -rows, 0), Vector2.one);
            }
            level.progressBarFill = Child(Child(levelObject, "progressBar", new Vector3(-2, 0, 0)), "fill", new Vector3(-2, 0, 0)).transform;
            Engine.MakePrefab(levelObject);
            return level;
        }

        // A brick: its ObjectSequence shows one look named "KIND_brick" or "KIND_arrow" holding the hidden "pop"
        // (shown when the brick clears, then gone) and, on an arrow, "direction" (turned 180 degrees for left).
        void Brick(GameObject cell, string token)
        {
            GameObject brick = Box(cell, "brick", cell.transform.position, Vector2.one);
            brick.AddComponent<BrickController>();
            string colour = token.Trim('<', '>');
            string kind = colour == "R" ? "red" : colour == "G" ? "green" : "blue";
            GameObject look = Child(brick, kind + (token.Length > 1 ? "_arrow" : "_brick"), cell.transform.position);
            Hidden(look, "pop").AddComponent<ParticleSystemCleaner>().duration = 0.3f;
            if (token.Length > 1)
            {
                Child(look, "direction", cell.transform.position).transform.rotation =
                    token.StartsWith("<") ? Quaternion.Euler(new Vector3(0, 0, 180)) : Quaternion.identity;
            }
            brick.AddComponent<ObjectSequence>();
        }
    }
}
