using UnityEngine;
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
            typeGame.targets[i] = Box(targets, types[i], new Vector3(i * 3 - 4.5f, -3, 0), new Vector2(2.5f, 2));
        }

        GameObject shown = new GameObject("Animals");
        typeGame.animalHolders = new ObjectSequence[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            typeGame.animalHolders[i] = Sequence(shown, types[i], new Vector3(0, 1, 0), animals[i]);
        }

        typeGame.lifeHUD = Lives(6, 4);
        typeGame.goodEffectPrefab = Effect("goodEffect", 1f);
        typeGame.goodFX = Clip("goodFX");
        typeGame.badFX = Clip("badFX");
    }
}
