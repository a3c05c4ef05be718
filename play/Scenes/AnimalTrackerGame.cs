using System.Linq;
using UnityEngine;
using EduUtils.Visual;

public static partial class Scenes
{
    /// <summary>
    /// Animal Tracker: the sum "nr1 - nr2 = result" on the panel "Equation", the number buttons
    /// "button0".."button9" under "Buttons", one footprint and one letter sign per letter of the
    /// longest name, and the three pictures "picture0".."picture2" (child i is animal i).
    /// </summary>
    public static void AnimalTrackerGame()
    {
        string[] animals = { "bear", "deer", "fox", "wolf" };
        int longest = animals.Max(a => a.Length);
        string letters = new string(animals.SelectMany(a => a).Distinct().OrderBy(c => c).ToArray());

        GameObject game = new GameObject("AnimalTrackerGame");
        AnimalTrackerGame tracker = game.AddComponent<AnimalTrackerGame>();
        tracker.animalNames = animals;

        GameObject equation = new GameObject("Equation");
        tracker.nr1Sprite = Digits(equation, "nr1", new Vector3(-2, 0, 0));
        tracker.nr2Sprite = Digits(equation, "nr2", new Vector3(0, 0, 0));
        tracker.resultSprite = Digits(equation, "result", new Vector3(2, 0, 0));

        GameObject buttons = new GameObject("Buttons");
        tracker.numberButtons = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            tracker.numberButtons[i] = Box(buttons, "button" + i, new Vector3(i - 4.5f, -4, 0), new Vector2(0.9f, 0.9f));
        }

        // Footprint i shows animal a's print (with its "mark", lit when question i is asked).
        GameObject track = new GameObject("Track");
        tracker.footprints = new ObjectSequence[longest];
        tracker.letterSings = new GameObject[longest];
        for (int i = 0; i < longest; i++)
        {
            GameObject footprint = Child(track, "footprint" + i, new Vector3(i * 2 - 3, 3, 0));
            foreach (string animal in animals)
            {
                Child(Child(footprint, animal, footprint.transform.position), "mark", footprint.transform.position);
            }
            tracker.footprints[i] = footprint.AddComponent<ObjectSequence>();

            // Sign i holds one child per letter used in the names; the right one is shown.
            tracker.letterSings[i] = Child(track, "sign" + i, new Vector3(i * 2 - 3, 2, 0));
            foreach (char letter in letters)
            {
                Child(tracker.letterSings[i], letter.ToString(), tracker.letterSings[i].transform.position);
            }
        }

        GameObject pictures = new GameObject("Pictures");
        tracker.animalPictures = new ObjectSequence[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject picture = Box(pictures, "picture" + i, new Vector3(i * 3 - 3, -1, 0), new Vector2(2, 2));
            foreach (string animal in animals)
            {
                Child(picture, animal, picture.transform.position);
            }
            tracker.animalPictures[i] = picture.AddComponent<ObjectSequence>();
        }

        tracker.lifeHUD = Lives(6, 4);
        tracker.goodEffectPrefab = Effect("goodEffect", 1f);
        tracker.goodFX = Clip("goodFX");
        tracker.badFX = Clip("badFX");
    }
}
