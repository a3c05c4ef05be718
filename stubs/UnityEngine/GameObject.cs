// Stand-in for the Unity engine: GameObject (components, activity, tags, lookup).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's GameObject with a component list whose first entry is always its Transform,
    /// answers activity, tag and component lookups from that list, and reports creation, activation
    /// and component changes to Engine.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsPrefab;
        string m_Tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Transform t = new Transform();
            t.m_GameObject = this;
            m_Components.Add(t);
            Engine.Register(this);
            Engine.Register(t);
        }

        public Transform transform => (Transform)m_Components[0];
        public GameObject gameObject => this;

        public string tag
        {
            get => m_Tag;
            set => m_Tag = value ?? "Untagged";
        }

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>Not destroyed and not part of a prefab.</summary>
        internal bool InScene => !m_Destroyed && !transform.root.m_GameObject.m_IsPrefab;

        /// <summary>In the scene and active in the hierarchy: its components get messages.</summary>
        internal bool IsLive => InScene && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            m_ActiveSelf = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                Type t = req.m_Type0;
                if (t != null && GetComponent(t) == null)
                {
                    AddComponent(t);
                }
            }
            Component c = AddComponentQuiet(componentType);
            Engine.Refresh(this, false);
            return c;
        }

        /// <summary>Adds a component without sending any message.</summary>
        internal Component AddComponentQuiet(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                throw new ArgumentException("A GameObject has exactly one Transform.");
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            Engine.Register(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T t && !c.m_Destroyed)
                {
                    return t;
                }
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T t && !c.m_Destroyed)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return default;
            }
            T own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in transform.m_Children)
            {
                T found = child.m_GameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        /// <summary>
        /// An undefined tag gives an empty array in this stub, unlike Unity, which throws for a tag
        /// that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Engine.AllLiveObjects())
            {
                if (go.m_Tag == tag)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }
    }
}
