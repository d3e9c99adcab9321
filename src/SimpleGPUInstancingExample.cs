/*
 * Awake spawns 1000 copies of Prefab at random points in a cube of half-size 4 centred 4 units up,
 * so y runs from 0 to 8.
 */
using UnityEngine;

public class SimpleGPUInstancingExample : MonoBehaviour
{
    public Transform Prefab;
    public Material InstancedMaterial;

    private void Awake()
    {
        // Instancing is switched on for InstancedMaterial before any copies are made.
        InstancedMaterial.enableInstancing = true;

        float bounds = 4;
        for (int i = 0; i < 1000; i++)
        {
            Transform t = Instantiate(Prefab,
                new Vector3(Random.Range(-bounds, bounds), bounds + Random.Range(-bounds, bounds), Random.Range(-bounds, bounds)),
                Quaternion.identity);

            // Each copy gets its own property block with a random _Color, so colours differ
            // without creating a material per copy.
            MaterialPropertyBlock mbp = new MaterialPropertyBlock();
            Color c = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
            mbp.SetColor("_Color", c);
            t.GetComponent<MeshRenderer>().SetPropertyBlock(mbp);
        }
    }
}
