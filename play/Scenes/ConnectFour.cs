/*
 * Builds the Connect Four scene: a CellGrid of 6 rows by 7 columns whose cells each hold four
 * hidden line highlights, a colour selector that points back at the game component, a row of
 * column markers per colour, the two piece prefabs, the score digits, lives and effects. The
 * ConnectFour component is disabled right after it is added and is then wired to the grid,
 * markers, pieces and scores. Local functions build the marker rows and the prefabs.
 */
using UnityEngine;
using EduUtils.Visual;

public static partial class Scenes
{
    /// <summary>
    /// Connect Four: a 6 x 7 CellGrid (cell row r, column c at (c, -r), row 0 on top), the red and blue
    /// column markers "col0".."col6" above it, the colour selectors, lives and the two score digits.
    /// </summary>
    public static void ConnectFour()
    {
        const int rows = 6;
        const int cols = 7;

        GameObject game = new GameObject("ConnectFour");
        ConnectFour connectFour = game.AddComponent<ConnectFour>();
        // Disabled as soon as it is added; nothing in this method turns it back on.
        connectFour.enabled = false;

        GameObject gridObject = new GameObject("CellGrid");
        string[] lines = { "lineH", "lineV", "lineUpRight", "lineUpLeft" };
        for (int r = 0; r < rows; r++)
        {
            for (int c = 0; c < cols; c++)
            {
                // Cells are placed at (c, -r), so row 0 is at y 0 and row 5 at y -5; r2c3 sits at
                // (3, -2).
                GameObject cellObject = Child(gridObject, "r" + r + "c" + c, new Vector3(c, -r, 0));
                Cell cell = cellObject.AddComponent<Cell>();
                cell.highlights = new GameObject[4];
                // Highlight index follows lines: 0 lineH, 1 lineV, 2 lineUpRight, 3 lineUpLeft,
                // each created hidden.
                for (int h = 0; h < 4; h++)
                {
                    cell.highlights[h] = Hidden(cellObject, lines[h]);
                }
            }
        }
        CellGrid grid = gridObject.AddComponent<CellGrid>();
        grid.rows = rows;
        grid.cols = cols;

        GameObject selectorObject = new GameObject("PlayerColorSelector");
        PlayerColorSelector selector = selectorObject.AddComponent<PlayerColorSelector>();
        // Both selectors sit at y 3, above the board, and each gets a 2 x 1 box collider as its
        // click area.
        selector.blueSelector = Child(selectorObject, "blueSelector", new Vector3(1.5f, 3, 0));
        selector.redSelector = Child(selectorObject, "redSelector", new Vector3(4.5f, 3, 0));
        selector.blueSelector.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
        selector.redSelector.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
        selector.gameControler = connectFour;

        connectFour.grid = grid;
        connectFour.redIndicators = Indicators("redIndicators", cols);
        connectFour.blueIndicators = Indicators("blueIndicators", cols);
        connectFour.redPiece = Piece("redJeton");
        connectFour.bluePiece = Piece("blueJeton");
        // Index 0 is the blue score at x -2, left of the board; index 1 is the red score at x 8,
        // right of it.
        connectFour.numbers = new ObjectSequence[]
        {
            Digits(null, "blueScore", new Vector3(-2, 0, 0)),
            Digits(null, "redScore", new Vector3(8, 0, 0)),
        };

        connectFour.lifeHUD = Lives(8, 3);
        connectFour.goodEffectPrefab = Effect("goodEffect", 1f);
        connectFour.goodFX = Clip("goodFX");
        connectFour.badFX = Clip("badFX");

        // One colour's column markers "col0".., each with a 1 x 1 collider above its column and an
        // inactive "highlight"; they start hidden, the human's turn shows them.
        static ColIndicator[] Indicators(string name, int cols)
        {
            GameObject holder = new GameObject(name);
            ColIndicator[] indicators = new ColIndicator[cols];
            for (int c = 0; c < cols; c++)
            {
                // Marker c sits at (c, 1.5), above column c of a board whose top row is at y 0.
                GameObject marker = Box(holder, "col" + c, new Vector3(c, 1.5f, 0), Vector2.one);
                indicators[c] = marker.AddComponent<ColIndicator>();
                indicators[c].colIndex = c;
                indicators[c].highlight = Hidden(marker, "highlight");
                marker.SetActive(false);
            }
            return indicators;
        }

        // A piece is a bare GameObject carrying only a Jeton, turned into a prefab; the returned
        // Jeton belongs to that prefab.
        static Jeton Piece(string name)
        {
            Jeton piece = new GameObject(name).AddComponent<Jeton>();
            Engine.MakePrefab(piece.gameObject);
            return piece;
        }
    }
}
