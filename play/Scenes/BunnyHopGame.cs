using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Bunny Hop: 16 colonies "colony0".. in a row 4.81 apart inside the scrolling "holder" (enough for five
    /// rounds of jumps up to three ahead); each shows a number "1".."10" on its sign,
    /// "10" until a round numbers it. The bunny starts on colony0.
    /// </summary>
    public static void BunnyHopGame()
    {
        const int count = 16;
        string[] numbers = { "1", "2", "3", "4", "5", "6", "7", "8", "9", "10" };

        GameObject game = new GameObject("BunnyHopGame");
        BunnyHopGame bunnyHop = game.AddComponent<BunnyHopGame>();

        bunnyHop.holder = new GameObject("holder");
        for (int i = 0; i < count; i++)
        {
            Vector3 at = new Vector3(4.81f * i, 0, 0);
            GameObject colonyObject = Box(bunnyHop.holder, "colony" + i, at, new Vector2(4, 2));
            AntColony colony = colonyObject.AddComponent<AntColony>();
            colony.positionInRow = i;
            colony.hasBunny = i == 0;
            colony.sign = Child(colonyObject, "sign", at + Vector3.up);
            colony.numberSequeunce = Sequence(colony.sign, "numbers", at + Vector3.up, numbers);
            colony.numberSequeunce.CurrentChildIndex = 9;
            colony.antAnimator = Child(colonyObject, "ants", at).AddComponent<Animator>();
            colony.antAnimator.defaultState = "idle";
            colony.jumpTarget = Child(colonyObject, "jumpTarget", at + Vector3.up * 2).transform;
            colony.jumpTarget.gameObject.SetActive(i == 0);
            bunnyHop.antColonies.Add(colony);
        }

        bunnyHop.bunny = Child(bunnyHop.antColonies[0].jumpTarget.gameObject, "bunny", Vector3.up * 2).AddComponent<Animator>();
        bunnyHop.bunny.defaultState = "idle";

        bunnyHop.lifeHUD = Lives(0, 4);
        bunnyHop.goodFX = Clip("goodFX");
        bunnyHop.badFX = Clip("badFX");
        bunnyHop.goodEffectPrefab = Effect("goodEffect", 0.5f);
    }
}
