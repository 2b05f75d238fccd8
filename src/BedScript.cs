/*
 * Stops a pushed bed: when a Player-tagged collider stops touching it, its Rigidbody2D velocity is
 * set to zero so it does not slide on.
 */
using UnityEngine;

public class BedScript : MonoBehaviour {

    Rigidbody2D _rg;

    private void Awake()
    {
        _rg = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update () {

		
	}

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.transform.tag == "Player")
        {

        }
    }

    private void OnCollisionExit2D(Collision2D col)
    {
        if (col.transform.tag == "Player")
        {
            _rg.velocity = Vector3.zero;
        }
    }
}
