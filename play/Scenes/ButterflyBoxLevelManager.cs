using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Butterfly Box: two level prefabs, each a box of four frames ("frameTop", "frameRight", "frameBottom", "frameLeft",
    /// clicked in that order, each moving 0.5 inwards) around butterflies flying inside, ringed by walls tagged "Obstacle".
    /// Level 1's box is x -7..7, y -5..5 with one butterfly heading up from (0, 0); level 2's the same with two.
    /// A moved frame that touches a butterfly's "wallCheck" loses the level; "replay" (right of the box) restarts it.
    /// </summary>
    public static void ButterflyBoxLevelManager()
    {
        ButterflyBoxLevelManager manager = new GameObject("ButterflyBoxLevelManager").AddComponent<ButterflyBoxLevelManager>();
        manager.levels = new ButterflyBoxLevel[]
        {
            Level("level1", 3, new Vector3(0, 0, 0)),
            Level("level2", 4, new Vector3(-3, -1, 0), new Vector3(3, 1, 200)),
        };
        manager.replayButton = Box(null, "replay", new Vector3(11, 6, 0), Vector2.one);
        manager.clickFX = Clip("clickFX", 11025);
        manager.goodFX = Clip("goodFX");
        manager.badFX = Clip("badFX");

        // A level prefab; each butterfly is given as (x, y, heading in degrees). Frames sit in front (z = -1) so that
        // a click on one hits it even when a butterfly's collider is below the pointer.
        ButterflyBoxLevel Level(string name, int movesPerFrame, params Vector3[] butterflies)
        {
            GameObject levelObject = new GameObject(name);
            ButterflyBoxLevel level = levelObject.AddComponent<ButterflyBoxLevel>();
            level.movesPerFrame = movesPerFrame;
            level.frames = new[]
            {
                Frame("frameTop", new Vector3(0, 5.5f, -1), new Vector2(16, 1)),
                Frame("frameRight", new Vector3(7.5f, 0, -1), new Vector2(1, 12)),
                Frame("frameBottom", new Vector3(0, -5.5f, -1), new Vector2(16, 1)),
                Frame("frameLeft", new Vector3(-7.5f, 0, -1), new Vector2(1, 12)),
            };
            level.moveAmounts = new[] { new Vector3(0, -0.5f, 0), new Vector3(-0.5f, 0, 0), new Vector3(0, 0.5f, 0), new Vector3(0.5f, 0, 0) };
            Box(levelObject, "wallTop", new Vector3(0, 7, 0), new Vector2(20, 1)).tag = "Obstacle";
            Box(levelObject, "wallBottom", new Vector3(0, -7, 0), new Vector2(20, 1)).tag = "Obstacle";
            Box(levelObject, "wallLeft", new Vector3(-9.5f, 0, 0), new Vector2(1, 15)).tag = "Obstacle";
            Box(levelObject, "wallRight", new Vector3(9.5f, 0, 0), new Vector2(1, 15)).tag = "Obstacle";

            level.butterflies = new FlyingButterfly[butterflies.Length];
            for (int i = 0; i < butterflies.Length; i++)
            {
                Vector3 at = butterflies[i];
                GameObject body = Box(levelObject, "butterfly" + (i + 1), new Vector3(at.x, at.y, 0), new Vector2(0.5f, 0.5f));
                body.transform.eulerAngles = new Vector3(0, 0, at.z);
                body.AddComponent<Rigidbody2D>().gravityScale = 0;
                FlyingButterfly butterfly = body.AddComponent<FlyingButterfly>();
                butterfly.speed = 3;
                butterfly.wallCollider = body.GetComponent<BoxCollider2D>();
                butterfly.wallCheckCollider = Box(body, "wallCheck", body.transform.position, Vector2.one, true).GetComponent<BoxCollider2D>();
                level.butterflies[i] = butterfly;
            }
            Engine.MakePrefab(levelObject);
            return level;

            // A frame with its two highlight children (shown while it is the frame to move).
            GameObject Frame(string frameName, Vector3 at, Vector2 size)
            {
                GameObject frame = Box(levelObject, frameName, at, size);
                Child(frame, "highlight", at);
                Child(frame, "arrow", at);
                return frame;
            }
        }
    }
}
