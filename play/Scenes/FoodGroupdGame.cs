using UnityEngine;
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

        GameObject wheel = Child(null, "wheel", new Vector3(0, 2, 0));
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
            GameObject button = Box(null, "button" + b, new Vector3(-4.5f + 3 * b, -3, 0), new Vector2(2, 2));
            for (int g = 0; g < groups.Length; g++)
            {
                Sequence(button, groups[g], button.transform.position, foods[g]);
            }
            foodGroups.buttons[b] = button.AddComponent<ObjectSequence>();
        }

        foodGroups.relistenButton = Box(null, "relisten", new Vector3(5, 2, 0), Vector2.one);

        foodGroups.lifeHUD = Lives(-5, 4);
        foodGroups.goodEffectPrefab = Effect("goodEffect", 1f);
        foodGroups.goodFX = Clip("goodFX");
        foodGroups.badFX = Clip("badFX");
    }
}
