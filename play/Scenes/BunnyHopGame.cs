using UnityEngine;
using EduUtils.Interface;
using EduUtils.Visual;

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

        GameObject game = new GameObject("BunnyHopGame");
        BunnyHopGame bunnyHop = game.AddComponent<BunnyHopGame>();

        bunnyHop.holder = new GameObject("holder");
        for (int i = 0; i < count; i++)
        {
            Vector3 at = new Vector3(4.81f * i, 0, 0);
            GameObject colonyObject = Child(bunnyHop.holder, "colony" + i, at);
            colonyObject.AddComponent<BoxCollider2D>().size = new Vector2(4, 2);
            AntColony colony = colonyObject.AddComponent<AntColony>();
            colony.positionInRow = i;
            colony.hasBunny = i == 0;
            colony.sign = Child(colonyObject, "sign", at + Vector3.up);
            GameObject numbers = Child(colony.sign, "numbers", at + Vector3.up);
            for (int n = 1; n <= 10; n++)
            {
                Child(numbers, n.ToString(), numbers.transform.position);
            }
            colony.numberSequeunce = numbers.AddComponent<ObjectSequence>();
            colony.numberSequeunce.CurrentChildIndex = 9;
            colony.antAnimator = Child(colonyObject, "ants", at).AddComponent<Animator>();
            colony.antAnimator.defaultState = "idle";
            colony.jumpTarget = Child(colonyObject, "jumpTarget", at + Vector3.up * 2).transform;
            colony.jumpTarget.gameObject.SetActive(i == 0);
            bunnyHop.antColonies.Add(colony);
        }

        bunnyHop.bunny = Child(bunnyHop.antColonies[0].jumpTarget.gameObject, "bunny", Vector3.up * 2).AddComponent<Animator>();
        bunnyHop.bunny.defaultState = "idle";

        GameObject lives = new GameObject("LifeHUD");
        for (int i = 0; i < 3; i++)
        {
            Child(lives, "life" + i, new Vector3(i, 4, 0));
        }
        bunnyHop.lifeHUD = lives.AddComponent<LifeHUD>();

        bunnyHop.goodFX = AudioClip.Create("goodFX", 44100, 1, 44100, false);
        bunnyHop.badFX = AudioClip.Create("badFX", 44100, 1, 44100, false);
        GameObject effect = new GameObject("goodEffect");
        effect.AddComponent<ParticleSystemCleaner>().duration = 0.5f;
        bunnyHop.goodEffectPrefab = Engine.MakePrefab(effect).GetComponent<ParticleSystemCleaner>();

        static GameObject Child(GameObject parent, string name, Vector3 at)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            go.transform.position = at;
            return go;
        }
    }
}
