using System.Reflection;
using UnityEngine;
using EduUtils.Visual;

public static partial class Scenes
{
    /// <summary>
    /// Push The Boxes: click "bunnyChoice" or "chickenChoice" (hovering shows its "overlay"). The chosen character
    /// ("bunny" or "chicken", 0.8 x 1) starts at (-1.25, -2.5) on the ground (top at y = -3) of the shown platform:
    /// "meadow" x -4..4, "hills" -6.5..4, "mountains" -6.5..6.5, each with a wall at both ends that stops the character
    /// but lets a crate (tag "toIgnore") through after its first touch. The arrows (or A/D) walk. Crates (1 x 1) and
    /// pickups ("carrot" for the bunny, "corn" for the chicken, "powerUp") drop from "spawn0".."spawn4" at x = -5, -2.5,
    /// 0, 2.5, 5 (y = 5); pickups are triggers, caught by the character or lost through the ground. A crate pushed off
    /// the ground falls into the "exit" zone (y = -8) and scores. "leftButton" and "rightButton" are the on-screen
    /// buttons; "life" in "lifeBar" is the life (its x scale).
    /// </summary>
    public static void PushTheBoxes()
    {
        PushTheBoxes game = new GameObject("PushTheBoxes").AddComponent<PushTheBoxes>();
        game.goodFX = Clip("goodFX");
        game.badFX = Clip("badFX");
        game.goodEffectPrefab = Effect("good", 1f);
        game.poofEffectPrefab = Effect("poof", 0.5f);

        // Character choice, in front of the scene.
        game.selectCharacter = Child(null, "selectCharacter", new Vector3(0, 0, -1));
        string[] names = { "bunny", "chicken" };
        game.charactersToSelect = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject choice = Box(game.selectCharacter, names[i] + "Choice", new Vector3(4 * i - 2, 0, -1), new Vector2(3, 3));
            choice.AddComponent<SelectCharConroller>().overlay = Hidden(choice, "overlay");
            game.charactersToSelect[i] = choice;
        }

        // Platforms: the ground and the two walls of each.
        float[][] edges = { new[] { -4f, 4f }, new[] { -6.5f, 4f }, new[] { -6.5f, 6.5f } };
        string[] platforms = { "meadow", "hills", "mountains" };
        GameObject platform = Child(null, "platform", Vector3.zero);
        for (int p = 0; p < 3; p++)
        {
            GameObject level = Child(platform, platforms[p], Vector3.zero);
            float left = edges[p][0], right = edges[p][1];
            Box(level, "ground", new Vector3((left + right) / 2, -3.5f, 0), new Vector2(right - left, 1));
            foreach (float x in new[] { left - 0.1f, right + 0.1f })
            {
                GameObject wall = Box(level, "wall", new Vector3(x, -1, 0), new Vector2(0.2f, 4));
                wall.AddComponent<StopAntWallController>().thisBoxCollider2D = wall.GetComponent<BoxCollider2D>();
            }
        }
        game.platform = platform.AddComponent<ObjectSequence>();

        // The characters: a body, its feet, a belly trigger across it and a head trigger on top. A falling item meets the
        // head (0.3 above the body) or the belly (0.3 beside it) a physics step before the body, so it is taken once.
        GameObject holder = Child(null, "character", new Vector3(-1.25f, -2.5f, 0));
        game.characterObjs = new GameObject[2];
        game.heads = new GameObject[2];
        game.powerUpEffects = new GameObject[2];
        FieldInfo ground = typeof(CharacterMove).GetField("m_WhatIsGround", BindingFlags.NonPublic | BindingFlags.Instance);
        for (int i = 0; i < 2; i++)
        {
            Vector3 at = holder.transform.position;
            GameObject body = Box(holder, names[i], at, new Vector2(0.8f, 1));
            body.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
            Animator animator = body.AddComponent<Animator>();
            animator.defaultState = i == 0 ? "bunny_idle" : "idle";
            Child(body, "GroundCheck", at + new Vector3(0, -0.5f, 0));
            CharacterMove move = body.AddComponent<CharacterMove>();
            move.thisAnimator = animator;
            move.belly = Box(body, "belly", at + new Vector3(0, 0.1f, 0), new Vector2(1.4f, 0.2f), true);
            ground.SetValue(move, (LayerMask)1);
            body.AddComponent<CharacterMoveControl>().mainScript = game;
            game.heads[i] = Box(body, "head", at + new Vector3(0, 0.6f, 0), new Vector2(0.5f, 0.4f), true);
            game.powerUpEffects[i] = Hidden(body, "aura");
            game.characterObjs[i] = body;
        }
        game.character = holder.AddComponent<ObjectSequence>();

        // The crate: three looks and a top trigger that notices a crate landing on it.
        GameObject crate = Box(null, "crates", Vector3.zero, new Vector2(1, 1));
        crate.tag = "toIgnore";
        CrateController crateController = crate.AddComponent<CrateController>();
        crateController.thisRigidbody2D = crate.AddComponent<Rigidbody2D>();
        crateController.thisRigidbody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
        GameObject[] looks = { Child(crate, "wood", Vector3.zero), Child(crate, "straw", Vector3.zero), Child(crate, "iron", Vector3.zero) };
        crate.AddComponent<ObjectSequence>().children = looks;
        Box(crate, "top", new Vector3(0, 0.55f, 0), new Vector2(0.5f, 0.1f), true)
            .AddComponent<CrateTopColliderController>().crateController = crateController;
        game.cratePrefab = Engine.MakePrefab(crate);

        GameObject Pickup(string name, string tag)
        {
            GameObject item = Box(null, name, Vector3.zero, new Vector2(0.5f, 0.5f), true);
            item.tag = tag;
            item.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
            return Engine.MakePrefab(item);
        }
        game.carrotPrefab = Pickup("carrot", "giveLife");
        game.cornPrefab = Pickup("corn", "giveLife");
        game.powerUpPrefab = Pickup("powerUp", "strength");

        GameObject spawns = Child(null, "spawnPoints", Vector3.zero);
        game.spawnPoints = new Transform[5];
        for (int i = 0; i < 5; i++)
        {
            game.spawnPoints[i] = Child(spawns, "spawn" + i, new Vector3(2.5f * i - 5, 5, 0)).transform;
        }

        Box(null, "exit", new Vector3(0, -8, 0), new Vector2(60, 2), true).AddComponent<DestroyItem>().mainScript = game;
        game.lifeTransform = Child(Child(null, "lifeBar", new Vector3(-7, 4.5f, 0)), "life", new Vector3(-7, 4.5f, 0)).transform;
        Box(null, "leftButton", new Vector3(-7.5f, -5.5f, 0), new Vector2(1.5f, 1.5f), true).AddComponent<AndroidButtonController>();
        Box(null, "rightButton", new Vector3(7.5f, -5.5f, 0), new Vector2(1.5f, 1.5f), true).AddComponent<AndroidButtonController>();
    }
}
