/*
 * Runs one cannon level. Each frame the cannon aims at the mouse, and holding the button fires a
 * squirrel toward the cursor when none is in flight; any acorn it touches is destroyed. The level
 * ends once no direct child whose name starts with "acorn" remains, and it then raises LevelDone.
 * DoSound passes hit and reload codes to whoever is listening.
 */
using UnityEngine;
using EduUtils.Visual;
using EduUtils.Common;
using EduUtils.GameUtil;
using EduUtils.Events;
using System;
using UnityEngine.Events;
using EduUtils.Sound;

public class SquirlCannonLevel : MonoBehaviour
{
    public float squirlSpeed = 4;
    public float squirlMaxSpeed = 200;
    public Transform cannon, spawnPoint;
    public Rigidbody2D squirlPrefab;
    /// <summary>
    /// Allows one squirrel at a time; it becomes true again only when the current squirrel is
    /// removed.
    /// </summary>
    [ReadOnly]
    public bool canShoot = true;

    Rigidbody2D squirl;

    bool levelEnded = false;
    public event UnityAction LevelDone;
    public event UnityAction<int> DoSound;

    void Update()
    {
        if (levelEnded)
        {
            return;
        }

        // Converts the mouse position to world space. z is zeroed so the aim point and the launch
        // target lie on the 2D plane.
        Vector3 cameraPos = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(EDUCam.Instance.mousePosition);
        cameraPos.z = 0;
        cannon.LookAt2D(cameraPos);
        if (Input.GetMouseButton(0))
        {
            if (canShoot)
            {
                canShoot = false;
                if (DoSound != null)
                {
                    DoSound(SOUND_RELOAD);
                }
               
                squirl = Instantiate(squirlPrefab, spawnPoint.position, Quaternion.identity);
                // Parenting the squirrel to the level means destroying the level also removes it.
                squirl.transform.parent = transform;
                squirl.gameObject.AddComponent<ColliderEventSystem>().ColliderEntered += squirlCollided;
                Geom.launchObj(squirl,
                               spawnPoint.position,
                               cameraPos,
                               squirlSpeed);
            }
        }
        if (squirl != null)
        {
            // A squirrel that has fallen below y -7 or come to rest is removed, which allows the
            // next shot.
            if (squirl.transform.position.y < -7 || squirl.IsSleeping())
            {
                Destroy(squirl.gameObject);
                squirl = null;
                canShoot = true;
            }
        }

        bool notDone = false;
        // Only direct children are checked, so acorns must sit directly under the level object.
        foreach (Transform child in transform)
        {
            if (child.gameObject.name.StartsWith("acorn"))
            {
                notDone = true;
            }
        }

        if (!notDone)
        {
            if (squirl != null)
            {
                Destroy(squirl.gameObject);
            }
            squirl = null;
            Debug.Log("End level good!");
            levelEnded = true;
            if (LevelDone != null)
            {
                LevelDone();
            }
        }
    }
    /// <summary>
    /// Codes sent through DoSound. The level manager plays its hit sound for 1 and its click sound
    /// for other nonzero codes.
    /// </summary>
    const int SOUND_HIT = 1, SOUND_RELOAD = 2;
    void squirlCollided(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.gameObject.name.StartsWith("acorn"))
        {
            if (DoSound != null)
            {
                DoSound(SOUND_HIT);
            }
            Destroy(other.gameObject);
        }
    }

    void FixedUpdate()
    {
        if (levelEnded)
        {
            return;
        }
        if (squirl != null)
        {
            // Caps the speed at squirlMaxSpeed while keeping the direction. For example, a speed
            // of 300 with the default cap of 200 is scaled down to 200.
            if (squirl.velocity.magnitude > squirlMaxSpeed)
            {
                Debug.Log("Reducing speed!");
                squirl.velocity = squirl.velocity.normalized * squirlMaxSpeed;
            }
        }
    }
}
