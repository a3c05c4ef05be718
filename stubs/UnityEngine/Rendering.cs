// Stand-in for the Unity engine: SpriteRenderer and Sprite (nothing is drawn).
namespace UnityEngine
{
    /// <summary>Art is blank: a sprite is only a name.</summary>
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        [SerializeField]
        Sprite m_Sprite;
        [SerializeField]
        int m_SortingOrder;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }

        public int sortingOrder
        {
            get => m_SortingOrder;
            set => m_SortingOrder = value;
        }
    }
}
