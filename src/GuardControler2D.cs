/*
 * Runs a guard's state machine in FixedUpdate. While guarding it walks the targets in order, and
 * on reaching each it starts a round of roundTime seconds with the back sprite, advancing only
 * when the round ends. A round at target 0 switches to beatPlayer if RoomTrigger reports the
 * player out of the room or BedTrigger the bed out of place. Seeing the rat switches to chasing
 * until sight is lost. In beatPlayer the guard returns to target 0, opens a cell door found just
 * above, fades blackScreen in and enters actuallyBeatPlayer, which walks it upward and reloads
 * scene 0 after four seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SceneManagement;

public class GuardControler2D : MonoBehaviour
{

    public LayerMask mask, mask2;
    public States state;
    public List<GameObject> targets = new List<GameObject>();
    public GameObject roomTrigger, bedTrigger, blackScreen;
    public Sprite back, normal;

    private GuardMoviment2D m_Guard;
    private SpriteRenderer m_sr;

    private float roundTime = 6f;
    private bool locked, round, makingRound;
    private int currentCell;
    private Coroutine roundRoutine;

    public GameObject rat;
    private bool end;
    // Use this for initialization
    void Start()
    {
        m_Guard = GetComponent<GuardMoviment2D>();

        m_sr = GetComponent<SpriteRenderer>();

    }

    // Update is called once per frame
    void Update()
    {

    }

    void FixedUpdate()
    {
        rat = GameObject.FindGameObjectWithTag("rat");
        if (state == States.guarding)
        {
            LookForRat();
            // Exact equality works because GuardMoviment2D.Move uses MoveTowards, which lands on
            // the target exactly.
            if (transform.position == targets[currentCell].transform.position)
            {
                if (!makingRound)
                {
                    makingRound = true;
                    // StartCoroutine runs MakeRound up to its first yield at once, so round is
                    // already true at the check below and the index cannot advance in the same
                    // step as arrival.
                    roundRoutine = StartCoroutine(MakeRound());
                }
                //only change cell when the round is over
                if (!round)
                {
                    currentCell++;
                    // Wraps around; with three targets the order is 0, 1, 2, 0.
                    if (currentCell >= targets.Count)
                    {
                        currentCell = 0;
                    }
                    makingRound = false;
                }
            }
            else
            {
                m_Guard.Move(targets[currentCell]);
            }
        }
        
        else if(state == States.beatPlayer)
        {
            if(transform.position != targets[0].transform.position)
            {
                m_Guard.Move(targets[0]);   
            }
            else
            {
                // A 0.2-unit ray straight up, on mask only, looks for the door; the hit object's
                // parent must hold a CellScript.
                RaycastHit2D ray = Physics2D.Raycast(transform.position, Vector2.up, 0.2f,mask);

                if(ray.collider != null)
                {
                    print(ray.collider.transform.tag);
                    print(ray.collider.transform.name);
                    if (ray.collider.transform.tag == "CellDoor")
                    {
                        ray.collider.transform.parent.GetComponent<CellScript>().CallOpenCell();
                        // Stops the round coroutine, so round stays true and the back sprite stays
                        // on.
                        StopCoroutine(roundRoutine);
                        StartCoroutine(FadeOut());
                        state = States.actuallyBeatPlayer;
                    }
                }
            }
            
        }
        else if (state == States.actuallyBeatPlayer)
        {
            // Runs every physics step; end makes sure only one WaitToEnd is started.
            m_Guard.MoveForward();
            Destroy(GameObject.Find("Canvas"));
            if (!end)
            {
                
                StartCoroutine(WaitToEnd());
                end = true;
            }
        }
        else if (state == States.chasing)
        {
            if (rat != null)
            {
                Vector3 direction = (rat.transform.position - transform.position).normalized;
                // Sight is checked again each step with a 10-unit ray on mask2; if something else
                // is hit first, or the rat is gone, the guard goes back to guarding at its current
                // target.
                RaycastHit2D ray = Physics2D.Raycast(transform.position, direction, 10, mask2);

                if (ray.collider != null && ray.collider.transform.tag == "rat")
                {
                    m_Guard.Move(rat);
                }
                else
                {
                    state = States.guarding;
                }
            }
            else
            {
                state = States.guarding;
            }
        }
    }

    /// <summary>
    /// Outside a round the guard sees the rat only on the side it faces; during a round, with its
    /// back turned, only when the rat is above it and closer than 1.2 units.
    /// </summary>
    void LookForRat()
    {
        if (rat != null)
        {
            Vector3 direction = (rat.transform.position - transform.position).normalized;
            RaycastHit2D ray = Physics2D.Raycast(transform.position, direction, 10, mask2);
            
            if(ray.collider != null && ray.collider.transform.tag == "rat")
            {
                if (!round)
                {
                    if (ray.collider.transform.position.x > transform.position.x && m_Guard.FacingRight)
                    {
                        print("looking at rat right");
                        state = States.chasing;
                    }
                    if (ray.collider.transform.position.x < transform.position.x && !m_Guard.FacingRight)
                    {
                        print("looking at rat left");
                        state = States.chasing;
                    }
                }
                else
                {
                    if (ray.collider.transform.position.y > transform.position.y && Mathf.Abs(Vector3.Distance(ray.collider.transform.position, transform.position)) < 1.2f)
                    {
                        print("looking at rat front");
                        state = States.chasing;
                    }
                }
            }
        }
    }

    public bool Locked
    {
        get { return locked; }
        set { locked = value; }
    }

    /// <summary>
    /// The timer sums frame times, so a round lasts about roundTime seconds; the checks run only at
    /// target 0 and while still guarding, and the bed check also needs guarding, so a second
    /// failure is not reported.
    /// </summary>
    IEnumerator MakeRound()
    {
        float timer = 0;
        round = true;
        while (timer < roundTime)
        {
            m_sr.sprite = back;
            if (currentCell == 0 && state == States.guarding)
            {
                if (!roomTrigger.GetComponent<RoomTrigger>().playerInRoom)
                {
                    print("player not in the room");
                    state = States.beatPlayer;
                }

                if (!bedTrigger.GetComponent<BedTrigger>().bedInPlace && state == States.guarding)
                {
                    print("bed not in place");
                    state = States.beatPlayer;
                }
            }
            timer += Time.deltaTime;
            yield return null;
        }
        m_sr.sprite = normal;
        round = false;
    }

    public enum States
    {
        guarding,
        chasing,
        beatPlayer,
        actuallyBeatPlayer
    }

    /// <summary>
    /// Alpha rises from 0 by the frame time, reaching about 1 after one second.
    /// </summary>
    IEnumerator FadeOut()
    {
        Color c = blackScreen.GetComponent<SpriteRenderer>().color;
        float fade = 0;
        while(fade <= 1)
        {
            c.a = fade;
            blackScreen.GetComponent<SpriteRenderer>().color = c;
            fade += Time.deltaTime * 1f;
            yield return null;
        }
    }

    IEnumerator WaitToEnd()
    {
        yield return new WaitForSeconds(4);
        // Index 0 is the first scene in the build list.
        SceneManager.LoadScene(0);
    }
}
