using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Win check runs every frame against a fixed 5 unit radius around the finish transform, not a
/// collider, so both transforms must be assigned in the inspector.
/// </summary>
public class FinishLine : MonoBehaviour
{

    [SerializeField]
    private Transform finnish;
    [SerializeField]
    private Transform player;

    // Update is called once per frame
    void Update()
    {
        //  behaves like hit detection where if the player is close enough to the finnish line there is a win, however we are using distance as a work around for collisions due to our pathfinding AI
        if (Vector3.Distance(finnish.position, player.position) < 5f)
        {

            
                // Unlock the cursor before leaving so the win screen's buttons can be clicked.
                Cursor.lockState = CursorLockMode.None;
            SceneManager.LoadScene(3);
        }
    }
}
