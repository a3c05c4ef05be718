/*
 * Runs a naming quiz in which each round shows one holder with one of its children, and the player
 * must click the target whose name matches that holder. Start builds a Randomizer over each
 * holder's children and a semi-random picker over the holders, hooks a click handler on every
 * target, then puts up the first question. A good click plays a sound, counts an answer and spawns
 * an effect; when the effect ends, the game is won or clicking turns back on. A wrong click costs
 * a life, and at zero lives the game ends as a loss. canClick gates every click between these
 * steps.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections.Generic;
using UnityEngine;

public class AnimalTypeGame : MainGameScript
{
    public LifeHUD lifeHUD;

    public AudioClip goodFX;

    public AudioClip badFX;

    public ObjectSequence[] animalHolders;

    public GameObject[] targets;

    public ParticleSystemCleaner goodEffectPrefab;

    public int toAnswer = 10;

    /// <summary>
    /// One Randomizer per holder, at the same index as animalHolders, choosing which child of that
    /// holder is shown.
    /// </summary>
    private Randomizer[] animalRandoms;

    private Randomizer animalTypeRandom;

    private int answered;

    private ObjectSequence currentAnimalHolder;

    /// <summary>
    /// Targets already clicked this question. putQ replaces the list, so each target counts once
    /// per question, right or wrong.
    /// </summary>
    private List<GameObject> clicked;

    private bool canClick = false;

    private SoundManager sManager;

    private SoundClip goodFXClip;

    private SoundClip badFXClip;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        animalRandoms = new Randomizer[animalHolders.Length];

        for (int i = 0; i < animalHolders.Length; i++)
        {
            animalRandoms[i] = new Randomizer(animalHolders[i].children);
        }

        foreach (GameObject target in targets)
        {
            MouseEventSystem mes = target.AddComponent<MouseEventSystem>();
            mes.MouseEvent += doTargetClick;
        }

        // Picks the holder index for each question, and putQ uses it to index both animalRandoms
        // and animalHolders.
        animalTypeRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(animalHolders);
        putQ();
    }

    void doTargetClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            // A repeated click on the same target in one question is ignored, so a wrong target
            // costs at most one life per question.
            if(clicked.Contains(target))
            {
                return;
            }
            clicked.Add(target);
            // Answers are matched by GameObject name, so the shown holder and its correct target
            // must share a name.
            if (currentAnimalHolder.name == target.name)
            {
                canClick = false;
                Debug.Log("Good click!");

                sManager.Play(goodFXClip);

                answered++;
                ParticleSystemCleaner ef = Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity);
                ef.ParticleSystemDone += goodEffectDone;
                // The next question is shown at once, but putQ turns clicking on, so canClick is
                // cleared again after it. goodEffectDone turns clicking back on when the effect
                // ends.
                if (answered < toAnswer)
                {
                    putQ();
                    canClick = false;
                }
            }
            else
            {
                Debug.Log("Bad click!");
                sManager.Play(badFXClip);

                // decreaseLifes returns the lives left, and zero ends the game as a loss with
                // die(0).
                if (lifeHUD.decreaseLifes() == 0)
                {
                    canClick = false;
                    Debug.Log("END GAME BAD");
                    die(0);
                }
            }

        }
    }

    void goodEffectDone(ParticleSystemEvent target)
    {
        // The win is declared only after the last good effect ends, so that effect plays out
        // before die(1).
        if (answered >= toAnswer)
        {
            canClick = false;
            Debug.Log("End game good!");
            die(1);
            return;
        }
        canClick = true;
    }

    void putQ()
    {
        // Keeps drawing holder indexes until it finds one whose child randomizer still has numbers
        // left.
        int s = animalTypeRandom.getRandom();
        while(!animalRandoms[s].randomRule.hasNumbersLeft()) {
            s = animalTypeRandom.getRandom();
        }
        // Every holder is hidden and then only the chosen one is shown, leaving one visible holder
        // per question.
        foreach (ObjectSequence animalHolder in animalHolders)
        {
            animalHolder.gameObject.SetActive(false);
        }
        currentAnimalHolder = animalHolders[s];
        currentAnimalHolder.gameObject.SetActive(true);
        currentAnimalHolder.setCurrentChildIndex(animalRandoms[s].getRandom());
        clicked = new List<GameObject>();
        Debug.Log("Asking type:" + currentAnimalHolder.name);
        canClick = true;
    }
}
