/*
 * Hosts one game driven by text commands. Start looks up a public static parameterless method of
 * Scenes by the game's name, resets the engine with the seed, loads the scene that method builds
 * and runs one frame. Execute splits each line into words and turns them into mouse or key states
 * on Input, each followed by Engine steps so the game sees every state on its own frame. A bad
 * name, key or number is thrown by a helper as ArgumentException and logged instead of escaping
 * Execute.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// The host's part: builds a game's scene, runs the frame loop and turns typed commands into input.
/// </summary>
public static class Runner
{
    /// <summary>Builds the scene of GAME (a static method of Scenes) and runs its first frame.</summary>
    public static bool Start(string game, int seed)
    {
        // Type.EmptyTypes limits the match to an overload with no parameters, which fits the null
        // argument list given to Invoke; the name match is case-sensitive.
        MethodInfo scene = typeof(Scenes).GetMethod(game, BindingFlags.Public | BindingFlags.Static, Type.EmptyTypes);
        if (scene == null)
        {
            Engine.Log("error: unknown game: " + game);
            return false;
        }
        // Reset precedes Load so the scene is built after the engine has taken the seed, and Step
        // then runs the first frame of the built scene.
        Engine.Reset(seed);
        Engine.Load(() => scene.Invoke(null, null));
        Engine.Step();
        return true;
    }

    /// <summary>Carries out one command line.</summary>
    public static void Execute(string line)
    {
        // A null separator splits on any whitespace and RemoveEmptyEntries drops the gaps, so a
        // blank or all-space line yields no words.
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        try
        {
            switch (words[0])
            {
                // Press and release each get their own Step; setting both before one Step would
                // leave the game seeing only the released button.
                case "click":
                    Point(Target(words));
                    Input.SetMouseButton(0, true);
                    Engine.Step();
                    Input.SetMouseButton(0, false);
                    Engine.Step();
                    break;
                case "down":
                    Point(Target(words));
                    Input.SetMouseButton(0, true);
                    Engine.Step();
                    break;
                // up releases the button wherever the pointer already is, so it needs no NAME.
                case "up":
                    Input.SetMouseButton(0, false);
                    Engine.Step();
                    break;
                case "hover":
                    Point(Target(words));
                    Engine.Step();
                    break;
                case "point":
                    // Both coordinates are parsed before SetMousePosition, so a missing or bad one
                    // throws before any input changes.
                    Input.SetMousePosition(new Vector3(Number(words, 1), Number(words, 2), 0));
                    Engine.Step();
                    break;
                case "key":
                    KeyCode key = Key(words);
                    Input.SetKey(key, true);
                    Engine.Step();
                    Input.SetKey(key, false);
                    Engine.Step();
                    break;
                case "hold":
                    KeyCode held = Key(words);
                    Input.SetKey(held, true);
                    // The duration is words[2] because words[1] is the key; for "hold Space 0.5",
                    // Space stays down through Engine.Run(0.5), then is released on one more Step.
                    Engine.Run(Number(words, 2));
                    Input.SetKey(held, false);
                    Engine.Step();
                    break;
                case "wait":
                    Engine.Run(Number(words, 1));
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Engine.Log("error: unknown command: " + words[0]);
                    break;
            }
        }
        catch (ArgumentException e)
        {
            // Only ArgumentException is caught, which covers what Target, Number and Key throw;
            // the error is logged and the next command still runs.
            Engine.Log("error: " + e.Message);
        }
    }

    /// <summary>
    /// Throws when NAME is absent or Engine.Find returns null, so callers always get a non-null
    /// object.
    /// </summary>
    private static GameObject Target(string[] words)
    {
        if (words.Length < 2)
        {
            throw new ArgumentException(words[0] + " needs a NAME");
        }
        GameObject go = Engine.Find(words[1]);
        if (go == null)
        {
            throw new ArgumentException("no active object named " + words[1]);
        }
        return go;
    }

    /// <summary>
    /// Aims at the centre of the object's 2D collider bounds when it has one, which lies inside
    /// that collider even if it is offset from the transform; otherwise at the transform position,
    /// with z set to 0.
    /// </summary>
    private static void Point(GameObject go)
    {
        Collider2D collider = go.GetComponent<Collider2D>();
        Vector3 at = collider != null ? collider.bounds.center : go.transform.position;
        Input.SetMousePosition(new Vector3(at.x, at.y, 0));
    }

    private static float Number(string[] words, int index)
    {
        float value;
        // The invariant culture makes "1.5" mean one and a half on any locale; NumberStyles.Float
        // also accepts a sign and an exponent such as 2e-1.
        if (words.Length <= index || !float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
        {
            throw new ArgumentException(words[0] + " needs a number");
        }
        return value;
    }

    private static KeyCode Key(string[] words)
    {
        KeyCode key;
        // ignoreCase true lets "space" or "SPACE" match KeyCode.Space.
        if (words.Length < 2 || !Enum.TryParse(words[1], true, out key))
        {
            throw new ArgumentException(words[0] + " needs a KEY such as LeftArrow, Space or A");
        }
        return key;
    }

    /// <summary>
    /// Builds an indented tree of every root and its descendants, one line each, and trims the last
    /// newline before logging.
    /// </summary>
    private static void Show()
    {
        StringBuilder text = new StringBuilder();
        foreach (GameObject root in Engine.Roots)
        {
            Show(root.transform, 0, text);
        }
        Engine.Log(text.ToString().TrimEnd());
    }

    private static void Show(Transform t, int depth, StringBuilder text)
    {
        // An inactive object is skipped along with its whole subtree, even children that are
        // themselves active.
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        Vector3 p = t.position;
        // Each depth adds two spaces; "0.##" prints at most two decimals without trailing zeros,
        // so x 3.5 and y -4 print as (3.5, -4).
        text.Append(' ', depth * 2).Append(t.name)
            .Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##})", p.x, p.y)).Append('\n');
        // Enumerating a Transform yields its direct children in order, so the tree is printed
        // depth-first.
        foreach (Transform child in t)
        {
            Show(child, depth + 1, text);
        }
    }
}
