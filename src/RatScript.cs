/*
 * Swaps control between a rat and the Player-tagged character. Each bump toggles which one moves,
 * and the other is locked and sent back to its starting spot. The rat collects spoons itself and
 * gives them to the player's MinningScript at each bump. A guard trigger hands control back to the
 * player, and the rat's audio plays only while the rat is selected.
 */
using UnityEngine;

public class RatScript : MonoBehaviour {
    AudioSource audio;
    PlayerControl2D ratControl;
    /// <summary>
    /// True while the rat, not the player, is the controlled character; it starts false.
    /// </summary>
    bool selected;
    int spoons;

    void Start () {
        ratControl = GetComponent<PlayerControl2D>();
        audio = GetComponent<AudioSource>();
        if (selected) {
            audio.Play();
        } else {
            audio.Stop();
        }

    }
	
	void Update () {
        
    }

    private void OnCollisionEnter2D(Collision2D col) {
        if(col.transform.tag == "Player") {
            if (selected) {
                ratControl.Lock();
                col.transform.GetComponent<PlayerControl2D>().Unlock();
                col.transform.GetComponent<PlayerControl2D>().StartMusic();
                selected = false;
            } else if (!selected) {

                
                ratControl.Unlock();
                col.transform.GetComponent<PlayerControl2D>().Lock();
                col.transform.GetComponent<PlayerControl2D>().StopMusic();
                selected = true;
            }
            // The rat's spoons pass to the player at every bump in either direction and are then
            // cleared, so they are never counted twice.
            col.transform.GetComponent<MinningScript>().UpdateSpoons(spoons);
            spoons = 0;
            col.transform.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            transform.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            if (selected)
            {
                audio.Play();
            }
            else
            {
                audio.Stop();
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Spoon") {
            spoons++;
            Destroy(other.gameObject);
        }

        if (other.tag == "guard")
        {
            // selected is cleared first, so the check below always stops the rat's audio.
            selected = false;
            ratControl.Lock();
            GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControl2D>().Unlock();
            GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControl2D>().StartMusic();
            if (selected)
            {
                audio.Play();
            }
            else
            {
                audio.Stop();
            }
        }
    }
}
