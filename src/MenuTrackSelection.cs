/*
 * Menu for picking a world and one of its tracks, using a fixed set of track buttons that is
 * refilled with the current world's tracks whenever the world changes. Changing _currentWorldIndex
 * updates the biome images and restarts WorldSwitching, which refills the buttons and pops them in
 * one by one. Selecting a track button, by mouse or by horizontal input, comes back through
 * SetSelected, which stores the track in PlayerSelection and raises OnLeaderboard so the
 * leaderboard holder shows that track's board. Vertical input clicks the up or down button, and
 * Submit clicks go while a track is selected.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MenuTrackSelection : MonoBehaviour
{
    public WorldScriptableObject[] _worlds;

    private int currentWorldIndex = 0;
    private int _currentWorldIndex
    {
        get { return currentWorldIndex; }
        set
        {
            // Wraps one step past either end; for example, with 3 worlds, -1 becomes 2.
            currentWorldIndex = (value + _worlds.Length) % _worlds.Length;

            _biomeDisplay.sprite = _worlds[_currentWorldIndex]._sprite;
            _biomeLogo.sprite = _worlds[_currentWorldIndex]._logo;

            // Stopping coroutines first cancels a switch still in progress, so rapid world changes
            // do not interleave their button animations.
            StopAllCoroutines();
            StartCoroutine(WorldSwitching());
        }
    }

    public UI_TrackButton[] _trackButtons;
    private int currentTrackIndex = 0;
    private int _currentTrackIndex
    {
        get { return currentTrackIndex; }
        set
        {
            // Wraps by the current world's track count, not by the number of buttons, so only
            // buttons holding a track are reached.
            currentTrackIndex = (value + _worlds[_currentWorldIndex]._tracks.Length) % _worlds[_currentWorldIndex]._tracks.Length;
            _currentlySelected = _trackButtons[currentTrackIndex];
            _trackDisplay.UpdateTrackDisplay(_trackButtons[currentTrackIndex]._track);
        }
    }

    public UI_Button _goButton;
    public UI_Button _upButton;
    public UI_Button _downButton;

    private UI_Button _currentlySelected;

    public UnityEvent OnCancel;

    public LeaderboardEvent OnLeaderboard;

    public Image _biomeDisplay;
    public UI_Button _biomeButton;
    public Image _biomeLogo;

    public TrackSelectionDisplay _trackDisplay;
    public LeaderboardHolder _leaderboardHolder;

    [SerializeField]
    private ScenesManager _sceneManager;

    // Start is called before the first frame update
    void Start()
    {
        // The leaderboard holder follows every track choice.
        OnLeaderboard.AddListener(_leaderboardHolder.SetLeaderboard);

        for (int i = 0; i < _trackButtons.Length; i++)
        {
            _trackButtons[i].OnSelected.AddListener(SetSelected);
            _trackButtons[i].OnDeselected.AddListener(SetDeselected);
        }
        // Assigning 0 runs the setter, which sets the biome images and fills the buttons for the
        // first world.
        _currentWorldIndex = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Horizontal"))
        {
            if (Input.GetAxisRaw("Horizontal") > 0)
            {
                NextTrack();
            }
            else
            {
                PreviousTrack();
            }
        }
        else if(Input.GetButtonDown("Vertical"))
        {
            if(Input.GetAxisRaw("Vertical") > 0)
            {
                _upButton.OnClick.Invoke();

            }
            else
            {
                _downButton.OnClick.Invoke();
            }
        }

        if (Input.GetButtonDown("Submit"))
        {
            // Go is forwarded only while a track button is selected; SetDeselected clears that
            // selection.
            if (_currentlySelected != null)
                _goButton.OnClick.Invoke();
        }

        if (Input.GetButtonDown("Cancel"))
        {
            OnCancel.Invoke();
        }

    }

    public void SetTrack(TrackScriptableObject track)
    {
        PlayerSelection._instance.SetTrack(track);
        OnLeaderboard.Invoke(track._leaderBoard);
    }

    public void SetSelected(UI_Button button)
    {
        UI_TrackButton trackButton = button as UI_TrackButton;
        SetTrack(trackButton._track);
        for (int i = 0; i < _trackButtons.Length; i++)
        {

            // Every other button is deselected and plays its exit effect. The matching index is
            // stored through the setter, which also updates the track display.
            if (_trackButtons[i] != button)
            {
                _trackButtons[i].SetSelected(false);
                _trackButtons[i].OnExit.Invoke();
            }
            else
            {
                _currentTrackIndex = i;
            }
        }
    }
    public void SetDeselected(UI_Button button)
    {
        if (button == _currentlySelected)
        {
            _currentlySelected = null;
        }
    }

    public void NextWolrd()
    {
        _currentWorldIndex++;

        _biomeButton.SetScale(0.75f);
        _biomeButton.SetTargetScale(1f);
    }

    public void PreviousWorld()
    {
        _currentWorldIndex--;

        _biomeButton.SetScale(0.75f);
        _biomeButton.SetTargetScale(1f);
    }

    public void NextTrack()
    {
        _currentTrackIndex++;

        // Selecting the new button goes through its OnSelected listener, SetSelected, which stores
        // the track.
        _trackButtons[_currentTrackIndex].SetSelected(true);
    }

    public void PreviousTrack()
    {
        _currentTrackIndex--;

        _trackButtons[_currentTrackIndex].SetSelected(true);
    }
    private IEnumerator WorldSwitching()
    {
        for (int i = 0; i < _worlds[_currentWorldIndex]._tracks.Length; i++)
        {
            // Only as many buttons as the world has tracks get a new track; the rest keep their
            // old one and stay at scale 0 below.
            _trackButtons[i]._track = _worlds[_currentWorldIndex]._tracks[i];
        }

        // Clearing and then setting selection on the first button selects it again with its new
        // track.
        _trackButtons[0].SetSelected(false);
        _trackButtons[0].SetSelected(true);
        for (int i = 0; i < _trackButtons.Length; i++)
        {
            // All buttons are hidden at once. Each button holding a track then gets a target scale
            // of 1, 0.05 real seconds apart, so the pop-in ignores timeScale.
            _trackButtons[i].SetScale(0);
            _trackButtons[i].SetTargetScale(0);
        }
        for (int i = 0; i < _worlds[_currentWorldIndex]._tracks.Length; i++)
        {
            yield return new WaitForSecondsRealtime(0.05f);
            _trackButtons[i].SetTargetScale(1);
        }
        _trackButtons[0].SetSelected(false);
        _trackButtons[0].SetSelected(true);
    }

}
