// Stand-in for UnityEngine's rendering types. Nothing is drawn: shaders, materials and property
// blocks keep what is set; meshes keep their arrays and recalculate normals and bounds; a camera
// renders only its clear colour, and a Texture2D encodes to a real PNG.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        internal static readonly Dictionary<string, Color> s_Globals = new Dictionary<string, Color>();

        public static Shader Find(string name)
        {
            // Any name yields a shader, made on first request and kept, so this never returns
            // null. Unity returns null for a shader it can't find.
            if (!s_Shaders.TryGetValue(name, out Shader shader))
                s_Shaders[name] = shader = new Shader { name = name };
            return shader;
        }

        public static void SetGlobalColor(string name, Color value) { s_Globals[name] = value; }
        public static Color GetGlobalColor(string name) { return s_Globals.TryGetValue(name, out Color c) ? c : default; }
    }

    /// <summary>Named values, shared by Material and MaterialPropertyBlock.</summary>
    public class ShaderProperties
    {
        internal readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        public void SetFloat(string name, float value) { m_Values[name] = value; }
        public float GetFloat(string name) { return m_Values.TryGetValue(name, out object v) ? (float)v : 0; }
        public void SetColor(string name, Color value) { m_Values[name] = value; }
        public Color GetColor(string name) { return m_Values.TryGetValue(name, out object v) ? (Color)v : default; }
        public void SetVector(string name, Vector4 value) { m_Values[name] = value; }
        public Vector4 GetVector(string name) { return m_Values.TryGetValue(name, out object v) ? (Vector4)v : default; }
        public void SetTexture(string name, Texture value) { m_Values[name] = value; }
        public Texture GetTexture(string name) { return m_Values.TryGetValue(name, out object v) ? (Texture)v : null; }
    }

    public class MaterialPropertyBlock : ShaderProperties { }

    public class Material : Object
    {
        private readonly ShaderProperties m_Properties = new ShaderProperties();

        public Shader shader { get; set; }
        public bool enableInstancing { get; set; }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            enableInstancing = source.enableInstancing;
            foreach (var pair in source.m_Properties.m_Values)
                m_Properties.m_Values[pair.Key] = pair.Value;
        }

        public void SetFloat(string name, float value) { m_Properties.SetFloat(name, value); }
        public float GetFloat(string name) { return m_Properties.GetFloat(name); }
        public void SetVector(string name, Vector4 value) { m_Properties.SetVector(name, value); }
        public Vector4 GetVector(string name) { return m_Properties.GetVector(name); }
        public void SetTexture(string name, Texture value) { m_Properties.SetTexture(name, value); }
        public Texture GetTexture(string name) { return m_Properties.GetTexture(name); }
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public enum TextureFormat { ARGB32 = 5, RGBA32 = 4 }

    public class Texture2D : Texture
    {
        internal Color[] m_Pixels;

        public Texture2D(int width, int height, TextureFormat textureFormat = TextureFormat.RGBA32, bool mipChain = true)
        {
            this.width = width;
            this.height = height;
            m_Pixels = new Color[width * height];
        }

        /// <summary>
        /// Coordinates outside the texture wrap into another row or throw here. Unity clamps or
        /// repeats them by the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) { return m_Pixels[y * width + x]; }

        /// <summary>Copies from RenderTexture.active into this texture at (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    m_Pixels[(destY + y) * width + destX + x] = from == null ? default : from.GetPixel((int)source.x + x, (int)source.y + y);
        }

        /// <summary>
        /// Empty, where Unity uploads the pixels to the GPU. GetPixel and EncodeToPNG read the
        /// array directly, so nothing depends on this call.
        /// </summary>
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        private Color[] m_Pixels;

        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        internal Color GetPixel(int x, int y) { return m_Pixels == null ? default : m_Pixels[y * width + x]; }

        internal void Clear(Color color)
        {
            m_Pixels = m_Pixels ?? new Color[width * height];
            Array.Fill(m_Pixels, color);
        }
    }

    public static class ImageConversion
    {
        /// <summary>An 8-bit RGBA PNG of the texture, bottom row last as Unity writes it.</summary>
        public static byte[] EncodeToPNG(this Texture2D texture)
        {
            var data = new byte[texture.width * texture.height * 4];
            for (int y = 0; y < texture.height; y++)
                for (int x = 0; x < texture.width; x++)
                {
                    Color c = texture.GetPixel(x, texture.height - 1 - y);
                    int i = (y * texture.width + x) * 4;
                    data[i] = ToByte(c.r); data[i + 1] = ToByte(c.g); data[i + 2] = ToByte(c.b); data[i + 3] = ToByte(c.a);
                }
            using (var stream = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WritePng(data, texture.width, texture.height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }

        private static byte ToByte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255); }
    }

    public enum SpriteMeshType { FullRect, Tight }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector4 border { get; private set; }

        /// <summary>
        /// The pivot is dropped, as are pixelsPerUnit, extrude and meshType in the longer form
        /// below. Unity keeps pivot and pixelsPerUnit on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
        {
            return new Sprite { texture = texture, rect = rect, border = border };
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }

        public void MarkDynamic() { }

        public void Clear()
        {
            vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0];
        }

        /// <summary>Each vertex normal is the normalised sum of its triangles' area-weighted normals.</summary>
        public void RecalculateNormals()
        {
            var sums = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                Vector3 n = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
                sums[a] += n; sums[b] += n; sums[c] += n;
            }
            normals = sums.Select(n => n.normalized).ToArray();
        }

        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = default; return; }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices)
                b.Encapsulate(v);
            bounds = b;
        }

        /// <summary>The world axis-aligned box around local bounds seen through a transform.</summary>
        internal static Bounds ToWorld(Bounds local, Transform transform)
        {
            var world = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1);
                world.Encapsulate(transform.TransformPoint(local.center + Vector3.Scale(local.extents, corner)));
            }
            return world;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    public class Renderer : Component
    {
        private Material m_Material;
        private bool m_Instanced;
        private readonly MaterialPropertyBlock m_Block = new MaterialPropertyBlock();

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return m_Material; }
            set { m_Material = value; m_Instanced = false; }
        }

        /// <summary>The renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!m_Instanced && m_Material != null)
                    m_Material = new Material(m_Material) { name = m_Material.name + " (Instance)" };
                m_Instanced = true;
                return m_Material;
            }
            set { m_Material = value; m_Instanced = true; }
        }

        public Bounds bounds
        {
            get
            {
                // Only a MeshFilter's mesh gives the box a size, so a SpriteRenderer's bounds are
                // a point at its position here, while Unity's cover the sprite.
                Mesh mesh = GetComponent<MeshFilter>()?.mesh;
                return mesh == null ? new Bounds(transform.position, Vector3.zero) : Mesh.ToWorld(mesh.bounds, transform);
            }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            m_Block.m_Values.Clear();
            foreach (var pair in properties.m_Values)
                m_Block.m_Values[pair.Key] = pair.Value;
        }

        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.m_Values.Clear();
            foreach (var pair in m_Block.m_Values)
                dest.m_Values[pair.Key] = pair.Value;
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public RenderTexture targetTexture;

        public static Camera main
        {
            // Takes the first enabled camera in creation order, whatever its tag. Unity's
            // Camera.main looks only at cameras tagged MainCamera.
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled); }
        }

        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        /// <summary>Draws nothing: a solid clear fills the target with the background colour.</summary>
        public void Render()
        {
            if (targetTexture != null && clearFlags == CameraClearFlags.SolidColor)
                targetTexture.Clear(backgroundColor);
        }

        /// <summary>End of frame: each enabled camera hands its image to the OnRenderImage of the
        /// scripts beside it.</summary>
        internal static void RenderAll()
        {
            foreach (Camera camera in Object.FindObjectsOfType<Camera>().Where(c => c.enabled))
            {
                var effects = camera.GetComponents<MonoBehaviour>()
                    .Where(mb => mb.isActiveAndEnabled && Engine.FindMessage(mb.GetType(), "OnRenderImage", typeof(RenderTexture), typeof(RenderTexture)) != null)
                    .ToList();
                // Each effect gets its own fresh, blank source and destination. Unity chains the
                // effects in component order, passing each one's output to the next as its source.
                foreach (MonoBehaviour effect in effects)
                    Engine.Send(effect, "OnRenderImage", new RenderTexture(camera.pixelWidth, camera.pixelHeight, 24), new RenderTexture(camera.pixelWidth, camera.pixelHeight, 24));
            }
        }
    }

    public static class Graphics
    {
        /// <summary>Every blit since the last reset: source, destination and material.</summary>
        public static readonly List<(Texture source, Texture dest, Material material)> Blits = new List<(Texture, Texture, Material)>();

        public static void Blit(RenderTexture source, RenderTexture dest, Material mat)
        {
            // Only records the call, and dest keeps its pixels. Unity draws source through the
            // material into dest.
            Blits.Add((source, dest, mat));
        }
    }
}

namespace UnityEngine.Rendering
{
    public struct RenderTargetIdentifier
    {
        public Texture texture;
        public static implicit operator RenderTargetIdentifier(Texture tex) { return new RenderTargetIdentifier { texture = tex }; }
    }

    public class CommandBuffer
    {
        /// <summary>The blits recorded in this buffer: source, destination, the material's
        /// properties and the shader pass.</summary>
        public readonly List<(RenderTargetIdentifier source, RenderTargetIdentifier destination, MaterialPropertyBlock properties, int pass)> Blits
            = new List<(RenderTargetIdentifier, RenderTargetIdentifier, MaterialPropertyBlock, int)>();
    }
}

namespace UnityEngine.Sprites
{
    public static class DataUtility
    {
        /// <summary>The sprite's rect inside its borders, in texture UVs: xMin, yMin, xMax, yMax.</summary>
        public static Vector4 GetInnerUV(Sprite sprite)
        {
            float w = sprite.texture.width, h = sprite.texture.height;
            Rect r = sprite.rect;
            Vector4 b = sprite.border;
            return new Vector4((r.x + b.x) / w, (r.y + b.y) / h, (r.xMax - b.z) / w, (r.yMax - b.w) / h);
        }
    }
}
