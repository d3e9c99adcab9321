/*
 * Builds a track from Bezier checkpoints: GenerateTrack samples the curve into _track, sets biome
 * textures, computes cumulative and per-segment lengths, and rebuilds a box mesh with eight
 * vertices per point used for both rendering and collision. Cars then query the sampled polyline:
 * FindClosestPointOnTrack projects a position onto the nearest segment and returns an interpolated
 * frame plus distance from start, and FindDistancePointOnTrack goes the other way from a distance.
 * Both lookups read _track, _trackDistances and _distancesBetweenTrackPoints, so GenerateTrack
 * must have run first. Props are loaded from Resources and parented under the track.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Track class; calculate track data and mesh generation
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshCollider))]
public class DrawTrack : MonoBehaviour
{
    public Biome _biome;
    public Color _color;
    public Material _skybox, _roadMat;
    /// <summary>
    /// Indexed by biome modulo their length, so with fewer textures than biomes the textures
    /// repeat.
    /// </summary>
    public Texture[] _skies, _roads; // Skies and road textures
    public BezierPoint[] _checkPoints; // Bezier points from the circuit scriptable object
    [HideInInspector] public BezierPoint[] _loopAwareCheckpoints;
    public BezierPoint[] _track; // Checkpoints with interpolated bezier points (result of the circuit scriptable object)
    /// <summary>
    /// Entry i is the length along the polyline from _track[0] to _track[i], so entry 0 is 0.
    /// </summary>
    public float[] _trackDistances; // Distances between each bezier points on the track
    /// <summary>
    /// Entry i is the length from point i to point i+1; the last entry spans from the final point
    /// back to the first.
    /// </summary>
    private float[] _distancesBetweenTrackPoints; // Distance between tow points
    /// <summary>
    /// Sum of segments from the first to the last sampled point, without the closing segment back
    /// to the first.
    /// </summary>
    [HideInInspector] public float _trackLenght; // The total lenght of the track
    [HideInInspector] public string _trackName; // Name of the track generated
    [RangeAttribute(0, 16)] public int _resolution = 5; // How many bezier points will be generated between the checkpoints
    public float _trackWidth = 1, _trackHeight = 0.5f; // The track mesh sizes
    public bool _loop = true; // Will this track loop
    public int _trackTilling = 1; // Texture tilling on the track
    public bool _previewTrack; // Preview this track in the editor
    private Mesh _mesh; // The track generated mesh
    [HideInInspector] public MeshRenderer _meshRenderer; // The track generated mesh renderer
    private MeshFilter _meshFilter; // The track generated mesh filter
    private MeshCollider _collider; // The track generated mesh collider
    public MeshColliderCookingOptions _cookingOptions;

    public void GenerateTrack(TrackScriptableObject track)
    {
        // Set globally, so every shader reading _BiomeColor picks up this track's color.
        Shader.SetGlobalColor("_BiomeColor", track._color);
        _trackName = track._name;
        GenerateTrack(track._checkpoints, track._resolution, track._biome);
        SpawnProps(track, true);
    }
    public void GenerateTrack(BezierPoint[] checkpoints, int resolution, Biome biome)
    {
        // With _loop the first checkpoint is appended again so the curve closes; 4 checkpoints
        // give 5 entries, the fifth being checkpoints[0].
        int checkPointsCount = checkpoints.Length + (_loop ? 1 : 0);
        _loopAwareCheckpoints = new BezierPoint[checkPointsCount];
        for (int i = 0; i < checkPointsCount; i++)
        {
            _loopAwareCheckpoints[i] = checkpoints[i % checkpoints.Length];
        }
        _track = Bezier.DrawCubiqueCurve(_loopAwareCheckpoints, resolution);

        _biome = biome;
        // These are shared material assets, so everything using _roadMat or _skybox sees the new
        // textures.
        _roadMat.mainTexture = _roads[(int)biome % _roads.Length];
        _skybox.SetTexture("_Tex", _skies[(int)biome % _skies.Length]);

        // Must come before CreateTrackMesh, which reads the distances for UVs.
        _trackDistances = GetTrackDistances(_track, out _distancesBetweenTrackPoints, out _trackLenght);
        CreateTrackMesh();
    }

    //Generate the polygon set
    void AddTrackSegment(BezierPoint p, float uvDistance, ref List<Vector3> vertices, ref List<Vector3> normals, ref List<Vector2> uvs)
    {
        // Eight vertices per point form a ring around the cross-section: top, right side, bottom,
        // left side. Each corner appears twice with different normals so every face has its own
        // vertices. U runs 0.1 to 0.5 across the top, 0.5 to 0.6 down the right, 0.6 to 1 across
        // the bottom and 0 to 0.1 up the left.
        vertices.Add(p._position - p._right * _trackWidth * 0.5f);
        normals.Add(p._up);
        uvs.Add(new Vector2(0.1f, uvDistance));

        vertices.Add(p._position + p._right * _trackWidth * 0.5f);
        normals.Add(p._up);
        uvs.Add(new Vector2(0.5f, uvDistance));

        vertices.Add(p._position + p._right * _trackWidth * 0.5f);
        normals.Add(p._right);
        uvs.Add(new Vector2(0.5f, uvDistance));

        vertices.Add(p._position + p._right * _trackWidth * 0.5f - p._up * _trackHeight);
        normals.Add(p._right);
        uvs.Add(new Vector2(0.6f, uvDistance));

        vertices.Add(p._position + p._right * _trackWidth * 0.5f - p._up * _trackHeight);
        normals.Add(-p._up);
        uvs.Add(new Vector2(0.6f, uvDistance));

        vertices.Add(p._position - p._right * _trackWidth * 0.5f - p._up * _trackHeight);
        normals.Add(-p._up);
        uvs.Add(new Vector2(1f, uvDistance));

        vertices.Add(p._position - p._right * _trackWidth * 0.5f - p._up * _trackHeight);
        normals.Add(-p._right);
        uvs.Add(new Vector2(0f, uvDistance));

        vertices.Add(p._position - p._right * _trackWidth * 0.5f);
        normals.Add(-p._right);
        uvs.Add(new Vector2(0.1f, uvDistance));
    }

    public void CreateTrackMesh()
    {
        //Mesh components
        _meshRenderer = GetComponent<MeshRenderer>();
        _meshFilter = GetComponent<MeshFilter>();
        _collider = GetComponent<MeshCollider>();

        //If the mesh doesn't exist create it
        if (_mesh == null)
        {
            _mesh = new Mesh();
            _mesh.MarkDynamic();
        }
        else //Clear the existing mesh if any
            _mesh.Clear();

        //Set mesh containers
        List<Vector3> vertices = new List<Vector3>();
        List<Vector3> normals = new List<Vector3>();
        List<Vector2> uvs = new List<Vector2>();
        // Each pair of consecutive points gets 4 quads of 2 triangles, 8 × 3 indices, so n points
        // give 24(n − 1) indices and no face joins the last point to the first.
        int[] indices = new int[8 * 3 * (_track.Length - 1)];

        //Generate the polygon set and fill the containers
        int quadCount = Mathf.RoundToInt(indices.Length / 6);

        for (int i = 0; i < _track.Length; i++)
        {
            // V runs from 0 at the first point to _trackTilling at the last, so the texture
            // repeats _trackTilling times along the track.
            float uvDistance = (_trackDistances[i] / _trackLenght) * _trackTilling;
            AddTrackSegment(_track[i], uvDistance, ref vertices, ref normals, ref uvs);

        }
        for (int i = 0; i < quadCount; i++)
        {
            // Quad i joins vertices i*2 and i*2+1 with the pair eight vertices later on the next
            // ring; since each ring holds 4 quads × 2, quads 0 to 3 cover ring 0's top, right,
            // bottom and left. Quad 5 uses 10, 11, 18, 19: ring 1's right side.
            indices[i * 6] = i * 2;
            indices[i * 6 + 1] = (i * 2 + 8) % vertices.Count;
            indices[i * 6 + 2] = (i * 2 + 1) % vertices.Count;
            indices[i * 6 + 3] = (i * 2 + 1) % vertices.Count;
            indices[i * 6 + 4] = (i * 2 + 8) % vertices.Count;
            indices[i * 6 + 5] = (i * 2 + 9) % vertices.Count;
        }

        //Assign the mesh components
        _mesh.vertices = vertices.ToArray();
        _mesh.normals = normals.ToArray();
        _mesh.uv = uvs.ToArray();
        _mesh.triangles = indices;
        // Recomputes normals from the triangles, replacing those assigned above; the duplicated
        // corners still keep faces separately shaded.
        _mesh.RecalculateNormals();
        _mesh.RecalculateBounds();

        _meshFilter.mesh = _mesh;
        // Options are set before the mesh is assigned so the collider cooks with them.
        _collider.cookingOptions = _cookingOptions;
        _collider.sharedMesh = _mesh;
    }

    public void SpawnProps(TrackScriptableObject track, bool removeFirst = true)
    {
        if (removeFirst)
            RemoveProps();

        for (int i = 0; i < track._props.Length; i++)
        {
            // Each prop is parented to the track and placed with the local transform stored for
            // it.
            GameObject spawnedProp = GameObject.Instantiate(Resources.Load(track._props[i]._prefab) as GameObject, transform);
            spawnedProp.transform.localPosition = track._props[i]._position;
            spawnedProp.transform.localRotation = track._props[i]._rotation;
            spawnedProp.transform.localScale = track._props[i]._scale;
        }
    }

    public void RemoveProps()
    {
        // Only children carrying TrackProp are removed; Destroy takes effect at the end of the
        // frame, so they still exist until then.
        TrackProp[] props = gameObject.GetComponentsInChildren<TrackProp>();
        for (int i = 0; i < props.Length; i++)
        {
            if (props[i])
                GameObject.Destroy(props[i].gameObject);
        }
    }

    //Find the closest point on the track polygon set
    public TrackPoint FindClosestPointOnTrack(Vector3 position)
    {
        Vector3 currA;
        Vector3 currB;
        Vector3 currPoint;

        float shortestSoFar = Mathf.Infinity;

        int closestTrackIndex = 0;
        Vector3 closestPoint = _track[0]._position;

        // Every segment is tested, including the closing one from the last point back to the
        // first; squared distances are enough for comparison.
        for (int i = 0; i < _track.Length; i++)
        {
            currA = _track[i]._position;
            currB = _track[(i + 1) % _track.Length]._position;

            currPoint = Geometric.ClosestPointOnLineSegment(currA, currB, position);
            float dist = (currPoint - position).sqrMagnitude;

            if (dist < shortestSoFar)
            {
                shortestSoFar = dist;
                closestTrackIndex = i;
                closestPoint = currPoint;
            }
        }
        BezierPoint A = _track[closestTrackIndex];
        BezierPoint B = _track[(closestTrackIndex + 1) % _track.Length];
        // t is the fraction along the chosen segment; 1.5 units along a 6-unit segment gives 0.25,
        // which blends the frame and adds 1.5 to that segment's start distance.
        float t = Vector3.Distance(closestPoint, _track[closestTrackIndex]._position) / _distancesBetweenTrackPoints[closestTrackIndex];
        return new TrackPoint(new BezierPoint(closestPoint, Vector3.Lerp(A._right, B._right, t), Vector3.Lerp(A._up, B._up, t), Vector3.Lerp(A._forward, B._forward, t)), closestTrackIndex, t, _trackDistances[closestTrackIndex] + _distancesBetweenTrackPoints[closestTrackIndex] * t);
    }
    BezierPoint GetInterpolatedBezierPoint(BezierPoint previousTrackPoint, BezierPoint nextTrackPoint, float t)
    {
        return new BezierPoint(
            Vector3.Lerp(previousTrackPoint._position, nextTrackPoint._position, t),
            Vector3.Lerp(previousTrackPoint._right, nextTrackPoint._right, t),
            Vector3.Lerp(previousTrackPoint._up, nextTrackPoint._up, t),
            Vector3.Lerp(previousTrackPoint._forward, nextTrackPoint._forward, t)
            );
    }

    //Cast a point orhogonaly to the polygon set
    public TrackPoint FindClosestPointOnTrackPlane(Vector3 position)
    {
        TrackPoint point = FindClosestPointOnTrack(position);
        BezierPoint A = _track[point._trackIndex];
        BezierPoint B = _track[(point._trackIndex + 1) % _track.Length];
        BezierPoint theoricalPoint = new BezierPoint(point._point._position, Vector3.Lerp(A._right, B._right, point._t), Vector3.Lerp(A._up, B._up, point._t), Vector3.Lerp(A._forward, B._forward, point._t));
        //Just making sure that the point is on plane

        Plane groundPlane = new Plane(theoricalPoint._up, point._point._position);
        // Returns the input position dropped onto the plane through the nearest point with the
        // interpolated normal, so its sideways offset is kept rather than snapped to the centre
        // line.
        Vector3 projected = groundPlane.ClosestPointOnPlane(position);
        theoricalPoint._position = projected;
        return new TrackPoint(theoricalPoint, point._trackIndex, point._t, point._distanceFromStart);
    }

    public TrackPoint FindDistancePointOnTrack(float distanceFromStart)
    {
        // Wraps distances past the end back to the start, so a look-ahead beyond the finish lands
        // on the next lap.
        distanceFromStart %= _trackLenght;
        int currIndex = 0;
        // Finds the first point whose next cumulative distance exceeds the target; with cumulative
        // [0, 2, 5, 9] and distance 6 it stops at index 2 and t = (6 − 5) / 4 = 0.25. If nothing
        // matches, index 0 is used.
        for (int i = 0; i < _trackDistances.Length; i++)
        {
            if (_trackDistances[(i + 1) % _trackDistances.Length] > distanceFromStart)
            {
                currIndex = i;
                break;
            }
        }
        float t = (distanceFromStart - _trackDistances[currIndex]) / _distancesBetweenTrackPoints[currIndex];
        return new TrackPoint(GetInterpolatedBezierPoint(_track[currIndex], _track[(currIndex + 1) % _trackDistances.Length], t), currIndex, t, distanceFromStart);
    }

    /// <summary>
    /// Returns cumulative distances and fills per-segment lengths and the total as out parameters;
    /// needs at least one point.
    /// </summary>
    public float[] GetTrackDistances(BezierPoint[] track, out float[] distancesBetweenTrackPoints, out float totalLenght)
    {
        totalLenght = 0;
        float[] retValue = new float[track.Length];
        distancesBetweenTrackPoints = new float[track.Length];
        retValue[0] = totalLenght;
        for (int i = 1; i < track.Length; i++)
        {
            distancesBetweenTrackPoints[i - 1] = Vector3.Distance(track[i]._position, track[i - 1]._position);
            totalLenght = totalLenght + Vector3.Distance(track[i]._position, track[i - 1]._position);
            retValue[i] = totalLenght;
        }
        // The closing segment's length is stored for lookups but not added to the total.
        distancesBetweenTrackPoints[track.Length - 1] = Vector3.Distance(track[track.Length - 1]._position, track[0]._position);
        return retValue;
    }
}

/// <summary>
/// Result of a track query: an interpolated frame, the segment index it lies on, the fraction t
/// along that segment, and the distance along the track from the start.
/// </summary>
public struct TrackPoint
{
    public BezierPoint _point;
    public int _trackIndex;
    public float _t;
    public float _distanceFromStart;
    public TrackPoint(BezierPoint point,  int index, float t, float distanceFromStart)
    {
        _point = point;
        _trackIndex = index;
        _t = t;
        _distanceFromStart = distanceFromStart;
    }
}
