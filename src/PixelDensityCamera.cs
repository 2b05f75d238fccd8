using UnityEngine;

/// <summary>
/// Runs in the editor too, so the camera size follows the game view without entering play mode.
/// </summary>
[ExecuteInEditMode]
public class PixelDensityCamera : MonoBehaviour {

    public float pixelsToUnits = 100;

	// Update is called once per frame
	void Update ()
    {
        // Keeps one world unit equal to pixelsToUnits screen pixels, e.g. 600px high at 100 gives
        // size 3.
        GetComponent<Camera>().orthographicSize = Screen.height / pixelsToUnits / 2;
    }
}
