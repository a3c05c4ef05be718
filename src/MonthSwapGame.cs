/*
 * Runs an ordering puzzle: the month buttons are shuffled, and the player swaps pairs by clicking
 * two of them, then presses the check button. A correct order disables the puzzle and activates
 * MonthCoverSubGame, whose answers this class turns into sounds and life losses. A wrong check
 * also costs a life. Losing the last life ends the game with die(0), and the sub-game's Done ends
 * it with die(1). Swaps run as a coroutine that blocks clicks until the exchange of displayed
 * images is complete.
 */
using System.Collections;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class MonthSwapGame : MainGameScript
{
    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;
    public ObjectSequence[] monthButtons;
    public GameObject checkButton;
    public MonthCoverSubGame coverSubGame;

    private Randomizer monthRandom;
    private ObjectSequence selectedMonth;
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip clickFXClip;

    /// <summary>
    /// Gates month and check clicks; it is false during a swap, after a passed check, and after the
    /// last life is lost.
    /// </summary>
    private bool canClick = true;

    private void Start()
    {
        // Reset sound maanger to use this scene's AudioListener
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        // Init sounds
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        // Each pass builds a new Randomizer over the first button's children and gives every
        // button one index. Shuffling repeats while fewer than 5 buttons are out of place; for
        // example, a shuffle with only 3 misplaced is redone.
        for (bool wellShuffled = false; !wellShuffled; wellShuffled = getOutOfPlace() >= 5)
        {
            monthRandom = new Randomizer(monthButtons[0].children);

            foreach (ObjectSequence motnhButton in monthButtons)
            {
                motnhButton.setCurrentChildIndex(monthRandom.getRandom(false));
            }
        }

        foreach (ObjectSequence osc in monthButtons)
        {
            osc.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += this.doMonthClick;
        }

        checkButton.AddComponent<MouseEventSystem>().MouseEvent += this.doCheck;
    }

    private void doCheck(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && this.canClick)
        {
            // The order is correct when every button i shows child index i.
            if (getOutOfPlace() == 0)
            {
                Debug.Log("good click!");
                sManager.Play(goodFXClip);

                //Clear clicks
                foreach (ObjectSequence m in monthButtons)
                {
                    this.deactivateHighlight(m.gameObject);
                    // Removing the colliders stops further mouse events on the months and on the
                    // check button.
                    Destroy(m.GetComponent<Collider2D>());
                }

                //Clear down
                Destroy(checkButton.GetComponent<Collider2D>());
                this.canClick = false;

                //Start cover game
                coverSubGame.gameObject.SetActive(true);
                coverSubGame.Answered += this.CoverSubGame_Answered;
                coverSubGame.Done += this.CoverSubGame_Done;
            }
            else
            {
                Debug.Log("bad click!");
                sManager.Play(badFXClip);

                // decreaseLifes returns the remaining lives; zero ends the game.
                if (lifeHUD.decreaseLifes() == 0)
                {
                    canClick = false;

                    Debug.Log("END GAME BAD");
                    this.die(0);
                }
            }
        }
    }

    private void CoverSubGame_Done()
    {
        Debug.Log("end game good!");
        die(1);
    }

    private void CoverSubGame_Answered(bool good)
    {
        if (good)
        {
            Debug.Log("good click!");
            sManager.Play(goodFXClip);
        }
        else
        {
            Debug.Log("bad click!");
            sManager.Play(badFXClip);

            if (lifeHUD.decreaseLifes() == 0)
            {
                // This flag does not affect the sub-game, which keeps its own canClick.
                canClick = false;

                Debug.Log("END GAME BAD");
                this.die(0);
            }
        }
    }

    /// <summary>
    /// Counts buttons whose shown child index differs from their position in monthButtons;
    /// [0,2,1,3] gives 2.
    /// </summary>
    private int getOutOfPlace()
    {
        int result = 0;
        for (int i = 0; i < monthButtons.Length; i++)
        {
            if (monthButtons[i].CurrentChildIndex != i)
            {
                result++;
            }
        }

        return result;
    }

    private IEnumerator doSwap(ObjectSequence target)
    {
        // Store gui positions
        var targetPostion = target.transform.position;
        var selectedPosition = selectedMonth.transform.position;

        // Swap gui
        target.transform.DOMove(selectedPosition, 0.5f).SetEase(Ease.Linear);
        selectedMonth.transform.DOMove(targetPostion, 0.5f).SetEase(Ease.Linear);
        // After the tweens, each transform is snapped back to its own stored position, so the
        // visible swap comes from exchanging the child indices below.
        yield return new WaitForSeconds(0.5f);
        target.transform.position = targetPostion;
        selectedMonth.transform.position = selectedPosition;

        // Swap children
        var temp = selectedMonth.CurrentChildIndex;
        selectedMonth.CurrentChildIndex = target.CurrentChildIndex;
        target.CurrentChildIndex = temp;

        // Deactivate hightlight and deselect
        this.deactivateHighlight(this.selectedMonth.gameObject);
        this.selectedMonth = null;
        // Clicks resume only now; doMonthClick turned them off when it started this coroutine.
        this.canClick = true;
    }

    private void doMonthClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && this.canClick)
        {
            sManager.Play(clickFXClip);

            // Highlight
            // Check if any other has been selected
            if (this.selectedMonth == null)
            {
                // The first click only selects and highlights.
                this.selectedMonth = target;
                this.activateHighlight(target.gameObject);
            }
            else
            {
                if (this.selectedMonth != target)
                {
                    // Swap
                    StartCoroutine(doSwap(target));
                    canClick = false;
                }
                else
                {
                    // Deselect
                    this.deactivateHighlight(this.selectedMonth.gameObject);
                    this.selectedMonth = null;
                }
            }
        }
    }

    private void activateHighlight(GameObject month)
    {
        // The highlight is expected to be the button's first child object.
        month.transform.GetChild(0).gameObject.SetActive(true);
    }

    private void deactivateHighlight(GameObject month)
    {
        month.transform.GetChild(0).gameObject.SetActive(false);
    }
}
