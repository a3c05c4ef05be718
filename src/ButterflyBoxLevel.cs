/*
 * Plays one butterfly-box level in which frames take turns being clickable and each click shifts
 * the active frame by its own offset. The level fails if the moved frame touches any butterfly's
 * check collider, and it wins once every frame has moved movesPerFrame times. Outcomes go out
 * through the LevelEnd event and sound cues through DoSound, with 0 for fail, 1 for win and 2 for
 * click.
 */
using UnityEngine;
using EduUtils.Interface;
using System;
using System.Collections.Generic;
using EduUtils.Visual;
using EduUtils.Events;

public class ButterflyBoxLevel : MonoBehaviour
{
    public GameObject[] frames;
    public FlyingButterfly[] butterflies;
    /// <summary>
    /// Offset added to a frame's position per click, indexed like frames.
    /// </summary>
    public Vector3[] moveAmounts;

    public int movesPerFrame = 5;

    [ReadOnly]
    public int[] alreadyMoved;

    private int currentFrameIndex;

    private bool canClick = true;
    private bool levelEnded;

    // Use this for initialization
    void Start()
    {
        // One count per frame, so the win check expects every frame to have moved.
        alreadyMoved = new int[frames.Length];

        foreach (GameObject frame in frames)
        {
            frame.AddComponent<MouseEventSystem>().MouseEvent += frameClick;
        }

        renderActiveFrame();

    }



    /// <summary>
    /// Hides the first two children of every frame, then shows them on the current frame only, so
    /// each frame needs at least two children.
    /// </summary>
    void renderActiveFrame()
    {
        foreach (GameObject go in frames)
        {
            deActivateFrame(go);
        }

        activateFrame(frames[currentFrameIndex]);
    }

    void activateFrame(GameObject frame)
    {
        frame.transform.GetChild(0).gameObject.SetActive(true);
        frame.transform.GetChild(1).gameObject.SetActive(true);
    }

    void deActivateFrame(GameObject frame)
    {
        frame.transform.GetChild(0).gameObject.SetActive(false);
        frame.transform.GetChild(1).gameObject.SetActive(false);
    }

    void frameClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            int index = Array.IndexOf(frames, target);

            // Clicks on any frame other than the current one are ignored.
            if (currentFrameIndex == index)
            {

                if (DoSound != null)
                {
                    DoSound(2);
                }

                frames[currentFrameIndex].transform.position += moveAmounts[currentFrameIndex];

                alreadyMoved[currentFrameIndex]++;

                // IsTouching reads contacts from the last physics step, so this check sees the old
                // position. The coroutine repeats it after the next fixed update, when the moved
                // collider's contacts are current.
                doCheckFail(frames[currentFrameIndex].GetComponent<BoxCollider2D>());
                StartCoroutine(delayedCheck(frames[currentFrameIndex].GetComponent<BoxCollider2D>()));

                // Turns cycle through the frames: with three frames the order is 0, 1, 2, 0.
                currentFrameIndex++;

                if (currentFrameIndex >= frames.Length)
                {
                    currentFrameIndex = 0;
                }

                renderActiveFrame();

                doCheckWin();
            }
        }

    }

    System.Collections.IEnumerator delayedCheck(Collider2D frameCollider)
    {
        yield return new WaitForFixedUpdate();

        doCheckFail(frameCollider);
    }


    /// <summary>
    /// Three frames with movesPerFrame 5 win after 15 clicks, because turns go round and all frames
    /// reach 5 together.
    /// </summary>
    void doCheckWin()
    {
        bool win = true;

        foreach (int moves in alreadyMoved)
        {
            if (moves < movesPerFrame)
            {
                win = false;
                break;
            }
        }

        if (win)
        {
            if (DoSound != null)
            {
                DoSound(1);
            }

            killLevel(true);
        }
    }

    void doCheckFail(Collider2D frameCollider)
    {
        bool fail = false;

        foreach (FlyingButterfly butterfly in butterflies)
        {
            if (checkCollision(butterfly.wallCheckCollider, frameCollider))
            {
                fail = true;
            }
        }

        if (fail)
        {

            if (DoSound != null)
            {
                DoSound(0);
            }

            killLevel(false);
        }
    }


    /// <summary>
    /// Disabling the butterflies stops their movement. levelEnded keeps LevelEnd from firing twice,
    /// e.g. when the delayed fail check runs after a win.
    /// </summary>
    void killLevel(bool good)
    {
       
     
        foreach (FlyingButterfly butterfly in butterflies)
        {
            butterfly.enabled= false;
        }

        canClick = false;

        if (LevelEnd!=null && !levelEnded)
        {
            LevelEnd(good);
        }

        levelEnded = true;
    }

    bool checkCollision(Collider2D butterfly, Collider2D frame)
    {
        // GetComponent returns the first 2D collider on the frame's object.
        if (butterfly.IsTouching(frame.GetComponent<Collider2D>()))
        {
            return true;
        }
        return false;
    }

    public event UnityEngine.Events.UnityAction<bool> LevelEnd;
    public event UnityEngine.Events.UnityAction<int> DoSound;
}
