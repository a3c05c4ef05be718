/*
 * Controls a sheep on a 2D rigidbody. Every collision entering its collider plays a boing and adds
 * upward force, and holding the primary mouse button sets a fixed rightward speed. Update switches
 * between the up and down animations, records each checkpoint passed, and ends the game as a win
 * past the last checkpoint. Falling below y = -7 shows a ghost for seven seconds and then puts the
 * sheep back at the last checkpoint passed. A Static body type is the pause state that both update
 * loops check first.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Sound;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JumpySheepControler : MainGameScript
{

    public AudioClip badFX;

    public AudioClip goodFX;
    public AudioClip boingFX;

    public float jumpForce = 100;

    public float xSpeed = .5f;
    [SerializeField]
    public GameObject[][] test;

    public GameObject[] checkPoints;

    public GameObject ghostPrefab;

    Rigidbody2D body;
    Animator animator;
    /// <summary>
    /// The respawn point. It starts at the sheep's own position and becomes each checkpoint as it
    /// is passed.
    /// </summary>
    Vector3 lastCheckPointPosition;
    /// <summary>
    /// Index of the next checkpoint to pass. Update reads checkPoints at this index, so checkPoints
    /// must not be empty.
    /// </summary>
    int nextCheckPoint;

    SoundManager sManager;

    SoundClip badFXClip;

    SoundClip goodFXClip;

    SoundClip boingFXClip;

    // Use this for initialization
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        badFXClip = sManager.addSound(badFX, "SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        boingFXClip = sManager.addSound(boingFX, "SFX");

        lastCheckPointPosition = transform.position;
        animator = GetComponent<Animator>();
        body = gameObject.GetComponent<Rigidbody2D>();
        ColliderEventSystem ces = gameObject.AddComponent<ColliderEventSystem>();
        ces.ColliderEntered += sheepHitFloor;
    }

    /// <summary>
    /// Fires for any collider entered, not only the floor, and pushes up by jumpForce each time.
    /// </summary>
    void sheepHitFloor(ColliderEventSystem eventTarget, Collider2D other)
    {
        sManager.Play(boingFXClip);
        body.AddForce(new Vector3(0, jumpForce, 0));
    }

    // Update is called once per frame
    void Update()
    {
        // A Static body means the sheep is down or has finished. Nothing updates until doTakeLife
        // makes it Dynamic again.
        if (body.bodyType == RigidbodyType2D.Static)
        {
            return;
        }

        // Making the body Static also keeps later frames from starting the coroutine again, since
        // Update returns early while Static.
        if (transform.position.y < -7)
        {
            body.bodyType = RigidbodyType2D.Static;

            sManager.Play(badFXClip);

            StartCoroutine(doTakeLife());
        }

        if (body.velocity.y < 0)
        {
            animator.Play("down");
        }
        else
        {
            animator.Play("up");
        }

        // Passing is judged on x alone, and at most one checkpoint counts per frame.
        if (transform.position.x > checkPoints[nextCheckPoint].transform.position.x)
        {
            nextCheckPoint++;

            sManager.Play(goodFXClip);

            if (nextCheckPoint >= checkPoints.Length)
            {
                body.bodyType = RigidbodyType2D.Static;
                Debug.Log("end game good!");
                die(1);
                return;

            }
            // The respawn point becomes the checkpoint just passed, and that checkpoint's first
            // child is shown.
            lastCheckPointPosition = checkPoints[nextCheckPoint - 1].transform.position;
            checkPoints[nextCheckPoint - 1].transform.GetChild(0).gameObject.SetActive(true);
        }
    }


    /// <summary>
    /// Shows the ghost for seven seconds, then returns the sheep to the respawn point and turns
    /// physics back on.
    /// </summary>
    IEnumerator doTakeLife()
    {
        GameObject ghost = Instantiate(ghostPrefab, transform.position, Quaternion.identity);
        yield return new WaitForSeconds(7);
        Destroy(ghost);
        Debug.Log("Sheep is dead!");
        transform.position = lastCheckPointPosition;
        body.bodyType = RigidbodyType2D.Dynamic;
    }


    void FixedUpdate()
    {

        if (body.bodyType == RigidbodyType2D.Static)
        {
            return;
        }

        Vector2 v = body.velocity;

        // Only x is overwritten and vertical speed is left to physics, so releasing the button
        // stops forward motion at once.
        if (Input.GetMouseButton(0))
        {
            v.x = xSpeed;
        }
        else
        {
            v.x = 0;
        }


        body.velocity = v;
    }
}
