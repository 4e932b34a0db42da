using UnityEngine.SceneManagement;
using UnityEngine;

public class SceneLoader : MonoBehaviour
{
    // Go to HomePage
    public void LoadHome()
    {
        // The scene names must match scenes included in the build.
        SceneManager.LoadScene("Home");
    }

    // Go to PlayPage
    public void LoadGameplay()
    {
        SceneManager.LoadScene("Gameplay");
    }

    // Restart current level
    public void RestartGameplay()
    {
        Scene current = SceneManager.GetActiveScene();
        // Reloading by name resets the level, including LevelManager's enemy count.
        SceneManager.LoadScene(current.name);
    }

    // Quit game
    public void QuitGame()
    {
        // Application.Quit does nothing in the editor.
        Application.Quit();
    }
}
