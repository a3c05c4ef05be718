// Stand-in for the Unity engine: Renderer, SpriteRenderer, Sprite, ParticleSystem (nothing is drawn).
namespace UnityEngine
{
    /// <summary>Art is blank: a sprite is only a name.</summary>
    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        [SerializeField]
        bool m_Enabled = true;
        [SerializeField]
        int m_SortingOrder;
        [SerializeField]
        string m_SortingLayerName = "Default";

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

        public int sortingOrder
        {
            get => m_SortingOrder;
            set => m_SortingOrder = value;
        }

        public string sortingLayerName
        {
            get => m_SortingLayerName;
            set => m_SortingLayerName = value;
        }

        public bool isVisible => m_Enabled && m_GameObject.IsLive;
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField]
        Sprite m_Sprite;
        [SerializeField]
        Color m_Color = Color.white;
        [SerializeField]
        bool m_FlipX;
        [SerializeField]
        bool m_FlipY;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }

        public Color color
        {
            get => m_Color;
            set => m_Color = value;
        }

        public bool flipX
        {
            get => m_FlipX;
            set => m_FlipX = value;
        }

        public bool flipY
        {
            get => m_FlipY;
            set => m_FlipY = value;
        }
    }

    /// <summary>Plays until stopped; how long an effect lasts is the library's business.</summary>
    public class ParticleSystem : Component
    {
        bool m_Playing;
        bool m_Paused;

        public bool isPlaying => m_Playing && !m_Paused;
        public bool isStopped => !m_Playing;
        public bool isPaused => m_Paused;

        public void Play() => Play(true);

        public void Play(bool withChildren)
        {
            m_Playing = true;
            m_Paused = false;
        }

        public void Stop() => Stop(true);

        public void Stop(bool withChildren)
        {
            m_Playing = false;
            m_Paused = false;
        }

        public void Pause() => Pause(true);

        public void Pause(bool withChildren)
        {
            if (m_Playing)
            {
                m_Paused = true;
            }
        }

        public void Clear() => Clear(true);

        public void Clear(bool withChildren)
        {
        }
    }
}
