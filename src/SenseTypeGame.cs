/*
 * Runs a sense quiz in which each question picks a sense (a button index) and one of that sense's
 * question pictures, shows only that picture's holder and plays the matching spoken prompt.
 * Clicking the button whose index equals the sense is right: input locks, a particle effect plays,
 * and only when the effect reports it is done does the next question or die(1) follow. Wrong
 * clicks cost a life and end with die(0) at zero. Each sense has its own Randomizer over its
 * holder's children, so questions are drawn per sense.
 */
using System;
using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils;
using EduUtils.Sound;
using EduUtils.Events;
using EduUtils.Common;
using EduUtils.Interface;

public class SenseTypeGame : MainGameScript
{
    public int toAsk = 6;
    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip[] speechFX;
    public GameObject relistenButton;
    public GameObject[] senseButtons;
    public ObjectSequence[] senseQuestionsHolders;

    public ParticleSystemCleaner goodEffectPrefab;

    [ReadOnly]
    public int asked;

    /// <summary>
    /// There is one randomizer per sense, indexed like senseButtons and senseQuestionsHolders.
    /// Start fills all three by the same index, so those arrays must match in length.
    /// </summary>
    private Randomizer[] questionRandoms;
    private Randomizer senseRandom;

    private bool canClick;

    private int senseIndex;
    private int questionIndex;

    // sound
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip[] speechFXClip;
    private AudibleSound reListenSound;

    void Start()
    {
        SoundManager.reset();

        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        speechFXClip = new SoundClip[speechFX.Length];
        for(int i = 0; i < speechFX.Length; i++)
        {
            speechFXClip[i] = sManager.addSound(speechFX[i], "VOICE");
        }

        relistenButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += RelistenButtonClicked;

        questionRandoms = new Randomizer[senseButtons.Length];

        for (int i = 0; i < senseButtons.Length; i++)
        {
            questionRandoms[i] = new Randomizer(senseQuestionsHolders[i].children, false);
            senseButtons[i].AddComponent<MouseEventSystem>().MouseEvent += doSenseClick;
        }

        senseRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(senseButtons, false);

        putQ();
    }

    private void RelistenButtonClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.UP && canClick) {
            if(reListenSound != null) {
                if (!reListenSound.isPlaying) {
                   reListenSound.Play();
                }
            }
            else {
                // speechFX is laid out in blocks, one per sense, with the stride taken from the
                // current holder's child count. For example, with 3 questions per sense,
                // senseIndex 2 and questionIndex 1 give clip 7, so every holder needs the same
                // number of children.
                reListenSound = sManager.Play(speechFXClip[senseIndex * senseQuestionsHolders[senseIndex].children.Length + questionIndex]);
            }
        }
    }

    private void doSenseClick(GameObject target, MouseEventType type) {
        if(type == MouseEventType.UP && canClick) {
            var buttonClickedIndex = Array.IndexOf(senseButtons, target);
            // This restarts the "click" state on layer 0 from normalized time 0, so repeated
            // clicks replay it from the beginning.
            target.GetComponentInChildren<Animator>().Play("click", 0, 0);
            if(buttonClickedIndex == senseIndex) {
                // Input stays locked until goodEffectDone, so further clicks cannot score twice
                // while the effect plays.
                canClick = false;
                // Advancing waits for the spawned effect's ParticleSystemDone event instead of
                // happening immediately.
                Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity).ParticleSystemDone += goodEffectDone;
                Debug.Log("Good click!");
                sManager.Play(goodFXClip);

            }
            else {
                Debug.Log("Bad click!");
                sManager.Play(badFXClip);
                
                if (lifeHUD.decreaseLifes() == 0) {
                    canClick = false;             
                    Debug.Log("END GAME BAD");
                    die(0);
                }
            }
        }
    }

    private void goodEffectDone(ParticleSystemEvent target) {
        // asked is incremented in putQ before any answer is given and counts the current question,
        // so another question follows only while fewer than toAsk were asked.
        if (asked < toAsk)
        {
            putQ();
        }
        else
        {
            Debug.Log("end game good!");
            die(1);
        }
    }

    private void putQ()
    {
        // Every holder is hidden first so that only the chosen sense's picture stays visible.
        foreach (ObjectSequence os in senseQuestionsHolders)
        {
            os.gameObject.SetActive(false);
        }
        senseIndex = senseRandom.getRandom();
        // Senses are redrawn until one still has undrawn questions in its own randomizer.
        while(!questionRandoms[senseIndex].randomRule.hasNumbersLeft()) {
            senseIndex = senseRandom.getRandom();
        }

        senseQuestionsHolders[senseIndex].gameObject.SetActive(true);

        questionIndex = questionRandoms[senseIndex].getRandom();
        senseQuestionsHolders[senseIndex].setCurrentChildIndex(questionIndex);

        // Any prompt still playing is stopped so that two prompts never overlap.
        if(reListenSound != null && reListenSound.isPlaying) 
        {
            reListenSound.Stop();
        }
        // This uses the same block index as the relisten handler, and the handle is kept for
        // relisten.
        reListenSound = sManager.Play(speechFXClip[senseIndex * senseQuestionsHolders[senseIndex].children.Length + questionIndex]);

        // Unlike putQ in the food game, input opens immediately rather than after an animation.
        canClick = true;
       
        asked++;
    }
}
