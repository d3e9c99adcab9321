/*
 * When the UI event system selects this element, it shows the element's own sprite in the shared
 * preview Image.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PreviewTracks : MonoBehaviour, ISelectHandler // required interface when using the OnSelect method.
{
    Object[] trackPreviews;
    public Image previewTrack;
    public Sprite trackSprite;

    void Start()
    {
       trackPreviews = Resources.LoadAll("Previews/Tracks", typeof(Sprite));
    }

    public void ChangePreview()
    {
        previewTrack.sprite = trackSprite;
    }

    public void OnSelect(BaseEventData eventData)
    {
        ChangePreview();
    }
}
