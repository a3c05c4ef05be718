using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>Shows exactly one of its children (by default its transform's direct children) and hides the rest.</summary>
    public class ObjectSequence : MonoBehaviour
    {
        /// <summary>The children to choose from; filled from the direct children when not set in the scene.</summary>
        public GameObject[] children;
        /// <summary>When true, Start shows a random child unless an index was set before.</summary>
        public bool startRandom;

        [SerializeField]
        private int currentChildIndex;
        private bool indexSet;

        public int CurrentChildIndex
        {
            get { return currentChildIndex; }
            set { setCurrentChildIndex(value); }
        }

        public GameObject CurrentChild
        {
            get
            {
                fillChildren();
                return children[currentChildIndex];
            }
        }

        void Awake()
        {
            fillChildren();
            show();
        }

        void Start()
        {
            if (startRandom && !indexSet)
            {
                setRandomCurrentChildIndex();
            }
        }

        /// <summary>Shows child index and hides the others.</summary>
        public void setCurrentChildIndex(int index)
        {
            fillChildren();
            if (index < 0 || index >= children.Length)
            {
                throw new System.ArgumentOutOfRangeException(nameof(index), index, name + " has " + children.Length + " children");
            }
            currentChildIndex = index;
            indexSet = true;
            show();
        }

        /// <summary>Shows a child picked at random.</summary>
        public void setRandomCurrentChildIndex()
        {
            fillChildren();
            setCurrentChildIndex(Random.Range(0, children.Length));
        }

        void fillChildren()
        {
            if (children != null && children.Length > 0)
            {
                return;
            }
            children = new GameObject[transform.childCount];
            for (int i = 0; i < children.Length; i++)
            {
                children[i] = transform.GetChild(i).gameObject;
            }
        }

        void show()
        {
            for (int i = 0; i < children.Length; i++)
            {
                children[i].SetActive(i == currentChildIndex);
            }
        }
    }
}
