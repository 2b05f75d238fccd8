/*
 * Runs a timing test: the object slides from start toward end, and pressing Space sets hit when
 * its horizontal distance from start is strictly between 40% and 60% of the start–end distance.
 * The coroutine runs once on Start and again on each StartAttack call. Afterwards it clears
 * attacking on the linked MinningScript and, on a hit, passes tempBlock to its DestroyBlock. It
 * then clears both links and hides the parent object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttackScript : MonoBehaviour {

    public GameObject start, end;
    public GameObject p1, p2;
    public bool hit;
    public MinningScript script;
    public GameObject tempBlock;
    public float speedMin = 3, speedMax = 5;

	// Use this for initialization
	void Start () {
        StartCoroutine(Attack());
	}
	
	// Update is called once per frame
	void Update () {

	}

    public void StartAttack()
    {
        StartCoroutine(Attack());
    }

    IEnumerator Attack()
    {
        hit = false;
        var s = start.transform.position.x;
        var e = end.transform.position.x;
        // dif is unsigned, so the window is measured from start whichever side end lies on; e.g.
        // start x 0 and end x 8 give a hit for 3.2 < distance < 4.8.
        var dif = Mathf.Abs(e - s);
        p1.transform.position = new Vector3(start.transform.position.x - dif * 0.4f, p1.transform.position.y, p1.transform.position.z);
        p2.transform.position = new Vector3(start.transform.position.x - dif * 0.6f, p2.transform.position.y, p2.transform.position.z);
        yield return new WaitForSeconds(1);
        while (transform.position != end.transform.position)
        {
            // The speed is drawn again each frame between speedMin and speedMax, so the pace
            // jitters.
            transform.position = Vector3.MoveTowards(transform.position, end.transform.position, Random.Range(speedMin,speedMax) * Time.deltaTime);
            if (Input.GetKeyDown(KeyCode.Space))
            {
                var result = Mathf.Abs(transform.position.x - start.transform.position.x);
                if(result > dif * 0.4f && result < dif * 0.6f)
                {
                    print("HIT");
                    hit = true;
                }
                else
                {
                    print("MISS");
                }
                // Only the first Space press counts, and it ends the slide early.
                break;
            }
            yield return null;
        }
        yield return new WaitForSeconds(1);
        transform.position = start.transform.position;
        if(script != null)
        {
            script.attacking = false;
            if (hit)
            {
                script.DestroyBlock(tempBlock);
            }
        }
        script = null;
        tempBlock = null;
        transform.parent.gameObject.SetActive(false);
    }
}
