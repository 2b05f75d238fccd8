using UnityEngine;

[ExecuteInEditMode]
public class ScaleWidthCamera : MonoBehaviour {

    // Define the units that the camera should display across the width of the screen.
    public int targetWidth = 640;

    // Check that this value matches the Pixels to Units value for the TilemapCollider2D
    public float pixelsToUnits = 100;

	void Update ()
    {
        // Calculate the resolution that the game would display at if the camerawas to display in a portrait aspect ratio.
        int portraitHeight = Mathf.RoundToInt(((float)targetWidth / Screen.width) * Screen.height);

        // Adjust the orthographic camera size based on the calculated resolution.
        GetComponent<Camera>().orthographicSize = portraitHeight / pixelsToUnits / 2;
    }
}
