/*
 * Runs a hop game along a row of ant colonies. Each round puts random numbers on the four colonies
 * from the bunny's position onward, and the player must click the smallest one. A correct click
 * starts doJump, which moves the bunny onto that colony, moves the hasBunny flag and calls
 * generateNumbers to scroll the row and deal the next round. A wrong click costs a life, once per
 * colony per round, and zero lives is a loss. After toAsk rounds, the next call to generateNumbers
 * ends the game as a win.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BunnyHopGame : MainGameScript
{

    public LifeHUD lifeHUD;

    public List<AntColony> antColonies = new List<AntColony>();

    public AudioClip goodFX;

    public AudioClip badFX;

    public Animator bunny;

    public GameObject holder;

    public ParticleSystemCleaner goodEffectPrefab;

    [Range(1,6)]
    public int toAsk = 5;

    /// <summary>
    /// Draws the numbers put on the colonies. generateNumbers resets it when fewer than three are
    /// left.
    /// </summary>
    private Randomizer numberRandom = new Randomizer(1, 10);

    [ReadOnly]
    public int currentPosition;

    [ReadOnly]
    public int asked = 0;

    /// <summary>
    /// The smallest number dealt this round and the only right answer. It starts at 99, so the
    /// first number dealt replaces it.
    /// </summary>
    private int currentMinimum;

    private bool canClick = false;

    private List<GameObject> badClicks;

    private SoundManager sManager;

    private SoundClip goodFXClip;

    private SoundClip badFXClip;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        generateNumbers(false);
    }


    private void generateNumbers(bool clearOld)
    {
        // The count is checked before dealing, so the win comes on the call after the toAsk-th
        // round is answered.
        if (asked >= toAsk)
        {
            Debug.Log("end game good!");
            die(1);
            return;
        }
        badClicks = new List<GameObject>();
        currentMinimum = 99;
        // A round draws one number per colony without the bunny, which is three when the bunny
        // stands in the window of four.
        if (numberRandom.randomRule.getNumbersLeft() < 3)
        {
            numberRandom.randomRule.Reset();
        }
        if (clearOld)
        {
            // The new position comes from whichever colony has the bunny, and doJump set that flag
            // just before this call.
            foreach (AntColony col in antColonies)
            {
                if (col.hasBunny)
                {
                    currentPosition = col.positionInRow;
                }
            }
            // Slides the holder to x = -4.81 times the bunny's position over one second. For
            // example, position 2 gives -9.62.
            holder.transform.DOMoveX(-(4.81f * currentPosition), 1).SetEase(Ease.OutSine);
        }
        // Covers the bunny's colony and the three after it, so antColonies needs at least
        // currentPosition + 4 entries.
        for (int i = currentPosition; i < currentPosition + 4; i++)
        {
            AntColony col = antColonies[i];
            if (!col.hasBunny)
            {
                int answerNumber = numberRandom.getRandom();
                Debug.Log("Putting number:" + answerNumber);
                col.setNumber(answerNumber - 1);
                if (answerNumber < currentMinimum)
                {
                    currentMinimum = answerNumber;
                }
            }
            // The click handler is added to each colony only once, since the windows overlap from
            // round to round.
            if (col.gameObject.GetComponent<MouseEventSystem>() == null)
            {
                MouseEventSystem mes = col.gameObject.AddComponent<MouseEventSystem>();
                mes.MouseEvent += doColonyClicked;
            }
        }
        asked++;
        canClick = true;
    }

    void doColonyClicked(GameObject goTarget, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            AntColony target = goTarget.GetComponent<AntColony>();
            // The bunny's own colony shows no number, so a click on it is no answer.
            if (target.hasBunny)
            {
                return;
            }
            // The shown number is the child index plus one, which undoes the minus one in
            // generateNumbers. For example, child index 2 shows 3, which is correct only if 3 is
            // the round's minimum.
            if (target.numberSequeunce.CurrentChildIndex + 1 == currentMinimum)
            {
                // Clicking stays off until doJump deals the next round, which sets canClick again.
                canClick = false;
                ParticleSystemCleaner ef = Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity);
                ef.transform.parent = target.transform;
                StartCoroutine(doJump(target));
                Debug.Log("Good click!");
                sManager.Play(goodFXClip);
                return;
            }
            // A colony answered wrong once this round is ignored afterwards, so each colony costs
            // at most one life per round.
            if (!badClicks.Contains(goTarget))
            {
                target.antAnimator.Play("wrong", 0, 0);
                badClicks.Add(goTarget);
                Debug.Log("Bad click!");
                sManager.Play(badFXClip);

                if (lifeHUD.decreaseLifes() == 0)
                {
                    canClick = false;
                    Debug.Log("END GAME BAD");
                    die(0);
                }
            }

        }
    }

    IEnumerator doJump(AntColony target)
    {
        bunny.Play("jump");
        yield return new WaitForSeconds(.23f);
        bunny.transform.DOJump(target.jumpTarget.position, 1.5f, 1, 1).SetEase(Ease.OutSine);
        yield return new WaitForSeconds(.7f);
        bunny.Play("land");
        target.jumpTarget.gameObject.SetActive(true);
        bunny.transform.parent = target.jumpTarget;
        yield return new WaitForSeconds(.3f);
        // The flag moves only after the landing, just before generateNumbers reads it to find the
        // new position.
        antColonies[currentPosition].hasBunny = false;
        target.hasBunny = true;
        generateNumbers(true);
    }
}
