/*
 * Sets isPressed while the pointer is held down on this object's collider, and clears it on
 * release.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class AndroidButtonController : MonoBehaviour
{
    public bool isPressed;
    void OnMouseDown() {
        isPressed = true;
    }
    void OnMouseUp() {
        isPressed = false;
    }
}
