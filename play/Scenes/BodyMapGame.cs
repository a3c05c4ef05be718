using UnityEngine;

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
            GameObject part = Box(body, parts[i], new Vector3(-3, 3 - i, 0), new Vector2(2, 0.9f));
            Hidden(part, "highlight");
            bodyMap.bodyParts[i] = part;
            bodyMap.speechFX[i] = Clip("voice_" + parts[i]);
        }

        // The map: pieces in two columns of three, the whole picture over them.
        GameObject mapHolder = Child(null, "mapHolder", new Vector3(4, 1, 0));
        bodyMap.mapPieces = new GameObject[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            bodyMap.mapPieces[i] = Child(mapHolder, "piece" + i, new Vector3(3.5f + i % 2, 2 - i / 2, 0));
            bodyMap.mapPieces[i].SetActive(false);
        }
        bodyMap.map = Hidden(mapHolder, "map");

        bodyMap.relistenButton = Box(null, "relisten", new Vector3(4, -3, 0), Vector2.one);

        bodyMap.lifeHUD = Lives(3, 4);
        bodyMap.goodEffectPrefab = Effect("goodEffect", 1f);
        bodyMap.goodFX = Clip("goodFX");
        bodyMap.badFX = Clip("badFX");
    }
}
