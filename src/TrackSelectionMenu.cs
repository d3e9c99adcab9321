/*
 * Fills the track slots when a world entry gets UI selection. For slot i, the track, its name and
 * a preview sprite come from index (i + worldNumber * 5), wrapped by the length of each list; for
 * example, world 2 and slot 3 give index 13, which is 3 with 10 tracks.
 */
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine;

public class TrackSelectionMenu : MonoBehaviour, ISelectHandler
{
 
    OnSelectWorld selection;
    EventSystem ES;
    public int worldNumber;
    public TrackScriptableObject temp;
    public Sprite tempPrev;
    private Image previewTrack;
    UnityEngine.Object[] previews;


    private void Awake()
    {
        // Expects the OnSelectWorld component on the same object as the scene's EventSystem.
        ES = FindObjectOfType<EventSystem>();
        selection = ES.GetComponent<OnSelectWorld>();
        // Loads every Sprite under a Resources folder; with an empty result, the modulo used for
        // previews divides by zero.
        previews = Resources.LoadAll("Previews/Tracks", typeof(Sprite));
    }

    public void OnSelect(BaseEventData eventData)
    {
        for (int i = 0; i < selection.trackList.Length; i++)
        {
            selection.trackList[i].GetComponentInChildren<Text>().text = selection.tracks[(i + worldNumber * 5) % selection.tracks.Length]._name;
            temp = selection.tracks[(i + worldNumber * 5) % selection.tracks.Length];
            selection.trackList[i].GetComponent<AttributeTrack>().attributedTrack = temp;
            tempPrev = (Sprite)previews[(i + worldNumber * 5) % previews.Length];
            selection.trackList[i].GetComponent<PreviewTracks>().trackSprite = tempPrev;

        }
        // Refreshes the first slot's preview once every slot holds its new sprite.
        selection.trackList[0].GetComponent<PreviewTracks>().ChangePreview();

    }
}
