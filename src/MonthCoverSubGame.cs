/*
 * Presents the seasons one at a time and asks for the button whose shown image index equals the
 * current season's index. Each correct answer, and the first wrong click on each button, is
 * reported through Answered. After a correct click a particle effect plays, and when it finishes
 * the next season is shown; once the last season is passed, Done is raised.
 */
using System.Collections.Generic;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

public class MonthCoverSubGame : MonoBehaviour
{
    public event UnityAction<bool> Answered;
    public event UnityAction Done;

    public MonthCoverLevel[] seasons;
    public ParticleSystemCleaner goodEffectPrefab;

    /// <summary>
    /// Starts at 0 and is advanced only in goodEffectDone.
    /// </summary>
    private int currentSeasonIndex;
    private bool canClick;
    /// <summary>
    /// Holds the buttons clicked wrongly in the current season, so each one costs at most one
    /// Answered(false); putQ replaces the list.
    /// </summary>
    private List<ObjectSequence> alreadyClicked;

    private void Start()
    {
        this.putQ();
    }

    private void putQ()
    {
        foreach (MonthCoverLevel lev in seasons)
        {
            lev.gameObject.SetActive(false);
        }

        this.seasons[this.currentSeasonIndex].gameObject.SetActive(true);

        foreach (ObjectSequence o in seasons[currentSeasonIndex].buttons)
        {
            // Each putQ adds a fresh SequenceMouseEvent to the active season's buttons only.
            o.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += this.doButtonClick;
        }

        canClick = true;
        alreadyClicked = new List<ObjectSequence>();
    }

    private void doButtonClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && this.canClick)
        {
            // For season index 2, for example, the right button is the one currently showing child
            // 2.
            if (target.CurrentChildIndex == currentSeasonIndex)
            {
                // Clicks stay blocked until the next putQ, covering the time the effect plays.
                canClick = false;

                // Propagate this because it is part of a subgame!
                if (Answered != null)
                {
                    Answered(true);
                }
                ParticleSystemCleaner psc = Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity);

                // The next season is shown only after this effect reports done.
                psc.ParticleSystemDone += this.goodEffectDone;
            }
            else
            {
                // Bad click, check if click has already happened. If not propagate
                if (!this.alreadyClicked.Contains(target))
                {
                    if (Answered != null)
                    {
                        Answered(false);
                    }
                    this.alreadyClicked.Add(target);
                }
            }
        }
    }

    private void goodEffectDone(ParticleSystemEvent target)
    {
        currentSeasonIndex++;
        // With 4 seasons, the index reaching 4 raises Done instead of calling putQ.
        if (currentSeasonIndex >= this.seasons.Length)
        {
            //End subgame!
            if (Done != null) Done();
        }
        else
        {
            this.putQ();
        }
    }
}
