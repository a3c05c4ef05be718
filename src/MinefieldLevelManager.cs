/*
 * Plays the minefield levels in order, keeping one MinefieldLevel instance at a time. showLevel
 * destroys the current instance, instantiates levels[currentLevelIndex] and subscribes to its
 * EndLevel and DoSound events, and the replay button calls it too. A won level advances the index.
 * A lost level is replayed after one second unless the lives have run out. Winning the last level
 * ends the game as a win. DoSound maps codes to sounds and takes a life for a bomb.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using UnityEngine;

public class MinefieldLevelManager : MainGameScript
{

    public LifeHUD lifeHUD;

    public AudioClip clickFX;

    public AudioClip goodFX;

    public AudioClip boomFX;

    public GameObject replayButton;

    public MinefieldLevel[] levels;

    public int currentLevelIndex;

    private MinefieldLevel currentLevel;

    /// <summary>
    /// Set when the lives reach zero, so that a later lost level does not restart.
    /// </summary>
    private bool isEnd;

    SoundManager sManager;

    SoundClip clickFXClip;

    SoundClip goodFXClip;

    SoundClip boomFXClip;

    // Use this for initialization
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        clickFXClip = sManager.addSound(clickFX, "SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        boomFXClip = sManager.addSound(boomFX, "SFX");

        replayButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += ReplayLevel;

        showLevel();

    }

    void ReplayLevel(GameObject goTarget, MouseEventType type)
    {
        if(type == MouseEventType.CLICK)
        {
            showLevel();
        }
    }

    void showLevel()
    {
        
        if (currentLevel != null)
        {
            Destroy(currentLevel.gameObject);
            currentLevel = null;
        }
        // A fresh copy is made each time, so a replay starts the level from its prefab state.
        currentLevel = Instantiate(levels[currentLevelIndex]);
        currentLevel.EndLevel += levelDone;
        currentLevel.DoSound += DoSound;
        currentLevel.gameObject.SetActive(true);
    }

    void levelDone(bool state)
    {
        if (state)
        {
            Debug.Log("end level good!");
            currentLevelIndex++;
        }
        else
        {
            // DoSound(0) takes the last life before the explosion ends and EndLevel(false)
            // arrives, so isEnd is already set by this point.
            if (isEnd) {
                return;
            }
            Debug.Log("end level bad, restarting!");
        }

        // Invoke calls showLevel by name after a one-second delay.
        if (currentLevelIndex < levels.Length) Invoke("showLevel", 1);
        else { Debug.Log("End game good!"); die(1); }
    }

    void DoSound(int soundType)
    {
        if (soundType == 1)
        {
            sManager.Play(goodFXClip);
        }
        else if (soundType == 0)
        {
            sManager.Play(boomFXClip);
            if (lifeHUD.decreaseLifes() == 0)
            {
                isEnd = true;
                Debug.Log("END GAME BAD");
                die(0);
            }
        }
        else
        {
            sManager.Play(clickFXClip);
        }
    }
}
