/*
 * Moves a butterfly straight along its local up axis every frame. When its wall collider enters a
 * collider whose name starts with "frame", it picks a new random heading whose three probe rays
 * are clear of frames.
 */
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Events;

public class FlyingButterfly : MonoBehaviour
{
    public float speed=10;
    public BoxCollider2D wallCollider;
    public Collider2D wallCheckCollider;

    private BoxCollider2D[] walls;

    /// <summary>
    /// Angle in degrees between the centre ray and each side ray.
    /// </summary>
    private const float WHISKER_OFFSET = 30;


    // Start is called before the first frame update
    void Start()
    {
        GameObject[] wallObjects = GameObject.FindGameObjectsWithTag("Obstacle");

        walls = new BoxCollider2D[wallObjects.Length];

        for(int i=0;i< walls.Length; i++)
        {
            walls[i] = wallObjects[i].GetComponent<BoxCollider2D>();
        }



        // Collision events come from the separate wallCollider object, not from this one.
        wallCollider.gameObject.AddComponent<ColliderEventSystem>().ColliderEntered += colliderEntered;
    }

    void colliderEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.name.StartsWith("frame"))
        {
            turnAround();
        }
    }

    void turnAround()
    {
        //randomize angle

        Vector3 euler = transform.eulerAngles;

        bool done = false;

        //check between angles

        while (!done)
        {
            done = true;

            //choose new angle
            euler.z = Random.Range(45f, 360f);

            transform.eulerAngles = euler;

            Quaternion whisker1 = new Quaternion();
            Quaternion whisker2 = new Quaternion();

            whisker1.eulerAngles = transform.eulerAngles;
            whisker2.eulerAngles = transform.eulerAngles;

            whisker1.eulerAngles = whisker1.eulerAngles + (new Vector3(0, 0, WHISKER_OFFSET));
            whisker2.eulerAngles = whisker2.eulerAngles - (new Vector3(0, 0, WHISKER_OFFSET));

            // Casts three rays of length 3: straight ahead and 30 degrees to either side, e.g.
            // heading 90 also probes 120 and 60.
            RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position,transform.rotation*Vector2.up,3);
            RaycastHit2D[] hits1 = Physics2D.RaycastAll(transform.position,whisker1*Vector2.up,3);
            RaycastHit2D[] hits2 = Physics2D.RaycastAll(transform.position,
              whisker2*Vector2.up,3);

            Debug.DrawRay(transform.position,transform.rotation*Vector2.up,Color.red,10);
            Debug.DrawRay(transform.position,whisker1*Vector2.up,Color.red, 10);
            Debug.DrawRay(transform.position,whisker2*Vector2.up,Color.red, 10);

            List<RaycastHit2D> checkHits = new List<RaycastHit2D>();
            checkHits.AddRange(hits);
            checkHits.AddRange(hits1);
            checkHits.AddRange(hits2);

            // A frame hit on any ray rejects the angle and draws another. The loop ends only on a
            // heading with all three rays free of frames.
            foreach(RaycastHit2D hit in checkHits)
            {

                if (hit.collider.name.StartsWith("frame"))
                {   
                    done = false;
                }
            }

        }
       

        
    }

    // Update is called once per frame
    void Update()
    {
        // Translate works in local space, so the butterfly moves along its heading at speed units
        // per second.
        transform.Translate(Vector3.up*speed*Time.deltaTime);
    }
}
