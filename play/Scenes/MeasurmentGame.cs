using UnityEngine;
using EduUtils.Interface;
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

        MeasurmentGame game = new GameObject("MeasurmentGame").AddComponent<MeasurmentGame>();

        GameObject buttons = new GameObject("numberButtons");
        game.numberButtons = new GameObject[9];
        for (int n = 1; n <= 9; n++)
        {
            GameObject button = Child(buttons, n.ToString(), new Vector3(n - 5, -3.5f, 0));
            button.AddComponent<BoxCollider2D>().size = new Vector2(0.9f, 0.9f);
            game.numberButtons[n - 1] = button;
        }

        game.setParents = new GameObject[] { new GameObject("firstSet"), new GameObject("secondSet") };
        game.firstSet = Set(game.setParents[0], rows, ("pencil", 3, 5, 2), ("book", 4, 7, 2), ("shoe", 5, 8, 3));
        game.secondSet = Set(game.setParents[1], rows, ("table", 9, 6, 4), ("door", 8, 9, 6), ("bed", 7, 4, 5));

        game.highlights = new GameObject[rows.Length];
        game.numbers = new ObjectSequence[rows.Length];
        for (int r = 0; r < rows.Length; r++)
        {
            game.highlights[r] = new GameObject(rows[r] + "Highlight");
            game.highlights[r].transform.position = new Vector3(-6, 2 - 1.5f * r, 0);
            GameObject answer = new GameObject(rows[r] + "Answer");
            answer.transform.position = new Vector3(6, 2 - 1.5f * r, 0);
            for (int v = 1; v <= 9; v++)
            {
                Child(answer, "n" + v, answer.transform.position);
            }
            game.numbers[r] = answer.AddComponent<ObjectSequence>();
        }

        GameObject lives = new GameObject("LifeHUD");
        for (int i = 0; i < 3; i++)
        {
            Child(lives, "life" + i, new Vector3(-7 + i, 4, 0));
        }
        game.lifeHUD = lives.AddComponent<LifeHUD>();

        GameObject effect = new GameObject("goodEffect");
        effect.AddComponent<ParticleSystemCleaner>().duration = 1f;
        game.goodEffectPrefab = Engine.MakePrefab(effect).GetComponent<ParticleSystemCleaner>();

        game.goodFX = AudioClip.Create("goodFX", 44100, 1, 44100, false);
        game.badFX = AudioClip.Create("badFX", 44100, 1, 44100, false);

        // Things under parent, each with one row per unit holding that many unit children.
        static MeasurmentElement[] Set(GameObject parent, string[] rows, params (string name, int a, int b, int c)[] things)
        {
            MeasurmentElement[] set = new MeasurmentElement[things.Length];
            for (int t = 0; t < things.Length; t++)
            {
                GameObject thing = Child(parent, things[t].name, Vector3.zero);
                int[] counts = { things[t].a, things[t].b, things[t].c };
                set[t] = thing.AddComponent<MeasurmentElement>();
                set[t].measurmentSets = new Transform[rows.Length];
                for (int r = 0; r < rows.Length; r++)
                {
                    GameObject row = Child(thing, rows[r], new Vector3(-4, 2 - 1.5f * r, 0));
                    for (int k = 0; k < counts[r]; k++)
                    {
                        Child(row, rows[r].TrimEnd('s'), new Vector3(-4 + k, 2 - 1.5f * r, 0));
                    }
                    set[t].measurmentSets[r] = row.transform;
                }
            }
            return set;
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
