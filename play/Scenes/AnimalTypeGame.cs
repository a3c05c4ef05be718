using UnityEngine;
using EduUtils.Interface;
using EduUtils.Visual;

public static partial class Scenes
{
    /// <summary>
    /// Animal Type: one holder per type under "Animals" (its children are that type's animals, one shown
    /// at a time) and a target per type under "Targets", named like its holder. The targets come first,
    /// so `click bird` finds the target, not the holder.
    /// </summary>
    public static void AnimalTypeGame()
    {
        string[] types = { "mammal", "bird", "fish", "reptile" };
        string[][] animals =
        {
            new[] { "dog", "cat", "horse" },
            new[] { "owl", "duck", "eagle" },
            new[] { "shark", "trout", "carp" },
            new[] { "snake", "turtle", "lizard" },
        };

        GameObject game = new GameObject("AnimalTypeGame");
        AnimalTypeGame typeGame = game.AddComponent<AnimalTypeGame>();

        GameObject targets = new GameObject("Targets");
        typeGame.targets = new GameObject[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            typeGame.targets[i] = Child(targets, types[i], new Vector3(i * 3 - 4.5f, -3, 0));
            typeGame.targets[i].AddComponent<BoxCollider2D>().size = new Vector2(2.5f, 2);
        }

        GameObject shown = new GameObject("Animals");
        typeGame.animalHolders = new ObjectSequence[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            GameObject holder = Child(shown, types[i], new Vector3(0, 1, 0));
            foreach (string animal in animals[i])
            {
                Child(holder, animal, holder.transform.position);
            }
            typeGame.animalHolders[i] = holder.AddComponent<ObjectSequence>();
        }

        GameObject lives = new GameObject("LifeHUD");
        for (int i = 0; i < 3; i++)
        {
            Child(lives, "life" + i, new Vector3(6 + i, 4, 0));
        }
        typeGame.lifeHUD = lives.AddComponent<LifeHUD>();

        GameObject effect = new GameObject("goodEffect");
        effect.AddComponent<ParticleSystemCleaner>().duration = 1f;
        typeGame.goodEffectPrefab = Engine.MakePrefab(effect).GetComponent<ParticleSystemCleaner>();

        typeGame.goodFX = AudioClip.Create("goodFX", 44100, 1, 44100, false);
        typeGame.badFX = AudioClip.Create("badFX", 44100, 1, 44100, false);

        static GameObject Child(GameObject parent, string name, Vector3 at)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            go.transform.position = at;
            return go;
        }
    }
}
