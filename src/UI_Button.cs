using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

//This script handles the animation and behaviours of buttons in the menus
//it must be added and currently linked with the onClick method in the unity inspector
[RequireComponent(typeof(RectTransform))]
public class UI_Button : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{

    [Header("Scale")]
    private float targetScale = 1; //value that the scale will be tweened to
    private float currentScale = 1; //current Scale of the Button
    private bool _isScaling; //is the button being scaled ?
    /// <summary>
    /// Setting the target starts the tween only when none is running; a running tween reads the new
    /// value.
    /// </summary>
    public float _targetScale { get { return targetScale; } set { targetScale = value; if (!_isScaling) StartCoroutine("Scaling"); } } //get/set for targetScale

    private float _currentScale
    {
        get { return currentScale; }
        // Scales the size of the rect, measured in Awake, rather than localScale.
        set { currentScale = value; _rectTransform.sizeDelta = _initialWidthHeight * value; }
    } //get/set for currentScale

    public float _scaleDamper = 10f;
    public float _scaleSpring = 10f;
    private float _scaleVelocity; //current velocity of the scaling animation



    [Header("Rotation")]
    private float targetRotation; //value that the rotation will be tweened to
    private float currentRotation; //currentrotation of the Button
    private bool _isRotating; //is the button being rotated ?
    public float _rotationSpring = 10f;
    public float _rotationDamper = 10f;
    private float _rotationVelocity; //current velocity of the rotation animation
    public float _targetRotation { get { return targetRotation; } set { targetRotation = value; if (!_isRotating) StartCoroutine("Rotating"); } } //get/set for targetRotation
    private float _currentRotation
    {
        get { return currentRotation; }
        // Writes world Euler angles, so X and Y are reset and parent rotation is ignored.
        set { currentRotation = value; _rectTransform.eulerAngles = Vector3.forward * value; }
    } //get/set for currentRotation



    [Header("Navigation")]
    public UI_Button _navUp;
    public UI_Button _navDown, _navLeft, _navRight; //button that are liked for keyboard input


    public UnityEvent OnClick; //event triggered onClick
    public UnityEvent OnEnter; //event triggered onEnter pointer
    public UnityEvent OnExit; //event triggered onExit pointer
    public ButtonEvent OnSelected; //event triggered when selected
    public ButtonEvent OnDeselected; //event triggered when deselected

    private RectTransform _rectTransform; //reference to the RectTransform of the button

    private Vector2 _initialWidthHeight;

    private bool isSelected;
    public bool _isSelected
    {
        get { return isSelected; }
        set
        {
            // Events fire only on a real change; setting the same value twice raises nothing.
            if (isSelected != value)
            {
                isSelected = value;
                if (value) { OnSelected.Invoke(this); }
                else { OnDeselected.Invoke(this); }
            }
        }
    } // get/set for isSelected that triggers event


    protected virtual void Awake()
    {
        _rectTransform = GetComponent<RectTransform>();
        _initialWidthHeight = _rectTransform.sizeDelta;
    }



    public void Click()
    {
        OnClick.Invoke();
    } //using for keyboard input

    public void ToggleSelected()
    {
        _isSelected = !_isSelected;
    }
    public void SetSelected(bool selected)
    {
        _isSelected = selected;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        OnClick.Invoke();
    } //using for mouse input
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hover events are ignored while selected, so hovering can't undo the selected look.
        if (!_isSelected)
            OnEnter.Invoke();
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        if (!_isSelected)
            OnExit.Invoke();
    }

    public void SetTargetScale(float target)
    {
        _targetScale = target;
    }
    public void SetScale(float scale)
    {
        _currentScale = scale;
        if (!_isScaling)
            StartCoroutine("Scaling");
    }

    IEnumerator Scaling()
    {
        _isScaling = true;
        // Runs until the distance plus the velocity falls under 0.01.
        while (Mathf.Abs(_targetScale - _currentScale) + Mathf.Abs(_scaleVelocity) > 0.01f)
        {
            float dirrection = _targetScale - _currentScale;
            // Unscaled time keeps buttons animating while the game is paused.
            _scaleVelocity += dirrection * _scaleSpring * Time.unscaledDeltaTime;
            // Damper times the frame time has to stay below 1 or the velocity flips sign: with
            // damper 10 that needs frames shorter than 0.1 s.
            _scaleVelocity *= (1 - _scaleDamper * Time.unscaledDeltaTime);
            // Clamped at zero so the size never goes negative.
            _currentScale = Mathf.Max(0, _currentScale + _scaleVelocity);
            yield return null;
        }
        _currentScale = _targetScale;
        _isScaling = false;
    }

    public void SetTargetRotation(float target)
    {
        _targetRotation = target;
    }
    public void SetRotation(float rotation)
    {
        _currentRotation = rotation;
        if (!_isRotating)
            StartCoroutine("Rotating");
    }

    IEnumerator Rotating()
    {
        _isRotating = true;
        while (Mathf.Abs(_targetRotation - _currentRotation) + Mathf.Abs(_rotationVelocity) > 0.01f)
        {
            float dirrection = _targetRotation - _currentRotation;
            _rotationVelocity += dirrection * _rotationSpring * Time.unscaledDeltaTime;
            _rotationVelocity *= (1 - _rotationDamper * Time.unscaledDeltaTime);
            _currentRotation += _rotationVelocity;
            yield return null;
        }
        _currentRotation = _targetRotation;
        _isRotating = false;
    }

    /// <summary>
    /// Sleep(true) stops both tweens and clears the flags so later setters can restart them;
    /// Sleep(false) resumes toward the current targets.
    /// </summary>
    public void Sleep(bool sleep = true)
    {
        if (sleep)
        {
            StopAllCoroutines();
            _isScaling = false;
            _isRotating = false;
        }
        else
        {
            _isRotating = false;
            _isScaling = false;
            // Snaps the scale to the target; the remaining velocity may still move it before the
            // loop settles.
            SetScale(_targetScale);
            SetRotation(_targetRotation);
        }
    }
}
