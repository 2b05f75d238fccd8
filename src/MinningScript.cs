/*
 * Lets the player mine blocks tagged "break" right next to it, using spoons as tools. Each frame
 * it casts three short 2D rays (right, left, up) and shows a blinking arrow for each direction
 * with a minable block. On the matching arrow key it hands that block to an AttackScript through
 * blockMining. The spoon count and the uses left on the current spoon live in spoons and
 * currentSpoonDuration, which change through mining, pickups and UpdateSpoons, and the count is
 * shown in a UI Text. Touching an object named WINGAME loads scene 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class MinningScript : MonoBehaviour {
    public LayerMask mask;

    public GameObject rightArrow,leftArrow,upArrow;
    public GameObject attack;

    public GameObject SpoonText;

    /// <summary>
    /// Set when a mining attack starts; while true, arrow presses start no new attack, and this
    /// class never sets it back to false.
    /// </summary>
    public bool attacking;
    public int spoons;
    /// <summary>
    /// Mining actions left on the current spoon; when it reaches 0 one spoon is used up and it
    /// refills to 5 if any remain.
    /// </summary>
    public float currentSpoonDuration;

    void Start() {
        rightArrow.SetActive(false);
        leftArrow.SetActive(false);
        upArrow.SetActive(false);
    }

    void Update() {
        // Arrows are hidden every frame and shown again below only for directions whose ray hits a
        // minable block this frame.
        rightArrow.SetActive(false);
        leftArrow.SetActive(false);
        upArrow.SetActive(false);

        // PingPong swings the alpha from 0 to 1 and back every 2 seconds and keeps the sprite's
        // RGB.
        rightArrow.GetComponent<SpriteRenderer>().color = new Color(rightArrow.GetComponent<SpriteRenderer>().color.r, rightArrow.GetComponent<SpriteRenderer>().color.g, rightArrow.GetComponent<SpriteRenderer>().color.b, Mathf.PingPong(Time.time, 1));
        leftArrow.GetComponent<SpriteRenderer>().color = new Color(leftArrow.GetComponent<SpriteRenderer>().color.r, leftArrow.GetComponent<SpriteRenderer>().color.g, leftArrow.GetComponent<SpriteRenderer>().color.b, Mathf.PingPong(Time.time, 1));
        upArrow.GetComponent<SpriteRenderer>().color = new Color(upArrow.GetComponent<SpriteRenderer>().color.r, upArrow.GetComponent<SpriteRenderer>().color.g, upArrow.GetComponent<SpriteRenderer>().color.b, Mathf.PingPong(Time.time, 1));


        if (spoons > 0) {
            // Only colliders on the mask layers within 0.15 units count; the drawn ray just shows
            // that reach in the Scene view.
            RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.right / 8, 0.15f, mask);
            Vector3 forward = transform.TransformDirection(Vector3.right * 0.15f);
            Debug.DrawRay(transform.position, forward, Color.red);
            if (hit.collider != null && hit.collider.tag == "break") {
                rightArrow.SetActive(true);
                if (Input.GetKeyDown(KeyCode.RightArrow) && !attacking) {
                    blockMining(hit.transform.gameObject);
                }
            }
            hit = Physics2D.Raycast(transform.position, Vector2.left / 8, 0.15f, mask);
            forward = transform.TransformDirection(Vector3.left * 0.15f);
            Debug.DrawRay(transform.position, forward, Color.green);
            if (hit.collider != null && hit.collider.tag == "break") {
                leftArrow.SetActive(true);
                if (Input.GetKeyDown(KeyCode.LeftArrow) && !attacking) {
                    blockMining(hit.transform.gameObject);
                }
            }
            hit = Physics2D.Raycast(transform.position, Vector2.up / 8, 0.15f, mask);
            forward = transform.TransformDirection(Vector3.up * 0.15f);
            Debug.DrawRay(transform.position, forward, Color.red);
            if (hit.collider != null && hit.collider.tag == "break") {
                upArrow.SetActive(true);
                if (Input.GetKeyDown(KeyCode.UpArrow) && !attacking) {
                    blockMining(hit.transform.gameObject);
                }
            }

        }
    }

    private void blockMining(GameObject hit) {
        attacking = true;
        attack.transform.parent.gameObject.SetActive(true);
        attack.GetComponent<AttackScript>().script = this;
        attack.GetComponent<AttackScript>().tempBlock = hit;
        attack.GetComponent<AttackScript>().StartAttack();

        // Example: with spoons 2 and duration 5, five mines bring duration to 0, spoons drop to 1
        // and duration refills to 5; five more leave spoons at 0, and mining stops.
        currentSpoonDuration--;
        if(currentSpoonDuration <= 0) {
            UpdateSpoons(-1);
            if (spoons > 0) {
                currentSpoonDuration = 5;
            }
        }
    }

    public void UpdateSpoons(int delta) {
        spoons += delta;

        if(spoons > 0 && currentSpoonDuration <=0) {
            currentSpoonDuration = 5;
        }

        SpoonText.GetComponent<Text>().text = spoons + "x";
    }

    public void DestroyBlock(GameObject block) {
        // Removing the collider stops the mining rays from hitting this block again; the sprite
        // stays, faded to alpha 0.3.
        Destroy(block.transform.GetComponent<BoxCollider2D>());
        block.GetComponent<SpriteRenderer>().color = new Color(block.GetComponent<SpriteRenderer>().color.r, block.GetComponent<SpriteRenderer>().color.g, block.GetComponent<SpriteRenderer>().color.b, 0.3f);
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Spoon") {
            UpdateSpoons(1);
            if(currentSpoonDuration == 0) {
                currentSpoonDuration = 5;
            }
            Destroy(other.gameObject);
        }
        
        if(other.name == "WINGAME") {
            SceneManager.LoadScene (1);
        }
    }
}
