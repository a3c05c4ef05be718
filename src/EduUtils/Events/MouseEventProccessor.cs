using UnityEngine;

namespace EduUtils.Events
{
    /// <summary>
    /// The one pointer reader: each frame it finds the object under the mouse and sends DOWN, UP, CLICK (down and
    /// up on the same object) and, when captureMouseMouveEvents is on, ENTER and EXIT to its mouse event components.
    /// </summary>
    public class MouseEventProccessor : MonoBehaviour
    {
        private static MouseEventProccessor instance;

        public bool captureMouseMouveEvents;

        private GameObject hovered;
        private GameObject pressed;

        /// <summary>The live instance, or null when there is none (a new scene has none until one is made).</summary>
        public static MouseEventProccessor Instance
        {
            get { return instance == null ? null : instance; }
        }

        public static MouseEventProccessor createInstance()
        {
            if (instance == null)
            {
                instance = new GameObject("MouseEventProccessor").AddComponent<MouseEventProccessor>();
            }
            return instance;
        }

        void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
        }

        void Update()
        {
            Camera cam = Camera.main;
            if (cam == null)
            {
                return;
            }
            Vector3 point = cam.ScreenToWorldPoint(Input.mousePosition);
            Collider2D hit = Physics2D.OverlapPoint(new Vector2(point.x, point.y));
            GameObject over = hit == null ? null : hit.gameObject;

            if (!captureMouseMouveEvents)
            {
                hovered = null;
            }
            else if (over != hovered)
            {
                if (hovered != null)
                {
                    Send(hovered, MouseEventType.EXIT);
                }
                hovered = over;
                if (over != null)
                {
                    Send(over, MouseEventType.ENTER);
                }
            }

            if (Input.GetMouseButtonDown(0))
            {
                pressed = over;
                if (over != null)
                {
                    Send(over, MouseEventType.DOWN);
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                if (over != null)
                {
                    Send(over, MouseEventType.UP);
                    if (over == pressed)
                    {
                        Send(over, MouseEventType.CLICK);
                    }
                }
                pressed = null;
            }
        }

        // Sends the event to the enabled mouse event components of an active object.
        private static void Send(GameObject target, MouseEventType type)
        {
            if (!target.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
            {
                if (behaviour != null && behaviour.enabled && behaviour is IMouseEventReceiver receiver)
                {
                    receiver.ReceiveMouseEvent(type);
                }
            }
        }
    }
}
