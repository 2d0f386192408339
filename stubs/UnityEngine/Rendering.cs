// Stand-in for the Unity engine API (renderers, meshes, shaders, materials, textures, projectors,
// lights, colliders, audio and other assets): plain C#, no renderer, physics or window system.
// Everything here is data: nothing is drawn, played or hit-tested.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Draws nothing; holds the shared materials and, once asked, per-renderer instances of them.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] mats = new Material[0];
        // Instance id of the renderer whose instances mats holds: a copy made by Instantiate has another
        // id, so it takes the source's current materials as shared ones and makes its own instances.
        int instancedBy;

        public Material[] sharedMaterials
        {
            get { return (Material[])mats.Clone(); }
            set { mats = value == null ? new Material[0] : (Material[])value.Clone(); instancedBy = 0; }
        }
        public Material sharedMaterial
        {
            get { return mats.Length > 0 ? mats[0] : null; }
            set { SetFirst(value); instancedBy = 0; }
        }
        public Material[] materials
        {
            get
            {
                bool own = instancedBy == GetInstanceID();
                for (int i = 0; i < mats.Length; i++)
                    if (mats[i] == null) mats[i] = new Material(Shader.Find("Diffuse")) { name = "Default-Material" };
                    else if (!own) { Material m = new Material(mats[i]); m.name = mats[i].name + " (Instance)"; mats[i] = m; }
                instancedBy = GetInstanceID();
                return (Material[])mats.Clone();
            }
            set { mats = value == null ? new Material[0] : (Material[])value.Clone(); instancedBy = GetInstanceID(); }
        }
        public Material material
        {
            get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
            set { materials = materials; SetFirst(value); }
        }
        void SetFirst(Material m)
        {
            if (mats.Length == 0) mats = new Material[1];
            mats[0] = m;
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>The mesh of this filter; an empty one is made when there is none.</summary>
        public Mesh mesh
        {
            // Gives the stored mesh itself, so editing it changes every filter that shares it,
            // unlike Unity, where this getter first swaps in a copy owned by this filter.
            get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; }
            set { sharedMesh = value; }
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    /// <summary>Vertex data only. The arrays are copied in and out, as the engine does.</summary>
    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0], norms = new Vector3[0];
        Vector2[] uvs = new Vector2[0];
        int[] tris = new int[0];
        public Bounds bounds;

        public Mesh() { name = ""; }
        public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); RecalculateBounds(); } }
        public Vector3[] normals { get { return (Vector3[])norms.Clone(); } set { norms = (Vector3[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
        public int[] triangles { get { return (int[])tris.Clone(); } set { tris = (int[])value.Clone(); } }

        public void Clear()
        {
            verts = new Vector3[0]; norms = new Vector3[0]; uvs = new Vector2[0]; tris = new int[0];
            bounds = new Bounds();
        }
        public void RecalculateBounds()
        {
            if (verts.Length == 0) { bounds = new Bounds(); return; }
            Vector3 mn = verts[0], mx = verts[0];
            foreach (Vector3 v in verts) { mn = Vector3.Min(mn, v); mx = Vector3.Max(mx, v); }
            bounds = new Bounds();
            bounds.SetMinMax(mn, mx);
        }
        /// <summary>Legacy call that reordered the data for the GPU: nothing to do here.</summary>
        public void Optimize() { }

        /// <summary>Replaces this mesh by all the given meshes, each moved by its transform, in one piece.</summary>
        public void CombineMeshes(CombineInstance[] combine)
        {
            var v = new List<Vector3>(); var n = new List<Vector3>(); var u = new List<Vector2>(); var t = new List<int>();
            foreach (CombineInstance ci in combine)
            {
                if (ci.mesh == null) continue;
                int start = v.Count;
                foreach (Vector3 p in ci.mesh.verts) v.Add(ci.transform.MultiplyPoint3x4(p));
                for (int i = 0; i < ci.mesh.verts.Length; i++)
                {
                    n.Add(i < ci.mesh.norms.Length ? ci.transform.MultiplyVector(ci.mesh.norms[i]).normalized : Vector3.zero);
                    u.Add(i < ci.mesh.uvs.Length ? ci.mesh.uvs[i] : Vector2.zero);
                }
                foreach (int k in ci.mesh.tris) t.Add(start + k);
            }
            verts = v.ToArray(); norms = n.ToArray(); uvs = u.ToArray(); tris = t.ToArray();
            RecalculateBounds();
        }
        protected internal override Object CloneAsset()
        {
            var m = (Mesh)base.CloneAsset();
            m.verts = (Vector3[])verts.Clone(); m.norms = (Vector3[])norms.Clone();
            m.uvs = (Vector2[])uvs.Clone(); m.tris = (int[])tris.Clone();
            return m;
        }
    }

    /// <summary>A shader is its name; Find gives one instance per name.</summary>
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> byName = new Dictionary<string, Shader>();
        /// <summary>
        /// Any name gives a shader here, made on the first request, unlike Unity, which gives null
        /// for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            lock (byName)
            {
                Shader s;
                if (!byName.TryGetValue(name, out s)) byName[name] = s = new Shader { name = name };
                return s;
            }
        }
    }

    /// <summary>A shader plus a store of named properties; unset ones read as the shader defaults.</summary>
    public class Material : Object
    {
        public Shader shader;
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Vector4> colors = new Dictionary<string, Vector4>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material(Shader shader) { this.shader = shader; name = ""; }
        public Material(Material source) { name = source.name; shader = source.shader; CopyPropertiesFromMaterial(source); }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { scales["_MainTex"] = value; } }
        public Vector2 mainTextureOffset
        {
            get { Vector2 o; return offsets.TryGetValue("_MainTex", out o) ? o : new Vector2(0, 0); }
            set { offsets["_MainTex"] = value; }
        }

        public void SetFloat(string prop, float v) { floats[prop] = v; }
        public void SetInt(string prop, int v) { floats[prop] = v; }
        public float GetFloat(string prop)
        {
            float v;
            if (floats.TryGetValue(prop, out v)) return v;
            return prop == "_Dimmer" || prop == "_Intensite" || prop == "_Iris" ? 1f : 0f;
        }
        public void SetColor(string prop, Color c) { colors[prop] = c; }
        public Color GetColor(string prop)
        {
            Vector4 v;
            if (colors.TryGetValue(prop, out v)) return v;
            return prop == "_Color" ? Color.white : new Color(0, 0, 0, 0);
        }
        public void SetVector(string prop, Vector4 v) { colors[prop] = v; }
        public void SetTexture(string prop, Texture t) { textures[prop] = t; }
        public void SetTexture(int id, Texture t) { SetTexture(id == 0 ? "_MainTex" : "#" + id, t); }
        public Texture GetTexture(string prop) { Texture t; return textures.TryGetValue(prop, out t) ? t : null; }
        public Vector2 GetTextureScale(string prop) { Vector2 s; return scales.TryGetValue(prop, out s) ? s : new Vector2(1, 1); }

        public void CopyPropertiesFromMaterial(Material m)
        {
            floats = new Dictionary<string, float>(m.floats);
            colors = new Dictionary<string, Vector4>(m.colors);
            textures = new Dictionary<string, Texture>(m.textures);
            scales = new Dictionary<string, Vector2>(m.scales);
            offsets = new Dictionary<string, Vector2>(m.offsets);
        }
        protected internal override Object CloneAsset()
        {
            var m = (Material)base.CloneAsset();
            m.CopyPropertiesFromMaterial(this);
            return m;
        }
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum FilterMode { Point, Bilinear, Trilinear }

    public class Texture : Object
    {
        internal int w, h;
        public int width { get { return w; } }
        public int height { get { return h; } }
        public TextureWrapMode wrapMode;
        public FilterMode filterMode = FilterMode.Bilinear;
        public Texture() { name = ""; }
    }

    /// <summary>A w x h array of colours, row 0 at the bottom. Apply uploads nothing.</summary>
    public class Texture2D : Texture
    {
        Color[] px;
        TextureFormat format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// The mipmap flag is ignored and no mip levels are kept, unlike Unity, which gives the
        /// texture a mip chain when the flag is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { w = width; h = height; this.format = format; }
        /// <summary>
        /// linear is ignored too, unlike Unity, which uses it to treat the colour data as linear
        /// rather than sRGB.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height, format, mipmap) { }

        Color[] Pixels { get { if (px == null || px.Length != w * h) px = new Color[w * h]; return px; } }
        int Index(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Clamp) { x = Mathf.Clamp(x, 0, w - 1); y = Mathf.Clamp(y, 0, h - 1); }
            else { x = ((x % w) + w) % w; y = ((y % h) + h) % h; }
            return y * w + x;
        }
        public Color GetPixel(int x, int y) { return w * h == 0 ? new Color(0, 0, 0, 0) : Pixels[Index(x, y)]; }
        public void SetPixel(int x, int y, Color c)
        {
            if (w * h == 0) return;
            if (format == TextureFormat.RGB24) c.a = 1;
            Pixels[Index(x, y)] = c;
        }
        public Color[] GetPixels() { return (Color[])Pixels.Clone(); }
        public void SetPixels(Color[] colors) { for (int i = 0; i < w * h && i < colors.Length; i++) SetPixel(i % w, i / w, colors[i]); }
        public void Apply() { }

        /// <summary>Copies from RenderTexture.active, which is always blank: the area becomes black.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    if (destX + x >= 0 && destX + x < w && destY + y >= 0 && destY + y < h)
                        Pixels[(destY + y) * w + destX + x] = Color.black;
        }
        public byte[] EncodeToPNG() { return Png.Encode(Pixels, w, h); }

        protected internal override Object CloneAsset()
        {
            var t = (Texture2D)base.CloneAsset();
            if (px != null) t.px = (Color[])px.Clone();
            return t;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        /// <summary>
        /// depth is ignored and no buffer is made, unlike Unity, which gives the texture a depth
        /// buffer with that many bits.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { w = width; h = height; }
    }

    /// <summary>A video texture (legacy); playback does nothing.</summary>
    public class MovieTexture : Texture
    {
        public AudioClip audioClip;
        public bool loop;
        public void Play() { }
        public void Stop() { }
    }

    public class Projector : Behaviour
    {
        public Material material;
        public float fieldOfView = 60f, aspectRatio = 1f, nearClipPlane = 0.1f, farClipPlane = 100f;
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public Texture cookie;
    }

    public class Skybox : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class MeshCollider : Collider { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Does nothing, unlike Unity, which starts playing the clip.
        /// </summary>
        public void Play() { }
    }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; name = ""; }
    }
}
