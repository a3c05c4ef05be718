/*
 * Moves the player horizontally between minX and maxX while the left or right arrow, A or D, or an
 * on-screen arrow press is held. The canMove flag lets the game freeze the player, and Start hides
 * both arrow objects.
 */
using UnityEngine;
using EduUtils.Events;
using EduUtils.Visual;

public class FlowerPlayer : MonoBehaviour
{
    public float minX, maxX;
    public bool canMove = true;
    public GameObject leftArrow, rightArrow;
    public ObjectSequence flowerSprite;
    public float speed;

    bool goLeft = false, goRight = false;

    void Start()
    {
        if (leftArrow != null)
        {
            leftArrow.SetActive(false);
        }
        if (rightArrow != null)
        {
            rightArrow.SetActive(false);
        }
    }

    /// <summary>
    /// Pressing one arrow cancels the other, so the two held flags never both drive movement;
    /// releasing an arrow clears only its own side.
    /// </summary>
    void leftMouseEvent(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN)
        {
            goRight = false;
            goLeft = true;
        }
        if (type == MouseEventType.UP)
        {
            goLeft = false;
        }
    }

    void rightMouseEvent(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN)
        {
            goLeft = false;
            goRight = true;
        }
        if (type == MouseEventType.UP)
        {
            goRight = false;
        }
    }

    protected virtual void FixedUpdate()
    {
        // Both checks run on every step, so holding left and right together moves the player left
        // and then right by the same amount.
        if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A) || goLeft)
        {
            moveLeft();
        }
        if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D) || goRight)
        {
            moveRight();
        }
    }

    public void moveLeft()
    {
        if (!canMove)
        {
            return;
        }
        // The distance per call is speed times Time.deltaTime, which inside FixedUpdate is the
        // fixed timestep.
        float distToMove = speed * Time.deltaTime;
        Vector3 position = gameObject.transform.position;
        // A step that would cross the bound is skipped rather than shortened, so the player can
        // stop up to one step short of minX.
        if (position.x - distToMove >= minX) 
        {
            position.x -= distToMove;
        }
        gameObject.transform.position = position;
    }

    public void moveRight()
    {
        if (!canMove)
        {
            return;
        }
        float distToMove = speed * Time.deltaTime;
        Vector3 position = gameObject.transform.position;
        if (position.x + distToMove <= maxX)
        {
            position.x += distToMove;
        }
        gameObject.transform.position = position;
    }
}
