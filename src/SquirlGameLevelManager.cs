/*
 * Loads the cannon levels in order, one instance at a time, and turns their sound codes into sound
 * effects. The replay button rebuilds the current level from its prefab. When a level reports done
 * the index advances, and after the last level the game ends as won.
 */
using UnityEngine;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Sound;

public class SquirlGameLevelManager : MainGameScript
{
    public AudioClip clickFX;
    public AudioClip goodFX;
    public GameObject replayButton;
    public SquirlCannonLevel[] levels;
    public int currentLevelIndex;

    SoundManager sManager;
    SoundClip clickFXClip;
    SoundClip goodFXClip;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        clickFXClip = sManager.addSound(clickFX, "SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");

        replayButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += ReplayLevel;

        showLevel();
    }

    private void ReplayLevel(GameObject target, MouseEventType type)
    {
        // Replay is ignored once gameIsDead is set.
        if (type == MouseEventType.DOWN && !gameIsDead)
        {
            showLevel();
        }
    }

    SquirlCannonLevel currentLevel;
    void showLevel()
    {
        if (currentLevel != null)
        {
            // Destroying the old instance also removes any squirrel parented to it.
            Destroy(currentLevel.gameObject);
            currentLevel = null;
        }
        // A fresh copy of the prefab brings back every acorn on replay.
        currentLevel = Instantiate(levels[currentLevelIndex]);
        currentLevel.LevelDone += levelDone;
        currentLevel.DoSound += DoSound;
        currentLevel.gameObject.SetActive(true);
    }

    void levelDone()
    {
        currentLevelIndex++;
        if (currentLevelIndex < levels.Length)
        {
            showLevel();
        }
        else
        {
            Debug.Log("End game good!");
            die(EduUtils.Common.GameDataManager.GameEndState.FINISH_GOOD_GAME);
        }
    }

    const int SOUND_HIT = 1;
    void DoSound(int soundType)
    {
        switch (soundType)
        { 
            // Code 0 is silent, code 1 (hit) plays goodFX, and any other code, such as reload 2,
            // plays clickFX.
            case 0: break;
            case SOUND_HIT: sManager.Play(goodFXClip); break;
            default: sManager.Play(clickFXClip); break;
        }
    }
}
