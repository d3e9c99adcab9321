/*
 * Sets the global time scale from the inspector value when the object wakes.
 */
using UnityEngine;

public class TimeScale : MonoBehaviour
{
    public float _initialTimeScale;

    void Awake()
    {
        Time.timeScale = _initialTimeScale;
    }
}
