using UnityEngine;
using EduUtils.Interface;
using EduUtils.Visual;

public static partial class Scenes
{
    /// <summary>
    /// Food Groups: the wheel at (0, 2) with a segment per food group (group i at 90 - 60i degrees, so a turn
    /// of 60i brings it to the pointer on top), four answer buttons "button0".."button3" below, each showing
    /// one group of which one food, the relisten button, three lives. The voice "voice_GROUP" names the group.
    /// </summary>
    public static void FoodGroupdGame()
    {
        string[] groups = { "grain", "vegetable", "fruit", "dairy", "protein", "sweet" };
        string[][] foods =
        {
            new[] { "bread", "rice", "pasta" },
            new[] { "carrot", "broccoli", "cucumber" },
            new[] { "apple", "banana", "pear" },
            new[] { "milk", "cheese", "yogurt" },
            new[] { "egg", "fish", "chicken" },
            new[] { "cake", "candy", "cookie" },
        };

        GameObject game = new GameObject("FoodGroupdGame");
        FoodGroupdGame foodGroups = game.AddComponent<FoodGroupdGame>();

        GameObject wheel = new GameObject("wheel");
        wheel.transform.position = new Vector3(0, 2, 0);
        foodGroups.wheel = wheel.transform;
        foodGroups.speechFX = new AudioClip[groups.Length];
        for (int i = 0; i < groups.Length; i++)
        {
            Vector3 offset = Quaternion.Euler(new Vector3(0, 0, -60 * i)) * Vector3.up * 1.5f;
            Child(wheel, groups[i], wheel.transform.position + offset);
            foodGroups.speechFX[i] = Clip("voice_" + groups[i]);
        }

        // Each button: the groups in wheel order, each an ObjectSequence of its foods.
        foodGroups.buttons = new ObjectSequence[4];
        for (int b = 0; b < 4; b++)
        {
            GameObject button = new GameObject("button" + b);
            button.transform.position = new Vector3(-4.5f + 3 * b, -3, 0);
            button.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
            for (int g = 0; g < groups.Length; g++)
            {
                GameObject group = Child(button, groups[g], button.transform.position);
                foreach (string food in foods[g])
                {
                    Child(group, food, button.transform.position);
                }
                group.AddComponent<ObjectSequence>();
            }
            foodGroups.buttons[b] = button.AddComponent<ObjectSequence>();
        }

        foodGroups.relistenButton = new GameObject("relisten");
        foodGroups.relistenButton.transform.position = new Vector3(5, 2, 0);
        foodGroups.relistenButton.AddComponent<BoxCollider2D>().size = Vector2.one;

        GameObject lives = new GameObject("LifeHUD");
        for (int i = 0; i < 3; i++)
        {
            Child(lives, "life" + i, new Vector3(-5 + i, 4, 0));
        }
        foodGroups.lifeHUD = lives.AddComponent<LifeHUD>();

        GameObject effect = new GameObject("goodEffect");
        effect.AddComponent<ParticleSystemCleaner>().duration = 1f;
        foodGroups.goodEffectPrefab = Engine.MakePrefab(effect).GetComponent<ParticleSystemCleaner>();

        foodGroups.goodFX = Clip("goodFX");
        foodGroups.badFX = Clip("badFX");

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
