using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Events
{
    /// <summary>
    /// The one keyboard reader: each frame it raises KeyBoardEvent for the added keys that are down or held,
    /// and for mapped keys under the key they stand for.
    /// </summary>
    public class KeyboardEventSystem : MonoBehaviour
    {
        public delegate void KeyboardDelegate(KeyboardEventType type, KeyCode key);

        public event KeyboardDelegate KeyBoardEvent;

        private static KeyboardEventSystem instance;

        private readonly List<KeyCode> keys = new List<KeyCode>();
        private readonly Dictionary<KeyCode, KeyCode> maps = new Dictionary<KeyCode, KeyCode>();

        /// <summary>The scene's instance, made on first use.</summary>
        public static KeyboardEventSystem getInstance()
        {
            if (instance == null)
            {
                instance = new GameObject("KeyboardEventSystem").AddComponent<KeyboardEventSystem>();
            }
            return instance;
        }

        public void addKey(params KeyCode[] newKeys)
        {
            foreach (KeyCode key in newKeys)
            {
                if (!keys.Contains(key))
                {
                    keys.Add(key);
                }
            }
        }

        /// <summary>Pressing `from` is reported as `to`.</summary>
        public void addMap(KeyCode from, KeyCode to)
        {
            maps[from] = to;
        }

        void Update()
        {
            foreach (KeyCode key in keys.ToArray())
            {
                Report(key, key);
            }
            foreach (KeyValuePair<KeyCode, KeyCode> map in new List<KeyValuePair<KeyCode, KeyCode>>(maps))
            {
                Report(map.Key, map.Value);
            }
        }

        private void Report(KeyCode physical, KeyCode reported)
        {
            if (Input.GetKeyDown(physical))
            {
                KeyBoardEvent?.Invoke(KeyboardEventType.DOWN, reported);
            }
            if (Input.GetKey(physical))
            {
                KeyBoardEvent?.Invoke(KeyboardEventType.PRESSED, reported);
            }
        }
    }
}
