// Stand-in for Unity's renderers, materials, textures and sprites (the engine is not here): they hold what is set on them; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SpriteMeshType
    {
        FullRect = 0,
        Tight = 1
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        DXT1 = 10,
        DXT5 = 12,
        ETC_RGB4 = 34,
        ETC2_RGBA8 = 47
    }

    public class Renderer : Component
    {
        private Material materialValue;

        public bool enabled { get; set; }

        public Renderer()
        {
            enabled = true;
        }

        public Material sharedMaterial
        {
            get { return materialValue; }
            set { materialValue = value; }
        }

        /// <summary>
        /// Reading material here gives the very object sharedMaterial holds, unlike Unity, which on
        /// first read gives the renderer its own copy.
        /// </summary>
        public Material material
        {
            get { return materialValue; }
            set { materialValue = value; }
        }

        public int sortingLayerID { get; set; }

        public string sortingLayerName { get; set; }

        public int sortingOrder { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public enum SpriteMaskInteraction
    {
        None = 0,
        VisibleOutsideMask = 2
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public SpriteMaskInteraction maskInteraction { get; set; }

        public bool flipX { get; set; }

        public bool flipY { get; set; }

        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public sealed class SpriteMask : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader here, unlike Unity, which returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }
    }

    public class Material : Object
    {
        private Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? "Material" : shader.name;
        }

        public Material(Material source)
        {
            shader = source.shader;
            mainTexture = source.mainTexture;
            floats = new Dictionary<string, float>(source.floats);
            name = source.name;
        }

        internal Material(string name)
        {
            this.name = name;
        }

        // A material a prefab held (a blank placeholder: see GameObject's prefab fields).
        private Material() : this("Material")
        {
        }

        public Shader shader { get; set; }

        public Texture mainTexture { get; set; }

        public void SetFloat(string propertyName, float value)
        {
            floats[propertyName] = value;
        }

        public float GetFloat(string propertyName)
        {
            float value;
            return floats.TryGetValue(propertyName, out value) ? value : 0f;
        }

        public void SetInt(string propertyName, int value)
        {
            floats[propertyName] = value;
        }

        /// <summary>
        /// Every name counts as a property here, while Unity answers by the material's shader.
        /// </summary>
        public bool HasProperty(string propertyName)
        {
            return true;
        }

        internal override void OnCloned()
        {
            floats = new Dictionary<string, float>(floats);
        }
    }

    public class Texture : Object
    {
        internal int widthValue;
        internal int heightValue;

        public virtual int width
        {
            get { return widthValue; }
            set { widthValue = value; }
        }

        public virtual int height
        {
            get { return heightValue; }
            set { heightValue = value; }
        }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            widthValue = width;
            heightValue = height;
            name = "";
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
            : this(width, height)
        {
            this.format = format;
        }

        internal Texture2D(string name)
        {
            this.name = name;
            widthValue = 64;
            heightValue = 64;
        }

        public TextureFormat format { get; private set; }

        public void Apply()
        {
        }

        /// <summary>
        /// Copies no pixels here, unlike Unity, which reads them from the active render target into
        /// the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
        }

        public byte[] EncodeToJPG()
        {
            return new byte[0];
        }

        public byte[] EncodeToJPG(int quality)
        {
            return new byte[0];
        }

        /// <summary>
        /// Gives an empty array here, unlike Unity, which gives the encoded image.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            return new byte[0];
        }

        /// <summary>
        /// Any non-empty data counts as loaded and the texture keeps its size, unlike Unity, which
        /// decodes the image, resizes the texture and returns false for data it cannot read.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            return data != null && data.Length > 0;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            widthValue = width;
            heightValue = height;
            name = "";
        }

        public static RenderTexture active { get; set; }

        public static RenderTexture GetTemporary(int width, int height)
        {
            return new RenderTexture(width, height, 0);
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
        {
            return new RenderTexture(width, height, depthBuffer);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }

        public void Release()
        {
        }
    }

    public sealed class Sprite : Object
    {
        private Sprite()
        {
        }

        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        public Vector2 pivot { get; private set; }

        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f, 0, SpriteMeshType.Tight);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            s.pivot = pivot;
            s.pixelsPerUnit = pixelsPerUnit;
            s.name = texture == null ? "" : texture.name;
            return s;
        }

        // A blank placeholder named after its path (there is no art here).
        internal static Sprite Placeholder(string name)
        {
            Texture2D texture = new Texture2D(name);
            Sprite s = Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }
    }

    public struct SortingLayer
    {
        // A stable id per layer name ("Default" is 0), as Unity's ids are stable per project.
        public static int NameToID(string name)
        {
            if (string.IsNullOrEmpty(name) || name == "Default")
            {
                return 0;
            }
            return Animator.StringToHash("SortingLayer:" + name);
        }
    }
}
