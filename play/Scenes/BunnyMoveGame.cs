/*
 * Builds the Bunny Move scene: a 4 x 4 grid of one-unit boxes under "grid" with a GridRep set to 4
 * rows and 4 columns, the bunny Animator under the first cell, and a fixed list of eight moves
 * split into questions of 2, 3 and 3. It also makes the four spoken direction clips, a two-state
 * star per question, the relisten button, lives and the effect.
 */
using UnityEngine;
using EduUtils.GameUtil;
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
                // Cells are added row by row, so child index r * 4 + c is cell rRcC; child 6 is
                // r1c2 at (2, -1).
                Box(gridObject, "r" + r + "c" + c, new Vector3(c, -r, 0), Vector2.one);
            }
        }
        GridRep grid = gridObject.AddComponent<GridRep>();
        grid.rows = size;
        grid.cols = size;
        bunnyMove.grid = grid;

        // GetChild(0) is r0c0, the first cell made, whose position is the origin that Vector3.zero
        // gives.
        bunnyMove.bunny = Child(gridObject.transform.GetChild(0).gameObject, "bunny", Vector3.zero).AddComponent<Animator>();
        bunnyMove.bunny.defaultState = "idle";

        var R = global::BunnyMoveGame.MoveDirection.RIGHT;
        var L = global::BunnyMoveGame.MoveDirection.LEFT;
        var D = global::BunnyMoveGame.MoveDirection.DOWN;
        // Traced from r0c0: R to r0c1, D to r1c1; R, R to r1c3, D to r2c3; L to r2c2, D to r3c2, L
        // to r3c1, every step within rows and columns 0 to 3.
        bunnyMove.directions = new[] { R, D, R, R, D, L, D, L };
        // The counts 2 + 3 + 3 add up to the eight entries of directions.
        bunnyMove.directionsToGive = new[] { 2, 3, 3 };

        bunnyMove.speechFX = new AudioClip[4];
        string[] words = { "down", "up", "left", "right" };
        for (int i = 0; i < words.Length; i++)
        {
            // speechFX holds the clips in the order down, up, left, right, four in all, matching
            // its length.
            bunnyMove.speechFX[i] = Clip(words[i], 22050);
        }
        bunnyMove.goodFX = Clip("goodFX");
        bunnyMove.badFX = Clip("badFX");

        bunnyMove.stars = new ObjectSequence[bunnyMove.directionsToGive.Length];
        for (int q = 0; q < bunnyMove.stars.Length; q++)
        {
            // Each star is an ObjectSequence with children "empty" then "full", stacked downward
            // from (5, 0) one unit per question.
            bunnyMove.stars[q] = Sequence(null, "star" + q, new Vector3(5, -q, 0), new[] { "empty", "full" });
        }

        bunnyMove.relistenButton = Box(null, "relisten", new Vector3(-2, 0, 0), Vector2.one);
        bunnyMove.lifeHUD = Lives(-2, 2);
        bunnyMove.goodEffectPrefab = Effect("goodEffect", 0.5f);
    }
}
