/*
 * Asset describing one track: what the menus show (name, biome, colour, thumbnail, lock flag), the
 * checkpoints and mesh settings used to build it, a Steam leaderboard reference and the props
 * placed on it.
 */
using UnityEngine.Rendering.PostProcessing;
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/Track", order = 1)]
public class TrackScriptableObject : ScriptableObject
{
    public string _name;
    public Biome _biome;
    public Color _color;

    public bool _locked;

    public Sprite _thumbnail;

    public BezierPoint[] _checkpoints;
    public int _resolution;
    public float _height, _width;
    public bool _loop;

    public HeathenEngineering.SteamApi.PlayerServices.SteamworksLeaderboardData _leaderBoard;
    /// <summary>
    /// Starts as an empty array so an asset created from the menu has no null prop list; the
    /// constructor replaces it with whatever array is passed, null included.
    /// </summary>
    public Prop[] _props = new Prop[0];

    /// <summary>
    /// Copies every argument into its field; the leaderboard is not set here, and locked defaults
    /// to false.
    /// </summary>
    public TrackScriptableObject(string name, Biome biome, Color color,BezierPoint[] checkpoints, int resolution, float width, float height, bool loop, Sprite thumbnail, Prop[] props, bool locked = false)
    {
        _name = name;
        _biome = biome;
        _color = color;
        _locked = locked;
        _checkpoints = checkpoints;
        _resolution = resolution;
        _width = width;
        _height = height;
        _loop = loop;
        _thumbnail = thumbnail;
        _props = props;
    }

}
