/*
 * Drives the player's Rigidbody from the input axes each frame and turns the character toward its
 * movement direction. It also adds a timed jump and a downward push on the Z key.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    private Rigidbody player;
    public float speed = 10f;
    public float jumpTime = 1.5f;
    public float rotationSpeed = 100f;

    private float lastJumpTime;
    private void Start()
    {
        player = GetComponent<Rigidbody>();
    }
    private void Update()
    {
        float horizontalInput = Input.GetAxis("Horizontal");
        float verticalInput = Input.GetAxis("Vertical");

        // Overwrites horizontal velocity each frame but keeps the vertical part, so gravity and
        // jumps still act on y.
        player.velocity= new Vector3(horizontalInput * speed, player.velocity.y, verticalInput * speed);

        Vector3 movement = new Vector3(horizontalInput, 0f, verticalInput);
        // Normalizing affects only the facing direction; the velocity above uses the raw axis
        // values.
        movement.Normalize();

        //Rotate character in the direction of movement
        if (movement != Vector3.zero)
        {
            Quaternion targetRotation = Quaternion.LookRotation(movement, Vector3.up);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
        }

        if(Input.GetButtonDown("Jump") && CanJump())
        {
            Jump();
        }
        if(Input.GetKeyDown(KeyCode.Z))
        {
            player.velocity = new Vector3(player.velocity.x, -speed, player.velocity.z);
        }
    }
    private void Jump()
    {
        // The jump's upward speed reuses the movement speed, 10 by default.
        player.velocity = new Vector3(player.velocity.x, speed, player.velocity.z);
        lastJumpTime = Time.time;
    }

    private bool CanJump()
    {
        // lastJumpTime starts at 0, so with jumpTime 1.5 the first jump works only 1.5 seconds
        // into play.
        return Time.time - lastJumpTime >= jumpTime;
    }
}
