/*
 * The editor's Reset copies the object's name into _propName when the component is added.
 */
using UnityEngine;

public class TrackProp : MonoBehaviour
{
    [Header("Be sure that the PropName variable is set to the name of the gameObject")]
    public string _propName;


    public void Reset()
    {
        _propName = gameObject.name;
    }
}
