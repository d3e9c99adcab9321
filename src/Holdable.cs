/*
 * Moves a RectTransform into a holder's slot. Hold reparents it under the holder's parent, shows
 * it and copies the holder's anchors, position and size. Release puts it back under its earlier
 * parent and hides it.
 */
using UnityEngine;

public class Holdable : MonoBehaviour
{
    private Transform _originalParent;
    private bool _held;

    public RectTransform _holdable;

    public virtual void Hold(RectTransform holder)
    {
        // The original parent is remembered for Release, on the first hold only.
        if (!_held)
            _originalParent = _holdable.parent;
        _held = true;
        _holdable.SetParent(holder.parent);
        _holdable.gameObject.SetActive(true);

        //update rect
        _holdable.anchorMin = holder.anchorMin;
        _holdable.anchorMax = holder.anchorMax;
        _holdable.anchoredPosition = holder.anchoredPosition;
        _holdable.sizeDelta = holder.sizeDelta;

    }

    public virtual void Release()
    {
        _held = false;
        _holdable.SetParent(_originalParent);
        _holdable.gameObject.SetActive(false);
    }
}
