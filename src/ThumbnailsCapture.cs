/*
 * Captures a thumbnail image of every listed track, one after another, starting a second after
 * Awake. DrawTrack builds each track and adds its props, and the starting block is placed on the
 * track's first point. The camera is then framed on the eight corners of the built mesh's bounds.
 * The shot is saved under Application.dataPath/TrackThumbnails/, named after the track.
 */
using System.Collections;
using System.Collections.Generic;
using ClipperLib;
using UnityEngine;

public class ThumbnailsCapture : MonoBehaviour
{
    public DrawTrack _drawTrack;

    public TrackScriptableObject[] _tracks;

    public CameraControl _camera;

    public Transform _startingBlock;

    public CaptureWithAlpha _capture;

    private string _path = "/TrackThumbnails/";

    void Awake()
    {
        StartCoroutine(Capturing());
    }

    private IEnumerator Capturing()
    {
        yield return new WaitForSeconds(1f);
        
        for(int i = 0; i < _tracks.Length; i++)
        {
            _drawTrack.GenerateTrack(_tracks[i]);
            _drawTrack.SpawnProps(_tracks[i], true);
            
            // The starting block sits at the first track point, facing that point's forward
            // direction and using its up vector.
            _startingBlock.position = _drawTrack._track[0]._position;
            _startingBlock.rotation = Quaternion.LookRotation(_drawTrack._track[0]._forward, _drawTrack._track[0]._up);

            yield return null;

            _camera._targets = GetTargetsFromMesh(_drawTrack.gameObject.GetComponent<MeshRenderer>());
            
            _camera.transform.position = _camera.FindPerfectCamPosition();
            
            // A frame passes after the camera moves, so a frame is rendered from the new position
            // before the capture.
            yield return null;

            _capture.SaveScreenshot(Application.dataPath + _path, _tracks[i]._name);
            
            yield return null;
        }
    }

    private Vector3[] GetTargetsFromMesh(Renderer renderer)
    {
        // These are the corners of the axis-aligned bounds. A centre of (0,0,0) with extents
        // (2,1,3) gives (2,1,3), (-2,-1,-3), (2,-1,3) and the other sign combinations, eight
        // points in all.
        return (new Vector3[] {
            renderer.bounds.center + renderer.bounds.extents,
            renderer.bounds.center - renderer.bounds.extents,
            renderer.bounds.center + new Vector3(renderer.bounds.extents.x, -renderer.bounds.extents.y, renderer.bounds.extents.z),
            renderer.bounds.center + new Vector3(renderer.bounds.extents.x, -renderer.bounds.extents.y, -renderer.bounds.extents.z),
            renderer.bounds.center + new Vector3(-renderer.bounds.extents.x, renderer.bounds.extents.y, renderer.bounds.extents.z),
            renderer.bounds.center + new Vector3(-renderer.bounds.extents.x, -renderer.bounds.extents.y, renderer.bounds.extents.z),
            renderer.bounds.center + new Vector3(renderer.bounds.extents.x, renderer.bounds.extents.y, -renderer.bounds.extents.z),
            renderer.bounds.center + new Vector3(-renderer.bounds.extents.x, renderer.bounds.extents.y, -renderer.bounds.extents.z),
        });
    }

    private Vector3[] GetTargetsFromTrack(TrackScriptableObject track)
    {
        // Copies each checkpoint position in order; an empty checkpoint array gives an empty
        // result.
        Vector3[] _tagetList = new Vector3[track._checkpoints.Length];

        for(int j = 0; j < track._checkpoints.Length; j++)
        {
            _tagetList[j] = track._checkpoints[j]._position;
        }
        return (_tagetList);
    }
}
