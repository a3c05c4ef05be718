/*
 * Each Unity 2D physics message is re-raised as an event carrying this component, so one handler
 * can serve several objects and still tell them apart.
 */
using UnityEngine;

namespace EduUtils.Events
{
    /// <summary>Passes this object's 2D trigger and collision messages on as events naming the other collider.</summary>
    public class ColliderEventSystem : MonoBehaviour
    {
        public delegate void ColliderDelegate(ColliderEventSystem eventTarget, Collider2D other);

        public event ColliderDelegate TriggerEntered;
        public event ColliderDelegate TriggerExited;
        public event ColliderDelegate ColliderEntered;

        void OnTriggerEnter2D(Collider2D other)
        {
            TriggerEntered?.Invoke(this, other);
        }

        void OnTriggerExit2D(Collider2D other)
        {
            TriggerExited?.Invoke(this, other);
        }

        void OnCollisionEnter2D(Collision2D collision)
        {
            // Contact points and impact speed are dropped; only the other collider goes on.
            ColliderEntered?.Invoke(this, collision.collider);
        }
    }
}
