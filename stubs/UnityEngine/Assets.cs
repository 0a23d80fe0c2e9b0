// Stand-in for the Unity engine's assets (UnityEngine.TextAsset, Sprite, Texture, Texture2D, AudioClip, Font, Material, Shader, AssetBundle):
// blank assets, except TextAsset which holds the data file's contents.
using System;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this(new byte[0]) { }
		public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text ?? "")) { }
		internal TextAsset(byte[] bytes) { data = bytes; }
		public byte[] bytes => data;
		public string text => data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? Encoding.UTF8.GetString(data, 3, data.Length - 3) : Encoding.UTF8.GetString(data);
		public override string ToString() => text;
	}

	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public virtual int width { get; set; } = 2;
		public virtual int height { get; set; } = 2;
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; }
	}
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
		public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
		public static Texture2D whiteTexture => new Texture2D(4, 4);
		public static Texture2D blackTexture => new Texture2D(4, 4);
		/// <summary>
		/// Unlike Unity, which decodes PNG or JPG data, resizes the texture and gives false for
		/// data it can't read, this stub decodes nothing and gives true for any non-empty array.
		/// </summary>
		public bool LoadImage(byte[] data) => data != null && data.Length > 0;
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void SetPixel(int x, int y, Color color) { }
		/// <summary>
		/// Every pixel reads as Color.clear here, because nothing is stored; Unity returns the
		/// texel's colour.
		/// </summary>
		public Color GetPixel(int x, int y) => Color.clear;
		public void SetPixels(Color[] colors) { }
		public Color[] GetPixels() => new Color[width * height];
		public void Resize(int w, int h) { width = w; height = h; }
		/// <summary>
		/// This stub gives an empty array, where Unity gives the texture's PNG-encoded bytes.
		/// </summary>
		public byte[] EncodeToPNG() => new byte[0];
	}
	public class RenderTexture : Texture { }

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; } = new Texture2D();
		public Rect rect { get; private set; } = new Rect(0, 0, 2, 2);
		public Rect textureRect => rect;
		public Vector2 pivot { get; private set; }
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width, rect.height, 0));
		public float pixelsPerUnit { get; private set; } = 100f;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
			=> new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "" };
	}

	public class AudioClip : Object
	{
		public float length => 0f;
		public int samples => 0;
		public int channels => 1;
		public int frequency => 44100;
	}

	public class Font : Object
	{
		public Material material { get; set; } = new Material();
		public int fontSize => 16;
		public bool dynamic => true;
	}

	public class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
		public static int PropertyToID(string name) => name.GetHashCode();
	}

	public class Material : Object
	{
		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source?.shader; color = source?.color ?? Color.white; }
		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public int renderQueue { get; set; }
		public void SetColor(string name, Color value) { }
		public Color GetColor(string name) => color;
		public void SetFloat(string name, float value) { }
		public float GetFloat(string name) => 0f;
		public void SetTexture(string name, Texture value) { }
		public Texture GetTexture(string name) => mainTexture;
		/// <summary>
		/// This stub always gives false, where Unity gives true for properties the material's
		/// shader declares.
		/// </summary>
		public bool HasProperty(string name) => false;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public Bounds bounds { get; set; }
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; }
		public void RecalculateBounds() { }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
		public Object[] allAssets => asset == null ? new Object[0] : new[] { asset };
	}
	public class AssetBundleCreateRequest : AsyncOperation { public AssetBundle assetBundle { get; internal set; } }

	// A downloaded bundle is not unpacked: its assets come out blank, as Resources.Load gives them.
	public class AssetBundle : Object
	{
		public Object mainAsset => LoadAsset(name);
		/// <summary>
		/// This stub gives true for any name, where Unity checks that the bundle holds the asset.
		/// </summary>
		public bool Contains(string assetName) => true;
		public string[] GetAllAssetNames() => new string[0];
		public Object LoadAsset(string assetName) => LoadAsset(assetName, typeof(GameObject));
		public Object LoadAsset(string assetName, Type type) => type == typeof(TextAsset) ? Resources.Load<TextAsset>(assetName) ?? new TextAsset { name = assetName } : Resources.Load(name + "/" + assetName, type);
		public T LoadAsset<T>(string assetName) where T : Object => (T)LoadAsset(assetName, typeof(T));
		public Object Load(string assetName) => LoadAsset(assetName);
		public Object Load(string assetName, Type type) => LoadAsset(assetName, type);
		public AssetBundleRequest LoadAssetAsync(string assetName, Type type) => new AssetBundleRequest { asset = LoadAsset(assetName, type) };
		public AssetBundleRequest LoadAssetAsync<T>(string assetName) where T : Object => LoadAssetAsync(assetName, typeof(T));
		public Object[] LoadAllAssets() => new Object[0];
		public T[] LoadAllAssets<T>() where T : Object => new T[0];
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
		public static AssetBundle LoadFromMemory(byte[] binary) => new AssetBundle { name = "bundle" };
		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) => new AssetBundleCreateRequest { assetBundle = LoadFromMemory(binary) };
		public static AssetBundle LoadFromFile(string path) => new AssetBundle { name = System.IO.Path.GetFileNameWithoutExtension(path) };
		public static AssetBundle CreateFromMemoryImmediate(byte[] binary) => LoadFromMemory(binary);
	}
}
