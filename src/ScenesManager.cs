/*
 * Loads each game screen by its scene name, replacing the current scene, and quits the application
 * on request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScenesManager : MonoBehaviour
{
    public void LoadMainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void LoadCharacterSelection()
    {
        SceneManager.LoadScene("CharacterSelection");
    }

    public void LoadMapSelection()
    {
        SceneManager.LoadScene("MapSelection_UIProceduralBounce");
    }

    public void LoadGame()
    {
        SceneManager.LoadScene("Race");
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
