/*
 * Runs a grid path game in which a bunny must be moved one cell at a time along a scripted
 * sequence of directions, split into spoken questions. Start registers the sounds, the arrow keys
 * with WASD aliases and a click handler on every grid cell, then calls putQ to read out the first
 * slice of directions. Key presses and cell clicks both go through doMove, which checks the input
 * against the expected step, tweens the bunny into the new cell and calls moveDone when the tween
 * ends. A finished question spawns a particle effect; when it completes, a star is filled and the
 * next question starts. Losing the last life ends the game as lost, and running out of questions
 * ends it as won.
 */
using UnityEngine;
using EduUtils.Interface;
using EduUtils.GameUtil;
using EduUtils.Common;
using System.Collections;
using EduUtils.Visual;
using EduUtils.Events;
using DG.Tweening;
using EduUtils.Sound;

public class BunnyMoveGame : MainGameScript
{
    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip[] speechFX;
    public GameObject relistenButton;

    /// <summary>
    /// Expected path for the whole game. Each question uses the next directionsToGive[q] entries,
    /// so this array needs at least as many entries as the sum of directionsToGive.
    /// </summary>
    public MoveDirection[] directions;

    public Animator bunny;
    public GridRep grid;

    /// <summary>
    /// Number of moves in each question. With {2, 3}, the first question covers directions[0..1]
    /// and the second covers directions[2..4].
    /// </summary>
    public int[] directionsToGive;
    public float moveSpeed = 0.5f;

    /// <summary>
    /// Counts the moves made in the current question and is reset by putQ. currentMoveIndex below
    /// is never reset and indexes into directions across all questions.
    /// </summary>
    int movesForCurrentQuestion = 0;
    int currentMoveIndex = 0;
    int currentQIndex = 0;
    public ObjectSequence[] stars;
    public ParticleSystemCleaner goodEffectPrefab;
    KeyboardEventSystem kBoard;
    MoveDirection[] questionArray;
    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;
    SoundClip[] speechFXClip;

    /// <summary>
    /// Gates input. It is cleared while a move is tweening and at the end states, so repeated keys
    /// or clicks cannot start overlapping moves.
    /// </summary>
    bool canMove = true;
    bool isSpeechPlaying = false;
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        // Speech clips are indexed by MoveDirection value (DOWN 0, UP 1, LEFT 2, RIGHT 3), so
        // speechFX must be ordered to match.
        speechFXClip = new SoundClip[speechFX.Length];
        for (int i = 0; i < speechFX.Length; i++)
        {
            speechFXClip[i] = sManager.addSound(speechFX[i], "VOICE");
        }

        relistenButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += RelistenButtonClicked;

        kBoard = KeyboardEventSystem.getInstance();
        kBoard.addKey(KeyCode.UpArrow,
                      KeyCode.DownArrow,
                      KeyCode.LeftArrow,
                      KeyCode.RightArrow);

        kBoard.addMap(KeyCode.A, KeyCode.LeftArrow);
        kBoard.addMap(KeyCode.W, KeyCode.UpArrow);
        kBoard.addMap(KeyCode.D, KeyCode.RightArrow);
        kBoard.addMap(KeyCode.S, KeyCode.DownArrow);

        kBoard.KeyBoardEvent += keyDown;

