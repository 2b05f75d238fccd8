/*
 * Opens a cell by sliding cellDoor toward cellEnd at 0.5 units per second, one step per frame,
 * once CallOpenCell starts the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CellScript : MonoBehaviour {

    public GameObject cellDoor;
    public GameObject cellEnd;
    public GameObject cellBeg;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void CallOpenCell()
    {
        StartCoroutine(OpenCell());
    }

    IEnumerator OpenCell()
    {
        // MoveTowards does not overshoot, so the loop ends exactly at cellEnd; each extra call
        // starts another coroutine that adds its own step per frame.
        while(cellDoor.transform.position != cellEnd.transform.position)
        {
            cellDoor.transform.position = Vector3.MoveTowards(cellDoor.transform.position, cellEnd.transform.position, 0.5f * Time.deltaTime);
            yield return null;
        }
    }
}
