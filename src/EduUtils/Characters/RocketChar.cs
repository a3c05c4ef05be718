using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Characters
{
    /// <summary>The rocket pig: steered sideways by the player while canMove, boosted up by addJump, reporting what it touches.</summary>
    public class RocketChar : MonoBehaviour
    {
        public Rigidbody2D body;
        public bool canMove = true;
        /// <summary>The upward speed a jump gives.</summary>
        public float jumpForce = 12f;
        /// <summary>The sideways speed at full steering.</summary>
        public float sideSpeed = 5f;

        /// <summary>Raised when the pig enters a trigger (trampolines, sparks, the ceiling).</summary>
        public event UnityAction<RocketChar, Collider2D> RocketCharTriggered;
        /// <summary>Raised when the pig, while it can move, runs into a solid collider.</summary>
        public event UnityAction<RocketChar, Collider2D, Collision2D> RocketCharHit;

        void Awake()
        {
            if (body == null)
            {
                body = GetComponent<Rigidbody2D>();
            }
        }

        /// <summary>An upward boost: the body's upward speed becomes jumpForce.</summary>
        public void addJump()
        {
            body.velocity = new Vector2(body.velocity.x, jumpForce);
        }

        /// <summary>Steering: the horizontal axis (arrows, A/D), or while the mouse button is held, toward the pointer's side.</summary>
        void FixedUpdate()
        {
            if (!canMove || body.bodyType != RigidbodyType2D.Dynamic)
            {
                return;
            }
            float steer = Input.GetAxis("Horizontal");
            if (Input.GetMouseButton(0))
            {
                float pointerX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
                steer = Mathf.Clamp(pointerX - transform.position.x, -1f, 1f);
            }
            body.velocity = new Vector2(steer * sideSpeed, body.velocity.y);
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (RocketCharTriggered != null)
            {
                RocketCharTriggered(this, other);
            }
        }

        void OnCollisionEnter2D(Collision2D collision)
        {
            // A frozen pig (after a hit, until the game resets it) reports no further hits.
            if (canMove && RocketCharHit != null)
            {
                RocketCharHit(this, collision.collider, collision);
            }
        }
    }
}
