using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene 2 is loaded when touching the player; obstacles nudge the enemy sideways each physics step
/// they stay in contact.
/// </summary>
public class enemyCollision : MonoBehaviour
{
    // this code handles what happenes when the player collides with the enemy or when the enemy collides with obstacles
    [SerializeField]
    private Transform trans;

    private float obstacleBumpSpeed;


    void Start()
    {
        obstacleBumpSpeed = 0.1f;
    }


    void OnCollisionStay(Collision collision)
    {
         if (collision.gameObject.tag == "player")
        {
            Cursor.lockState = CursorLockMode.None;

            SceneManager.LoadScene(2);
            //loads the failed scene
        }
        if (collision.gameObject.tag == "Obstacle")
        {
            // the flat direction from the enemy to the obstacle
            Vector3 toObstacle = collision.gameObject.transform.position - trans.position;
            toObstacle.Normalize();
            toObstacle.y = 0f;

            Debug.DrawRay(trans.position + Vector3.up, toObstacle, Color.yellow);
            Debug.DrawRay(trans.position + Vector3.up, trans.right, Color.cyan);

            // Positive means the obstacle lies to the enemy's right, so the move goes the opposite
            // way.
            float rightMag = Vector3.Dot(trans.right, toObstacle);
            print(rightMag);

            // bumps the enemy sideways depending on which side of it the obstacle is
            if (rightMag < 0)
            { // bump right
                trans.position += trans.right * obstacleBumpSpeed;
            }
            else
            { // bump left
                trans.position += trans.right * -1f * obstacleBumpSpeed;
            }
        }

    }
}
