/*
 * A counting game. Each question picks a target value that the piggy banks can make. The player
 * clicks banks to spit notes into stacks and clicks notes to send them back. The check button
 * compares the notes' total with the target. A match asks the next question until toAsk is
 * reached; a mismatch restores the bank counts, clears the notes and costs a life.
 * currentUsedNotes and startingValues are shared by these steps.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using static EduUtils.GameUtil.RandomizerRules;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections.Generic;
using UnityEngine;

public class PiggyBankGame : MainGameScript
{
    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;
    /// <summary>
    /// asked goes up in putQ, so with 7 the seventh correct answer ends the game with die(1).
    /// </summary>
    public int toAsk = 7;
    [ReadOnly]
    public int asked = 0;
    private Randomizer valueRandom = Randomizer.CreateRandomizer<DefaultRandomRule>(2, 10);
    public GameObject checkButton;
    /// <summary>
    /// Notes now on screen; putQ, canAssemble and a wrong answer each replace the list.
    /// </summary>
    public List<BankNote> currentUsedNotes;
    /// <summary>
    /// Matches piggyBanks by index: the bank at index i stacks its notes at spawnPoints[i].
    /// </summary>
    public Transform[] spawnPoints;
    public PiggyBank[] piggyBanks;

    public ObjectSequence qBubble;
    public ObjectSequence face;

    /// <summary>
    /// Bank counts taken at the start of a question; ResetPiggyBanks restores them after a wrong
    /// answer.
    /// </summary>
    List<int> startingValues;
    int currentValue;
    bool canClick;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip clickFXClip;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        MouseEventSystem mouseEventSystem = checkButton.AddComponent<MouseEventSystem>();
        mouseEventSystem.MouseEvent += doCheck;
        //register the clicks
        foreach (PiggyBank p in piggyBanks)
        {
            p.gameObject.AddComponent<PiggyBankMouseEvent>().MouseEvent += piggyBankClick;
        }

        //start random banks
        putQ();
    }
    private void doCheck(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            int value = 0;
            foreach (BankNote n in currentUsedNotes)
            {
                value += n.value;
            }
            if (currentValue == value)
            {
                // Clicks stay locked until putQ enables them again, or for good if the game ends.
                canClick = false;
                if (asked < toAsk)
                {
                    Debug.Log("Good click");
                    sManager.Play(goodFXClip);
                    ClearNotes();
                    putQ();

                }
                else
                {
                    Debug.Log("end game good");
                    die(1);
                }
            }
            else
            {
                // On a mismatch the same question stays up; the banks are refilled and the notes
                // destroyed.
                ResetPiggyBanks();
                ClearNotes();
                Debug.Log("Bad click");
                currentUsedNotes = new List<BankNote>();
                sManager.Play(badFXClip);
                if (lifeHUD.decreaseLifes() == 0)
                {
                    canClick = false;
                    Debug.Log("END GAME BAD");
                    die();
                }
            }
        }
    }

    private void ClearNotes()
    {
        foreach (BankNote n in currentUsedNotes)
        {
            if (n != null)
            {
                Destroy(n.gameObject);
            }
        }
    }

    private void piggyBankClick(PiggyBank target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            // Banks with no notes left ignore clicks.
            if (target.Count > 0)
            {
                sManager.Play(clickFXClip);
                int index = System.Array.IndexOf(piggyBanks, target);
                //add new note
                //Adjust your position on same same
                int currentUsed = getBankNoteCount(target.notePrefab.value);
                // At most 10 notes of one value can be on screen.
                if (currentUsed < 10)
                {
                    BankNote n = Instantiate(target.notePrefab);

                    Vector3 newPos = new Vector3(spawnPoints[index].position.x, spawnPoints[index].position.y, 0);
                    // Each note of that value already out moves the new spot 0.2 lower, e.g. with
                    // two out the third lands 0.4 below the spawn point.
                    newPos.y += getBankNoteCount(n.value) * .2f * -1;

                    // The note starts at the bank at half size, turned 90 degrees; over 0.5 s it
                    // grows by 0.5 to full size, turns back and moves to its stack spot.
                    n.transform.position = target.transform.position;
                    n.transform.eulerAngles = new Vector3(0, 0, 90);
                    n.transform.localScale = new Vector3(.5f, .5f, .5f);
                    n.transform.DOBlendableScaleBy(new Vector3(.5f, .5f, .5f), .5f).SetEase(Ease.Linear);
                    n.transform.DOBlendableRotateBy(new Vector3(0, 0, -90), .5f).SetEase(Ease.Linear);
                    n.transform.DOBlendableMoveBy(newPos - n.transform.position, .5f).SetEase(Ease.Linear);

                    SpriteRenderer render = n.gameObject.GetComponent<SpriteRenderer>();
                    // The higher sorting order draws later notes over earlier ones.
                    render.sortingOrder += currentUsed;
                    n.gameObject.AddComponent<MouseEventSystem>().MouseEvent += bankNoteClick;
                    currentUsedNotes.Add(n);
                    // Starts spit from time 0, so quick clicks replay it.
                    target.piggyAnimator.Play("spit", 0, 0f);
                    target.Count--;
                }
            }
        }
    }
    private void bankNoteClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            BankNote n = target.GetComponent<BankNote>();
            // Whichever note is clicked, the last one added with that value is removed, so the top
            // of its stack returns to the bank with that value.
            BankNote lastNote = getLastNoteWithValue(n.value);

            if (lastNote != null)
            {
                sManager.Play(clickFXClip);
                getPiggyWithValue(n.value).Count++;
                currentUsedNotes.Remove(lastNote);
                Destroy(lastNote.gameObject);
            }
        }
    }

    PiggyBank getPiggyWithValue(int value)
    {
        foreach (PiggyBank p in piggyBanks)
        {
            if (p.value == value)
            {
                return p;
            }
        }
        return null;
    }

    /// <summary>
    /// Scans the whole list and keeps the last match; returns null when none has the value.
    /// </summary>
    BankNote getLastNoteWithValue(int value)
    {
        BankNote result = null;
        for (int i = 0; i < currentUsedNotes.Count; i++)
        {
            BankNote temp = currentUsedNotes[i];
            if (temp.value == value)
            {
                result = temp;
            }

        }
        return result;

    }
    void ResetPiggyBanks()
    {
        for (int i = 0; i < piggyBanks.Length; i++)
        {
            piggyBanks[i].Count = startingValues[i];
        }
    }
    /// <summary>
    /// Builds a new question: a fresh note list, a random target, and a snapshot of the counts.
    /// </summary>
    private void putQ()
    {
        currentUsedNotes = new List<BankNote>();
        currentValue = valueRandom.getRandom();
        int breakCount = 0;
        // Bank 0 goes back to 4 on each question; the other banks keep the counts the previous
        // question left them with.
        piggyBanks[0].Count = 4;
        startingValues = new List<int>();
        for (int i = 0; i < piggyBanks.Length; i++)
        {
            startingValues.Add(piggyBanks[i].Count);
        }
        while (!canAssemble(currentValue))
        {
            currentValue = valueRandom.getRandom();
            breakCount++;
            // After 1000 rejected draws it returns early, with clicks still disabled and the
            // bubble unchanged.
            if (breakCount > 1000)
            {
                Debug.Log("Froce loop stop!");
                return;
            }
        }
        // Bubble children start at value 1, e.g. value 5 shows child 4.
        qBubble.setCurrentChildIndex(currentValue - 1);
        asked++;
        canClick = true;
    }

    int getBankNoteCount(int value)
    {
        int result = 0;
        foreach (BankNote n in currentUsedNotes)
        {
            if (n.value == value)
            {
                result++;
            }
        }
        return result;
    }

    /// <summary>
    /// Greedy check that starts at piggyBanks[2] and works down to index 0. It takes a bank's value
    /// again and again while the value fits in the remainder and the bank's count allows, then
    /// moves to the next lower bank. Counts are only read. It also clears currentUsedNotes. e.g. if
    /// banks 0 to 2 were worth 1, 2 and 5 with counts 4, 1 and 1, then 9 takes 5, then 2, then 1
    /// and 1, which leaves 0 and returns true.
    /// </summary>
    bool canAssemble(int value)
    {
        currentUsedNotes = new List<BankNote>();
        int tempValue = value;
        int i = 2;
        bool running = true;
        int TCount = 0;

        while (running)
        {
            try
            {
                // TCount < Count takes no more notes than the bank holds, e.g. at most 4 notes from
                // a bank with 4.
                if (tempValue - piggyBanks[i].value >= 0 && TCount < piggyBanks[i].Count)
                {
                    tempValue -= piggyBanks[i].value;
                    TCount++;
                }
                else
                {
                    // The count of notes taken starts again for the next lower bank.
                    TCount = 0;
                    i--;
                }
                // Moving past index 0 ends the search.
                if (i < 0)
                {
                    //bank ran out of money
                    TCount = 0;
                    running = false;
                }
            }
            catch
            {
                // An index out of range, as with fewer than three banks, ends the search, and the
                // result depends on the remainder reached so far.
                TCount = 0;
                running = false;
                Debug.Log("Error with index:" + i.ToString());
            }
        }
        if (tempValue == 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}

/// <summary>
/// Typed mouse event, so piggyBankClick receives the clicked PiggyBank itself.
/// </summary>
public class PiggyBankMouseEvent : GenericMouseEvent<PiggyBank>
{

}
