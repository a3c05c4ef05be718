// Stand-in for the Unity engine: Camera (screen coordinates are world coordinates).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField]
        float m_OrthographicSize = 5f;
        [SerializeField]
        bool m_Orthographic = true;
        [SerializeField]
        Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);

        /// <summary>The first enabled camera tagged "MainCamera" on an active scene object.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.LiveComponents<Camera>())
                {
                    if (c.enabled && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public float orthographicSize
        {
            get => m_OrthographicSize;
            set => m_OrthographicSize = value;
        }

        public bool orthographic
        {
            get => m_Orthographic;
            set => m_Orthographic = value;
        }

        public Color backgroundColor
        {
            get => m_BackgroundColor;
            set => m_BackgroundColor = value;
        }

        /// <summary>Screen = world: the same x and y, z = 0.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x, position.y, 0f);

        public Vector3 WorldToScreenPoint(Vector3 position) => new Vector3(position.x, position.y, 0f);
    }
}
