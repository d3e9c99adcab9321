/*
 * Makes an object pulse between its own scale and two target scales, one frame at a time. Start
 * remembers the scale it has at startup and then loops while repeatable is set. Each cycle draws
 * one random duration and chains RepeatLerp legs. Each leg is yielded, so it finishes before the
 * next one begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LerpScale : MonoBehaviour
{
    Vector3 startScale;
    public Vector3 localVertScale;
    public Vector3 localHorScale;
    public float localTimeToScale;
    public float localMinTime;
    public float localMaxTime;
    public float localSpeed;
    public bool repeatable;
    public bool localPassThroughScaleOne;
    public AnimationCurve localAnimationCurveVert;
    public AnimationCurve localAnimationCurveHor;

    IEnumerator Start()
    {
        startScale = transform.localScale;

        // repeatable is checked only between cycles, so clearing it lets the current cycle finish
        // first.
        while (repeatable == true)
        {
            if (localPassThroughScaleOne == true)
            {
                localTimeToScale = Random.Range(localMinTime, localMaxTime);
                yield return RepeatLerp(startScale, localVertScale, localTimeToScale, localAnimationCurveVert);
                yield return RepeatLerp(localVertScale, startScale, localTimeToScale, localAnimationCurveVert);
                yield return RepeatLerp(startScale, localHorScale, localTimeToScale, localAnimationCurveHor);
                yield return RepeatLerp(localHorScale, startScale, localTimeToScale, localAnimationCurveHor);
            }
            else if (localPassThroughScaleOne == false)
            {
                localTimeToScale = Random.Range(localMinTime, localMaxTime);
                yield return RepeatLerp(localHorScale, localVertScale, localTimeToScale, localAnimationCurveVert);
                yield return RepeatLerp(localVertScale, localHorScale, localTimeToScale, localAnimationCurveHor);
            }
        }
    }

    public IEnumerator RepeatLerp(Vector3 a, Vector3 b, float time, AnimationCurve curve)
    {
        float i = 0.0f;
        // A leg lasts time / localSpeed seconds: a time of 2 with speed 1 gives 2 s, and speed 2
        // gives 1 s. A speed of 0 keeps i at 0, so the leg never ends.
        float rate = (1.0f / time) * localSpeed;
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            transform.localScale = Vector3.Lerp(a, b, curve.Evaluate(i));
            yield return null;
        }
    }
}
