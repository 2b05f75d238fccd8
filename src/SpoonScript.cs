/*
 * Makes the spoon sprite blink, with its alpha swinging between 0 and 1 every 2 seconds.
 */
using UnityEngine;

public class SpoonScript : MonoBehaviour {

    void Start () {
	
	}
	
	void Update () {
        Color c = transform.GetComponent<SpriteRenderer>().color;
        c.a = Mathf.PingPong(Time.time, 1);
        transform.GetComponent<SpriteRenderer>().color = c;
    }
}
