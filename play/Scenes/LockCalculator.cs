using UnityEngine;
using EduUtils.Interface;
using EduUtils.Visual;

public static partial class Scenes
{
    /// <summary>
    /// Lock Calculator: the sum "calcNr1 + calcNr2 = calcResult" on top, number buttons "button1".."button9"
    /// below, and on the right a lock whose body (with four digit wheels and the selector over them) drops open.
    /// </summary>
    public static void LockCalculator()
    {
        const int wheels = 4;

        LockCalculator game = new GameObject("LockCalculator").AddComponent<LockCalculator>();

        game.calcNr1 = Digits(null, "calcNr1", new Vector3(-4, 3, 0));
        new GameObject("plus").transform.position = new Vector3(-3, 3, 0);
        game.calcNr2 = Digits(null, "calcNr2", new Vector3(-2, 3, 0));
        new GameObject("equals").transform.position = new Vector3(-1, 3, 0);
        game.calcResult = Digits(null, "calcResult", new Vector3(0, 3, 0));

        GameObject buttons = new GameObject("numberButtons");
        game.numberButtons = new GameObject[9];
        for (int n = 1; n <= 9; n++)
        {
            GameObject button = Child(buttons, "button" + n, new Vector3(n - 6, -3, 0));
            button.AddComponent<BoxCollider2D>().size = new Vector2(0.9f, 0.9f);
            game.numberButtons[n - 1] = button;
        }

        // The shackle stays; the body with its wheels is tweened down to local (0, -1.07).
        GameObject lockObject = new GameObject("lock");
        lockObject.transform.position = new Vector3(6, 0, 0);
        Child(lockObject, "shackle", new Vector3(6, 1, 0));
        GameObject body = Child(lockObject, "lockBody", new Vector3(6, 0, 0));
        game.lockBody = body.transform;
        game.lockNumbers = new ObjectSequence[wheels];
        GameObject selector = Child(body, "selector", body.transform.position);
        for (int w = 0; w < wheels; w++)
        {
            Vector3 at = new Vector3(4.5f + w, 0, 0);
            game.lockNumbers[w] = Digits(body, "wheel" + w, at);
            Child(selector, "slot" + w, at);
        }
        game.selector = selector.AddComponent<ObjectSequence>();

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

        // A display showing one of its digit children "0".."9" (child index = value).
        static ObjectSequence Digits(GameObject parent, string name, Vector3 at)
        {
            GameObject holder = new GameObject(name);
            if (parent != null)
            {
                holder.transform.parent = parent.transform;
            }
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
