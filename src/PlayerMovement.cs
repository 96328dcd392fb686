using UnityEngine;

/// <summary>
/// Moves the CharacterController relative to its own facing, with gravity as a separate second Move
/// each frame.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    // this code is only for the player movement and does not code in for the enemies

    public CharacterController controller;

    public float speed = 12f;


    // Update is called once per frame
    void Update()
    {
        // takes the current position and direction and represents it as a float
        float x = Input.GetAxis("Horizontal");
        float z = Input.GetAxis("Vertical");

        //creates a vector so that that movement can be represented on the screen
        Vector3 move = transform.right * x + transform.forward * z;

        // gives the character motion
        controller.Move(move * speed * Time.deltaTime); 

        // Velocity is rebuilt from zero every frame, so falling speed never accumulates; the
        // player drops at a constant gravity speed rather than accelerating.
        Vector3 velocity = Vector3.zero;

        // gives the player a constant downward velocity that way if they were to walk off a platform they still come down
        if (!controller.isGrounded)
        {
            velocity += Physics.gravity;
        }

        controller.Move(velocity * Time.deltaTime);

    }
}
