// Stand-in for Unity's post-processing stack: effect settings, their renderers, property sheets
// that keep what is set, and blits recorded in the command buffer. The layer runs each effect of
// its list with the renderer its [PostProcess] attribute names; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Rendering.PostProcessing
{
    public enum PostProcessEvent { BeforeTransparent, BeforeStack, AfterStack }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PostProcessAttribute : Attribute
    {
        public readonly Type renderer;
        public readonly PostProcessEvent eventType;
        public readonly string menuItem;

        public PostProcessAttribute(Type renderer, PostProcessEvent eventType, string menuItem)
        {
            this.renderer = renderer;
            this.eventType = eventType;
            this.menuItem = menuItem;
        }
    }

    [Serializable]
    public class FloatParameter
    {
        public float value;

        public static implicit operator float(FloatParameter prop) { return prop.value; }
    }

    public class PostProcessEffectSettings : ScriptableObject { }

    public abstract class PostProcessEffectRenderer
    {
        internal abstract void SetSettings(PostProcessEffectSettings settings);
        public abstract void Render(PostProcessRenderContext context);
    }

    public abstract class PostProcessEffectRenderer<T> : PostProcessEffectRenderer where T : PostProcessEffectSettings
    {
        public T settings { get; internal set; }

        internal override void SetSettings(PostProcessEffectSettings settings) { this.settings = (T)settings; }
    }

    public sealed class PropertySheet
    {
        public MaterialPropertyBlock properties { get; } = new MaterialPropertyBlock();
    }

    public sealed class PropertySheetFactory
    {
        private readonly Dictionary<Shader, PropertySheet> m_Sheets = new Dictionary<Shader, PropertySheet>();

        public PropertySheet Get(Shader shader)
        {
            if (!m_Sheets.TryGetValue(shader, out PropertySheet sheet))
                m_Sheets[shader] = sheet = new PropertySheet();
            return sheet;
        }
    }

    public sealed class PostProcessRenderContext
    {
        public PropertySheetFactory propertySheets { get; internal set; }
        public CommandBuffer command { get; internal set; }
        public RenderTargetIdentifier source { get; internal set; }
        public RenderTargetIdentifier destination { get; internal set; }
    }

    public static class RuntimeUtilities
    {
        public static void BlitFullscreenTriangle(CommandBuffer cmd, RenderTargetIdentifier source, RenderTargetIdentifier destination, PropertySheet propertySheet, int pass)
        {
            cmd.Blits.Add((source, destination, propertySheet.properties, pass));
        }
    }

    /// <summary>On the camera: renders its effects over the camera's image each frame.</summary>
    public sealed class PostProcessLayer : MonoBehaviour
    {
        private readonly PropertySheetFactory m_Sheets = new PropertySheetFactory();

        public List<PostProcessEffectSettings> effects = new List<PostProcessEffectSettings>();
        public PostProcessRenderContext lastContext { get; private set; }

        private void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            var context = new PostProcessRenderContext { propertySheets = m_Sheets, command = new CommandBuffer(), source = source, destination = destination };
            foreach (PostProcessEffectSettings settings in effects)
            {
                // This stub makes a new renderer for every effect on every frame and runs each one
                // in list order, whatever its event type; Unity's layer keeps one renderer per
                // effect, orders effects by PostProcessEvent and skips disabled ones.
                var renderer = (PostProcessEffectRenderer)Activator.CreateInstance(settings.GetType().GetCustomAttribute<PostProcessAttribute>().renderer);
                renderer.SetSettings(settings);
                renderer.Render(context);
            }
            lastContext = context;
        }
    }
}
