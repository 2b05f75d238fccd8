/*
 * Shows and hides a meal tray and its spoon. The tray starts invisible. SpawnSpoon fades it in
 * over about a second and then places a new spoon at spoonPos. UnSpawnSpoon removes that spoon and
 * fades the tray out.
 */
using UnityEngine;
using System.Collections;

public class TrayScript : MonoBehaviour {
    public GameObject spoon;
    public GameObject spoonPos;
    GameObject spoonHolder;

    void Start () {
        Color c = transform.GetComponent<SpriteRenderer>().color;
        c.a = 0;
        transform.GetComponent<SpriteRenderer>().color = c;
    }
	
	void Update () {
	}

    public void SpawnSpoon() {
        StartCoroutine(FadeIn());
    }

    public void UnSpawnSpoon() {
        StartCoroutine(FadeOut());
    }

    IEnumerator FadeIn() {
        Color c = transform.GetComponent<SpriteRenderer>().color;
        float fade = 0;
        while(fade <= 1) {
            c.a = fade;
            transform.GetComponent<SpriteRenderer>().color = c;
            fade += Time.deltaTime * 1;
            yield return null;
        }
        spoonHolder = (GameObject)Instantiate(spoon);
        spoonHolder.transform.position = spoonPos.transform.position;
    }

    IEnumerator FadeOut() {
        // Unity's null check is also false for a spoon that was already destroyed, such as one
        // picked up, so only a live spoon is removed.
        if(spoonHolder != null) {
            Destroy(spoonHolder.gameObject);
        }
        spoonHolder = null;
        Color c = transform.GetComponent<SpriteRenderer>().color;
        float fade = 1;
        while (fade >0) {
            c.a = fade;
            transform.GetComponent<SpriteRenderer>().color = c;
            fade -= Time.deltaTime * 1;
            yield return null;
        }
    }
}
