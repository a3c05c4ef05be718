using UnityEngine;

namespace EduUtils.Events
{
    /// <summary>What MouseEventProccessor sends pointer events to.</summary>
    internal interface IMouseEventReceiver
    {
        void ReceiveMouseEvent(MouseEventType type);
    }

    /// <summary>
    /// Raises MouseEvent when the pointer acts on this object (it needs a 2D collider); the target passed on is
    /// the T component on the same object, or the object itself for T = GameObject.
    /// </summary>
    public class GenericMouseEvent<T> : MonoBehaviour, IMouseEventReceiver
    {
        public delegate void MouseDelegate(T target, MouseEventType type);

        public event MouseDelegate MouseEvent;

        void Awake()
        {
            if (MouseEventProccessor.Instance == null)
            {
                MouseEventProccessor.createInstance();
            }
        }

        void IMouseEventReceiver.ReceiveMouseEvent(MouseEventType type)
        {
            MouseEvent?.Invoke(GameObjectExtensions.Find<T>(gameObject), type);
        }
    }
}
