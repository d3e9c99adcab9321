/*
 * Registers a "PPS/Pixelise" effect that runs before the post-processing stack. On each render it
 * finds the shader by name, copies both settings into its property sheet and draws one full-screen
 * pass from source to destination.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

[System.Serializable]
[PostProcess(typeof(PostProcessStackTestPPSRenderer), PostProcessEvent.BeforeStack, "PPS/Pixelise")]
public sealed class PostProcessStackTestPPSSettings : PostProcessEffectSettings
{
    [Range(0, 1), Tooltip("Effect intensity.")]
    public FloatParameter _Intensity = new FloatParameter { value = 1 };
    [Min(1), Tooltip("pixel size.")]
    public FloatParameter _Step = new FloatParameter { value = 2 };
}

public sealed class PostProcessStackTestPPSRenderer : PostProcessEffectRenderer<PostProcessStackTestPPSSettings>
{
    public override void Render(PostProcessRenderContext context)
    {
        var sheet = context.propertySheets.Get(Shader.Find("PostProcessStackTest"));
        // FloatParameter converts implicitly to its float value, so the current override value is
        // what reaches the shader.
        sheet.properties.SetFloat("_Intensity", settings._Intensity);
        sheet.properties.SetFloat("_Step", settings._Step);
        // Pass index 0 selects the first pass of the shader.
        RuntimeUtilities.BlitFullscreenTriangle(context.command, context.source, context.destination, sheet, 0);
    }
}
