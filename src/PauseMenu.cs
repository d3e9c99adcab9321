/*
 * Enabling freezes game time and pauses the theme; disabling restores time scale 1 and plays the
 * theme.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    public AudioSource themeAudio;
    
    void OnEnable()
    {
        Time.timeScale = 0f;
        themeAudio.Pause();
        Debug.Log("Pause");
    }
    void OnDisable()
    {
        Time.timeScale = 1f;
        themeAudio.Play();
        Debug.Log("Go Back");
    }
}
