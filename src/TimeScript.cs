/*
 * Runs a timed day of totalTime seconds. A black overlay darkens as time passes, and at set
 * fractions of the day every object tagged "tray" is told to show or hide its spoon. Each meal and
 * removal fires once, guarded by its own done flag. When time runs out, scene 0 is loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TimeScript : MonoBehaviour {
    public GameObject black;
    public float totalTime = 300f;
    public float currentTime;
    public float meal1;
    /// <summary>
    /// Meal and removal times are fractions of totalTime; with 300 s, meals come at 0, 120 and 240
    /// s and trays clear at 90, 210 and 300 s.
    /// </summary>
    public float meal2 = 0.4f;
    public float meal3 = 0.8f;
    public float desapearMeal1 = 0.3f;
    public float desapearMeal2 = 0.7f;
    public float desapearMeal3 = 1f;

    bool doneMeal1, doneMeal2, doneMeal3;
    bool doneDesapearMeal1, doneDesapearMeal2, doneDesapearMeal3;

    float fade;

    void Start () {
	
	}
	
	void Update () {
        currentTime += Time.deltaTime;

        if(currentTime >= totalTime) {
            SceneManager.LoadScene(0);
        }
        
        Color c = black.transform.GetComponent<SpriteRenderer>().color;
        // Alpha grows from 0 to 0.5 over the day; at 150 of 300 seconds it is 0.25.
        fade = (currentTime/ totalTime)/2;
        c.a = fade;
        black.transform.GetComponent<SpriteRenderer>().color = c;

        
        // The comparison is strict, so meal1 at 0 fires on the first frame with any elapsed time.
        // The done flag is set inside the loop, so if no trays are found the check runs again next
        // frame.
        if(doneMeal1 == false && currentTime > totalTime * meal1) {
            foreach(GameObject go in GameObject.FindGameObjectsWithTag("tray")) {
                go.GetComponent<TrayScript>().SpawnSpoon();
                doneMeal1 = true;
            }
        }
        if (doneMeal2 == false && currentTime > totalTime * meal2) {
            foreach (GameObject go in GameObject.FindGameObjectsWithTag("tray")) {
                go.GetComponent<TrayScript>().SpawnSpoon();
                doneMeal2 = true;
            }
        }
        if (doneMeal3 == false && currentTime > totalTime * meal3) {
            foreach (GameObject go in GameObject.FindGameObjectsWithTag("tray")) {
                go.GetComponent<TrayScript>().SpawnSpoon();
                doneMeal3 = true;
            }
        }

        if (doneDesapearMeal1 == false && currentTime > totalTime * desapearMeal1) {
            doneDesapearMeal1 = true;
            foreach (GameObject go in GameObject.FindGameObjectsWithTag("tray")) {
                go.GetComponent<TrayScript>().UnSpawnSpoon();
            }
        }
        if (doneDesapearMeal2 == false && currentTime > totalTime * desapearMeal2) {
            doneDesapearMeal2 = true;
            foreach (GameObject go in GameObject.FindGameObjectsWithTag("tray")) {
                go.GetComponent<TrayScript>().UnSpawnSpoon();
            }
        }
        if (doneDesapearMeal3 == false && currentTime > totalTime * desapearMeal3) {
            doneDesapearMeal3 = true;
            foreach (GameObject go in GameObject.FindGameObjectsWithTag("tray")) {
                go.GetComponent<TrayScript>().UnSpawnSpoon();
            }
        }
    }
}
