using UnityEngine;
using EduUtils.Interface;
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
            GameObject button = new GameObject(senses[s]);
            button.transform.position = new Vector3(-4 + 2 * s, -3, 0);
            button.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
            Child(button, "anim", button.transform.position).AddComponent<Animator>().defaultState = "idle";
            senseType.senseButtons[s] = button;

            GameObject holder = new GameObject("question");
            holder.transform.position = new Vector3(0, 2, 0);
            for (int q = 0; q < pictures[s].Length; q++)
            {
                Child(holder, pictures[s][q], holder.transform.position);
                senseType.speechFX[s * 2 + q] = Clip("voice_" + pictures[s][q]);
            }
            senseType.senseQuestionsHolders[s] = holder.AddComponent<ObjectSequence>();
        }

        senseType.relistenButton = new GameObject("relisten");
        senseType.relistenButton.transform.position = new Vector3(4, 2, 0);
        senseType.relistenButton.AddComponent<BoxCollider2D>().size = Vector2.one;

        GameObject lives = new GameObject("LifeHUD");
        for (int i = 0; i < 3; i++)
        {
            Child(lives, "life" + i, new Vector3(-5 + i, 4, 0));
        }
        senseType.lifeHUD = lives.AddComponent<LifeHUD>();

        GameObject effect = new GameObject("goodEffect");
        effect.AddComponent<ParticleSystemCleaner>().duration = 1f;
        senseType.goodEffectPrefab = Engine.MakePrefab(effect).GetComponent<ParticleSystemCleaner>();

        senseType.goodFX = Clip("goodFX");
        senseType.badFX = Clip("badFX");

        // One second of sound.
        static AudioClip Clip(string name)
        {
            return AudioClip.Create(name, 44100, 1, 44100, false);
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
