using UnityEngine;
using EduUtils.Visual;

public static partial class Scenes
{
    /// <summary>
    /// Ordered mushrooms: an OrderedShroom prefab with eight mushroom graphics (one per mushroom of the
    /// biggest round, so a round never shows a graphic twice and "click redShroom" names one mushroom),
    /// digits "0".."9" and a highlight; mushrooms spawn between upperCorner and lowerCorner.
    /// </summary>
    public static void OrderedShroomsGame()
    {
        string[] colours = { "red", "blue", "green", "yellow", "purple", "orange", "pink", "white" };

        OrderedShroomsGame game = new GameObject("OrderedShroomsGame").AddComponent<OrderedShroomsGame>();

        game.upperCorner = Child(null, "upperCorner", new Vector3(-7, 3, 0)).transform;
        game.lowerCorner = Child(null, "lowerCorner", new Vector3(7, -3.5f, 0)).transform;

        // Colliders of 1.5 x 1.5 cannot overlap at the game's 2.5 spacing.
        GameObject shroom = Box(null, "OrderedShroom", Vector3.zero, new Vector2(1.5f, 1.5f));
        OrderedShroom prefab = shroom.AddComponent<OrderedShroom>();
        prefab.shrooms = new TweenCallbackHelper[colours.Length];
        for (int i = 0; i < colours.Length; i++)
        {
            GameObject graphic = Child(shroom, colours[i] + "Shroom", Vector3.zero);
            prefab.shrooms[i] = graphic.AddComponent<TweenCallbackHelper>();
            graphic.SetActive(false);
        }
        prefab.digits = Digits(shroom, "digits", Vector3.zero);
        prefab.digits.gameObject.SetActive(false);
        prefab.highlight = Hidden(shroom, "highlight");
        game.shroomPrefab = Engine.MakePrefab(shroom).GetComponent<OrderedShroom>();

        game.lifeHUD = Lives(-7, 4.5f);
        game.goodEffectPrefab = Effect("goodEffect", 1f);
        game.goodFX = Clip("goodFX");
        game.badFX = Clip("badFX");
    }
}
