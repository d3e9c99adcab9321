/*
 * Track entry button that shows a track asset's thumbnail, name and lock state, and on click
 * raises OnTrackClic with that track.
 */
using HeathenEngineering.SteamApi.PlayerServices;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using TMPro;

public class UI_TrackButton : UI_Button
{
    TrackScriptableObject track;

    public Image _thumbnailDisplay;

    public TMP_Text _infosDisplay;

    public GameObject _unlockedButton, _lockedButton;

    public TrackEvent OnTrackClic;

    public TrackScriptableObject _track
    {
        get{ return track; }
        // Assigning a track also refreshes the display; a null value throws on the first property
        // read. Exactly one of the locked or unlocked objects ends up active.
        set 
        {
            track = value;
            _thumbnailDisplay.sprite = value._thumbnail;
            _infosDisplay.text = value._name;
            _lockedButton.SetActive(value._locked);
            _unlockedButton.SetActive(!value._locked);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Hooks the click after base.Awake has cached the RectTransform, so pointer and keyboard
        // clicks both reach TrackClic.
        OnClick.AddListener(TrackClic);
    }
 
    void TrackClic()
    {
        OnTrackClic.Invoke(_track);
    }

}
