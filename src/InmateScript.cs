/*
 * An inmate walks between waypoints, watches at each, and chases the rat when it sees it. Heading
 * to waypoint 0 it shows the down sprite, heading to 1 the up sprite. Arriving starts a 2.5-second
 * watch with rotation rot0 or rot1, then it moves on to the next waypoint, wrapping to 0.
 * LookForRat can switch moving or watching to chasing, which steps toward the rat while a 10-unit
 * raycast on mask reaches it and otherwise returns to moving.
 */
using System.Collections.Generic;
using UnityEngine;

public class InmateScript : MonoBehaviour {

    public enum States
    {
        moving,
        watching,
        chasing
    }
    public States state;

	// Use this for initialization
	void Start () {
		
	}
    public List<GameObject> waypoints = new List<GameObject>();
    int currentWaypoint;
    float watchTime;
    public GameObject rat;
    public LayerMask mask;

    public Vector3 rot0,rot1;

    public float maxSpeed = 1f;

    public Sprite up, down; 

    // Update is called once per frame
    void Update () {

        rat = GameObject.FindGameObjectWithTag("rat");
        // Separate ifs let a state change take effect in the same frame, e.g. arrival starts the
        // watch immediately.
        if (state == States.moving)
        {
            transform.position = Vector3.MoveTowards(transform.position, waypoints[currentWaypoint].transform.position, maxSpeed * Time.deltaTime);

            if(currentWaypoint == 0)
            {
                GetComponent<SpriteRenderer>().sprite = down;
                // The flipY set while watching at waypoint 1 is cleared only here, when heading
                // back to waypoint 0.
                GetComponent<SpriteRenderer>().flipY = false;
            }

            if (currentWaypoint == 1)
            {
                GetComponent<SpriteRenderer>().sprite = up;
            }

            if (transform.position == waypoints[currentWaypoint].transform.position)
            {
                state = States.watching;
            }

            LookForRat();
               
        }

        if (state == States.watching)
        {
            if (currentWaypoint == 0)
            {
                GetComponent<SpriteRenderer>().flipX = false;
                transform.rotation = Quaternion.Euler(rot0);
            }

            if (currentWaypoint == 1)
            {
                GetComponent<SpriteRenderer>().flipY = true;
                transform.rotation = Quaternion.Euler(rot1);
            }

            watchTime += Time.deltaTime;

            if (watchTime > 2.5f)
            {
                currentWaypoint++;
                state = States.moving;
                watchTime = 0;
                // Wraps, so with two waypoints the inmate alternates between them.
                if (currentWaypoint >= waypoints.Count)
                {
                    currentWaypoint = 0;
                }
            }
            LookForRat();
        }

        if (state == States.chasing)
        {
            if (rat != null)
            {
                Vector3 direction = (rat.transform.position - transform.position).normalized;
                // The chase checks sight again every frame and keeps the sprite and flip it had
                // when the chase began.
                RaycastHit2D ray = Physics2D.Raycast(transform.position, direction, 10, mask);

                if (ray.collider != null && ray.collider.transform.tag == "rat")
                {
                    transform.position = Vector3.MoveTowards(transform.position, rat.transform.position, maxSpeed * Time.deltaTime);
                }
                else
                {
                    state = States.moving;
                    
                }
            }
            else
            {
                state = States.moving;
            }
        }
    }

    void LookForRat()
    {
        if (rat != null)
        {
            Vector3 direction = (rat.transform.position - transform.position).normalized;
            RaycastHit2D ray = Physics2D.Raycast(transform.position, direction, 10, mask);
            if (ray.collider != null)
            {
                // The ray stops at the first collider on mask, so the rat must be the nearest one
                // in that direction.
                if (ray.collider.transform.tag == "rat")
                {
                    // At waypoint 0 the inmate sees only a rat above it, at waypoint 1 only one
                    // below, both within 1 unit; other waypoints never trigger a chase.
                    if (currentWaypoint == 0)
                    {
                        if (ray.collider.transform.position.y > transform.position.y && Mathf.Abs(Vector3.Distance(ray.collider.transform.position, transform.position)) < 1)
                        {
                            print("looking up at rat");
                            state = States.chasing;
                        }
                    }
                    if (currentWaypoint == 1)
                    {
                        if (ray.collider.transform.position.y < transform.position.y && Mathf.Abs(Vector3.Distance(ray.collider.transform.position, transform.position)) < 1)
                        {
                            print("looking down at rat");
                            state = States.chasing;
                        }
                    }
                }
            }
        }
    }
}
