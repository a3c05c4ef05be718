/*
 * Runs a quiz round that spins a wheel to a randomly drawn category, plays that category's spoken
 * prompt and shows four answer buttons. One button holds the right category and three hold other
 * draws, in shuffled order. canClick stays false from the start of each question until the spin's
 * tween completes, so clicks during the spin are ignored. A right click plays a sound and a
 * particle effect, then either asks again or ends with die(1). A wrong click costs a life and ends
 * with die(0) once decreaseLifes returns 0. Start registers every clip before the first putQ,
 * because the prompt is played from speechFXClip.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils;
using EduUtils.Sound;
using EduUtils.Events;
using EduUtils.Common;
using EduUtils.Interface;

public class FoodGroupdGame : MainGameScript
{
    public int toAsk = 5;
    public LifeHUD lifeHUD;
    public int catCount = 6;
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip[] speechFX;
    public GameObject relistenButton;
    public Transform wheel;
    public ObjectSequence[] buttons;

    public ParticleSystemCleaner goodEffectPrefab;

    private Randomizer catRandom;
    private int currentCatIndex;
    /// <summary>
    /// Turns the rotation distance in spinTo into the spin tween's duration.
    /// </summary>
    private TimeCalculator tCalc = new TimeCalculator(10, 0.02f);

    /// <summary>
    /// Gates both the relisten button and the answer buttons. Only rotateToComplete sets it true.
    /// </summary>
    private bool canClick;

    private int asked;

    // sound
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip[] speechFXClip;
    private AudibleSound reListenSound;

    void Start () {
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
        foreach (ObjectSequence button in buttons)
        {
            button.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += foodClick;
        }

        // Categories are drawn as child indexes of the first button, and foodClick compares them
        // with the clicked button's CurrentChildIndex, so every button must list its categories in
        // the same order.
        catRandom = new Randomizer(buttons[0].children, false);

        putQ();
    }

    private void RelistenButtonClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.UP && canClick) {
            if (reListenSound != null) {
                if (!reListenSound.isPlaying) {
                    reListenSound.Play();
                }
            }
            else {
                // The handle is stored so later clicks replay the same prompt, but only while it
                // is not already playing. rotateToComplete replaces it for each new question.
                reListenSound = sManager.Play(speechFXClip[currentCatIndex]);
            }
        }
    }

    private void foodClick(ObjectSequence target, MouseEventType type) {
        if (type == MouseEventType.UP && canClick)
        {
            // The answer is right when the category the clicked button shows has the same child
            // index as the asked category.
            if (target.CurrentChildIndex == currentCatIndex)
            {
                Debug.Log("good click");
                sManager.Play(goodFXClip);
                Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity);
                // asked is incremented inside putQ and already counts the current question, so
                // another question is shown only while fewer than toAsk were asked.
                if (asked < toAsk)
                {
                    putQ();
                }
                else
                {
                    canClick = false;
                    Debug.Log("end game good!");
                    die(1);
                }

            }
            else
            {
                Debug.Log("bad click");
                sManager.Play(badFXClip);
                // The round ends when decreaseLifes returns 0 remaining lives. Otherwise the same
                // question stays open.
                if (lifeHUD.decreaseLifes() == 0)
                {
                    canClick = false;
                    Debug.Log("END GAME BAD");
                    die(0);
                }
            }
        }
    }

    private void putQ()
    {
        // Input stays locked until the wheel stops and rotateToComplete re-enables it.
        canClick = false;
        
        currentCatIndex = catRandom.getRandom();

        spinTo(currentCatIndex);

        // A fresh randomizer is built each question with the asked category blocked, so no wrong
        // option shows the right category.
        var otherRandom = new Randomizer(buttons[0].children, false);

        otherRandom.randomRule.addBlock(currentCatIndex);

        // This gives four entries, so buttons must have at least four elements. The shuffle
        // decides which button gets the right answer.
        int[] answers = new int[] {currentCatIndex, otherRandom.getRandom(), otherRandom.getRandom(), otherRandom.getRandom()};
        ArrayUtils.randomize(ref answers);

        for(int i = 0; i < answers.Length; i++)
        {
            buttons[i].setCurrentChildIndex(answers[i]);
            // Each category child is itself an ObjectSequence, and one of its variants is picked
            // at random for display.
            buttons[i].CurrentChild.GetComponent<ObjectSequence>().setRandomCurrentChildIndex();           
        }

        Debug.Log("asking for cat:" + currentCatIndex);

        asked++;
    }

    private void spinTo(int catIndex)
    {
        // Zeroing the angle first makes the added rotation land on the slot. For example, catIndex
        // 2 gives 60*2+3600 = 3720 degrees, which is ten full turns plus 120, or 60 degrees per
        // slot.
        wheel.transform.eulerAngles = Vector3.zero;
        
        float toValue = 60*catIndex + 3600;
        float time = tCalc.calcTime(Mathf.Abs(Geom.normalRotation(wheel.transform.eulerAngles.z) - toValue));

        // LocalAxisAdd adds toValue to the just-reset angle. OutExpo slows the wheel sharply near
        // the end, and completion starts the prompt and unlocks input.
        wheel.DORotate(new Vector3(0,0, toValue), time, RotateMode.LocalAxisAdd).SetEase(Ease.OutExpo).OnComplete(rotateToComplete);
    }

    private void rotateToComplete()
    {
        Debug.Log("Rotation is complete!");
        reListenSound = sManager.Play(speechFXClip[currentCatIndex]);
        canClick = true;
    }
}
