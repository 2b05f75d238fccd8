/*
 * Sets bedInPlace while a Bed-tagged collider is inside this trigger; GuardControler2D reads it
 * during rounds.
 */
using UnityEngine;

public class BedTrigger : MonoBehaviour {

    public bool bedInPlace;

    private void OnTriggerEnter2D(Collider2D trigger)
    {
        if(trigger.transform.tag == "Bed")
        {
            bedInPlace = true;
        }
    }

    private void OnTriggerExit2D(Collider2D trigger)
    {
        if (trigger.transform.tag == "Bed")
        {
            bedInPlace = false;
        }
    }
}
