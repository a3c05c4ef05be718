/*
 * Passes player input to CharacterMove on each physics step, and stops while mainScript reports
 * the player dead.
 */
using DG.Tweening;
using EduUtils.Events;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;


[RequireComponent(typeof(CharacterMove))]

public class CharacterMoveControl : MonoBehaviour
{
    private CharacterMove m_Character;
    private bool m_Jump;
    public PushTheBoxes mainScript;

    private void Awake()
    {
        m_Character = GetComponent<CharacterMove>();
    }


    private void Update()
    {
    }
    private void FixedUpdate()
    {
        if (mainScript.isDead)
        {
            return;
        }
        // Read the inputs.
        bool crouch = Input.GetKey(KeyCode.LeftControl);
        // The horizontal axis goes to Move as a speed factor, where negative values move left.
        float h = CrossPlatformInputManager.GetAxis("Horizontal");

        // Pass all parameters to the character control script.
        m_Character.Move(h, crouch, m_Jump);
        // Cleared after each call, so a jump request lasts for only one physics step.
        m_Jump = false;
    }
}
