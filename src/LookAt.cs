using UnityEngine;

public class LookAt : MonoBehaviour
{
    private Transform cam;

    // Start is called before the first frame update
    void Start()
    {
        cam = Camera.main.transform;
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame the object turns to face the main camera, which is looked up once in Start.
        transform.LookAt(cam);
    }
}
