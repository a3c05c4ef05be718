/*
 * Drives the bunny-walk game across its level prefabs. Start sets up the sounds, the arrow keys
 * with WASD mapped onto them, and the replay button, then shows the level at currentLevelIndex.
 * Each finished level advances the index and spawns the next; after the last one the game ends
 * with die(1). Replay rebuilds the current level at the cost of one life and ends the game with
 * die() when none are left.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using UnityEngine;

public class BunnyWalkLevelManager : MainGameScript
{
    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip badFX;
    public GameObject replayButton;
    public BunnyWalkLevel[] levels;
    public int currentLevelIndex = 0;
    private BunnyWalkLevel currentLevel;

    /// <summary>
    /// Turns false once the game has ended, so later replay clicks do nothing.
    /// </summary>
    private bool canClick;
    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;

    // Start is called before the first frame update
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        KeyboardEventSystem kEvent = KeyboardEventSystem.getInstance();
        kEvent.addKey(new KeyCode[] { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow });
        kEvent.addMap(KeyCode.A, KeyCode.LeftArrow);
        kEvent.addMap(KeyCode.W, KeyCode.UpArrow);
        kEvent.addMap(KeyCode.D, KeyCode.RightArrow);
        kEvent.addMap(KeyCode.S, KeyCode.DownArrow);

        replayButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += ReplayLevel;
        canClick = true;
        renderLevel();
    }
    void ReplayLevel(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            sManager.Play(badFXClip);
            // A result of 0 means no lives are left; the game ends without a rebuild.
            if (lifeHUD.decreaseLifes() == 0)
            {
                canClick = false;
                Debug.Log("END GAME BAD");
                die();
                return;
            }
            renderLevel();
        }
    }
    void renderLevel()
    {
        if (currentLevel != null)
        {
            // Destroying the old instance also runs its OnDestroy, which unhooks its keyboard
            // handler.
            Destroy(currentLevel.gameObject);
        }
        currentLevel = Instantiate(levels[currentLevelIndex]);
        // Activated explicitly, so the copy runs even if the prefab was saved inactive.
        currentLevel.gameObject.SetActive(true);
        currentLevel.LevelDone += BunnyWalkLevelDone;
        currentLevel.DoSound += DoSound;
    }

    void BunnyWalkLevelDone()
    {
        // e.g. with 3 levels, finishing index 2 moves the index to 3, which is past the end and
        // ends the game.
        currentLevelIndex++;
        if (currentLevelIndex < levels.Length)
        {
            renderLevel();
        }
        else
        {
            canClick = false;
            Debug.Log("End game good!");
            die(1);
        }
    }

    void DoSound(int soundType)
    {
        // 1 plays the good clip and 0 the bad one; any other value is ignored.
        if(soundType == 1)
        {
            sManager.Play(goodFXClip);
        }else if(soundType == 0)
        {
            sManager.Play(badFXClip);
        }
    }
}
