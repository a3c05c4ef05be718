// Stand-in for the Unity engine: Input (mouse, keys, axes) with setters for the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Space = 32,
        A = 97,
        B = 98,
        D = 100,
        S = 115,
        W = 119,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        LeftControl = 306,
        Mouse0 = 323,
    }

    /// <summary>Input state. The host sets it; Down/Up are true in the first frame that sees the change.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_PendingDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_PendingUp = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        static Vector3 s_MousePosition;

        static KeyCode MouseKey(int button) => KeyCode.Mouse0 + button;

        // ---- host setters

        /// <summary>Moves the pointer (screen coordinates are world coordinates; z ignored).</summary>
        public static void SetMousePosition(Vector3 p) => s_MousePosition = new Vector3(p.x, p.y, 0f);

        public static void SetMouseButton(int button, bool down) => SetKey(MouseKey(button), down);

        public static void SetKey(KeyCode k, bool down)
        {
            if (down && s_Held.Add(k))
            {
                s_PendingDown.Add(k);
            }
            else if (!down && s_Held.Remove(k))
            {
                s_PendingUp.Add(k);
            }
        }

        internal static void BeginFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            s_Down.UnionWith(s_PendingDown);
            s_Up.UnionWith(s_PendingUp);
            s_PendingDown.Clear();
            s_PendingUp.Clear();
        }

        internal static void Clear()
        {
            s_Held.Clear();
            s_PendingDown.Clear();
            s_PendingUp.Clear();
            s_Down.Clear();
            s_Up.Clear();
            s_MousePosition = Vector3.zero;
        }

        // ---- Unity API

        public static Vector3 mousePosition => s_MousePosition;

        /// <summary>Held now, or went down during this frame.</summary>
        public static bool GetKey(KeyCode key) => s_Held.Contains(key) || s_Down.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);

        public static bool GetMouseButton(int button) => GetKey(MouseKey(button));
        public static bool GetMouseButtonDown(int button) => GetKeyDown(MouseKey(button));
        public static bool GetMouseButtonUp(int button) => GetKeyUp(MouseKey(button));

        /// <summary>"Horizontal" from the arrows and A/D, "Vertical" from the arrows and W/S: -1, 0 or 1.</summary>
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal":
                    return Dir(KeyCode.RightArrow, KeyCode.D) - Dir(KeyCode.LeftArrow, KeyCode.A);
                case "Vertical":
                    return Dir(KeyCode.UpArrow, KeyCode.W) - Dir(KeyCode.DownArrow, KeyCode.S);
                default:
                    return 0f;
            }
        }

        static float Dir(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1f : 0f;
    }
}
