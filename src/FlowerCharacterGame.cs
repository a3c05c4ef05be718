/*
 * Runs a catching game in which a randomly chosen flower player moves along the bottom while
 * elements fall from random spawn points. Catching good elements fills per-category bars, and
 * catching bad ones costs lives. Start picks the player, hooks its trigger to playerHit and
 * schedules spawnElement to repeat. Each element tweens downward and is destroyed when it reaches
 * fallToY. Update redraws the bars; once every category reaches toCollectPerCategory, it stops
 * spawning, freezes the falling elements and the player, and ends the game as won after the
 * particle effect finishes.
 */
using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Events;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.Sound;
using System.Collections.Generic;
using EduUtils.Common;

public class FlowerCharacterGame : MainGameScript
{
    public LifeHUD lifeHUD;
    public FlowerPlayer[] flowers;
    public AudioClip goodFX;
    public AudioClip badFX;
    public ObjectSequence fallingElementPrefab;
    public Transform[] elementSpawnPoints;
    public Transform[] bars;
    /// <summary>
    /// Only badElementProc takes the 0.5 initializer. spawnRate, fallTime and fallToY default to 0
    /// unless they are set in the Inspector.
    /// </summary>
    public float spawnRate, fallTime, fallToY, badElementProc = 0.5f;
    public int toCollectPerCategory;
    public ParticleSystemCleaner goodEffectPrefab;
    /// <summary>
    /// Catches per good category, indexed by the element's child index 0 to 2. bars must have a
    /// matching length.
    /// </summary>
    [ReadOnly] public int[] collected = new int[3];

    bool runUpdate = true;
    Randomizer flowerRandom;
    FlowerPlayer currentPlayer;
    Randomizer goodElementTypeRandom, badElementTypeRandom, elementSpawnRandom;
    /// <summary>
    /// Tracks spawned elements so they can all be frozen at the end. Elements destroyed after
    /// falling stay in the list as destroyed references.
    /// </summary>
    List<ObjectSequence> onScreenElement = new List<ObjectSequence>();
    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");


        flowerRandom = new Randomizer(flowers);
        currentPlayer = Instantiate(flowers[flowerRandom.getRandom()]);
        currentPlayer.transform.position = new Vector3(0f, -3.8f, 0f);
        currentPlayer.gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += playerHit;

        goodElementTypeRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(0, 2);
        badElementTypeRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(3, 4);
        elementSpawnRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(elementSpawnPoints);

        InvokeRepeating("spawnElement", 1.0f, spawnRate);
    }

    void playerHit(ColliderEventSystem eventTarget, Collider2D other)
    {
        ObjectSequence collectedObject = other.gameObject.GetComponent<ObjectSequence>();
        if (collectedObject != null)
        {
            // Kills the fall tween before the object is destroyed, so its OnComplete callback does
            // not run.
            collectedObject.transform.DOKill();

            // Child indices 0 to 2 are good elements and higher ones are bad, matching the two
            // type randomizers set up in Start.
            if (collectedObject.CurrentChildIndex < 3)
            {
                Debug.Log("Good hit!");
                sManager.Play(goodFXClip);

                collected[collectedObject.CurrentChildIndex]++;
                // Caps the count so extra catches in a full category do not overfill its bar.
                if (collected[collectedObject.CurrentChildIndex] > toCollectPerCategory)
                {
                    collected[collectedObject.CurrentChildIndex] = toCollectPerCategory;
                }
            }
            else
            {
                Debug.Log("Bad hit!");
                sManager.Play(badFXClip);

                // On the last life the method returns before the removal below, so the element
                // that caused the loss stays on screen.
                if (lifeHUD.decreaseLifes() == 0)
                {
                    runUpdate = false;
                    CancelInvoke();
                    for (int i = 0; i < onScreenElement.Count; i++)
                    {
                        // A destroyed Unity object compares equal to null, so this skips elements
                        // whose fall already finished.
                        if (onScreenElement[i] != null)
                        {
                            onScreenElement[i].transform.DOKill();
                        }
                    }
                    Debug.Log("END GAME BAD");
                    die(EduUtils.Common.GameDataManager.GameEndState.FINISH_BAD_GAME);
                    return;
                }
            }
            onScreenElement.Remove(collectedObject);
            Destroy(collectedObject.gameObject);
        }
    }

    void Update()
    {
        if (!runUpdate)
        {
            return;
        }
        // Stays true only if no category is below its target.
        bool notDone = true;
        for (int i = 0; i < collected.Length; i++)
        {
            // Bar height is the collected share times 0.891. With toCollectPerCategory 5 and 2
            // caught, the y scale is 0.3564.
            bars[i].localScale = new Vector3(1, collected[i] * 0.891f / toCollectPerCategory, 1);
            if (collected[i] < toCollectPerCategory)
            {
                notDone = false;
            }
        }

        if (notDone)
        {
            CancelInvoke();
            for (int i = 0; i < onScreenElement.Count; i++)
            {
                if (onScreenElement[i] != null)
                {
                    onScreenElement[i].transform.DOKill();
                }
            }
            currentPlayer.flowerSprite.setCurrentChildIndex(1);
            ParticleSystemCleaner goodEffect = Instantiate(goodEffectPrefab, currentPlayer.transform.position, Quaternion.identity);
            goodEffect.ParticleSystemDone += goodEffectDone;

            // Clearing runUpdate stops the win branch from firing again on later frames.
            runUpdate = false;
            currentPlayer.canMove = false;
        }
    }

    private void goodEffectDone(ParticleSystemEvent target)
    {
        Debug.Log("End game good!");
        die(EduUtils.Common.GameDataManager.GameEndState.FINISH_GOOD_GAME);
    }

    void spawnElement()
    {
        ObjectSequence tempElement = Instantiate(fallingElementPrefab, elementSpawnPoints[elementSpawnRandom.getRandom()].position, Quaternion.identity);

        // With badElementProc 0.5, only values above 0.5 give a good element, so roughly half of
        // all spawns are bad.
        if (UnityEngine.Random.value > badElementProc)
        {
            tempElement.setCurrentChildIndex(goodElementTypeRandom.getRandom());
        }
        else
        {
            tempElement.setCurrentChildIndex(badElementTypeRandom.getRandom());
        }

        tempElement.transform.DOMoveY(fallToY, fallTime).SetEase(Ease.Linear).OnComplete(() =>
        {
            Destroy(tempElement.gameObject);
        });

        onScreenElement.Add(tempElement);
    }
}
