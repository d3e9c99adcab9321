using UnityEngine;

/// <summary>
/// Spins a transform around world axes at a steady rate scaled by Speed.
/// </summary>
public class TempRotateWheels : MonoBehaviour
{
    public Transform myObject;
    public float rotX;
    public float rotY;
    public float rotZ;
    public float Speed;
    Vector3 VecRot;
    // Start is called before the first frame update
    void Start()
    {
        // Axes are captured once, so later inspector changes to rotX, rotY or rotZ have no effect
        // during play.
        VecRot = new Vector3(rotX, rotY, rotZ);
    }

    // Update is called once per frame
    void Update()
    {
        myObject.transform.Rotate(VecRot * (Speed * Time.deltaTime), Space.World);
    }
}
