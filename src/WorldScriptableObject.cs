/*
 * Asset grouping a world's name, colour, sprite, logo and its track assets. _tracks starts as an
 * empty array, so a world created from the menu has no tracks until some are assigned.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/World", order = 2)]
public class WorldScriptableObject : ScriptableObject
{
    public string _name;
    public Color _color;
    public Sprite _sprite;
    public Sprite _logo;
    public TrackScriptableObject[] _tracks = new TrackScriptableObject[] { };

    /// <summary>
    /// Sets only the name, colour and tracks; the sprites stay unassigned.
    /// </summary>
    public WorldScriptableObject(string name, Color color, TrackScriptableObject[] tracks)
    {
        _name = name;
        _color = color;
        _tracks = tracks;
    }
}
