/*
 * On enable, writes the sprite's inner UV rectangle to _CustomUVS on the shared material, so every
 * renderer using that material sees the value.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteMaskController : MonoBehaviour
{
    private SpriteRenderer m_spriteRenderer;
    private Vector4 m_uvs;

    private void OnEnable()
    {
        m_spriteRenderer = GetComponent<SpriteRenderer>();
        m_uvs = UnityEngine.Sprites.DataUtility.GetInnerUV(m_spriteRenderer.sprite);
        m_spriteRenderer.sharedMaterial.SetVector("_CustomUVS", m_uvs);
    }
}
