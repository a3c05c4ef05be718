/*
 * Plays the TurtleBricker level prefabs in order. It spawns the one at currentLevelIndex, listens
 * for its result and sound requests, and after levelDelay seconds loads either the next level
 * (result 1) or the same level again (result 0). Once the index passes the last level, it ends
 * with die(1). The replay button rebuilds the current level immediately.
 */
using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Events;
using EduUtils;
using EduUtils.Common;
using EduUtils.Interface;

public class TurtleBrickerLevelManager : MainGameScript
{
    public AudioClip clickFX;
    public AudioClip goodFX;
    public AudioClip badFX;
    public float levelDelay = 1;
    public TurtleBricker[] levels;
    public GameObject replayButton;

    public int currentLevelIndex;
    [ReadOnly]
    public TurtleBricker currentLevel;
    [ReadOnly]
    public bool canClick = true;

    private SoundManager sManager;
    private SoundClip clickFXClip;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    
    private void Start()
    {
        SoundManager.reset();

        sManager = SoundManager.getInstance();

        clickFXClip = sManager.addSound(clickFX, "SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        replayButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += ReplayLevel;
       
        addNextLevel();
    }

    private void addNextLevel(){
        //check if we are over the number of levels
        if(currentLevelIndex >= levels.Length){
            Debug.Log("End game good!");
            die(1);
        }
        else{
            if (currentLevel != null)
            {
                // The previous instance is destroyed first, so only one level exists at a time.
                Destroy(currentLevel.gameObject);
            }
            currentLevel = Instantiate(levels[currentLevelIndex]);
            currentLevel.gameObject.SetActive(true);

            currentLevel.TurtleBrickerLevelDone += levelDone;
            currentLevel.DoSound += DoSound;

            // This reopens input that ReplayLevel or levelDone locked.
            canClick = true;
        }
    }

    private void ReplayLevel(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.UP && canClick)
        {
            sManager.Play(badFXClip);
            // Locking before rebuilding keeps a second click from rebuilding twice.
            canClick = false;
            addNextLevel();
        }
    }

    private void levelDone(int index)
    {
        canClick = false;
        // A result of 0 leaves the index unchanged, so addNextLevel rebuilds the same level.
        if (index > 0)
        {
            currentLevelIndex++;
        }
        // The string has to match the method's name exactly for Invoke to find it.
        Invoke("addNextLevel", levelDelay);
    }

    private void DoSound(int soundType) {
        // 1 plays the good sound, 0 the bad sound, and any other value, such as the 2 sent on
        // brick removal, the click sound.
        if (soundType == 1) {
            sManager.Play(goodFXClip);
        }
        else if(soundType == 0) {
            sManager.Play(badFXClip);
        }
        else {
            sManager.Play(clickFXClip);
        }
    }
}
