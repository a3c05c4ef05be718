/*
 * Runs a rounds game in which the player clicks mushrooms in ascending order of their digits. Each
 * round, putQ places currentShrromCount mushrooms at random, spaced-out positions inside the
 * corner rectangle and gives each a random digit. It then sorts the digits to form the expected
 * click order. Correct clicks highlight a mushroom and spawn an effect; when the effect of the
 * round's last click finishes, the mushrooms are destroyed and the next round starts with one
 * more, until endAt is passed. Wrong clicks cost a life.
 */
using UnityEngine;
using System.Collections.Generic;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Events;
using EduUtils.Common;
using System;
using EduUtils.Visual;
using EduUtils.Sound;

public class OrderedShroomsGame : MainGameScript
{
    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip badFX;
    public Transform upperCorner;
    public Transform lowerCorner;
    public OrderedShroom shroomPrefab;
    public ParticleSystemCleaner goodEffectPrefab;
    /// <summary>
    /// Rounds run for every count from startFrom to endAt. With 3 and 8, that is six rounds of 3 to
    /// 8 mushrooms.
    /// </summary>
    public int startFrom = 3, endAt = 8;

    int currentShrromCount;
    List<OrderedShroom> shrooms;
    int currentClickIndex;
    int[] digits;
    ParticleSystemCleaner currentEffect;

    /// <summary>
    /// Minimum distance between mushroom centres, in world units.
    /// </summary>
    const float SHROOM_RANGE = 2.5f;
    bool canClick;
    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;
 

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        
        
        currentShrromCount = startFrom;
        putQ();
    }

    void putQ()
    {
        shrooms = new List<OrderedShroom>();
        currentClickIndex = 0;
        digits = new int[currentShrromCount];

        Randomizer digitRandomizer = new Randomizer(1, 9);
        Randomizer shroomRndomizer = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(shroomPrefab.shrooms);

        for (int i = 0; i < currentShrromCount; i++)
        {   
            OrderedShroom tempShroom = Instantiate(shroomPrefab);

            bool inRange = false; 
            // Rerolls the position until it is at least SHROOM_RANGE away from every mushroom
            // already placed this round.
            while (!inRange)
            {
                inRange = true;
                tempShroom.transform.position = new Vector3(
                    UnityEngine.Random.Range(upperCorner.position.x, lowerCorner.position.x),
                    UnityEngine.Random.Range(upperCorner.position.y, lowerCorner.position.y),
                    0f
                );

                foreach (OrderedShroom shroom in shrooms)
                {
                    if (Vector3.Distance(shroom.transform.position, tempShroom.transform.position) < SHROOM_RANGE)
                    {
                        inRange = false;
                    }
                }
            }

            int digit = digitRandomizer.getRandom();
            digits[i] = digit;
            tempShroom.Init(shroomRndomizer.getRandom(), digit);
            tempShroom.gameObject.AddComponent<MouseEventSystem>().MouseEvent += shroomClick;

            shrooms.Add(tempShroom);
        }

        // Sorting gives the expected click order. Equal digits may be clicked in either order,
        // since only values are compared.
        Array.Sort(digits);

        canClick = true;
    }

    void shroomClick(GameObject gameObjectTarget, MouseEventType type)
    {
        if (type == MouseEventType.DOWN)
        {
            if (canClick)
            {
                OrderedShroom tempShroom = gameObjectTarget.GetComponent<OrderedShroom>();
                // A highlighted mushroom has already been counted, so clicking it again does
                // nothing.
                if (tempShroom.highlight.activeSelf)
                {
                    return;
                }

                // The shown digit is the child index of digits, which Init set to the random
                // value.
                if (tempShroom.digits.CurrentChildIndex == digits[currentClickIndex])
                {
                    Debug.Log("Good click");
                    sManager.Play(goodFXClip);

                    tempShroom.highlight.SetActive(true);
                    currentClickIndex++;

                    if (currentEffect != null)
                    {
                        // Unhooks the previous effect so only the latest one reports back. Round
                        // completion is therefore checked once, after the final click's effect.
                        currentEffect.ParticleSystemDone -= goodEffectDone;
                    }
                    currentEffect = Instantiate(goodEffectPrefab, tempShroom.transform.position, Quaternion.identity);
                    currentEffect.ParticleSystemDone += goodEffectDone;
                }
                else
                {
                    Debug.Log("Bad click");
                    sManager.Play(badFXClip);

                    if (lifeHUD.decreaseLifes() == 0)
                    {
                        canClick = false;
                        Debug.Log("END GAME BAD");
                        die(EduUtils.Common.GameDataManager.GameEndState.FINISH_BAD_GAME);
                    }
                }
            }
        }
    }

    void goodEffectDone(ParticleSystemEvent target)
    {
        // currentClickIndex reaching the count means every mushroom was clicked in order.
        if (currentClickIndex >= currentShrromCount)
        {
            foreach (OrderedShroom shroom in shrooms)
            {
                Destroy(shroom.gameObject);
            }
            currentShrromCount++;

            if (currentShrromCount <= endAt)
            {
                putQ();
            }
            else
            {
                Debug.Log("End game good!");
                die(EduUtils.Common.GameDataManager.GameEndState.FINISH_GOOD_GAME);
            }
        }
    }
}
