/*
 * Runs one minefield level in two stages. Start places a character on each spawn cell, collects
 * the bomb cells, hooks a click handler on every cell, and shows one palette flag with row and
 * column indicators per bomb. In stage 0 each click places the highlighted palette flag or takes
 * one back, and once none are left gameState becomes 1. After that, clicking a neighbouring cell
 * moves the character there. A bomb explodes and raises EndLevel(false) when the explosion ends,
 * and the exit raises EndLevel(true). DoSound codes are 0 for a bomb, 1 for the exit and 2 for a
 * click.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class MinefieldLevel : MonoBehaviour
{

    /// <summary>
    /// Raised with true when the character reaches the exit, and with false after a bomb's
    /// explosion ends.
    /// </summary>
    public event UnityAction<bool> EndLevel;
    public event UnityAction<int> DoSound;

    public ParticleSystemCleaner explosionPrefab;

    public MinefieldGrid grid;

    public GameObject charPrefab;

    public ObjectSequence[] flags;

    public ObjectSequence flagPrefab;

    public ObjectSequence[] rowIndicators;

    public ObjectSequence[] colIndicators;

    public MinefieldCell currentChacaterCell;

    [ReadOnly]
    public int gameState;

    private bool canClick;

    /// <summary>
    /// Index into flags of the palette flag that the next stage 0 click places.
    /// </summary>
    private int flagIndex;

    /// <summary>
    /// The number of palette flags in use, equal to the bomb count. Slots past it stay hidden.
    /// </summary>
    private int flagCount;

    /// <summary>
    /// Tells moveMouse to stop the character's stage 0 pulse on the first move.
    /// </summary>
    private bool firstMove = true;

    // Use this for initialization
    void Start()
    {
        List<MinefieldCell> bombs = new List<MinefieldCell>();

        // Each spawn cell gets a character, and the last one visited becomes the current cell.
        foreach (MinefieldCell mc in grid)
        {
            if (mc.isSpawn)
            {
                mc.setCharacter(Instantiate(charPrefab));
                currentChacaterCell = mc;
            }
            if (mc.hasBomb)
            {
                bombs.Add(mc);
            }
            mc.gameObject.AddComponent<MinefieldCellMouseEvent>().MouseEvent += minefieldCellClick;
        }

        // Every slot is hidden first. flags, rowIndicators and colIndicators are indexed together,
        // so they need equal lengths of at least the bomb count.
        for (int i = 0; i < flags.Length; i++)
        {
            flags[i].gameObject.SetActive(false);
            rowIndicators[i].gameObject.SetActive(false);
            colIndicators[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < bombs.Count; i++)
        {
            flags[i].gameObject.SetActive(true);
            rowIndicators[i].gameObject.SetActive(true);
            // Indicator i shows bomb i's x and y as child indexes.
            rowIndicators[i].setCurrentChildIndex(bombs[i].position.x);
            colIndicators[i].gameObject.SetActive(true);
            colIndicators[i].setCurrentChildIndex(bombs[i].position.y);
        }

        flagCount = bombs.Count;

        renderCurrentFlag();

        canClick = true;
    }

    void renderCurrentFlag()
    {
        foreach (ObjectSequence flag in flags)
        {
            flag.transform.DOKill();
        }

        // DOKill stops the previous pulse so that only the current flag pulses, and a loop count
        // of -1 repeats the pulse without end.
        flags[flagIndex].transform.DOScale(1.1f, .3f).SetEase(Ease.OutSine).SetLoops(-1, LoopType.Yoyo);
    }

    void minefieldCellClick(MinefieldCell target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            // Every accepted click reports sound 2 before the stage handling runs.
            if (DoSound != null)
            {
                DoSound(2);
            }
            if (gameState == 0)
            {
                doStage0Click(target);
                return;
            }
            doStage2Click(target);
        }
    }

    void doStage2Click(MinefieldCell target)
    {

        // Only neighbours of the character's cell are accepted. Any other click is ignored and
        // clicking stays on.
        if (System.Array.IndexOf(grid.getChildren(grid.getNeighbors(currentChacaterCell.position)), target) != -1)
        {
            StartCoroutine(moveMouse(target));
            currentChacaterCell.character.transform.LookAt2D(target.transform);
            // Clicking stays off until moveMouse lands the character on a plain cell.
            canClick = false;
        }
    }


    IEnumerator moveMouse(MinefieldCell target)
    {
        GameObject character = currentChacaterCell.character;
        // On the first move, the pulse from stage 0 is killed and the scale is reset to one.
        if(firstMove)
        {
            firstMove = false;
            character.transform.DOKill();
            character.transform.localScale = Vector3.one;
        }
        character.transform.LookAt2D(target.transform);
        character.transform.DOMove(target.transform.position, 0.5f).SetEase(Ease.OutSine);
        character.gameObject.GetComponent<Animator>().enabled = true;
        // Waits out the 0.5 second tween, then parents the character to the target, which also
        // snaps it to the cell centre.
        yield return new WaitForSeconds(0.5f);
        character.gameObject.GetComponent<Animator>().enabled = false;
        target.setCharacter(character);
        currentChacaterCell = target;
        // A bomb or the exit leaves canClick false, so the level takes no more clicks.
        if (target.hasBomb)
        {
            character.SetActive(false);
            if (DoSound != null)
            {
                DoSound(0);
            }
            ParticleSystemCleaner ef = Instantiate(explosionPrefab, target.transform.position, Quaternion.identity);
            ef.ParticleSystemDone += explosionDone;
        }
        else if (target.isExit)
        {
            Debug.Log("end level good!");
            if (DoSound != null)
            {
                DoSound(1);
            }

            if (EndLevel != null)
            {
                EndLevel(true);
            }
        }
        else
        {
            canClick = true;
        }
    }

    /// <summary>
    /// The lost end waits for the explosion effect to finish.
    /// </summary>
    void explosionDone(ParticleSystemEvent target)
    {
        Debug.Log("end level bad!");

        if (EndLevel != null)
        {
            EndLevel(false);
        }
    }

    void doStage0Click(MinefieldCell target)
    {
        // An empty cell takes the highlighted palette flag, showing the same child. A flagged cell
        // gives its flag back instead.
        if (!target.hasFlag)
        {
            ObjectSequence flagGO = Instantiate(flagPrefab);
            flagGO.startRandom = false;
            flagGO.setCurrentChildIndex(flags[flagIndex].CurrentChildIndex);
            target.addFlag(flagGO.gameObject, flagIndex);
            flags[flagIndex].gameObject.SetActive(false);
            // The next flag is the first one still in the palette, so a flag taken back and placed
            // again is not followed by one already placed.
            flagIndex = 0;
            while (flagIndex < flagCount && !flags[flagIndex].gameObject.activeSelf)
            {
                flagIndex++;
            }

            // For example, with 3 bombs and flags 0 and 2 placed, flagIndex stops at 1. Once all
            // three are hidden it reaches 3, and stage 0 ends.
            if (flagIndex < flagCount)
            {
                renderCurrentFlag();
                return;
            }

            Debug.Log("Stage 0 ended!");
            // The character pulses until its first move, and gameState 1 sends later clicks to
            // doStage2Click.
            currentChacaterCell.character.transform.DOScale(1.1f, .3f).SetEase(Ease.OutSine).SetLoops(-1, LoopType.Yoyo);
            gameState = 1;
        }
        else
        {
            // Taking a flag back shows its palette slot again and makes it the current flag.
            flags[target.originalFlagIndex].gameObject.SetActive(true);
            flagIndex = target.originalFlagIndex;
            renderCurrentFlag();
            target.removeFlag();
        }
    }

}
