/*
 * Moves a 2D character by setting its Rigidbody2D velocity straight from horizontal and vertical
 * inputs, each scaled by its own maximum speed, and turns it toward the movement. With rotate set,
 * the whole transform is rotated about z to one of eight headings; otherwise the sprite is
 * mirrored with flipX. MoveToOrigin glides the character to a point with its box collider off, and
 * RbKinematic exposes the body's kinematic flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterMoviment2D : MonoBehaviour {

    private Rigidbody2D m_Rigidbody2D;
    private Animator m_Anim;

    [SerializeField]
    private float m_MaxSpeed_Horizontal = 10f;
    [SerializeField]
    private float m_MaxSpeed_Vertical = 10f;

    private bool m_FacingRight = true;

    //this is to rotate the player just for this demo, not for a real level
    public bool rotate;

    private void Start()
    {
        m_Rigidbody2D = GetComponent<Rigidbody2D>();
        m_Anim = GetComponent<Animator>();
    }

    public void Move(float move_horizontal, float move_vertical, bool crouch, bool jump)
    {
        // Velocity is replaced, not added, so zero input stops the body at once; e.g. inputs (0.5,
        // -1) with the default speeds give (5, -10).
        m_Rigidbody2D.velocity = new Vector2(move_horizontal * m_MaxSpeed_Horizontal, move_vertical * m_MaxSpeed_Vertical);
        if (rotate)
        {
            if (move_horizontal > 0)
            {
                transform.rotation = Quaternion.Euler(0, 0, 180);
            }

            if (move_horizontal < 0)
            {
                transform.rotation = Quaternion.Euler(0, 0, 0);
            }

            if (move_vertical > 0)
            {
                transform.rotation = Quaternion.Euler(0, 0, -90);
            }

            if (move_vertical < 0)
            {
                transform.rotation = Quaternion.Euler(0, 0, -270);
            }

            // The diagonal checks come last and override the single-axis angles; e.g. right plus
            // up sets 180, then -90, and ends at -135.
            if (move_vertical < 0 && move_horizontal > 0)
            {
                transform.rotation = Quaternion.Euler(0, 0, 135);
            }

            if (move_vertical > 0 && move_horizontal < 0)
            {
                transform.rotation = Quaternion.Euler(0, 0, -45);
            }

            if (move_vertical > 0 && move_horizontal > 0)
            {
                transform.rotation = Quaternion.Euler(0, 0, -135);
            }

            if (move_vertical < 0 && move_horizontal < 0)
            {
                transform.rotation = Quaternion.Euler(0, 0, 45);
            }
        }
        else
        {
            // m_FacingRight tracks the flipX state; zero horizontal input keeps the current
            // facing.
            if (move_horizontal > 0 && !m_FacingRight)
            {
                Flip();
            }
            else if (move_horizontal < 0 && m_FacingRight)
            {
                Flip();
            }
        }
    }

    public void MoveToOrigin(Vector3 point)
    {
        StartCoroutine(GoToPoint(point));
    }

    private void Flip()
    {
        m_FacingRight = !m_FacingRight;
        GetComponent<SpriteRenderer>().flipX = !GetComponent<SpriteRenderer>().flipX;
    }

    public bool RbKinematic
    {
        get { return m_Rigidbody2D.isKinematic; }
        set { m_Rigidbody2D.isKinematic = value; }
    }

    IEnumerator GoToPoint(Vector3 point)
    {
        // The collider is off during the glide so nothing blocks it; speed is 0.6 of the vertical
        // maximum, 6 units per second by default, and the loop ends exactly on point because
        // MoveTowards does not overshoot.
        GetComponent<BoxCollider2D>().enabled = false;
        while (transform.position != point)
        {
            transform.position = Vector3.MoveTowards(transform.position, point, m_MaxSpeed_Vertical * 0.6f * Time.deltaTime);
            if (rotate) { 
            transform.rotation = Quaternion.Euler(0, 0, 135);
            }
            yield return null;
        }
        if (rotate)
        {
            //not sure why, but this model is botched on his point of view, so i have to return its original rotation
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        GetComponent<BoxCollider2D>().enabled = true;
    }
}
