/*
 * Drifts the object between random targets kept within BoundingVolume of its starting position.
 */
using UnityEngine;

public class SimpleMoveExample : MonoBehaviour
{
    public Vector3 BoundingVolume = new Vector3(3, 1, 3);
    public float Speed = 10f;

    private Vector3 m_previous;
    private Vector3 m_target;
    private Vector3 m_originalPosition;
    // Use this for initialization
    void Start()
    {
        m_originalPosition = this.transform.position;
        m_previous = this.transform.position;
        m_target = this.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame covers Time.deltaTime*Speed of the remaining way, about a sixth at 60 fps
        // with Speed 10; Vector3.Slerp treats both positions as vectors from the world origin, so
        // the path can curve rather than run straight.
        this.transform.position = Vector3.Slerp(m_previous, m_target, Time.deltaTime * Speed);
        m_previous = this.transform.position;

        // Within 0.1 of the target, a new one is picked 0.7 to 4 units away in a random direction,
        // then clamped per axis to the box around m_originalPosition, which can leave it closer
        // than 0.7.
        if (Vector3.Distance(m_target, this.transform.position) < 0.1f)
        {
            m_target = this.transform.position + Random.onUnitSphere * Random.Range(0.7f, 4);
            m_target.Set(
                Mathf.Clamp(m_target.x, m_originalPosition.x - BoundingVolume.x, m_originalPosition.x + BoundingVolume.x),
                Mathf.Clamp(m_target.y, m_originalPosition.y - BoundingVolume.y, m_originalPosition.y + BoundingVolume.y),
                Mathf.Clamp(m_target.z, m_originalPosition.z - BoundingVolume.z, m_originalPosition.z + BoundingVolume.z));
        }
    }
}
