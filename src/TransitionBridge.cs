/*
 * Forwards a scene name to the TransitionManager singleton and does nothing when none exists.
 */
using UnityEngine;

public class TransitionBridge : MonoBehaviour
{
    public void SetScene(string name)
    {
        TransitionManager._instance?.SetScene(name);
    }
}
