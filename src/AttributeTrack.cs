/*
 * SetTrack copies this component's assigned track into the shared player selection.
 */
using UnityEngine;

public class AttributeTrack : MonoBehaviour
{
    public TrackScriptableObject attributedTrack;

    public void SetTrack()
    {
        PlayerSelection._instance._trackData = attributedTrack;
    }
}
