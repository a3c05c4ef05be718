// Stand-in for the Unity engine: Transform (parent chain, local and world position/rotation/scale).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Position, rotation and scale relative to the parent; world values go through the parent chain.</summary>
    public class Transform : Component, IEnumerable
    {
        [SerializeField]
        internal Vector3 m_LocalPosition = Vector3.zero;
        [SerializeField]
        internal Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField]
        internal Vector3 m_LocalScale = Vector3.one;

        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get => m_LocalPosition;
            set => m_LocalPosition = value;
        }

        public Vector3 localScale
        {
            get => m_LocalScale;
            set => m_LocalScale = value;
        }

        public Vector3 position
        {
            get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        /// <summary>
        /// Multiplies the scales axis by axis and ignores rotation, unlike Unity, whose lossyScale
        /// is read from the full world matrix; under a rotated parent with uneven scale the two
        /// differ, for example a child turned 90 degrees about z under a parent scaled (2, 1, 1)
        /// gives (2, 1, 1) here but about (1, 2, 1) in Unity.
        /// </summary>
        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Transform parent
        {
            get => m_Parent;
            set => SetParent(value);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null)
                {
                    t = t.m_Parent;
                }
                return t;
            }
        }

        public int childCount => m_Children.Count;

        /// <summary>Keeps the world position, rotation and scale.</summary>
        public void SetParent(Transform p)
        {
            if (ReferenceEquals(p, m_Parent))
            {
                return;
            }
            for (Transform t = p; t != null; t = t.m_Parent)
            {
                if (ReferenceEquals(t, this))
                {
                    throw new InvalidOperationException("A transform cannot become its own descendant.");
                }
            }
            bool wasLive = m_GameObject.IsLive;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            SetParentQuiet(p);
            rotation = rot;
            position = pos;
            Vector3 ps = p == null ? Vector3.one : p.lossyScale;
            m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            if (wasLive != m_GameObject.IsLive)
            {
                Engine.Refresh(m_GameObject);
            }
        }

        /// <summary>Links to a new parent keeping the local values, without messages.</summary>
        internal void SetParentQuiet(Transform p)
        {
            m_Parent?.m_Children.Remove(this);
            m_Parent = p;
            p?.m_Children.Add(this);
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public Transform GetChild(int index) => m_Children[index];

        /// <summary>A child (active or not) by name, or a descendant by path "a/b".</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform c in t.m_Children)
                {
                    if (c.name == part)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return m_Parent == null ? local : m_Parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(m_LocalRotation) * (inParent - m_LocalPosition);
            return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
        }

        /// <summary>Moves along the transform's own axes.</summary>
        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        /// <summary>Enumerates the children by index, as Unity does (live list).</summary>
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < m_Children.Count; i++)
            {
                yield return m_Children[i];
            }
        }
    }
}