        bunny.Play("idle");
        // cellClick works out the direction from where the clicked cell lies relative to the
        // bunny.
        foreach (GameObject cell in grid)
        {
            cell.AddComponent<MouseEventSystem>().MouseEvent += cellClick;
        }
        putQ();
    }

    private void RelistenButtonClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN)
        {
            if (!isSpeechPlaying)
            {
                // Replays the current question's directions. The press is ignored while speech is
                // already playing, so two readouts never overlap.
                StartCoroutine(SayDirections(questionArray));
            }
        }
    }

    public enum MoveDirection
    { 
        DOWN,
        UP,
        LEFT,
        RIGHT
    }

    private void cellClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canMove)
        {
            // The bunny is parented to the cell it stands on, so its parent gives its current grid
            // position.
            GameObject currentCell = bunny.transform.parent.gameObject;
            GridPoint currentPoint = grid.getPositionOfDirectChild(currentCell);

            GridPoint[] neighbors = grid.getNeighbors(currentPoint, true);
            // Only cells in the neighbor set are accepted. Clicks on farther cells are ignored and
            // cost no life.
            if (System.Array.IndexOf(grid.getChildren(neighbors), target) != -1)
            {
                if (grid.getBelow(currentPoint) == target)
                {
                    doMove(MoveDirection.DOWN);
                }
                else if (grid.getAbove(currentPoint) == target)
                {
                    doMove(MoveDirection.UP);
                }
                else if (grid.getToLeft(currentPoint) == target)
                {
                    doMove(MoveDirection.LEFT);
                }
                else if (grid.getToRight(currentPoint) == target)
                {
                    doMove(MoveDirection.RIGHT);
                }
            }
        }
    }

    private void keyDown(KeyboardEventType keyboardEventType, KeyCode keyCode)
    {
        if (keyboardEventType == KeyboardEventType.DOWN)
        {
            if (canMove)
            {
                // This initial value only matters for keys outside the switch. W, A, S and D
                // arrive here already mapped to arrow keys by addMap in Start.
                MoveDirection dir = MoveDirection.DOWN;
                switch (keyCode)
                {
                    case KeyCode.DownArrow: 
                        dir = MoveDirection.DOWN; break;
                    case KeyCode.UpArrow:
                        dir = MoveDirection.UP; break;
                    case KeyCode.LeftArrow:
                        dir = MoveDirection.LEFT; break;
                    case KeyCode.RightArrow:
                        dir = MoveDirection.RIGHT; break;
                }
                doMove(dir);
            }
        }
    }

    private void doMove(MoveDirection direction)
    {
        canMove = false;
        // The input is compared with the next expected step of the path, not with whether that
        // move is possible on the grid.
        if (directions[currentMoveIndex] == direction)
        {
            GameObject newCell = null;
            switch (direction)
            {
                case MoveDirection.DOWN:
                    newCell = grid.getBelow(bunny.transform.parent.gameObject);
                    // Turns the sprite to face the direction of travel; moveDone sets it back to
                    // 0.
                    bunny.transform.eulerAngles = new Vector3(0, 0, -180);
                    break;
                case MoveDirection.UP:
                    newCell = grid.getAbove(bunny.transform.parent.gameObject);
                    bunny.transform.eulerAngles = new Vector3(0, 0, 0);
                    break;
                case MoveDirection.LEFT:
                    newCell = grid.getToLeft(bunny.transform.parent.gameObject);
                    bunny.transform.eulerAngles = new Vector3(0, 0, 90);
                    break;
                case MoveDirection.RIGHT:
                    bunny.transform.eulerAngles = new Vector3(0, 0, -90);
                    newCell = grid.getToRight(bunny.transform.parent.gameObject);
                    break;
            }
            if (newCell != null)
            {
                // Reparenting first and then tweening the local position to zero slides the bunny
                // from its old offset to the centre of the new cell over moveSpeed seconds.
                bunny.transform.parent = newCell.transform;
                bunny.Play("walk");
                bunny.transform.DOLocalMove(Vector3.zero, moveSpeed, false).SetEase(Ease.Linear).OnComplete(moveDone);
            }
        }
        else
        {
            // A wrong direction re-enables input at once, so the player can retry the same step
            // after losing a life.
            canMove = true;
            Debug.Log("Bad direction!");
            sManager.Play(badFXClip);
            // When the life count reaches zero, input stays locked and the game ends as lost.
            if (lifeHUD.decreaseLifes() == 0)
            {
                canMove = false;
                Debug.Log("END GAME BAD");
                die(EduUtils.Common.GameDataManager.GameEndState.FINISH_BAD_GAME);
            }
        }
    }

    private void moveDone()
    {
        bunny.Play("idle");
        movesForCurrentQuestion++;
        currentMoveIndex++;
        bunny.transform.eulerAngles = new Vector3(0, 0, 0);
        
        // Once the question's quota is met, input stays locked until goodEffectDone starts the
        // next question.
        if (movesForCurrentQuestion >= directionsToGive[currentQIndex])
        {
            sManager.Play(goodFXClip);
            ParticleSystemCleaner goodEffect = Instantiate(goodEffectPrefab, bunny.transform.parent.position, Quaternion.identity);
            goodEffect.ParticleSystemDone += goodEffectDone;
        }
        else
        {
            canMove = true;
        }
    }

    private void goodEffectDone(ParticleSystemEvent target)
    {
        // Marks the star of the finished question by showing its child 1, then advances the
        // question index.
        stars[currentQIndex].CurrentChildIndex = 1; currentQIndex++;
        putQ();
    }

    void putQ()
    {
        if (currentQIndex < directionsToGive.Length)
        {
            // Copies this question's slice of directions starting at currentMoveIndex, which
            // moveDone has already advanced past the earlier questions.
            questionArray = new MoveDirection[directionsToGive[currentQIndex]];
            for (int i = 0; i < directionsToGive[currentQIndex]; i++)
            {
                questionArray[i] = directions[currentMoveIndex + i];
            }
            StartCoroutine(SayDirections(questionArray));
            Debug.Log(ArrayUtils.ArrayToString(questionArray));
            movesForCurrentQuestion = 0;
            // Input is enabled while the directions are still being spoken, so the player may move
            // before the readout finishes.
            canMove = true;
        }
        else
        {
            Debug.Log("end game good");
            die(EduUtils.Common.GameDataManager.GameEndState.FINISH_GOOD_GAME);
        }
    }

    IEnumerator SayDirections(MoveDirection[] questionArray)
    {
        isSpeechPlaying = true;
        for (int i = 0; i < questionArray.Length; i++)
        {
            AudibleSound sound = sManager.Play(speechFXClip[(int)questionArray[i]]);
            // Waits for the full length of each clip so the directions are spoken one after
            // another.
            yield return new WaitForSeconds(sound.Length);
        }
        isSpeechPlaying = false;
    }

}
