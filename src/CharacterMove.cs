using EduUtils.Events;
using UnityEngine;

/// <summary>
/// Moves a 2D character and picks its walk, idle or push animation. A "bunny" in the object's name
/// switches to the bunny animation names.
/// </summary>
public class CharacterMove : MonoBehaviour
{
    [SerializeField] private float m_MaxSpeed = 10f;                    // The fastest the player can travel in the x axis.
    [SerializeField] private float m_JumpForce = 400f;                  // Amount of force added when the player jumps.
    [Range(0, 1)] [SerializeField] private float m_CrouchSpeed = .36f;  // Amount of maxSpeed applied to crouching movement. 1 = 100%
    [SerializeField] private LayerMask m_WhatIsGround;                  // A mask determining what is ground to the character

    public Animator thisAnimator;
    public GameObject belly;

    private Transform m_GroundCheck;    // A position marking where to check if the player is grounded.
    const float k_GroundedRadius = .4f; // Radius of the overlap circle to determine if grounded
    private bool m_Grounded;            // Whether or not the player is grounded.
    [SerializeField]
    private bool m_AirControl = false;

    const float k_CeilingRadius = .01f; // Radius of the overlap circle to determine if the player can stand up
    private Rigidbody2D m_Rigidbody2D;
    private bool m_FacingRight = true;  // For determining which way the player is currently facing.
    [SerializeField]
    bool isPushing = false;
    private void Awake()
    {
        // Setting up references.
        m_GroundCheck = transform.Find("GroundCheck");
        m_Rigidbody2D = GetComponent<Rigidbody2D>();
    }

    void Start()
    {
        belly.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += BellyTriggerEntered;
        belly.GetOrAddComponent<ColliderEventSystem>().TriggerExited += BellyTriggerExited;
    }

    /// <summary>
    /// Starts pushing only when the belly touches a crate while the body is moving, with squared
    /// speed above 0.05.
    /// </summary>
    void BellyTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (isPushing) {
            return;
        }
        if (other.name.Contains("crates"))
        {
            if(m_Rigidbody2D.velocity.sqrMagnitude > .05f)
            {
                isPushing = true;
                string pushAnimation = "";
                if (transform.name.Contains("bunny"))
                {
                    pushAnimation = "bunny_push";
                }
                else
                {
                    pushAnimation = "push";
                }
                thisAnimator.Play(pushAnimation, 0);
            }
        }
    }

    /// <summary>
    /// Leaving a crate ends the push and goes back to idle.
    /// </summary>
    void BellyTriggerExited(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (!isPushing) {
            return;
        }
        if (other.name.Contains("crates"))
        {
            isPushing = false;
            string idleAnimation = "";
            if (transform.name.Contains("bunny"))
            {
                idleAnimation = "bunny_idle";
            }
            else
            {
                idleAnimation = "idle";
            }
                thisAnimator.Play(idleAnimation, 0);
            
        }
    }

    /// <summary>
    /// Grounded is worked out again every physics step from the overlap circle at GroundCheck.
    /// </summary>
    private void FixedUpdate()
    {
        m_Grounded = false;

        // The player is grounded if a circlecast to the groundcheck position hits anything designated as ground
        // This can be done using layers instead but Sample Assets will not overwrite your project settings.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(m_GroundCheck.position, k_GroundedRadius, m_WhatIsGround);
        for (int i = 0; i < colliders.Length; i++)
        {
            // The character's own collider is skipped so it cannot count as ground.
            if (colliders[i].gameObject != gameObject)
                m_Grounded = true;
        }
        if (isPushing)
        {
            if (m_Rigidbody2D.velocity.sqrMagnitude < .05f)
            {
                string idleAnimation = "";
                if (transform.name.Contains("bunny"))
                {
                    idleAnimation += "bunny_";
                }
                idleAnimation += "idle";
                thisAnimator.Play(idleAnimation, 0);
            }
            else
            {
                string pushAnimation = "";
                if (transform.name.Contains("bunny"))
                {
                    pushAnimation = "bunny_push";
                }
                else
                {
                    pushAnimation = "push";
                }
                thisAnimator.Play(pushAnimation, 0);
            }

        }
        else
        {
            if(m_Rigidbody2D.velocity.sqrMagnitude < .05f)
            {
                string idleAnimation = "";
                if (transform.name.Contains("bunny"))
                {
                    idleAnimation += "bunny_";
                }
                idleAnimation += "idle";
                thisAnimator.Play(idleAnimation, 0);
            }
        }

    }


    /// <summary>
    /// Walk is played only when not pushing; idle and push are chosen in FixedUpdate.
    /// </summary>
    public void Move(float move, bool crouch, bool jump)
    {
        if (!isPushing)
        {
            if (m_Rigidbody2D.velocity.sqrMagnitude > .05f)
            {
                string walkAnimation = "";
                if (transform.name.Contains("bunny"))
                {
                    walkAnimation += "bunny_";
                }
                walkAnimation += "walk";
                thisAnimator.Play(walkAnimation, 0);
            }

        }

        //only control the player if grounded or airControl is turned on
        if (m_Grounded || m_AirControl)
        {
            // Reduce the speed if crouching by the crouchSpeed multiplier
            move = (crouch ? move * m_CrouchSpeed : move);
            // Move the character by finding the target velocity
            m_Rigidbody2D.velocity = new Vector2(move * m_MaxSpeed, m_Rigidbody2D.velocity.y);

            // If the input is moving the player right and the player is facing right...
            if (move > 0 && !m_FacingRight)
            {
                // ... flip the player.
                Flip();
            }
            // Otherwise if the input is moving the player left and the player is facing right...
            else if (move < 0 && m_FacingRight)
            {
                // ... flip the player.
                Flip();
            }
        }
        // If the player should jump...
        if (m_Grounded && jump)
        {
            // Add a vertical force to the player.
            m_Grounded = false;
            // Jumping is a single upward impulse, given only while grounded.
            m_Rigidbody2D.AddForce(new Vector2(0f, m_JumpForce));
        }
    }

    /// <summary>
    /// Turns the character by flipping the sign of its x scale.
    /// </summary>
    private void Flip()
    {
        m_FacingRight = !m_FacingRight;

        // Multiply the player's x local scale by -1.
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }
}
