/*
 * Shows a rotating preview of the selected track. UpdateTrackDisplay rebuilds the mesh through
 * DrawTrack, places the starting block and fits the mesh into a unit-sized view, then sets off a
 * spring animation. Scaling animates the DrawTrack child's scale, while Update spins this object
 * every frame. SetScale and SetTargetScale share one coroutine through _isScaling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class TrackSelectionDisplay : MonoBehaviour
{
    [SerializeField]
    private DrawTrack _drawTrack;
    [SerializeField]
    private Transform _startingBlock;

    [HideInInspector]
    public float _currentScale;
    [HideInInspector]
    public float _targetScale = 1f;

    [SerializeField]
    private float _damper = 0.9f;
    [SerializeField]
    private float _spring = 4f;
    [SerializeField]
    private float _rotationSpeed = 5f;

    private bool _isScaling;

    public void UpdateTrackDisplay(TrackScriptableObject track)
    {
        // Tracks are compared by name only, so selecting the track already shown leaves the mesh
        // and the running animation as they are.
        if (track._name != _drawTrack._trackName)
        {
            _currentScale = 1;
            _targetScale = 1;
            // Resets this object's scale before the mesh is built, so the world-space bounds read
            // below are not shrunk by the previous track's fit.
            transform.localScale = Vector3.one;
            _drawTrack.GenerateTrack(track);
            // Places the starting block at the first generated track sample, facing along it with
            // the sample's up vector.
            _startingBlock.localPosition = _drawTrack._track[0]._position;
            _startingBlock.localRotation = Quaternion.LookRotation(_drawTrack._track[0]._forward,_drawTrack._track[0]._up);

            // Moves the drawn track by its negated bounds centre, taken in its own local space, to
            // centre the mesh on this object.
            _drawTrack.transform.localPosition = -_drawTrack.transform.InverseTransformPoint(_drawTrack._meshRenderer.bounds.center);
            // Fits the largest half-extent to 0.5; for example, a largest extent of 20 gives a
            // scale of 0.5 / 20 = 0.025.
            transform.localScale = Vector3.one * 0.5f / Mathf.Max(_drawTrack._meshRenderer.bounds.extents.x, _drawTrack._meshRenderer.bounds.extents.y, _drawTrack._meshRenderer.bounds.extents.z);
            // Starts the track at half size; with the target at 1 it springs up to full size.
            SetScale(0.5f);
        }
    }

    public void SetTargetScale(float scale)
    {
        _targetScale = scale;
        // Only one Scaling coroutine runs at a time; a running one simply picks up the new target.
        if (!_isScaling)
            StartCoroutine(Scaling());
    }
    public void SetScale(float scale)
    {
        _currentScale = scale;
        if (!_isScaling)
            StartCoroutine(Scaling());
    }

    public void Update()
    {
        transform.Rotate(Vector3.up, Time.deltaTime * _rotationSpeed, Space.World);
    }

    private IEnumerator Scaling()
    {
        _isScaling = true;
        float speed = 0;
        // Runs until the scale is within 0.01 of the target and the speed has also dropped below
        // 0.01.
        while (Mathf.Abs(_currentScale - _targetScale) > 0.01f || Mathf.Abs(speed) > 0.01f)
        {
           // Writes the scale from before this step, so what is shown lags the computed value by
           // one frame.
           _drawTrack.transform.localScale = Vector3.one * _currentScale;
            // Spring step: with target 1, current 0.5, spring 4 and a 0.02 s frame, speed grows by
            // 0.04; the damping on the next line multiplies it by 1 - 0.9*0.02 = 0.982, giving
            // about 0.0393.
            speed += (_targetScale - _currentScale) * _spring * Time.deltaTime;
            speed *= 1 - _damper * Time.deltaTime;
            _currentScale += speed;
           yield return null;
        }
        _currentScale = _targetScale;
        // Clamped at zero so an overshooting spring never shows a negative scale.
        _drawTrack.transform.localScale = Vector3.one * Mathf.Max(0f, _currentScale);
        _isScaling = false;
    }
}
