/*
 * Moves the player with a CharacterController in two passes per frame. The horizontal pass comes
 * from input plus any dash push. The vertical pass comes from a velocity that gravity and jumping
 * change. A sphere check at the ground point decides grounding, which gates both jumping and the
 * footstep audio.
 */
using UnityEngine;

public class PlayerMovement_CharController : MonoBehaviour
{
    public float speed;

    public CharacterController controller;

    public LayerMask groundMask;
    public Transform groundCheck;
    public float groundCheckRadius;
    public float gravity = -9.81f;
    public float jumpHeight;

    public AudioSource audio;

    private float vertical;
    private float horizontal;

    private Vector3 velocity;
    private Vector3 dash;

    private bool isGrounded = true;

    void Update()
    {
        isGrounded = Physics.CheckSphere(groundCheck.position, groundCheckRadius, groundMask);

        if (isGrounded && velocity.y < 0)
        {
            // A small downward speed while grounded keeps the controller pressed down instead of
            // letting fall speed build up.
            velocity.y = -1f;
        }

        vertical = Input.GetAxisRaw("Vertical");
        horizontal = Input.GetAxisRaw("Horizontal");

        Vector3 move = (transform.right * horizontal + transform.forward * vertical).normalized + dash;

        if (move.magnitude == 0 || !isGrounded)
        {
            audio.Stop();
        }
        else if (!audio.isPlaying)
        {
            audio.Play();
        }

        controller.Move(move * speed * Time.deltaTime);

        if (Input.GetButtonDown("Jump") && isGrounded)
        {
            // Solves v = sqrt(2gh): with jumpHeight 2 and gravity -9.81, the launch speed is about
            // 6.26.
            velocity.y = Mathf.Sqrt(jumpHeight * -2f * gravity);
        }

        velocity.y += gravity * Time.deltaTime;

        controller.Move(velocity * Time.deltaTime);
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(groundCheck.position, groundCheckRadius);
    }

    public void Dash(Vector3 direction, float speed, float duration)
    {
        // The push keeps only the flat part of the direction, and vertical velocity becomes twice
        // the direction's y times speed.
        dash = new Vector3(direction.x, 0, direction.z) * speed;
        velocity.y = direction.y * speed * 2;

        Invoke("StopDash", duration);
    }

    void StopDash()
    {
        dash = Vector3.zero;
    }
}
