// Engine stand-in (not Unity): textures, materials, meshes, clips, text assets, asset bundles, Resources and async operations.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33, ETC_RGB4 = 34, ETC2_RGBA8 = 47 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, RGB565 = 4, ARGB4444 = 5, Default = 7 }

    public class Texture : Object
    {
        internal int w, h;
        public virtual int width { get { return w; } set { w = value; } }
        public virtual int height { get { return h; } set { h = value; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
        public float mipMapBias { get; set; }
        public Vector2 texelSize { get { return new Vector2(w == 0 ? 0 : 1f / w, h == 0 ? 0 : 1f / h); } }
    }

    public sealed class Texture2D : Texture
    {
        Color32[] pixels;
        byte[] image;
        public TextureFormat format { get; private set; }
        /// <summary>
        /// Always 1 whatever mipmap flag the constructor got, whereas Unity counts the mip levels
        /// of a texture made with mipmaps.
        /// </summary>
        public int mipmapCount { get { return 1; } }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { w = width; h = height; this.format = format; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height, format, mipmap) { }


        Color32[] Pixels
        {
            get
            {
                if (pixels == null || pixels.Length != w * h)
                {
                    pixels = new Color32[w * h];
                    if (image != null) Decode();
                }
                return pixels;
            }
        }

        public Color GetPixel(int x, int y) { x = Mathf.Clamp(x, 0, w - 1); y = Mathf.Clamp(y, 0, h - 1); return Pixels[y * w + x]; }
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < w && y < h) Pixels[y * w + x] = color; }
        public Color[] GetPixels() { return Pixels.Select(c => (Color)c).ToArray(); }
        public Color[] GetPixels(int x, int y, int bw, int bh)
        {
            var r = new Color[bw * bh];
            for (int j = 0; j < bh; j++) for (int i = 0; i < bw; i++) r[j * bw + i] = GetPixel(x + i, y + j);
            return r;
        }
        public void SetPixels(Color[] colors) { SetPixels(0, 0, w, h, colors); }
        public void SetPixels(int x, int y, int bw, int bh, Color[] colors)
        {
            for (int j = 0; j < bh; j++) for (int i = 0; i < bw; i++) if (j * bw + i < colors.Length) SetPixel(x + i, y + j, colors[j * bw + i]);
        }
        public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }
        /// <summary>
        /// Fills the destination area with opaque black instead of copying from the active render
        /// target as Unity does; pixels outside the texture are dropped by SetPixel.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            var black = new Color(0, 0, 0, 1);
            for (int j = 0; j < (int)source.height; j++) for (int i = 0; i < (int)source.width; i++) SetPixel(destX + i, destY + j, black);
        }
        /// <summary>
        /// The Apply overloads do nothing, since pixels live only in this object; in Unity they
        /// upload the changes to the GPU and can mark the texture unreadable.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        public bool LoadImage(byte[] data) { return LoadImage(data, false); }
        /// <summary>
        /// markNonReadable is ignored, so the texture stays readable, unlike Unity; only the header
        /// size is read here and the pixels are decoded on first access, so data with a valid
        /// header but a broken body still returns true.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            int iw, ih;
            if (data == null || !ImageSize(data, out iw, out ih)) { w = 8; h = 8; pixels = null; image = null; return false; }
            w = iw; h = ih; pixels = null; image = data;
            return true;
        }

        public byte[] EncodeToPNG() { return Encode(w, h, Pixels, ImageFormat.Png); }
        public byte[] EncodeToJPG() { return EncodeToJPG(75); }
        /// <summary>
        /// The quality argument is ignored; Unity uses it to set the JPEG compression.
        /// </summary>
        public byte[] EncodeToJPG(int quality) { return Encode(w, h, Pixels, ImageFormat.Jpeg); }

        // Width and height from a PNG IHDR or a JPEG SOF marker.
        internal static bool ImageSize(byte[] d, out int width, out int height)
        {
            width = height = 0;
            if (d.Length > 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                width = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                height = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return width > 0 && height > 0;
            }
            if (d.Length > 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF) { i++; continue; }
                    byte m = d[i + 1];
                    if (m == 0xFF) { i++; continue; }
                    if (m == 0xD8 || m == 0x01 || (m >= 0xD0 && m <= 0xD7)) { i += 2; continue; }
                    int len = (d[i + 2] << 8) | d[i + 3];
                    if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                    {
                        height = (d[i + 5] << 8) | d[i + 6];
                        width = (d[i + 7] << 8) | d[i + 8];
                        return width > 0 && height > 0;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }

        void Decode()
        {
            try
            {
                using (var ms = new MemoryStream(image))
                using (var bmp = new Bitmap(ms))
                {
                    var bits = bmp.LockBits(new System.Drawing.Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                    var raw = new byte[w * h * 4];
                    for (int y = 0; y < h; y++) Marshal.Copy(bits.Scan0 + y * bits.Stride, raw, y * w * 4, w * 4);
                    bmp.UnlockBits(bits);
                    for (int y = 0; y < h; y++)
                        for (int x = 0; x < w; x++)
                        {
                            int s = ((h - 1 - y) * w + x) * 4;
                            pixels[y * w + x] = new Color32(raw[s + 2], raw[s + 1], raw[s], raw[s + 3]);
                        }
                }
            }
            catch (Exception e) { Debug.LogWarning("Texture2D: cannot decode image: " + e.Message); }
        }

        // Rows are stored bottom-up as in Unity; null pixels give a blank (transparent) image.
        internal static byte[] Encode(int width, int height, Color32[] px, ImageFormat fmt)
        {
            width = Math.Max(1, width); height = Math.Max(1, height);
            using (var bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb))
            {
                if (px != null)
                {
                    var raw = new byte[width * height * 4];
                    for (int y = 0; y < height; y++)
                        for (int x = 0; x < width; x++)
                        {
                            int i = y * width + x;
                            if (i >= px.Length) continue;
                            int d = ((height - 1 - y) * width + x) * 4;
                            raw[d] = px[i].b; raw[d + 1] = px[i].g; raw[d + 2] = px[i].r; raw[d + 3] = px[i].a;
                        }
                    var bits = bmp.LockBits(new System.Drawing.Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                    for (int y = 0; y < height; y++) Marshal.Copy(raw, y * width * 4, bits.Scan0 + y * bits.Stride, width * 4);
                    bmp.UnlockBits(bits);
                }
                using (var ms = new MemoryStream())
                {
                    if (fmt == ImageFormat.Jpeg)
                        using (var rgb = new Bitmap(width, height, PixelFormat.Format24bppRgb))
                        {
                            using (var g = Graphics.FromImage(rgb)) { g.Clear(System.Drawing.Color.White); g.DrawImage(bmp, 0, 0, width, height); }
                            rgb.Save(ms, fmt);
                        }
                    else bmp.Save(ms, fmt);
                    return ms.ToArray();
                }
            }
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth) { w = width; h = height; this.depth = depth; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; } = 1;
        /// <summary>
        /// Create only reports success and Release does nothing; no surface is allocated as Unity
        /// does, and the texture holds no pixels.
        /// </summary>
        public bool Create() { return true; }
        public void Release() { }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
        /// <summary>
        /// Makes and caches a shader for any name, so it never returns null as Unity does for an
        /// unknown shader; renderQueue and isSupported below are fixed values.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader s;
            if (!s_shaders.TryGetValue(name, out s)) s_shaders[name] = s = new Shader { name = name };
            return s;
        }
        public int renderQueue { get { return 2000; } }
        public bool isSupported { get { return true; } }
    }

    public class Material : Object
    {
        Dictionary<string, object> props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; renderQueue = -1; }
        public Material(Material source) { props = new Dictionary<string, object>(source.props); shader = source.shader; name = source.name; renderQueue = source.renderQueue; }
        /// <summary>
        /// The shader source in contents is ignored and the Standard shader is used instead, where
        /// Unity builds the material from that source.
        /// </summary>
        public Material(string contents) { shader = Shader.Find("Standard"); }
        internal override void AfterClone() { props = new Dictionary<string, object>(props); }

        public Shader shader { get; set; }
        public int renderQueue { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        T Get<T>(string key, T def) { object v; return props.TryGetValue(key, out v) && v is T ? (T)v : def; }
        /// <summary>
        /// Always true, while Unity checks whether the material's shader has a property of that
        /// name.
        /// </summary>
        public bool HasProperty(string name) { return true; }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public void SetColor(string name, Color c) { props[name] = c; }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
        public void SetTexture(string name, Texture t) { props[name] = t; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetFloat(string name, float v) { props[name] = v; }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Color[] colors { get; set; } = new Color[0];
        public int vertexCount { get { return vertices.Length; } }
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; colors = new Color[0]; }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes, string name) { data = bytes ?? new byte[0]; this.name = name; }
        public string text { get { return WWW.DecodeText(data); } }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21, XMA = 22, VAG = 23, AUDIOQUEUE = 24 }
    public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }

    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Clip data is fixed: no length or samples, one channel at 44100 Hz, always loaded; Create
        /// keeps only the name and drops the length, channel, frequency and stream arguments that
        /// Unity builds the clip from.
        /// </summary>
        public float length { get { return 0f; } }
        public int samples { get { return 0; } }
        public int channels { get { return 1; } }
        public int frequency { get { return 44100; } }
        public bool isReadyToPlay { get { return true; } }
        public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }
        public bool LoadAudioData() { return true; }
        public bool UnloadAudioData() { return true; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) { return new AudioClip { name = name }; }
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
    }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
    }

    public class ScriptableObject : Object
    {
    }

    internal static class Blank
    {
        // A blank stand-in asset of the asked type; text assets carry the given bytes. A text bundle's
        // lines after the first name the child paths that its placeholder prefab holds; "PATH#CLIP
        // FUNCTION@TIME ..." gives that child's animation clip and its events, "PATH>CLIP FUNCTION@TIME
        // ..." the clip that its animator plays as it starts; "PATH:SCRIPT.FIELD PATH ..." lists objects
        // of the prefab in that list field of the child's script (a type's full name), or gives that
        // text field the words after it (a label's text); "-SCRIPT" names a component that the
        // prefab lacks, root and children (which the code adds itself).
        public static Object Make(Type type, string name, byte[] bytes)
        {
            if (type == typeof(GameObject)) return Layout(GameObject.CreateAsset(name), bytes);
            if (typeof(Component).IsAssignableFrom(type)) return GameObject.CreateAsset(name).GetComponent(type);
            if (type == typeof(TextAsset)) return new TextAsset(bytes, name);
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                var t = new Texture2D(2, 2) { name = name };
                if (bytes != null) t.LoadImage(bytes);
                return t;
            }
            if (type == typeof(Material)) return new Material(Shader.Find("Standard")) { name = name };
            if (type == typeof(Shader)) return Shader.Find(name);
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null
                && type != typeof(Object) && type != typeof(AssetBundle))
            {
                var o = (Object)Activator.CreateInstance(type);
                o.name = name;
                return o;
            }
            return null;
        }

        static GameObject Layout(GameObject go, byte[] bytes)
        {
            if (bytes == null || Array.IndexOf(bytes, (byte)0) >= 0) return go;
            foreach (var line in Encoding.UTF8.GetString(bytes).Split('\n').Skip(1))
            {
                string l = line.Trim();
                if (l.StartsWith("-")) (go.lacks = go.lacks ?? new HashSet<string>()).Add(l.Substring(1));
                else if (l.Length > 0)
                {
                    string[] w = l.Split(' '), head = w[0].Split('#', '>', ':');
                    var child = go.transform.FindPath(head[0], true).gameObject;
                    char kind = head.Length > 1 ? w[0][head[0].Length] : ' ';
                    if (kind == '#') child.GetComponent<Animation>().AddClip(Clip(head[1], w), head[1]);
                    else if (kind == '>') child.GetComponent<Animator>().clip = Clip(head[1], w);
                    else if (kind == ':') List(go, child, head[1], w.Skip(1));
                }
            }
            return go;
        }

        static AnimationClip Clip(string name, string[] w)
        {
            var events = w.Skip(1).Select(e => e.Split('@')).Select(e => new AnimationEvent { functionName = e[0], time = float.Parse(e[1], CultureInfo.InvariantCulture) });
            return new AnimationClip { name = name, events = events.OrderBy(e => e.time).ToArray() };
        }

        static void List(GameObject root, GameObject child, string scriptField, IEnumerable<string> paths)
        {
            int dot = scriptField.LastIndexOf('.');
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(scriptField.Substring(0, dot))).First(t => t != null);
            var field = type.GetField(scriptField.Substring(dot + 1));
            if (field.FieldType == typeof(string)) { field.SetValue(child.GetComponent(type), string.Join(" ", paths)); return; }
            var list = (System.Collections.IList)field.GetValue(child.GetComponent(type));
            foreach (var p in paths) list.Add(root.transform.FindPath(p, true).gameObject);
        }
    }

    public class AssetBundle : Object
    {
        readonly byte[] data;
        readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        AssetBundle(byte[] bytes, string name) { data = bytes ?? new byte[0]; this.name = name; }

        internal static AssetBundle FromBytes(byte[] bytes, string name) { return new AssetBundle(bytes, name); }
        /// <summary>
        /// Any non-null bytes make a bundle named "bundle", with none of the format checks Unity
        /// makes; the async form is complete at once.
        /// </summary>
        public static AssetBundle LoadFromMemory(byte[] binary) { return binary == null ? null : new AssetBundle(binary, "bundle"); }
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { return new AssetBundleCreateRequest(LoadFromMemory(binary)); }
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            return new AssetBundle(File.ReadAllBytes(path), Path.GetFileNameWithoutExtension(path));
        }

        // Text (UTF-8 without NUL bytes) makes a text bundle; anything else holds a blank placeholder object.
        bool IsText { get { return data.Length > 0 && Array.IndexOf(data, (byte)0) < 0 && !StartsWith("UnityFS") && !StartsWith("UnityWeb") && !StartsWith("UnityRaw"); } }
        bool StartsWith(string s) { return data.Length >= s.Length && Encoding.ASCII.GetString(data, 0, s.Length) == s; }
        Type DefaultType { get { return IsText ? typeof(TextAsset) : typeof(GameObject); } }

        public Object mainAsset { get { return LoadAsset(name, DefaultType); } }

        public Object LoadAsset(string name) { return LoadAsset(name, DefaultType); }
        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
        /// <summary>
        /// Any name yields an object, made once per type and name from the bundle's bytes by
        /// Blank.Make and then cached, whereas Unity returns null for a name the bundle does not
        /// hold.
        /// </summary>
        public Object LoadAsset(string name, Type type)
        {
            if (destroyed) return null;
            if (type == null || type == typeof(Object)) type = DefaultType;
            var key = type.FullName + "|" + name;
            Object o;
            if (!loaded.TryGetValue(key, out o) || o == null) loaded[key] = o = Blank.Make(type, name, data);
            return o;
        }
        public AssetBundleRequest LoadAssetAsync(string name) { return new AssetBundleRequest(LoadAsset(name)); }
        public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest(LoadAsset(name, type)); }
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return new AssetBundleRequest(LoadAsset(name, typeof(T))); }
        public Object[] LoadAllAssets() { return LoadAllAssets(DefaultType); }
        /// <summary>
        /// Gives at most one object, the one named after the bundle itself, where Unity returns
        /// every asset of the type.
        /// </summary>
        public Object[] LoadAllAssets(Type type) { var o = LoadAsset(name, type); return o == null ? new Object[0] : new[] { o }; }
        public T[] LoadAllAssets<T>() where T : Object { return LoadAllAssets(typeof(T)).Cast<T>().ToArray(); }
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (var o in loaded.Values) DestroyImmediate(o);
            loaded.Clear();
            destroyed = true;
        }
    }

    /// <summary>
    /// Every operation is finished on creation: isDone is true and progress is 1, where Unity
    /// reports loading as it goes.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
    }
    public class AssetBundleCreateRequest : AsyncOperation
    {
        readonly AssetBundle bundle;
        internal AssetBundleCreateRequest(AssetBundle b) { bundle = b; }
        public AssetBundle assetBundle { get { return bundle; } }
    }
    public class AssetBundleRequest : AsyncOperation
    {
        readonly Object a;
        internal AssetBundleRequest(Object asset) { a = asset; }
        public Object asset { get { return a; } }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] s_textExt = { ".txt", ".bytes", ".json", ".xml", ".csv" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        /// <summary>
        /// Only text files with the listed extensions are read from disk; where none is found, a
        /// non-text type still gets a blank object named after the path's last part, while Unity
        /// returns null when no asset exists at the path.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance ?? typeof(Object);
            var file = s_textExt.Select(e => Path.Combine(Application.dataPath, "Resources", path + e)).FirstOrDefault(File.Exists);
            // Untyped, only a shipped file is found (as Unity finds nothing where no asset is).
            if (type == typeof(Object)) { if (file == null) return null; type = typeof(TextAsset); }
            var key = type.FullName + "|" + path;
            Object o;
            if (cache.TryGetValue(key, out o) && o != null) return o;
            string last = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(TextAsset)) o = file == null ? null : new TextAsset(File.ReadAllBytes(file), last);
            else o = Blank.Make(type, last, null);
            if (o != null) cache[key] = o;
            return o;
        }
        /// <summary>
        /// Both unload calls free nothing, unlike Unity, and cached objects stay in cache.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
        public static void UnloadAsset(Object assetToUnload) { }
    }
}
