/*
 * Gives its scale-pulse settings to each direct child by adding a LerpScale to it in Awake. The
 * children then bob with the same targets, speed, duration range and curves, while each child
 * draws its own random durations.
 */
using UnityEngine;

public class ParentLerpScale : MonoBehaviour
{
    public Vector3 vertScale = new Vector3(1, 1, 1);
    public Vector3 horScale = new Vector3(1, 1, 1);
    [HideInInspector] public float timeToScale;
    public float speed = 1.0f;
    public float minTime = 1.0f;
    public float maxTime = 1.0f;
    public AnimationCurve animationCurveVert = AnimationCurve.Linear(0F, 0F, 1F, 1F);
    public AnimationCurve animationCurveHor = AnimationCurve.Linear(0F, 0F, 1F, 1F);
    public bool passThroughScaleOne = true;

    void Awake()
    {
        foreach (Transform child in gameObject.transform)
        {
            var LerpScale = child.gameObject.AddComponent<LerpScale>();
            LerpScale.localVertScale = vertScale;
            LerpScale.localHorScale = horScale;
            LerpScale.localTimeToScale = timeToScale;
            LerpScale.localSpeed = speed;
            // Forced on so each child loops. The curves are shared references, so editing one
            // curve changes it for every child.
            LerpScale.repeatable = true;
            LerpScale.localPassThroughScaleOne = passThroughScaleOne;
            LerpScale.localMinTime = minTime;
            LerpScale.localMaxTime = maxTime;
            LerpScale.localAnimationCurveVert = animationCurveVert;
            LerpScale.localAnimationCurveHor = animationCurveHor;
        }
    }
}
