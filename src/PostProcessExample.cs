/*
 * Passes each rendered frame through PostProcessMat's shader with Blit, in edit mode as well as
 * play mode; Awake disables the component when no material is assigned, so OnRenderImage never
 * runs without one.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PostProcessExample : MonoBehaviour
{
    public Material PostProcessMat;

    private void Awake()
    {
        if (PostProcessMat == null)
        {
            this.enabled = false;
            return;
        }

        PostProcessMat.mainTexture = PostProcessMat.mainTexture;
    }

    private void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        Graphics.Blit(src, dest, PostProcessMat);
    }
}
