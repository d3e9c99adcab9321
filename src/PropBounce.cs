/*
 * Makes a prop squash and stretch without end from Awake. Y shrinks while X and Z grow by the same
 * amount, following a sine of time at the set frequency.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PropBounce : MonoBehaviour
{
    public float _squashIntensity = 0.2f;
    public float _squashFrequency = 0.4f;


    public void Awake()
    {
        StartCoroutine(SquashAndStretching());
    }


    private IEnumerator SquashAndStretching()
    {
        // The phase comes from the position, so neighbouring props bob out of step. C# % keeps the
        // sign, so the offset lies between -1 and 1.
        float timeOffset = (transform.position.x + transform.position.y + transform.position.z) % 1;

        Vector3 initialScale = transform.localScale;

        while (true)
        {
            // Squash and stretch
            float yAxis = Mathf.Sin(timeOffset + (Time.time * Mathf.PI * 2 * _squashFrequency)) * _squashIntensity;
            float otherAxes = -yAxis;

            transform.localScale = new Vector3(initialScale.x + yAxis, initialScale.y + otherAxes, initialScale.z + yAxis);

            yield return null;
        }
    }
}
