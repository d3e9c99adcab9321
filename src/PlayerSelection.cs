/*
 * Keeps the chosen track, seat flags and seat keys across scenes and, when the Race scene loads,
 * gives each seat's car its key. SetPlayers must run before that load; it marks all four seats as
 * used and copies the keys from the menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerSelection : MonoBehaviour
{
    public static PlayerSelection _instance;

    public List<Car> _cars;

    public KeyCode[] _inputs;

    public bool[] _players;

    public TrackScriptableObject _defaultTrack;
    public TrackScriptableObject _trackData;

    void Awake()
    {
        // A later copy destroys itself, which leaves the first instance as the only sceneLoaded
        // subscriber.
        if(_instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
            SceneManager.sceneLoaded += OnSceneLoaded;
        }
    }
    
    public void SetTrack(TrackScriptableObject track)
    {
        _trackData = track;
    }

    public void SetPlayers()
    {
        _players = new bool[4]{true, true, true, true};
        _inputs = FindObjectOfType<MenuCharacterChoice>().inputs;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if(scene.name == "Race")
        {
            _cars.Clear();
            for (int i = 0; i < 4; i++)
            {
                if(_players[i])
                {
                    // Seat i maps to the object named CarP(i+1), and both arrays need four
                    // entries.
                    Car car = GameObject.Find("CarP" + (i + 1))?.GetComponent<Car>();
                    car._inputKey = _inputs[i];
                    _cars.Add(car);
                }
                else
                {
                    GameObject.Find("CarP" + (i + 1))?.SetActive(false);
                }
            }
        }
    }
}
