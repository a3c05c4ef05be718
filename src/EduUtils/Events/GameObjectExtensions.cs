using UnityEngine;

namespace EduUtils.Events
{
    /// <summary>Component look-ups on GameObjects.</summary>
    public static class GameObjectExtensions
    {
        /// <summary>The T already on the object, or a new one added to it.</summary>
        public static T GetOrAddComponent<T>(this GameObject go) where T : Component
        {
            T component = go.GetComponent<T>();
            if (component == null)
            {
                component = go.AddComponent<T>();
            }
            return component;
        }

        // The object itself when T is GameObject, otherwise its T component (null if it has none).
        internal static T Find<T>(GameObject go)
        {
            if (typeof(T) == typeof(GameObject))
            {
                return (T)(object)go;
            }
            Component component = go.GetComponent(typeof(T));
            return component == null ? default(T) : (T)(object)component;
        }
    }
}
