/*
 * Plays the butterfly-box levels in order by instantiating each level prefab and handling its
 * LevelEnd and DoSound events. A won level advances currentLevelIndex, a failed one is rebuilt at
 * the same index, and passing the last level calls die(1).
 */
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Events;
using EduUtils.Sound;

public class ButterflyBoxLevelManager : MainGameScript
{
    public AudioClip clickFX;
    public AudioClip goodFX;
    public AudioClip badFX;

    public GameObject replayButton;

    private SoundManager sManager;

    private SoundClip clickFXClip;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;


    public ButterflyBoxLevel[] levels;

    public int currentLevelIndex;

    private ButterflyBoxLevel currentLevel;

    // Use this for initialization
    void Start()
    {

        SoundManager.reset();

        sManager = SoundManager.getInstance();

        clickFXClip = sManager.addSound(clickFX,"SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");


        replayButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += ReplayLevel;

        showLevel();

    }

    /// <summary>
    /// Rebuilds the current level on a press unless the game has ended.
    /// </summary>
    void ReplayLevel(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && !gameIsDead)
        {
            showLevel();
        }
    }

    void showLevel()
    {
        // Destroys the previous instance so only one level is live at a time.
        if (currentLevel != null)
        {
            Destroy(currentLevel.gameObject);
            currentLevel = null;
        }

        currentLevel = Instantiate(levels[currentLevelIndex]);
        currentLevel.LevelEnd += levelDone;
        currentLevel.DoSound += DoSound;
        currentLevel.gameObject.SetActive(true);

    }

    void levelDone(bool state)
    {
        if (state)
        {
            //good!
            Debug.Log("end level good!");
            currentLevelIndex++;
        }
        else
        {
            Debug.Log("end level bad, restarting!");
        }

        // A failed level keeps its index, so the same level is shown again after a one-second
        // delay. Invoke finds showLevel by its name.
        if (currentLevelIndex < levels.Length)
        {
            Invoke("showLevel", 1);
            return;
        }

        Debug.Log("End game good!");
        this.die(1);
    }

    /// <summary>
    /// Maps the level's cues: 1 plays the good sound, 0 the bad sound, and any other value the
    /// click sound.
    /// </summary>
    void DoSound(int soundType)
    {
        if (soundType == 1)
        {
            sManager.Play(goodFXClip);
        }
        else if (soundType == 0)
        {
            sManager.Play(badFXClip);
        }
        else
        {
            sManager.Play(clickFXClip);
        }

    }

}
