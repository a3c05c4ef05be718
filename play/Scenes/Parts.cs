using UnityEngine;
using EduUtils.Interface;
using EduUtils.Visual;

public static partial class Scenes
{
    /// <summary>A new object named name at world position at, under parent (or a root if parent is null).</summary>
    private static GameObject Child(GameObject parent, string name, Vector3 at)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent == null ? null : parent.transform;
        go.transform.position = at;
        return go;
    }

    /// <summary>An inactive Child named name at its parent's position.</summary>
    private static GameObject Hidden(GameObject parent, string name)
    {
        GameObject go = Child(parent, name, parent.transform.position);
        go.SetActive(false);
        return go;
    }

    /// <summary>A Child with a BoxCollider2D of the given size (a trigger if trigger is set).</summary>
    private static GameObject Box(GameObject parent, string name, Vector3 at, Vector2 size, bool trigger = false)
    {
        GameObject go = Child(parent, name, at);
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }

    /// <summary>A Child holding one child per image, all at at, shown one at a time by its ObjectSequence.</summary>
    private static ObjectSequence Sequence(GameObject parent, string name, Vector3 at, string[] images)
    {
        GameObject holder = Child(parent, name, at);
        foreach (string image in images)
        {
            Child(holder, image, at);
        }
        return holder.AddComponent<ObjectSequence>();
    }

    /// <summary>A number display: a Sequence of the digit children "0".."9" (child index = value).</summary>
    private static ObjectSequence Digits(GameObject parent, string name, Vector3 at)
    {
        return Sequence(parent, name, at, new[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" });
    }

    /// <summary>The root "LifeHUD" with three lives "life0".."life2" in a row from (x, y).</summary>
    private static LifeHUD Lives(float x, float y)
    {
        GameObject lives = new GameObject("LifeHUD");
        for (int i = 0; i < 3; i++)
        {
            Child(lives, "life" + i, new Vector3(x + i, y, 0));
        }
        return lives.AddComponent<LifeHUD>();
    }

    /// <summary>A prefab named name whose ParticleSystemCleaner removes it after duration seconds.</summary>
    private static ParticleSystemCleaner Effect(string name, float duration)
    {
        GameObject effect = new GameObject(name);
        effect.AddComponent<ParticleSystemCleaner>().duration = duration;
        return Engine.MakePrefab(effect).GetComponent<ParticleSystemCleaner>();
    }

    /// <summary>A mono 44.1 kHz sound of the given length in samples (one second unless told).</summary>
    private static AudioClip Clip(string name, int samples = 44100)
    {
        return AudioClip.Create(name, samples, 1, 44100, false);
    }

    /// <summary>The checkpoints "checkpoint1".. at (x, -1), each with a hidden marker "reached" at (x, 0).</summary>
    private static GameObject[] CheckPoints(params float[] xs)
    {
        GameObject[] checkPoints = new GameObject[xs.Length];
        for (int i = 0; i < xs.Length; i++)
        {
            checkPoints[i] = Child(null, "checkpoint" + (i + 1), new Vector3(xs[i], -1, 0));
            Child(checkPoints[i], "reached", new Vector3(xs[i], 0, 0)).SetActive(false);
        }
        return checkPoints;
    }
}
