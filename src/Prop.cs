using UnityEngine;

/// <summary>
/// Prop class; sata structure for Prop spawning and saving
/// </summary>
[System.Serializable]
public class Prop
{
    public string _prefab; // Preafb name
    public Vector3 _position;
    public Quaternion _rotation;
    public Vector3 _scale;
    public Prop(TrackProp prop)
    {
        // Stored as a Resources path so DrawTrack.SpawnProps can load the prefab by name.
        _prefab = "Prefabs/Props/" + prop._propName;
        // Local transforms are saved, so props are restored relative to the track object.
        _position = prop.transform.localPosition;
        _rotation = prop.transform.localRotation;
        _scale = prop.transform.localScale;
    }
}
