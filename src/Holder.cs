/*
 * At Awake, when HoldOnAwake is set, hands its RectTransform to the assigned Holdable so that it
 * takes this slot's place and size.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class Holder : MonoBehaviour
{
    protected RectTransform _rect;

    public Holdable _holdable;
    public bool HoldOnAwake;

    private void Awake()
    {
        _rect = GetComponent<RectTransform>();
        if (HoldOnAwake)
            _holdable.Hold(_rect);
    }

}
