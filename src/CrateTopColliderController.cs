/*
 * Watches a trigger on top of a crate. When another crate enters it, this crate is marked heavy
 * and, unless PushTheBoxes.powerOn is set, locked on x so it cannot be pushed. When that crate
 * leaves, the x lock is removed again. The isHeavy checks mean only the first enter and first exit
 * take effect.
 */
using UnityEngine;
using EduUtils.Events;

public class CrateTopColliderController : MonoBehaviour
{
    public CrateController crateController;
    private void Start()
    {
        gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += TopTriggerEntered;
        gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerExited += TopTriggerExited;
    }

    private void TopTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (crateController.isHeavy)
        {
            return;
        }
        if (other.name.Contains("crates"))
        {
            crateController.isHeavy = true;
            if (!PushTheBoxes.powerOn)
            {
                crateController.thisRigidbody2D.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionX;
            }
        }
    }
    private void TopTriggerExited(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (!crateController.isHeavy)
        {
            return;
        }
        if (other.name.Contains("crates"))
        {
            crateController.isHeavy = false;
            // Rotation stays frozen in both states; only the x lock is toggled.
            crateController.thisRigidbody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
        }
    }
}
