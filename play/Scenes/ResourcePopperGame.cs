using UnityEngine;
using EduUtils.Visual;

public static partial class Scenes
{
    /// <summary>
    /// Resource Popper: a 7 x 15 ResourceGrid (cell "rRcC" at (C, -R), row 0 on top, column 14 the pusher on the
    /// right, column 0 the losing edge on the left), four resource types with a bar and an effect each, the
    /// "pushButton" and the "fallHolder" pivot at the bottom left corner of column 0.
    /// </summary>
    public static void ResourcePopperGame()
    {
        const int rows = 7;
        const int cols = 15;
        string[] types = { "wood", "stone", "gold", "food" };

        GameObject game = new GameObject("ResourcePopperGame");
        ResourcePopperGame popper = game.AddComponent<ResourcePopperGame>();

        GameObject gridObject = new GameObject("ResourceGrid");
        for (int r = 0; r < rows; r++)
        {
            for (int c = 0; c < cols; c++)
            {
                Box(gridObject, "r" + r + "c" + c, new Vector3(c, -r, 0), Vector2.one).AddComponent<ResourceCell>();
            }
        }
        ResourceGrid grid = gridObject.AddComponent<ResourceGrid>();
        grid.rows = rows;
        grid.cols = cols;
        popper.grid = grid;

        // The resource: one child per type, the ObjectSequence shows the drawn one.
        GameObject resource = new GameObject("resource");
        GameObject[] kinds = new GameObject[types.Length];
        for (int t = 0; t < types.Length; t++)
        {
            kinds[t] = Child(resource, types[t], Vector3.zero);
        }
        popper.resourcePrefab = resource.AddComponent<ObjectSequence>();
        popper.resourcePrefab.children = kinds;
        Engine.MakePrefab(resource);

        // Bar i and effect i belong to type i; a bar is full at its scene scale.
        popper.bars = new ScalingBar[types.Length];
        popper.goodEffectPrefabs = new ParticleSystemCleaner[types.Length];
        for (int t = 0; t < types.Length; t++)
        {
            GameObject bar = Child(null, types[t] + "Bar", new Vector3(4 * t, 2, 0));
            bar.transform.localScale = new Vector3(3, 0.5f, 1);
            popper.bars[t] = bar.AddComponent<ScalingBar>();
            popper.goodEffectPrefabs[t] = Effect(types[t] + "Effect", 0.5f);
        }

        // Child 0 is the button's normal look, child 1 its look while a forced push cools down.
        GameObject button = Box(null, "pushButton", new Vector3(16.5f, -3, 0), new Vector2(2, 2));
        Child(button, "ready", button.transform.position);
        Child(button, "pressed", button.transform.position);
        popper.pushButton = button.AddComponent<ObjectSequence>();

        popper.fallHolder = Child(null, "fallHolder", new Vector3(-0.5f, -rows + 0.5f, 0));

        popper.goodFX = Clip("goodFX");
        popper.badFX = Clip("badFX", 88200);
        popper.clickFX = Clip("clickFX", 11025);
    }
}
