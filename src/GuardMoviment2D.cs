/*
 * Moves the guard for GuardControler2D: Move steps toward a target by at most m_MaxSpeed times the
 * frame time and faces it by negating local scale x, while MoveForward sets an upward velocity of
 * half m_MaxSpeed.
 */
using UnityEngine;

public class GuardMoviment2D : MonoBehaviour {

    private Rigidbody2D m_Rigidbody2D;
    private Animator m_Anim;
    private SpriteRenderer m_SpriteRenderer;

    public float m_MaxSpeed = 10f;
    private bool m_FacingRight = true;

    private void Start()
    {
        m_Rigidbody2D = GetComponent<Rigidbody2D>();
        m_Anim = GetComponent<Animator>();
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void Move(GameObject whereTo)
    {
        // MoveTowards does not overshoot, so the guard ends exactly on the target, which the
        // controller's equality checks need.
        transform.position = Vector3.MoveTowards(transform.position, whereTo.transform.position, m_MaxSpeed * Time.deltaTime);

        // Equal x leaves the facing unchanged.
        if (transform.position.x < whereTo.transform.position.x && !m_FacingRight)
        {
            Flip();
        }
        else if (transform.position.x > whereTo.transform.position.x && m_FacingRight)
        {
            Flip();
        }
        
    }

    public void MoveForward()
    {
        // With the default speed of 10 this is 5 units per second upward.
        m_Rigidbody2D.velocity = new Vector2(0, 1 * (m_MaxSpeed/2));
    }

    private void Flip()
    {
        // Switch the way the player is labelled as facing.
        m_FacingRight = !m_FacingRight;

        // Multiply the player's x local scale by -1.
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }
    
    public bool FacingRight
    {
        get { return m_FacingRight; }
    }
}
