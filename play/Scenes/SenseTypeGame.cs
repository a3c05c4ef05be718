using UnityEngine;
using EduUtils.Visual;

public static partial class Scenes
{
    /// <summary>
    /// Sense Types: five sense buttons in a row (each with an Animator child "anim"), a "question" holder per
    /// sense with two pictures (one shown at a time, at (0, 2)), their voice clips "voice_PICTURE" stored sense
    /// by sense, the relisten button, three lives.
    /// </summary>
    public static void SenseTypeGame()
    {
        string[] senses = { "sight", "hearing", "smell", "taste", "touch" };
        string[][] pictures =
        {
            new[] { "rainbow", "book" },
            new[] { "bell", "drum" },
            new[] { "flower", "soap" },
            new[] { "lemon", "honey" },
            new[] { "kitten", "ice" },
        };

        GameObject game = new GameObject("SenseTypeGame");
        SenseTypeGame senseType = game.AddComponent<SenseTypeGame>();

        senseType.senseButtons = new GameObject[senses.Length];
        senseType.senseQuestionsHolders = new ObjectSequence[senses.Length];
        senseType.speechFX = new AudioClip[senses.Length * 2];
        for (int s = 0; s < senses.Length; s++)
        {
            GameObject button = Box(null, senses[s], new Vector3(-4 + 2 * s, -3, 0), new Vector2(1.5f, 1.5f));
            Child(button, "anim", button.transform.position).AddComponent<Animator>().defaultState = "idle";
            senseType.senseButtons[s] = button;

            GameObject holder = Child(null, "question", new Vector3(0, 2, 0));
            for (int q = 0; q < pictures[s].Length; q++)
            {
                Child(holder, pictures[s][q], holder.transform.position);
                senseType.speechFX[s * 2 + q] = Clip("voice_" + pictures[s][q]);
            }
            senseType.senseQuestionsHolders[s] = holder.AddComponent<ObjectSequence>();
        }

        senseType.relistenButton = Box(null, "relisten", new Vector3(4, 2, 0), Vector2.one);

        senseType.lifeHUD = Lives(-5, 4);
        senseType.goodEffectPrefab = Effect("goodEffect", 1f);
        senseType.goodFX = Clip("goodFX");
        senseType.badFX = Clip("badFX");
    }
}
