using UnityEngine;
using EduUtils.Interface;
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
        connectFour.enabled = false;

        GameObject gridObject = new GameObject("CellGrid");
        string[] lines = { "lineH", "lineV", "lineUpRight", "lineUpLeft" };
        for (int r = 0; r < rows; r++)
        {
            for (int c = 0; c < cols; c++)
            {
                GameObject cellObject = Child(gridObject, "r" + r + "c" + c, new Vector3(c, -r, 0));
                Cell cell = cellObject.AddComponent<Cell>();
                cell.highlights = new GameObject[4];
                for (int h = 0; h < 4; h++)
                {
                    cell.highlights[h] = Child(cellObject, lines[h], cellObject.transform.position);
                    cell.highlights[h].SetActive(false);
                }
            }
        }
        CellGrid grid = gridObject.AddComponent<CellGrid>();
        grid.rows = rows;
        grid.cols = cols;

        GameObject selectorObject = new GameObject("PlayerColorSelector");
        PlayerColorSelector selector = selectorObject.AddComponent<PlayerColorSelector>();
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
        connectFour.numbers = new ObjectSequence[] { Digits("blueScore", new Vector3(-2, 0, 0)), Digits("redScore", new Vector3(8, 0, 0)) };

        GameObject lives = new GameObject("LifeHUD");
        for (int i = 0; i < 3; i++)
        {
            Child(lives, "life" + i, new Vector3(8 + i, 3, 0));
        }
        connectFour.lifeHUD = lives.AddComponent<LifeHUD>();

        GameObject effect = new GameObject("goodEffect");
        ParticleSystemCleaner cleaner = effect.AddComponent<ParticleSystemCleaner>();
        cleaner.duration = 1f;
        connectFour.goodEffectPrefab = Engine.MakePrefab(effect).GetComponent<ParticleSystemCleaner>();

        connectFour.goodFX = AudioClip.Create("goodFX", 44100, 1, 44100, false);
        connectFour.badFX = AudioClip.Create("badFX", 44100, 1, 44100, false);

        // One colour's column markers "col0".., each with a 1 x 1 collider above its column and an
        // inactive "highlight"; they start hidden, the human's turn shows them.
        static ColIndicator[] Indicators(string name, int cols)
        {
            GameObject holder = new GameObject(name);
            ColIndicator[] indicators = new ColIndicator[cols];
            for (int c = 0; c < cols; c++)
            {
                GameObject marker = Child(holder, "col" + c, new Vector3(c, 1.5f, 0));
                marker.AddComponent<BoxCollider2D>().size = Vector2.one;
                indicators[c] = marker.AddComponent<ColIndicator>();
                indicators[c].colIndex = c;
                indicators[c].highlight = Child(marker, "highlight", marker.transform.position);
                indicators[c].highlight.SetActive(false);
                marker.SetActive(false);
            }
            return indicators;
        }

        static Jeton Piece(string name)
        {
            Jeton piece = new GameObject(name).AddComponent<Jeton>();
            Engine.MakePrefab(piece.gameObject);
            return piece;
        }

        // A score display showing one of its digit children "0".."9".
        static ObjectSequence Digits(string name, Vector3 at)
        {
            GameObject holder = new GameObject(name);
            holder.transform.position = at;
            for (int d = 0; d < 10; d++)
            {
                Child(holder, d.ToString(), at);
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
