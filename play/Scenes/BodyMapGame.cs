using UnityEngine;
using EduUtils.Interface;
using EduUtils.Visual;

public static partial class Scenes
{
    /// <summary>
    /// Body Map: six body parts in a column on the left (each with an inactive "highlight" first child and
    /// a voice clip "voice_PART"), the map on the right as six hidden pieces and the whole "map" (hidden),
    /// the relisten button, three lives.
    /// </summary>
    public static void BodyMapGame()
    {
        string[] parts = { "head", "neck", "chest", "belly", "arm", "leg" };

        GameObject game = new GameObject("BodyMapGame");
        BodyMapGame bodyMap = game.AddComponent<BodyMapGame>();

        GameObject body = new GameObject("body");
        bodyMap.bodyParts = new GameObject[parts.Length];
        bodyMap.speechFX = new AudioClip[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            GameObject part = Child(body, parts[i], new Vector3(-3, 3 - i, 0));
            part.AddComponent<BoxCollider2D>().size = new Vector2(2, 0.9f);
            Child(part, "highlight", part.transform.position).SetActive(false);
            bodyMap.bodyParts[i] = part;
            bodyMap.speechFX[i] = Clip("voice_" + parts[i]);
        }

        // The map: pieces in two columns of three, the whole picture over them.
        GameObject mapHolder = new GameObject("mapHolder");
        mapHolder.transform.position = new Vector3(4, 1, 0);
        bodyMap.mapPieces = new GameObject[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            bodyMap.mapPieces[i] = Child(mapHolder, "piece" + i, new Vector3(3.5f + i % 2, 2 - i / 2, 0));
            bodyMap.mapPieces[i].SetActive(false);
        }
        bodyMap.map = Child(mapHolder, "map", mapHolder.transform.position);
        bodyMap.map.SetActive(false);

        bodyMap.relistenButton = new GameObject("relisten");
        bodyMap.relistenButton.transform.position = new Vector3(4, -3, 0);
        bodyMap.relistenButton.AddComponent<BoxCollider2D>().size = Vector2.one;

        GameObject lives = new GameObject("LifeHUD");
        for (int i = 0; i < 3; i++)
        {
            Child(lives, "life" + i, new Vector3(3 + i, 4, 0));
        }
        bodyMap.lifeHUD = lives.AddComponent<LifeHUD>();

        GameObject effect = new GameObject("goodEffect");
        effect.AddComponent<ParticleSystemCleaner>().duration = 1f;
        bodyMap.goodEffectPrefab = Engine.MakePrefab(effect).GetComponent<ParticleSystemCleaner>();

        bodyMap.goodFX = Clip("goodFX");
        bodyMap.badFX = Clip("badFX");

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
