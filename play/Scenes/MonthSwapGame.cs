using UnityEngine;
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

        swapGame.checkButton = Box(null, "check", new Vector3(10, 0, 0), new Vector2(2, 1));
        swapGame.lifeHUD = Lives(9, 3);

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
        subGame.goodEffectPrefab = Effect("goodEffect", 1f);
        cover.SetActive(false);
        swapGame.coverSubGame = subGame;

        swapGame.goodFX = Clip("goodFX");
        swapGame.badFX = Clip("badFX");
        swapGame.clickFX = Clip("clickFX", 22050);

        // A clickable ObjectSequence over one picture child per name; a month button's first child is
        // its highlight, kept out of the sequence's children.
        static ObjectSequence Button(string name, GameObject parent, Vector3 at, string[] pictures, bool highlight)
        {
            GameObject button = Box(parent, name, at, new Vector2(1.8f, 1.8f));
            if (highlight)
            {
                Hidden(button, "highlight");
            }
            ObjectSequence sequence = button.AddComponent<ObjectSequence>();
            sequence.children = new GameObject[pictures.Length];
            for (int p = 0; p < pictures.Length; p++)
            {
                sequence.children[p] = Child(button, pictures[p], at);
            }
            return sequence;
        }
    }
}
