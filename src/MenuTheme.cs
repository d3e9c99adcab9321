/*
 * Plays the looping menu theme from a single persistent instance; later copies destroy themselves.
 * On each scene load the music stops in the Race scene and restarts in other scenes if it is not
 * already playing, so it carries on across menu scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(AudioSource))]
public class MenuTheme : MonoBehaviour
{
    private AudioSource _audiosource;
    [SerializeField]
    private AudioClip _theme;
    public static MenuTheme _instance;

    private void Awake()
    {
        if(_instance != null) { Destroy(gameObject); return; }

        _instance = this;
        DontDestroyOnLoad(gameObject);
        _audiosource = GetComponent<AudioSource>();

        SceneManager.sceneLoaded += OnSceneLoaded;
        LaunchTheme();
    }

    private void LaunchTheme()
    {
        _audiosource.loop = true;
        _audiosource.clip = _theme;
        _audiosource.Play();
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if(scene.name == "Race")
        {
            _audiosource.Stop();
        }
        else if(!_audiosource.isPlaying)
        {
            LaunchTheme();
        }
    }
}
