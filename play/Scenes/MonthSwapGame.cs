using UnityEngine;
using EduUtils.Interface;
using EduUtils.Visual;

public static partial class Scenes
{
    /// <summary>
    /// Month Swap: twelve buttons "slot1".."slot12" (4 x 3), each an ObjectSequence over the month
    /// pictures "jan".."dec" with an inactive "highlight" as its first child; "check"; lives; and the
    /// inactive "MonthCover" quiz with one page a season ("WinterPage".."AutumnPage"), each holding the
    /// buttons "choice0".."choice3" over the season pictures "winter".."autumn".
    /// </summary>
    public static void MonthSwapGame()
    {
        string[] months = { "jan", "feb", "mar", "apr", "may", "jun", "jul", "aug", "sep", "oct", "nov", "dec" };
        string[] seasons = { "winter", "spring", "summer", "autumn" };

        GameObject game = new GameObject("MonthSwapGame");
        MonthSwapGame swapGame = game.AddComponent<MonthSwapGame>();

        swapGame.monthButtons = new ObjectSequence[months.Length];
        for (int i = 0; i < months.Length; i++)
        {
            swapGame.monthButtons[i] = Button("slot" + (i + 1), null, new Vector3(2 * (i % 4), -2 * (i / 4), 0), months, true);
        }

        swapGame.checkButton = new GameObject("check");
        swapGame.checkButton.transform.position = new Vector3(10, 0, 0);
        swapGame.checkButton.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);

        GameObject lives = new GameObject("LifeHUD");
        for (int i = 0; i < 3; i++)
        {
            Child(lives, "life" + i, new Vector3(9 + i, 3, 0));
        }
        swapGame.lifeHUD = lives.AddComponent<LifeHUD>();

        GameObject cover = new GameObject("MonthCover");
        MonthCoverSubGame subGame = cover.AddComponent<MonthCoverSubGame>();
        subGame.seasons = new MonthCoverLevel[seasons.Length];
        for (int s = 0; s < seasons.Length; s++)
        {
            GameObject page = Child(cover, char.ToUpper(seasons[s][0]) + seasons[s].Substring(1) + "Page", new Vector3(0, -8, 0));
            MonthCoverLevel level = page.AddComponent<MonthCoverLevel>();
            level.buttons = new ObjectSequence[seasons.Length];
            for (int b = 0; b < seasons.Length; b++)
            {
                level.buttons[b] = Button("choice" + b, page, new Vector3(2 * b, -8, 0), seasons, false);
            }
            page.SetActive(false);
            subGame.seasons[s] = level;
        }
        GameObject effect = new GameObject("goodEffect");
        effect.AddComponent<ParticleSystemCleaner>().duration = 1f;
        subGame.goodEffectPrefab = Engine.MakePrefab(effect).GetComponent<ParticleSystemCleaner>();
        cover.SetActive(false);
        swapGame.coverSubGame = subGame;

        swapGame.goodFX = AudioClip.Create("goodFX", 44100, 1, 44100, false);
        swapGame.badFX = AudioClip.Create("badFX", 44100, 1, 44100, false);
        swapGame.clickFX = AudioClip.Create("clickFX", 22050, 1, 44100, false);

        // A clickable ObjectSequence over one picture child per name; a month button's first child is
        // its highlight, kept out of the sequence's children.
        static ObjectSequence Button(string name, GameObject parent, Vector3 at, string[] pictures, bool highlight)
        {
            GameObject button = parent == null ? new GameObject(name) : Child(parent, name, at);
            button.transform.position = at;
            button.AddComponent<BoxCollider2D>().size = new Vector2(1.8f, 1.8f);
            if (highlight)
            {
                Child(button, "highlight", at).SetActive(false);
            }
            ObjectSequence sequence = button.AddComponent<ObjectSequence>();
            sequence.children = new GameObject[pictures.Length];
            for (int p = 0; p < pictures.Length; p++)
            {
                sequence.children[p] = Child(button, pictures[p], at);
            }
            return sequence;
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
