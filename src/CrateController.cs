/*
 * Holds a crate's heavy flag and its rigidbody, which CrateTopColliderController updates.
 */
using UnityEngine;

public class CrateController : MonoBehaviour
{
    public bool isHeavy;
    public Rigidbody2D thisRigidbody2D;
}
