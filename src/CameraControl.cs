/*
 * Keeps every car in view by easing this object toward a position computed in the main camera's
 * space. Start takes the car list from PlayerSelection when one exists, places the object one unit
 * above the first checkpoint and, if _startOnPlay, turns it to face along the track and launches
 * Following. Each frame Following spins the object, rebuilds _targets from the cars, asks
 * FindPerfectCamPosition for a point from which all targets fit inside the frustum, and moves part
 * of the way there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    public DrawTrack _track;
    public Car[] _cars;
    public Vector3[] _targets;
    private Camera _camera;
    public float _cameraRotationSpeed = 10;
    public Vector2 _minMaxDistance = new Vector2(20, 50);
    public float _cameraMargin = 5f;
    [Tooltip("Having a low value will smooth the camera movement, but you might experience players leaving the view area")]
    public float _cameraCorrectionSpeed = 1;
    public bool _startOnPlay = true;
    // Start is called before the first frame update
    void Start()
    {
        // Without a PlayerSelection instance, the _cars assigned in the inspector are kept.
        if(PlayerSelection._instance)
            _cars = PlayerSelection._instance._cars.ToArray();
        _camera = Camera.main;
        //place the camera at the starting position with a height of 1;
        transform.position = _track._checkPoints[0]._position + Vector3.up * 1;
        if (_startOnPlay)
        {
            PlaceCameraOnStartingBlock();
            StartCoroutine(Following());
        }
    }
    void PlaceCameraOnStartingBlock()
    {
        // Only yaw comes from the first checkpoint's forward direction; pitch and roll are read
        // before LookRotation and put back after it.
        float originalX = transform.eulerAngles.x;
        float originalZ = transform.eulerAngles.z;
        transform.rotation = Quaternion.LookRotation(_track._checkPoints[0]._forward);
        transform.eulerAngles = new Vector3(originalX, transform.eulerAngles.y, originalZ);
    }
    IEnumerator Following()
    {
        while (true)
        {
            // Rotate works in local space by default, so the object turns about its own up axis at
            // _cameraRotationSpeed degrees per second.
            transform.Rotate(Vector3.up * _cameraRotationSpeed * Time.deltaTime);
            SetTargetsFromCars();
            // Moves only a fraction of the remaining gap each frame: with _cameraCorrectionSpeed 1
            // at 60 fps, about 1/60 of it.
            transform.position = Vector3.Lerp(transform.position, FindPerfectCamPosition(), _cameraCorrectionSpeed*Time.deltaTime);
            yield return null;
        }
    }
    void SetTargetsFromCars()
    {
        // Two targets per car, rebuilt every frame: the even index is the car itself, the odd
        // index is the track point _minMaxTargetDistance.y further along from the car's current
        // track point, so 3 cars give 6 targets.
        _targets = new Vector3[_cars.Length*2];
        for (int i = 0; i < _cars.Length; i++)
        {
            _targets[i*2] = _cars[i].transform.position;
            _targets[i*2+1] = _track.FindDistancePointOnTrack(_cars[i]._currentTrackPoint._distanceFromStart + _cars[i]._minMaxTargetDistance.y)._point._position;
        }
    }
    /// <summary>
    /// Works in the main camera's local space, where +z points forward. Needs at least one target,
    /// because the debug lines below read localPositions[0] even when the loops run zero times.
    /// </summary>
    public Vector3 FindPerfectCamPosition()
    {
        // I used https://forum.unity.com/threads/how-do-i-make-the-camera-follow-the-game-objects-inside-it-while-zooming-out-to-fit-all-the-objects-on-the-screen.586774/

        // calculate view-space positions for of all points of interests
        var localPositions = new Vector3[_targets.Length];
        // 4
        // since moving the camera on the z -axis will bring all view-space coordinate closer to the camera center in the XY -plane,
        // so find the z-coordinate that is the closest from the camera position and store it as minZ
        float minZ = Mathf.NegativeInfinity;
        // minZ ends as the largest local z, the farthest target along the view direction; every
        // other target is measured back from that plane.
        for (int i = 0; i < _targets.Length; ++i)
        {
            localPositions[i] = _camera.transform.InverseTransformPoint(_targets[i]);
            minZ = Mathf.Max(minZ, localPositions[i].z);
        }
        // 5
        // we now calculate the XY-coordinates of the vectors that most closely match the camera aspect ratio in the specified z -space.
        var maxX = float.NegativeInfinity;
        var maxY = float.NegativeInfinity;
        var minX = float.PositiveInfinity;
        var minY = float.PositiveInfinity;

        var maxXId = 0;
        var maxYId = 0;
        var minXId = 0;
        var minYId = 0;

        // 6
        var projectedXLeft = 0.0f;
        var projectedXRight = 0.0f;
        var projectedYBottom = 0.0f;
        var projectedYTop = 0.0f;

        // halfFOV is the tangent of half the vertical field of view and aspect its horizontal
        // counterpart, so at depth d the frustum spans plus or minus aspect*d sideways and
        // halfFOV*d vertically.
        var halfFOV = Mathf.Tan(_camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
        var aspect = halfFOV * _camera.aspect;

        // Each target is widened by the frustum slope times its depth in front of the minZ plane,
        // so nearer targets claim more room on that plane; the running extremes and their indices
        // form the bounding box.
        for (int i = 0; i < _targets.Length; ++i)
        {
            // 7
            projectedXLeft = localPositions[i].x - aspect * (minZ - localPositions[i].z);
            projectedXRight = localPositions[i].x + aspect * (minZ - localPositions[i].z);
            projectedYBottom = localPositions[i].y - halfFOV * (minZ - localPositions[i].z);
            projectedYTop = localPositions[i].y + halfFOV * (minZ - localPositions[i].z);
            // 8
            if (projectedXLeft < minX)
            {
                minX = projectedXLeft;
                minXId = i;
            }
            if (projectedXRight > maxX)
            {
                maxX = projectedXRight;
                maxXId = i;
            }
            if (projectedYBottom < minY)
            {
                minY = projectedYBottom;
                minYId = i;
            }
            if (projectedYTop > maxY)
            {
                maxY = projectedYTop;
                maxYId = i;
            }
        }
        // 9
        Vector2 min = new Vector2(minX - _cameraMargin, minY - _cameraMargin);
        // Both corners are padded by _cameraMargin in local units on the minZ plane; the debug
        // lines that follow only draw this box and the extreme targets and don't change the
        // result.
        Vector2 max = new Vector2(maxX + _cameraMargin, maxY + _cameraMargin);

        // debug line drawing
        Debug.DrawLine(_camera.transform.TransformPoint(localPositions[minXId]), _camera.transform.TransformPoint(new Vector3(minX, localPositions[minXId].y, minZ)), Color.magenta);
        Debug.DrawLine(_camera.transform.TransformPoint(localPositions[maxXId]), _camera.transform.TransformPoint(new Vector3(maxX, localPositions[maxXId].y, minZ)), Color.red);
        Debug.DrawLine(_camera.transform.TransformPoint(localPositions[minYId]), _camera.transform.TransformPoint(new Vector3(localPositions[minYId].x, minY, minZ)), Color.yellow);
        Debug.DrawLine(_camera.transform.TransformPoint(localPositions[maxYId]), _camera.transform.TransformPoint(new Vector3(localPositions[maxYId].x, maxY, minZ)), Color.green);
        Debug.DrawLine(_camera.transform.TransformPoint(new Vector3(min.x, min.y, minZ)), _camera.transform.TransformPoint(new Vector3(max.x, min.y, minZ)), Color.red);
        Debug.DrawLine(_camera.transform.TransformPoint(new Vector3(min.x, min.y, minZ)), _camera.transform.TransformPoint(new Vector3(min.x, max.y, minZ)), Color.red);
        Debug.DrawLine(_camera.transform.TransformPoint(new Vector3(min.x, max.y, minZ)), _camera.transform.TransformPoint(new Vector3(max.x, max.y, minZ)), Color.red);
        Debug.DrawLine(_camera.transform.TransformPoint(new Vector3(max.x, max.y, minZ)), _camera.transform.TransformPoint(new Vector3(max.x, min.y, minZ)), Color.red);
        // 10
        Vector2 diagonal = max - min;
        // 11
        Vector3 worldCenter = new Vector3((max.x + min.x) * 0.5f, (max.y + min.y) * 0.5f, minZ);
        // 12
        Debug.DrawRay(_camera.transform.TransformPoint(worldCenter), _camera.transform.forward * 10, Color.green);
        // 13
        worldCenter.z = minZ - Mathf.Max(diagonal.x / (2f * aspect), diagonal.y / (2f * halfFOV));
        // worldCenter.z has just been pulled back from minZ by the larger of the distances needed
        // for the width and the height to fit: with diagonal (40, 20), halfFOV 0.577 and aspect
        // 1.026, width needs 40/2.05 ≈ 19.5 and height 20/1.15 ≈ 17.3, so 19.5 is used; the point
        // is then turned back into world space for the Lerp in Following.
        return _camera.transform.TransformPoint(worldCenter);
    }
}
