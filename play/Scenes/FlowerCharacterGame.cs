using UnityEngine;
using EduUtils.Visual;

public static partial class Scenes
{
    /// <summary>
    /// Flower Character: one of two flower prefabs ("flowerPink", "flowerYellow") is placed at (0, -3.8) and moved with
    /// the arrows or A/D between x = -7 and 7. From one second on, an "element" falls every 1.2 s from one of five
    /// spawn points (x = -6, -3, 0, 3, 6; y = 5.5) to y = -6 in 4 s: "sun", "water" or "bee" (good; each fills its bar
    /// "sunBar", "waterBar", "beeBar", 3 to fill) or "bug" or "frost" (bad: a life). Between two columns the flower
    /// catches nothing.
    /// </summary>
    public static void FlowerCharacterGame()
    {
        FlowerCharacterGame game = new GameObject("FlowerCharacterGame").AddComponent<FlowerCharacterGame>();
        game.spawnRate = 1.2f;
        game.fallTime = 4f;
        game.fallToY = -6f;
        game.toCollectPerCategory = 3;

        game.flowers = new[] { Flower("flowerPink"), Flower("flowerYellow") };

        game.fallingElementPrefab = Sequence(null, "element", Vector3.zero, new[] { "sun", "water", "bee", "bug", "frost" });
        game.fallingElementPrefab.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        Engine.MakePrefab(game.fallingElementPrefab.gameObject);

        game.elementSpawnPoints = new Transform[5];
        for (int i = 0; i < 5; i++)
        {
            game.elementSpawnPoints[i] = Child(null, "spawn" + i, new Vector3(-6 + 3 * i, 5.5f, 0)).transform;
        }
        game.bars = new Transform[3];
        string[] barNames = { "sunBar", "waterBar", "beeBar" };
        for (int i = 0; i < 3; i++)
        {
            game.bars[i] = Child(null, barNames[i], new Vector3(6 + 0.5f * i, 3, 0)).transform;
        }

        game.lifeHUD = Lives(-8, 4);
        game.goodFX = Clip("goodFX", 22050);
        game.badFX = Clip("badFX");
        game.goodEffectPrefab = Effect("goodEffect", 1f);

        // A flower prefab: a kinematic body with a 1.5 x 1 trigger, its look ("normal", "happy") and the arrows that
        // its Start hides.
        FlowerPlayer Flower(string name)
        {
            GameObject root = Box(null, name, Vector3.zero, new Vector2(1.5f, 1f), true);
            root.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            FlowerPlayer flower = root.AddComponent<FlowerPlayer>();
            flower.minX = -7;
            flower.maxX = 7;
            flower.speed = 8;
            flower.flowerSprite = Sequence(root, "look", Vector3.zero, new[] { "normal", "happy" });
            flower.leftArrow = Child(root, "leftArrow", new Vector3(-1, 0, 0));
            flower.rightArrow = Child(root, "rightArrow", new Vector3(1, 0, 0));
            Engine.MakePrefab(root);
            return flower;
        }
    }
}
