/*
 * An inmate paces between waypoints, stops to watch at each, and chases the rat when it sees it.
 * In moving it walks toward the current waypoint with the right sprite, mirrored while heading to
 * waypoint 1. Arrival switches to watching, which shows the down sprite with rotation rot0 or rot1
 * and after 2.5 seconds moves on to the next waypoint, wrapping to 0. In both states LookForRat
 * may switch to chasing, which follows the rat while a 10-unit raycast on mask still reaches it
 * and otherwise returns to moving.
 */
using System.Collections.Generic;
using UnityEngine;

public class InMateScript2 : MonoBehaviour {

    public enum States
    {
        moving,
        watching,
        chasing
    }
    public States state;

    public List<GameObject> waypoints = new List<GameObject>();
    int currentWaypoint;
    float watchTime;
    public GameObject rat;
    public LayerMask mask;

    public Vector3 rot0,rot1;

    public float maxSpeed = 1f;

    public Sprite right,down;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        // Looked up every frame; null when no active rat-tagged object exists.
        rat = GameObject.FindGameObjectWithTag("rat");
        // The states are tested by separate ifs, so a change made in one block can run the next
        // block in the same frame; e.g. arriving switches to watching and the watch timer starts
        // at once.
        if (state == States.moving)
        {

            GetComponent<SpriteRenderer>().sprite = right;

            transform.position = Vector3.MoveTowards(transform.position, waypoints[currentWaypoint].transform.position, maxSpeed * Time.deltaTime);

            if(currentWaypoint == 0)
            {
                GetComponent<SpriteRenderer>().flipX = false;
            }

            if (currentWaypoint == 1)
            {
                GetComponent<SpriteRenderer>().flipX = true;
            }

            if (transform.position == waypoints[currentWaypoint].transform.position)
            {
                state = States.watching;
            }

            LookForRat();
               
        }

        if (state == States.watching)
        {
            GetComponent<SpriteRenderer>().sprite = down;
            if (currentWaypoint == 0)
            {
                GetComponent<SpriteRenderer>().flipX = false;
                transform.rotation = Quaternion.Euler(rot0);
            }

            if (currentWaypoint == 1)
            {
                GetComponent<SpriteRenderer>().flipX = false;
                transform.rotation = Quaternion.Euler(rot1);
            }

            watchTime += Time.deltaTime;

            if (watchTime > 2.5f)
            {
                currentWaypoint++;
                state = States.moving;
                watchTime = 0;
                // With two waypoints the cycle is 0, watch, 1, watch, 0 and so on.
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
                RaycastHit2D ray = Physics2D.Raycast(transform.position, direction, 10, mask);

                if (ray.collider != null && ray.collider.transform.tag == "rat")
                {
                    // The chase uses the same maxSpeed as patrolling.
                    transform.position = Vector3.MoveTowards(transform.position, rat.transform.position, maxSpeed * Time.deltaTime);

                    // Facing follows vertical offset: above the rat gives flipX true, below gives
                    // false, and equal y keeps the last value.
                    if (transform.position.y > rat.transform.position.y)
                    {
                        GetComponent<SpriteRenderer>().flipX = true;
                    }

                    if (transform.position.y < rat.transform.position.y)
                    {
                        GetComponent<SpriteRenderer>().flipX = false;
                    }
                }
                else
                {
                    // Moving resumes toward the same waypoint; watchTime keeps any time counted
                    // before the chase.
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
            // The ray stops at the first collider on mask, so the rat counts as seen only if
            // nothing on those layers is nearer; a waypoint past 1 never triggers a chase.
            if (ray.collider != null)
            {
                print(ray.transform.name);
                if (ray.collider.transform.tag == "rat")
                {
                    // Each end of the walk looks inward: at waypoint 0 (the right end) the rat must be
                    // to the left, at waypoint 1 (the left end) to the right, closer than 0.3 units.
                    if (currentWaypoint == 0)
                    {
                        if (ray.collider.transform.position.x < transform.position.x && Mathf.Abs(Vector3.Distance(ray.collider.transform.position, transform.position)) < 0.3)
                        {
                            print("looking at rat from right");
                            state = States.chasing;
                        }
                    }
                    if (currentWaypoint == 1)
                    {
                        if (ray.collider.transform.position.x > transform.position.x && Mathf.Abs(Vector3.Distance(ray.collider.transform.position, transform.position)) < 0.3)
                        {
                            print("looking at rat from left");
                            state = States.chasing;
                        }
                    }
                }
            }
        }
    }
}
