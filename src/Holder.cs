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
        // The rect is held on Awake every time. The HoldOnAwake flag is never read here.
        _holdable.Hold(_rect);
    }

}
