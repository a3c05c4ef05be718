/*
 * Opens a lock by solving additions. putQ draws a new sum, and a correct number button reveals the
 * result. When the effect ends, the result is written to the lock digit picked by selector, which
 * then advances. After selector's last child the lock body is tweened down and die(1) ends the
 * game.
 */
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Visual;
using DG.Tweening;
using EduUtils.Events;
using System;
using EduUtils.GameUtil;
using EduUtils.Sound;

public class LockCalculator : MainGameScript
{
    public LifeHUD lifeHUD;
    public AudioClip badFX;
    public AudioClip goodFX;

    private SoundManager sManager;

    private SoundClip badFXClip;
    private SoundClip goodFXClip;

    public ObjectSequence selector;
    public GameObject[] numberButtons;
    public Transform lockBody;
    public ObjectSequence[] lockNumbers;

    public ObjectSequence calcNr1;
    public ObjectSequence calcNr2;
    public ObjectSequence calcResult;

    public ParticleSystemCleaner goodEffectPrefab;

    /// <summary>
    /// Every sum posed so far; it is never cleared, so no sum repeats within a game.
    /// </summary>
    private List<string> asked= new List<string>();

    private Randomizer nr2Random;
    private Randomizer resultRandom;

    private int nr1;
    private int nr2;
    private int result;
    private bool canClick;

    // Start is called before the first frame update
    void Start()
    {
        SoundManager.reset();

        sManager = SoundManager.getInstance();

        badFXClip = sManager.addSound(badFX,"SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");


        foreach (GameObject go in numberButtons)
        {
           go.AddComponent<MouseEventSystem>().MouseEvent += doNumberClick;
        }

        // result is drawn with bounds 4 and 9 and nr2 with bounds 1 and 5; nr1 is derived as their
        // difference.
        resultRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(4, 9);
        nr2Random = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(1, 5);

        putQ();
    }


    void doNumberClick(GameObject target, MouseEventType type)
    {

        // There is no per-question clicked list here, so every wrong click costs a life.
        if (type == MouseEventType.DOWN && canClick)
        {
            // Buttons are matched by name, e.g. "button7" for result 7.
            if (target.name == "button" + result)
            {
                canClick = false;
                calcResult.gameObject.SetActive(true);

                ParticleSystemCleaner effect = Instantiate(goodEffectPrefab,calcResult.transform.position,Quaternion.identity);

                effect.ParticleSystemDone += goodEffectDone;

                Debug.Log("Good click!");

                sManager.Play(goodFXClip);
            }
            else
            {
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

    void goodEffectDone(ParticleSystemEvent target )
    {
        // The selector's current child index chooses the lock digit that gets the result, so with
        // three children, three sums fill digits 0, 1 and 2.
        int indexToUse = selector.CurrentChildIndex;

        lockNumbers[indexToUse].setCurrentChildIndex(result);

        if ((indexToUse + 1)<selector.children.Length)
        {
            selector.CurrentChildIndex = selector.CurrentChildIndex + 1;

            putQ();
        }
        else
        {
            // DOTween moves the lock body to local y -1.07 over 0.8 seconds with a bounce, and the
            // game ends in OnComplete.
            lockBody.DOLocalMove(new Vector3(0, -1.07f, 0), 0.8f).SetEase(Ease.OutBounce).OnComplete(doneLock);
        }
    }

    void doneLock()
    {
        Debug.Log("End game good!");
        this.die(1);
    }

    void putQ()
    {
        bool done = false;

        while (!done)
        {

            done = true;

            result = resultRandom.getRandom();
            nr2 = nr2Random.getRandom();

            // Result 6 and nr2 2 give "4+2=6", while result 4 and nr2 5 give -1 and are redrawn,
            // so nr1 is at least 1.
            nr1 = result - nr2;

            if (nr1 < 1)
            {
                done = false;
                continue;
            }

            string toAdd = nr1 + "+" + nr2 + "=" + result;

            if (asked.Contains(toAdd))
            {
                done = false;
                continue;
            }

            asked.Add(toAdd);

            Debug.Log("Asking: " + toAdd);
        }

        // Each child index equals the digit shown; the result stays hidden until answered.
        calcNr1.setCurrentChildIndex(nr1);
        calcNr2.setCurrentChildIndex(nr2);
        calcResult.setCurrentChildIndex(result);
        calcResult.gameObject.SetActive(false);
        canClick = true;
    }
}
