/*
 * After a collision with an object tagged toIgnore, physics stops colliding that object with the
 * assigned box collider.
 */
using UnityEngine;

public class StopAntWallController : MonoBehaviour
{
	public BoxCollider2D thisBoxCollider2D;
	Collider2D thisCollider;

	void Start () {
		thisCollider = thisBoxCollider2D.GetComponent<Collider2D> ();
	}

	void OnCollisionEnter2D (Collision2D collision)
	{
		if (collision.gameObject.tag == "toIgnore") {
			Physics2D.IgnoreCollision (collision.collider, thisCollider);
		}
	}
}
