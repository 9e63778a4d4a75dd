// Stands in for Resources (files under Host.ResourcesRoot, prefabs and assets registered by the Player, blank placeholders for art), the asset types TextAsset/Texture/Texture2D/RenderTexture/MovieTexture/Font/Shader, and WWW on file://.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		internal static Dictionary<string, Object> sPlaceholders = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		/// <summary>
		/// A missing asset gives a placeholder here when it is art under an existing folder, cached
		/// by type and path so repeated loads return the same object; Unity returns null for any
		/// asset it cannot find.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			Object o = Host.LoadRegistered(path);
			if (o != null && type.IsInstanceOfType(o)) return o;
			string file = Path.Combine(Host.ResourcesRoot, path);
			if (type.IsAssignableFrom(typeof(TextAsset)))
				foreach (string ext in new string[] { ".txt", ".bytes", ".xml" })
					if (File.Exists(file + ext)) return new TextAsset(File.ReadAllBytes(file + ext)) { name = Path.GetFileName(path) };
			if (!IsArt(type) || !InExistingFolder(path)) return null;
			if (type == typeof(Texture)) type = typeof(Texture2D);
			string key = type.Name + ":" + path;
			if (!sPlaceholders.TryGetValue(key, out o) || o == null)
			{
				o = (Object)Activator.CreateInstance(type, true);
				o.name = Path.GetFileName(path);
				Texture2D tex = o as Texture2D;
				if (tex != null && File.Exists(file + ".png")) tex.LoadImage(File.ReadAllBytes(file + ".png"));
				sPlaceholders[key] = o;
			}
			return o;
		}
		// Placeholders stand for art missing from folders that exist: the path's top two folders must be
		// there ("Platform/Common/..." gives one, "Platform/PCMac/..." gives null when that folder is absent).
		static bool InExistingFolder(string path)
		{
			string[] parts = path.Split('/');
			int depth = Math.Min(2, parts.Length - 1);
			return Directory.Exists(Path.Combine(Host.ResourcesRoot, string.Join("/", parts, 0, depth)));
		}
		static bool IsArt(Type t)
		{
			return typeof(Texture).IsAssignableFrom(t) || t == typeof(Material) || t == typeof(Font) || t == typeof(AudioClip)
				|| t == typeof(AnimationClip) || t == typeof(Shader) || t == typeof(GUISkin) || t == typeof(Mesh);
		}
		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		/// <summary>
		/// Only .txt files in the folder are listed, so this finds text assets and placeholders
		/// named after them; Unity's LoadAll returns every asset in the folder.
		/// </summary>
		public static Object[] LoadAll(string path, Type type)
		{
			List<Object> found = new List<Object>();
			string dir = Path.Combine(Host.ResourcesRoot, path);
			if (Directory.Exists(dir))
				foreach (string f in Directory.GetFiles(dir, "*.txt"))
				{
					Object o = Load(path + "/" + Path.GetFileNameWithoutExtension(f), type);
					if (o != null) found.Add(o);
				}
			return found.ToArray();
		}
		/// <summary>
		/// Completes at once and frees nothing, unlike Unity's, which runs asynchronously and
		/// unloads unreferenced assets.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { mDone = true }; }
		// As the engine does after a non-additive level load: the loaded assets (placeholders and built prefabs)
		// that no field of the surviving objects reaches are let go, so the next Load reads them afresh.
		internal static void UnloadUnheld(List<GameObject> survivors)
		{
			HashSet<object> held = new HashSet<object>(ReferenceEqualityComparer.Instance);
			Hold(survivors, held);
			foreach (Dictionary<string, Object> cache in new Dictionary<string, Object>[] { sPlaceholders, Host.sBuilt })
				foreach (string key in new List<string>(cache.Keys))
					if (!held.Contains(cache[key])) cache.Remove(key);
		}
		static void Hold(object o, HashSet<object> held)
		{
			if (o == null || o is string || o.GetType().IsPrimitive || o is Object && !(Object)o || !held.Add(o)) return;
			Type t = o.GetType();
			if (o is Delegate) foreach (Delegate d in ((Delegate)o).GetInvocationList()) Hold(d.Target, held);
			else if (o is IDictionary) foreach (DictionaryEntry e in (IDictionary)o) { Hold(e.Key, held); Hold(e.Value, held); }
			else if (o is IEnumerable && (t.IsArray || t.Assembly == typeof(object).Assembly)) foreach (object e in (IEnumerable)o) Hold(e, held);
			else if (t.IsValueType || t.Assembly != typeof(object).Assembly)
				for (; t != null; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) Hold(f.GetValue(o), held);
		}
		/// <summary>
		/// Does nothing here; Unity frees the asset's memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
	}

	public class TextAsset : Object
	{
		byte[] mBytes;
		public TextAsset() { mBytes = new byte[0]; }
		internal TextAsset(byte[] bytes) { mBytes = bytes; }
		public string text { get { return Encoding.UTF8.GetString(mBytes).TrimStart('\uFEFF'); } }
		public byte[] bytes { get { return mBytes; } }
	}

	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum TextureFormat
	{
		Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13,
		PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33, ETC_RGB4 = 34, ATC_RGB4 = 35, ATC_RGBA8 = 36, BGRA32 = 37
	}
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7 }

	public class Texture : Object
	{
		internal int mWidth = 256, mHeight = 256;
		public virtual int width { get { return mWidth; } set { mWidth = value; } }
		public virtual int height { get { return mHeight; } set { mHeight = value; } }
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; }
		public float mipMapBias { get; set; }
	}

	// Holds its pixels (or the image bytes it was loaded from); width and height come from the PNG/JPEG header.
	public class Texture2D : Texture
	{
		Color[] mPixels;
		byte[] mImage;
		TextureFormat mFormat = TextureFormat.ARGB32;
		public Texture2D() { }
		public Texture2D(int width, int height) { mWidth = width; mHeight = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { mWidth = width; mHeight = height; mFormat = format; }
		public TextureFormat format { get { return mFormat; } }
		/// <summary>
		/// Always 1 here; Unity reports the texture's real mip level count.
		/// </summary>
		public int mipmapCount { get { return 1; } }
		internal override Object CloneAsset()
		{
			Texture2D t = (Texture2D)base.CloneAsset();
			if (mPixels != null) t.mPixels = (Color[])mPixels.Clone();
			return t;
		}
		Color[] Pixels { get { if (mPixels == null || mPixels.Length != mWidth * mHeight) { mPixels = new Color[mWidth * mHeight]; } return mPixels; } }
		public Color GetPixel(int x, int y) { return Pixels[Mathf.Clamp(y, 0, mHeight - 1) * mWidth + Mathf.Clamp(x, 0, mWidth - 1)]; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < mWidth && y < mHeight) Pixels[y * mWidth + x] = c; mImage = null; }
		public Color[] GetPixels() { return (Color[])Pixels.Clone(); }
		public Color[] GetPixels(int mip) { return GetPixels(); }
		public Color[] GetPixels(int x, int y, int w, int h)
		{
			Color[] r = new Color[w * h];
			for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) r[j * w + i] = GetPixel(x + i, y + j);
			return r;
		}
		public void SetPixels(Color[] colors) { SetPixels(0, 0, mWidth, mHeight, colors, 0); }
		public void SetPixels(Color[] colors, int mip) { SetPixels(colors); }
		public void SetPixels(int x, int y, int w, int h, Color[] colors) { SetPixels(x, y, w, h, colors, 0); }
		public void SetPixels(int x, int y, int w, int h, Color[] colors, int mip)
		{
			for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) SetPixel(x + i, y + j, colors[j * w + i]);
		}
		/// <summary>
		/// Reads nothing here; Unity copies pixels from the active render target into the texture.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public bool Resize(int width, int height) { mWidth = width; mHeight = height; mPixels = null; return true; }
		public void Compress(bool highQuality) { }
		/// <summary>
		/// Only the PNG or JPEG header's width and height are read and the pixels are left at
		/// default colors, whereas Unity decodes the image into the texture.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			int w = 0, h = 0;
			if (data.Length > 24 && data[0] == 0x89 && data[1] == 'P')
			{
				w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			else if (data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				for (int i = 2; i + 8 < data.Length;)
				{
					if (data[i] != 0xFF) { i++; continue; }
					int marker = data[i + 1];
					if (marker >= 0xC0 && marker <= 0xC3) { h = (data[i + 5] << 8) | data[i + 6]; w = (data[i + 7] << 8) | data[i + 8]; break; }
					i += 2 + ((data[i + 2] << 8) | data[i + 3]);
				}
			}
			if (w <= 0 || h <= 0) { mWidth = mHeight = 8; mImage = null; return false; }
			mWidth = w; mHeight = h; mPixels = null; mImage = data;
			return true;
		}
		// The bytes it was loaded from; no encoder for pixels set in code.
		public byte[] EncodeToPNG() { return mImage ?? new byte[0]; }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture() { }
		public RenderTexture(int width, int height, int depth) { mWidth = width; mHeight = height; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { mWidth = width; mHeight = height; this.format = format; }
		public RenderTextureFormat format { get; set; }
		public int depth { get; set; }
		public bool isPowerOfTwo { get; set; }
		public static RenderTexture active { get; set; }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) { return new RenderTexture(width, height, depthBuffer, format); }
		public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
		public static void ReleaseTemporary(RenderTexture temp) { }
		public bool Create() { return true; }
		public void Release() { }
		public bool IsCreated() { return true; }
	}

	// Plays for its duration (1 s for a placeholder) on the unscaled clock.
	public class MovieTexture : Texture
	{
		float mStart = -1f;
		public AudioClip audioClip = new AudioClip();
		public float duration = 1f;
		public bool loop { get; set; }
		public bool isReadyToPlay { get { return true; } }
		public bool isPlaying { get { return mStart >= 0f && (loop || Time.realtimeSinceStartup - mStart < duration); } }
		public void Play() { mStart = Time.realtimeSinceStartup; }
		public void Stop() { mStart = -1f; }
		public void Pause() { mStart = -1f; }
	}

	public class Font : Object
	{
		public Material material { get; set; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Gives a new shader for any name, where Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public int renderQueue { get { return 2000; } }
		public bool isSupported { get { return true; } }
	}

	// A file:// request completes at once (the code busy-waits on isDone); anything else fails at once.
	public class WWW : YieldInstruction, IDisposable
	{
		byte[] mBytes = new byte[0];
		public readonly string url;
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public WWW(string url)
		{
			this.url = url;
			if (!url.StartsWith("file://")) { error = "Could not resolve host: no network (headless)"; return; }
			string path = Uri.UnescapeDataString(url.Substring("file://".Length));
			if (File.Exists(path)) mBytes = File.ReadAllBytes(path);
			else error = "Couldn't open file " + path;
		}
		public string text { get { return Encoding.UTF8.GetString(mBytes).TrimStart('\uFEFF'); } }
		public byte[] bytes { get { return mBytes; } }
		public Texture2D texture { get { Texture2D t = new Texture2D(2, 2); t.LoadImage(mBytes); t.name = Path.GetFileName(url); return t; } }
		public MovieTexture movie { get { return new MovieTexture { name = Path.GetFileName(url) }; } }
		public AudioClip audioClip { get { return GetAudioClip(true); } }
		public AudioClip GetAudioClip(bool threeD) { return new AudioClip { name = Path.GetFileNameWithoutExtension(url) }; }
		public AudioClip GetAudioClip(bool threeD, bool stream) { return GetAudioClip(threeD); }
		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(mBytes); }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public void Dispose() { }
	}
}
