/*
 * Drives a CharacterMoviment2D from the Horizontal and Vertical input axes. It can lock the
 * character, which sends it back to where it started, and it plays or stops its AudioSource as
 * music.
 */
using UnityEngine;

public class PlayerControl2D : MonoBehaviour {
    private CharacterMoviment2D m_Character;
    public bool locked = false;
    AudioSource audio;
    

    private Vector3 origin;


    void Start () {
        m_Character = GetComponent<CharacterMoviment2D>();
        origin = transform.position;
        audio = GetComponent<AudioSource>();
    }


    void Update()
    {

    }


    void FixedUpdate () {
        // Read the horizontal input axis
        float horizontal = Input.GetAxis("Horizontal");      
        float vertical = Input.GetAxis("Vertical");

        // A locked character still gets a Move call each physics step, with zero input.
        if (locked){
            horizontal = 0 ;
            vertical = 0;
        }
        // Pass all parameters to the character control script.
        m_Character.Move(horizontal, vertical, false, false);
    }

    public void Lock(){
        m_Character.RbKinematic = true;
        locked = true;
        // origin is the position recorded in Start, so locking returns the character to its spawn
        // point.
        m_Character.MoveToOrigin(origin);
    }

    public void Unlock(){
        m_Character.RbKinematic = false;
        locked = false;
    }

    public bool Locked {
        get { return locked; }
        set { locked = value; }
    }

    public void StartMusic(){
        audio.Play();
    }

    public void StopMusic(){
        audio.Stop();
    }
}
