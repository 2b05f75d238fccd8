/*
 * An inmate loops through its waypoints without stopping and chases the rat when it sees it. While
 * moving it steps toward the current waypoint, picks a sprite and flip from the waypoint index,
 * and on arrival advances to the next one, wrapping to 0. LookForRat may switch to chasing, which
 * follows the rat while a 10-unit raycast on mask reaches it and otherwise returns to moving.
 * Update handles only the moving and chasing states.
 */
using System.Collections.Generic;
using UnityEngine;

public class InmateScript3 : MonoBehaviour {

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

    public Vector3 rot0, rot1;

    public float maxSpeed = 1f;

    public Sprite right,up,down;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        rat = GameObject.FindGameObjectWithTag("rat");
        if (state == States.moving)
        {
            transform.position = Vector3.MoveTowards(transform.position, waypoints[currentWaypoint].transform.position, maxSpeed * Time.deltaTime);

            // Sprites by waypoint index: 0 right, 1 up, 2 right mirrored, 3 down; any index from 4
            // up keeps the last setting.
            if (currentWaypoint == 0)
            {
                GetComponent<SpriteRenderer>().sprite = right;
                GetComponent<SpriteRenderer>().flipX = false;
            }

            if (currentWaypoint == 1)
            {
                GetComponent<SpriteRenderer>().sprite = up;
                GetComponent<SpriteRenderer>().flipX = false;
            }

            if (currentWaypoint == 2)
            {
                GetComponent<SpriteRenderer>().sprite = right;
                GetComponent<SpriteRenderer>().flipX = true;
            }

            if (currentWaypoint == 3)
            {
                GetComponent<SpriteRenderer>().sprite = down;
                GetComponent<SpriteRenderer>().flipX = false;
            }

            // There is no pause: arrival advances the index in the same frame, so the next frame
            // already heads to the following waypoint; with four waypoints the order is 0, 1, 2,
            // 3, 0.
            if (transform.position == waypoints[currentWaypoint].transform.position)
            {
                currentWaypoint++;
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
                    transform.position = Vector3.MoveTowards(transform.position, rat.transform.position, maxSpeed * Time.deltaTime);

                    // Facing follows vertical offset: above the rat gives flipX true, below gives
                    // false, and equal y keeps the last value.
                    if(transform.position.y > rat.transform.position.y)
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
                    // Moving resumes toward the waypoint that was current when the chase began.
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
                if (ray.collider.transform.tag == "rat")
                {
                    // currentWaypoint is the waypoint being walked toward, so a rat above within 1
                    // unit is seen only while heading to waypoint 0, and one below only while
                    // heading to 1; heading to 2 or 3 the inmate never spots it.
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
