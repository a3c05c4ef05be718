/*
 * Runs a side-scrolling jump game. Update holds the car at constant forward speed, jumps on mouse
 * clicks while a wheel touches ground, and counts checkpoints passed; an obstacle or a fall
 * triggers an explosion. The rigidbody's Static body type marks the car as out of play, and both
 * Update and addJump check it. After the explosion a life is lost, and the car respawns at the
 * last checkpoint or die(0) is called.
 */
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;

public class JumpCarGame : MainGameScript
{
    public LifeHUD lifeHUD;
    public float jumpForce = 650;
    public float forwardSpeed = 3;
    public AudioClip clickFX;
    public AudioClip goodFX;
    public AudioClip boomFX;
    public GameObject[] checkPoints;
    public Collider2D[] wheels;
    public GameObject bumper;
    public Rigidbody2D body;
    public ParticleSystemCleaner explosionPrefab;

    [ReadOnly]
    public int nextCheckPoint;

    /// <summary>
    /// x where the car respawns; it starts at the car's start x and moves to each checkpoint
    /// passed.
    /// </summary>
    private float lastCheckPointPosition;

    private SoundManager sManager;

    private SoundClip clickFXClip;
    private SoundClip goodFXClip;
    private SoundClip boomFXClip;


    private void Start()
    {
        SoundManager.reset();

        sManager = SoundManager.getInstance();

        clickFXClip = sManager.addSound(clickFX,"SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        boomFXClip = sManager.addSound(boomFX, "SFX");

        lastCheckPointPosition = body.transform.position.x;

        //Bumper hits
        bumper.AddComponent<ColliderEventSystem>().TriggerEntered += bumperHit;
    }


    void bumperHit(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.tag == "Obstacle")
        {
            doExplode();
        }
    }

    void doExplode()
    {
        Debug.Log("explode!");
        sManager.Play(boomFXClip);

        // Static halts physics and makes Update and addJump skip until ResetCar sets Dynamic
        // again.
        body.gameObject.SetActive(false);

        body.bodyType = RigidbodyType2D.Static;

      ParticleSystemCleaner effect = Instantiate(explosionPrefab,body.transform.position,Quaternion.identity);

        effect.ParticleSystemDone += badEffectDone;
    }

    private void Update()
    {
        if (body.bodyType == RigidbodyType2D.Static) return;

        // Only x is overwritten, so gravity and jumps still drive y.
        Vector2 vel = body.velocity;
        vel.x = forwardSpeed;
        body.velocity = vel;

        //angle correction
        if (body.position.y >= -1.6f)
        {
            body.rotation = Mathf.Clamp(body.rotation, -45, 45);
        }
        else if (body.position.y < -2.17f)
        { 
            doExplode();
            return;
        }

        //check points
        if (body.transform.position.x > checkPoints[nextCheckPoint].transform.position.x)
        {
            nextCheckPoint++;

            sManager.Play(goodFXClip);

            if (nextCheckPoint >= checkPoints.Length)
            {
                body.bodyType = RigidbodyType2D.Static;
                Debug.Log("end game good!");
                die(1);
            }
            else
            {
                // After passing checkpoint 0, nextCheckPoint is 1, respawn x becomes checkpoint
                // 0's x, and its first child is shown as a marker.
                lastCheckPointPosition = checkPoints[nextCheckPoint - 1].transform.position.x;

                checkPoints[nextCheckPoint - 1].transform.GetChild(0).gameObject.SetActive(true);
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            addJump();
        }
    }

    void badEffectDone(ParticleSystemEvent target)
    {
       
       if(lifeHUD.decreaseLifes()==0)
        {
            Debug.Log("END GAME BAD");
            die(0);
            return;
        }

        ResetCar();

    }

    void ResetCar()
    {
        // Respawns level at the last checkpoint's x and a fixed height of -1.3.
        Vector3 pos = new Vector3(lastCheckPointPosition,-1.3f,0);

        body.gameObject.transform.position = pos;
        body.gameObject.transform.eulerAngles = Vector3.zero;
        body.bodyType = RigidbodyType2D.Dynamic;
        // MovePosition and MoveRotation keep the rigidbody in step with the transform just set.
        body.MovePosition(pos);

        body.MoveRotation(0);

        body.gameObject.SetActive(true);
    }

    void addJump()
    {
        if (body.bodyType == RigidbodyType2D.Static || !isGrounded()) return;

        sManager.Play(clickFXClip);
        // AddForce uses the default force mode and is applied once per click.
        body.AddForce(new Vector3(0, jumpForce, 0));


     
    }


    bool isGrounded()
    {
        foreach (Collider2D wheel in wheels)
        {
            if (checkForGround(wheel))
            {
                return true;
            }
        } 

        return false;
    }

    bool checkForGround(Collider2D wheel)
    {
        // Only the first three overlaps fit in this buffer, and unfilled slots stay null, hence
        // the null check.
        Collider2D[] results = new Collider2D[3];

        wheel.OverlapCollider(new ContactFilter2D().NoFilter(),results);

        foreach(Collider2D result in results)
        {
            // Ground is recognized by the object name "ground".
            if(result!=null && result.gameObject.name == "ground")
            {
                return true;
            }
        }
        return false;
    }

    
}
