// Stand-in for the Unity engine: materials, shaders, renderers, meshes, textures, sprites, particle systems, GUI.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        /// <summary>Every name gives a shader (one per name): the stand-in has no shader files to miss.</summary>
        public static Shader Find(string name)
        {
            Shader s;
            // A name not yet seen is made and cached here, so Find never gives null; Unity's
            // Shader.Find returns null when no shader has that name.
            if (!shaders.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                shaders[name] = s;
            }
            return s;
        }
    }

    /// <summary>
    /// Colour properties only. Rule: every material has exactly the colour properties "_Color" (white) and
    /// "_EmissionColor" (black), whatever its shader; HasProperty is true for those two, SetColor/GetColor
    /// on any other name do nothing / return black.
    /// </summary>
    public class Material : Object
    {
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();
        [NonSerialized] internal Renderer instanceOwner;

        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
            colors["_Color"] = Color.white;
            colors["_EmissionColor"] = new Color(0f, 0f, 0f, 1f);
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public bool HasProperty(string name) { return colors.ContainsKey(name); }

        public void SetColor(string name, Color value)
        {
            if (colors.ContainsKey(name)) colors[name] = value;
        }

        public Color GetColor(string name)
        {
            Color c;
            return colors.TryGetValue(name, out c) ? c : new Color(0f, 0f, 0f, 0f);
        }
    }

    public class Renderer : Component
    {
        private Material[] m_Materials = new Material[0];

        public bool enabled = true;
        public bool receiveShadows = true;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;

        /// <summary>Returns a copy of the array; setting stores a copy.</summary>
        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { SetFirst(value); }
        }

        /// <summary>This renderer's own instances: each shared material not yet made by it is copied once.</summary>
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++)
                {
                    Material m = m_Materials[i];
                    if (m == null || m.instanceOwner == this) continue;
                    Material inst = new Material(m);
                    inst.name = m.name + " (Instance)";
                    inst.instanceOwner = this;
                    m_Materials[i] = inst;
                }
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        public Material material
        {
            get
            {
                Material[] all = materials;
                return all.Length > 0 ? all[0] : null;
            }
            set { SetFirst(value); }
        }

        private void SetFirst(Material value)
        {
            if (m_Materials.Length == 0) m_Materials = new Material[1];
            m_Materials[0] = value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        private Transform[] m_Bones = new Transform[0];

        public Mesh sharedMesh;

        public Transform[] bones
        {
            get { return (Transform[])m_Bones.Clone(); }
            set { m_Bones = value == null ? new Transform[0] : (Transform[])value.Clone(); }
        }
    }

    public class LineRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
        public float minVertexDistance = 0.1f;
        public float widthMultiplier = 1f;
        public AnimationCurve widthCurve = new AnimationCurve(new Keyframe(0f, 1f));
        public Color startColor = Color.white;
        public Color endColor = Color.white;
        public Gradient colorGradient = new Gradient();
        public int numCapVertices;
        public int numCornerVertices;
        public bool autodestruct;
        public bool emitting = true;

        /// <summary>There are no trail points to drop.</summary>
        public void Clear() { }
    }

    public class Light : Behaviour { }

    public class Mesh : Object
    {
        private Color[] m_Colors = new Color[0];

        /// <summary>Returns a copy; setting stores a copy.</summary>
        public Color[] colors
        {
            get { return (Color[])m_Colors.Clone(); }
            set { m_Colors = value == null ? new Color[0] : (Color[])value.Clone(); }
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public enum TextureFormat { RGBA32 = 4 }

    public enum FilterMode { Point, Bilinear, Trilinear }

    public class Texture : Object
    {
        public int width;
        public int height;
        public FilterMode filterMode = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            // The format and the mip-chain flag are ignored and no pixel storage is made, unlike
            // Unity, whose Texture2D constructor allocates the texture's pixel data.
            this.width = width;
            this.height = height;
        }
    }

    public static class ImageConversion
    {
        /// <summary>Reads width and height from the PNG's IHDR chunk; no pixels are decoded.</summary>
        public static bool LoadImage(Texture2D tex, byte[] data)
        {
            byte[] sig = { 137, 80, 78, 71, 13, 10, 26, 10 };
            // Only the PNG header is checked here and the texture keeps no pixels; Unity's
            // LoadImage also accepts JPG data and decodes the image into the texture.
            if (data == null || data.Length < 24) return false;
            for (int i = 0; i < 8; i++)
                if (data[i] != sig[i]) return false;
            if (data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R') return false;
            tex.width = BigEndian(data, 16);
            tex.height = BigEndian(data, 20);
            return true;
        }

        private static int BigEndian(byte[] d, int at) { return (d[at] << 24) | (d[at + 1] << 16) | (d[at + 2] << 8) | d[at + 3]; }
    }

    public sealed class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            // Every argument is dropped, so the sprite keeps no texture, rect, pivot or
            // pixels-per-unit, whereas Unity's Sprite.Create builds a sprite from them.
            return new Sprite();
        }
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public enum ParticleSystemSimulationSpace { Local, World, Custom }
    public enum ParticleSystemShapeType { Sphere = 0, Hemisphere = 2, Cone = 4, Box = 5 }

    /// <summary>Plain settable data; the module structs write through to their system. Nothing is simulated.</summary>
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        private Color m_StartColor = Color.white;
        private MinMaxCurve m_StartSize = 1f, m_StartSpeed = 5f, m_StartLifetime = 5f, m_RateOverTime = 10f, m_Size = 1f;
        private bool m_Loop = true, m_PlayOnAwake = true, m_ColorOverLifetime, m_SizeOverLifetime;
        private ParticleSystemSimulationSpace m_SimulationSpace;
        private int m_MaxParticles = 1000;
        private ParticleSystemShapeType m_ShapeType = ParticleSystemShapeType.Cone;
        private float m_Radius = 1f;

        public float playbackSpeed = 1f;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }
        public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(this); } }
        public SizeOverLifetimeModule sizeOverLifetime { get { return new SizeOverLifetimeModule(this); } }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { }
        public void Clear(bool withChildren) { }

        public struct MinMaxCurve
        {
            public float constant;
            public float curveMultiplier;
            public AnimationCurve curve;

            public MinMaxCurve(float constant) { this.constant = constant; curveMultiplier = 0f; curve = null; }
            public MinMaxCurve(float multiplier, AnimationCurve curve) { constant = 0f; curveMultiplier = multiplier; this.curve = curve; }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MinMaxGradient
        {
            public Color color;

            public MinMaxGradient(Color color) { this.color = color; }

            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        public struct MainModule
        {
            private readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }

            public MinMaxGradient startColor { get { return ps.m_StartColor; } set { ps.m_StartColor = value.color; } }
            public MinMaxCurve startSize { get { return ps.m_StartSize; } set { ps.m_StartSize = value; } }
            public MinMaxCurve startSpeed { get { return ps.m_StartSpeed; } set { ps.m_StartSpeed = value; } }
            public MinMaxCurve startLifetime { get { return ps.m_StartLifetime; } set { ps.m_StartLifetime = value; } }
            public bool loop { get { return ps.m_Loop; } set { ps.m_Loop = value; } }
            public bool playOnAwake { get { return ps.m_PlayOnAwake; } set { ps.m_PlayOnAwake = value; } }
            public ParticleSystemSimulationSpace simulationSpace { get { return ps.m_SimulationSpace; } set { ps.m_SimulationSpace = value; } }
            public int maxParticles { get { return ps.m_MaxParticles; } set { ps.m_MaxParticles = value; } }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }

            public MinMaxCurve rateOverTime { get { return ps.m_RateOverTime; } set { ps.m_RateOverTime = value; } }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem ps;
            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }

            public ParticleSystemShapeType shapeType { get { return ps.m_ShapeType; } set { ps.m_ShapeType = value; } }
            public float radius { get { return ps.m_Radius; } set { ps.m_Radius = value; } }
        }

        public struct ColorOverLifetimeModule
        {
            private readonly ParticleSystem ps;
            internal ColorOverLifetimeModule(ParticleSystem ps) { this.ps = ps; }

            public bool enabled { get { return ps.m_ColorOverLifetime; } set { ps.m_ColorOverLifetime = value; } }
        }

        public struct SizeOverLifetimeModule
        {
            private readonly ParticleSystem ps;
            internal SizeOverLifetimeModule(ParticleSystem ps) { this.ps = ps; }

            public bool enabled { get { return ps.m_SizeOverLifetime; } set { ps.m_SizeOverLifetime = value; } }
            public MinMaxCurve size { get { return ps.m_Size; } set { ps.m_Size = value; } }
        }
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyle
    {
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;

        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            alignment = other.alignment;
        }
    }

    public sealed class GUISkin
    {
        public GUIStyle label = new GUIStyle();
    }

    /// <summary>Immediate-mode GUI with nothing to draw on: calls are accepted and draw nothing.</summary>
    public static class GUI
    {
        public static Color color = Color.white;
        public static GUISkin skin = new GUISkin();

        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponentAttribute : Attribute
    {
        public Type m_Type0;
        /// <summary>
        /// Only the one-type constructor exists in this stub; Unity's RequireComponent also has
        /// constructors that take two or three types.
        /// </summary>
        public RequireComponentAttribute(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
