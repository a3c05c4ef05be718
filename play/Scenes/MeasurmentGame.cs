/*
 * Builds the measurement scene: nine number buttons, two sets of three things, and a highlight and
 * an answer display for each unit row. Set makes each thing a child of its set parent and gives it
 * one row per unit, holding as many unit children as that thing's count. Each MeasurmentElement
 * keeps its row transforms in the order of rows, so its row r lines up with highlights[r] and
 * numbers[r].
 */
using UnityEngine;
using EduUtils.Visual;

public static partial class Scenes
{
    /// <summary>
    /// Measurment game: number buttons "1".."9"; two set parents "firstSet" and "secondSet" with three
    /// things each, every thing measured in "cubes", "clips" and "spans" (the unit children are the answer),
    /// a highlight and an answer display ("n1".."n9") per row.
    /// </summary>
    public static void MeasurmentGame()
    {
        string[] rows = { "cubes", "clips", "spans" };
        // Nine answer children, so child k is named "n" + (k + 1).
        string[] answers = { "n1", "n2", "n3", "n4", "n5", "n6", "n7", "n8", "n9" };

        MeasurmentGame game = new GameObject("MeasurmentGame").AddComponent<MeasurmentGame>();

        GameObject buttons = new GameObject("numberButtons");
        game.numberButtons = new GameObject[9];
        for (int n = 1; n <= 9; n++)
        {
            // Button n goes into slot n - 1 at x = n - 5, so the buttons run from x = -4 to 4.
            game.numberButtons[n - 1] = Box(buttons, n.ToString(), new Vector3(n - 5, -3.5f, 0), new Vector2(0.9f, 0.9f));
        }

        game.setParents = new GameObject[] { new GameObject("firstSet"), new GameObject("secondSet") };
        // Each tuple holds the counts for cubes, clips and spans, in the order of rows; the pencil
        // gets 3 cubes, 5 clips and 2 spans.
        game.firstSet = Set(game.setParents[0], rows, ("pencil", 3, 5, 2), ("book", 4, 7, 2), ("shoe", 5, 8, 3));
        game.secondSet = Set(game.setParents[1], rows, ("table", 9, 6, 4), ("door", 8, 9, 6), ("bed", 7, 4, 5));

        game.highlights = new GameObject[rows.Length];
        game.numbers = new ObjectSequence[rows.Length];
        for (int r = 0; r < rows.Length; r++)
        {
            // Rows are 1.5 apart from y = 2 (cubes 2, clips 0.5, spans -1), the same heights Set
            // uses.
            game.highlights[r] = Child(null, rows[r] + "Highlight", new Vector3(-6, 2 - 1.5f * r, 0));
            game.numbers[r] = Sequence(null, rows[r] + "Answer", new Vector3(6, 2 - 1.5f * r, 0), answers);
        }

        game.lifeHUD = Lives(-7, 4);
        game.goodEffectPrefab = Effect("goodEffect", 1f);
        game.goodFX = Clip("goodFX");
        game.badFX = Clip("badFX");

        // Things under parent, each with one row per unit holding that many unit children.
        static MeasurmentElement[] Set(GameObject parent, string[] rows, params (string name, int a, int b, int c)[] things)
        {
            MeasurmentElement[] set = new MeasurmentElement[things.Length];
            for (int t = 0; t < things.Length; t++)
            {
                GameObject thing = Child(parent, things[t].name, Vector3.zero);
                // counts has three entries, so rows must have no more than three.
                int[] counts = { things[t].a, things[t].b, things[t].c };
                set[t] = thing.AddComponent<MeasurmentElement>();
                set[t].measurmentSets = new Transform[rows.Length];
                for (int r = 0; r < rows.Length; r++)
                {
                    GameObject row = Child(thing, rows[r], new Vector3(-4, 2 - 1.5f * r, 0));
                    for (int k = 0; k < counts[r]; k++)
                    {
                        // The unit's name is the row's name without its trailing 's' ("cubes"
                        // gives "cube"), and unit k sits k to the right of x = -4.
                        Child(row, rows[r].TrimEnd('s'), new Vector3(-4 + k, 2 - 1.5f * r, 0));
                    }
                    set[t].measurmentSets[r] = row.transform;
                }
            }
            return set;
        }
    }
}
