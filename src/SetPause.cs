/*
 * Escape toggles the pause canvas. The cursor shows and time stops exactly while the canvas is
 * active.
 */
using UnityEngine;

public class SetPause : MonoBehaviour
{
    public GameObject pauseCanvas;
    public KeyboardNavigation pauseNavigation;
    
    void Update()
    {
        
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            PauseGame();
        }
    }

    public void PauseGame()
    {
        if(pauseCanvas.activeSelf)
        {
            // On closing, navigation sleeps before the canvas hides. On opening, navigation wakes
            // after the canvas shows, and the selection resets to the first entry.
            pauseNavigation.Sleep(true);
            pauseCanvas.SetActive(false);
        }
        else
        {
            pauseCanvas.SetActive(true);
            pauseNavigation.Sleep(false);
            pauseNavigation._currentSelection = 0;
        }
        Cursor.visible = pauseCanvas.activeSelf; 
        Time.timeScale = pauseCanvas.activeSelf ? 0 : 1;
    }
}
