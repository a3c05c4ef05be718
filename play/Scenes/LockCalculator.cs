using UnityEngine;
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
            game.numberButtons[n - 1] = Box(buttons, "button" + n, new Vector3(n - 6, -3, 0), new Vector2(0.9f, 0.9f));
        }

        // The shackle stays; the body with its wheels is tweened down to local (0, -1.07).
        GameObject lockObject = Child(null, "lock", new Vector3(6, 0, 0));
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

        game.lifeHUD = Lives(-7, 4);
        game.goodEffectPrefab = Effect("goodEffect", 1f);
        game.goodFX = Clip("goodFX");
        game.badFX = Clip("badFX");
    }
}
