/*
 * Runs a physics-driven flight round in which the pig either reaches the ceiling for a win or
 * loses lives by crashing or falling. Start registers two SFX clips, subscribes to the pig's hit
 * and trigger events, and calls doReset to place the pig at the spawn point. A hit freezes the pig
 * and spawns an explosion, and explosionDone then either ends the game or resets. Update drives
 * the up/down animation and, once the pig drops below a fixed height, schedules pigFell half a
 * second later. The enabled state of pigAnimator doubles as the "pig is in play" flag that gates
 * Update.
 */
using EduUtils.Characters;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class FlyingPiggieGame : MainGameScript
{
    public LifeHUD lifeHUD;

    public AudioClip goodFX;
    public AudioClip badFX;

    public GameObject[] sparks;
    public RocketChar pig;
    public Animator pigAnimator;
    public Transform spawnPoint;
    public Sprite normalHead;
    public Sprite badHead;
    public SpriteRenderer head;
    public ParticleSystemCleaner explosionPrefab;

    public GameObject firstBooster;

    /// <summary>
    /// Only the hit path writes this, from decreaseLifes' return value; pigFell reads the HUD
    /// result directly instead.
    /// </summary>
    private int lifes;

    // Sounds
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;

    private void Start()
    {
        // Reset sound maanger to use this scene's AudioListener
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        // Init sounds
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        // Both handlers are attached before doReset, so they are in place by the time the pig
        // first becomes movable.
        pig.RocketCharTriggered += this.Pig_RocketCharTriggered;
        pig.RocketCharHit += this.Pig_RocketCharHit;

        pigAnimator.enabled = false;

        doReset();
    }

    private void Pig_RocketCharHit(RocketChar arg0, Collider2D arg1, Collision2D col)
    {
        // A Static body stops all physics while the explosion plays; doReset later restores
        // Dynamic and zeroes the velocity.
        pig.body.bodyType = RigidbodyType2D.Static;
        pigAnimator.enabled = false;
        pig.canMove = false;
        head.sprite = badHead;
        sManager.Play(badFXClip);
        this.lifes = lifeHUD.decreaseLifes();

        // The explosion spawns at the first contact point, so col.contacts needs at least one
        // entry. Play resumes only when this particle system reports done, which keeps the pig
        // frozen for the whole effect.
        Instantiate(explosionPrefab, col.contacts[0].point, Quaternion.identity).ParticleSystemDone += this.explosionDone;
    }

    private void explosionDone(ParticleSystemEvent target)
    {
        // lifes comes from the hit that spawned this explosion; zero ends the game with die(0),
        // and any other count respawns the pig.
        if (this.lifes == 0)
        {
            pig.canMove = false;
            this.pigAnimator.enabled = false;
            pig.body.bodyType = RigidbodyType2D.Static;

            Debug.Log("END GAME BAD");
            die(0);
        }
        else
        {
            doReset();
        }
    }

    private void doReset()
    {
        // Re-enables every object in sparks that was inactive, leaving already active ones alone.
        foreach (var spark in sparks)
        {
            if (!spark.activeSelf)
            {
                spark.SetActive(true);
            }
        }

        pig.transform.position = spawnPoint.position;
        pig.canMove = false;
        head.sprite = normalHead;
        this.firstBooster.SetActive(true);

        // The pig restarts at rest at the spawn point even if it was frozen Static by a hit or was
        // still falling.
        pig.body.bodyType = RigidbodyType2D.Dynamic;
        pig.body.velocity = Vector2.zero;
        pigAnimator.enabled = true;
        pig.canMove = true;
    }

    private void delayedAddJump()
    {
        pig.body.bodyType = RigidbodyType2D.Dynamic;
        pig.body.velocity = Vector2.zero;
        pigAnimator.enabled = true;
        pig.canMove = true;
        pig.addJump();
    }

    private void Update()
    {
        // A disabled animator has no clip playing on layer 0 to index, and the pig cannot move
        // while it is disabled, so there is no fall to check either.
        if (!pigAnimator.enabled)
        {
            return;
        }
        // A rising or still pig (y velocity 0 or more) plays "up" and a falling one plays "down".
        // The clip-name comparison keeps the same state from being restarted every frame.
        if (pig.body.velocity.y >= 0)
        {
            if (pigAnimator.GetCurrentAnimatorClipInfo(0)[0].clip.name != "up")
            {
                pigAnimator.Play("up");
            }
        }
        else
        {
            if (pigAnimator.GetCurrentAnimatorClipInfo(0)[0].clip.name != "down")
            {
                pigAnimator.Play("down");
            }
        }

        // Check for falling
        if (pig.transform.position.y < -9.47f && pig.canMove && !gameIsDead)
        {
            pig.canMove = false;
            Invoke("pigFell", 0.5f);
        }
    }

    private void pigFell()
    {
        // One life is lost per fall; reaching zero ends the game, and otherwise the pig respawns.
        if (lifeHUD.decreaseLifes() == 0)
        {
            die(0);
        }
        else
        {
            this.doReset();
        }
    }

    private void Pig_RocketCharTriggered(RocketChar target, Collider2D item)
    {
        // The sound plays for every trigger, including the ceiling and names not matched below.
        sManager.Play(goodFXClip);

        // Matching is by name prefix, so "trampoline2" counts too. Each such item grants one jump
        // and is deactivated so it cannot trigger again.
        if (item.name.StartsWith("trampoline") || item.name.StartsWith("Hypno"))
        {
            pig.addJump();
            item.gameObject.SetActive(false);
        }

        // Only an exact name match on "ceiling" ends the round with a win.
        if (item.name == "ceiling")
        {
            //End game, good
            pig.canMove = false;
            pigAnimator.enabled = false;
            pig.body.bodyType = RigidbodyType2D.Static;

            Debug.Log("end game good!");
            die(1);
        }
    }
}
