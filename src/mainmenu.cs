using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene indices 0 and 1 must match the build settings order for the menu and the level.
/// </summary>
public class mainmenu : MonoBehaviour
{
    // this is the coding behind all the UI elements
    public void playGame ()
    {
        SceneManager.LoadScene(1);
    }
    public void quitGame()
    {
        Application.Quit();
    }
    public void returnToMain ()

    {
        SceneManager.LoadScene(0);
    }
}
