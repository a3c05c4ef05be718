using UnityEngine;
using EduUtils.Interface;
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

        game.upperCorner = new GameObject("upperCorner").transform;
        game.upperCorner.position = new Vector3(-7, 3, 0);
        game.lowerCorner = new GameObject("lowerCorner").transform;
        game.lowerCorner.position = new Vector3(7, -3.5f, 0);

        // Colliders of 1.5 x 1.5 cannot overlap at the game's 2.5 spacing.
        GameObject shroom = new GameObject("OrderedShroom");
        shroom.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
        OrderedShroom prefab = shroom.AddComponent<OrderedShroom>();
        prefab.shrooms = new TweenCallbackHelper[colours.Length];
        for (int i = 0; i < colours.Length; i++)
        {
            GameObject graphic = Child(shroom, colours[i] + "Shroom");
            prefab.shrooms[i] = graphic.AddComponent<TweenCallbackHelper>();
            graphic.SetActive(false);
        }
        GameObject digits = Child(shroom, "digits");
        for (int d = 0; d < 10; d++)
        {
            Child(digits, d.ToString());
        }
        prefab.digits = digits.AddComponent<ObjectSequence>();
        digits.SetActive(false);
        prefab.highlight = Child(shroom, "highlight");
        prefab.highlight.SetActive(false);
        game.shroomPrefab = Engine.MakePrefab(shroom).GetComponent<OrderedShroom>();

        GameObject lives = new GameObject("LifeHUD");
        for (int i = 0; i < 3; i++)
        {
            Child(lives, "life" + i).transform.position = new Vector3(-7 + i, 4.5f, 0);
        }
        game.lifeHUD = lives.AddComponent<LifeHUD>();

        GameObject effect = new GameObject("goodEffect");
        effect.AddComponent<ParticleSystemCleaner>().duration = 1f;
        game.goodEffectPrefab = Engine.MakePrefab(effect).GetComponent<ParticleSystemCleaner>();

        game.goodFX = AudioClip.Create("goodFX", 44100, 1, 44100, false);
        game.badFX = AudioClip.Create("badFX", 44100, 1, 44100, false);

        static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }
    }
}
