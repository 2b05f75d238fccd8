using UnityEngine;

/// <summary>
/// Tracks whether an object tagged Player is inside this trigger area.
/// </summary>
public class RoomTrigger : MonoBehaviour {
    public bool playerInRoom;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    void OnTriggerEnter2D(Collider2D trigger)
    {
        if (trigger.transform.tag == "Player")
        {
            // Only a single flag, so two Player-tagged objects overlapping the area would let one
            // leaving clear it while the other is still inside.
            playerInRoom = true;
        }
    }

    void OnTriggerExit2D(Collider2D trigger)
    {
        if (trigger.transform.tag == "Player")
        {
            playerInRoom = false;
        }
    }

}
