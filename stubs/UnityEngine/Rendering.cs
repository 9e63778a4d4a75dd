// Stands in for Renderer/MeshRenderer/LineRenderer, Material, TextMesh, GUIElement/GUIText, Mesh and MeshFilter: data holders, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();
		Dictionary<string, Color> mColors = new Dictionary<string, Color>();
		Dictionary<string, float> mFloats = new Dictionary<string, float>();
		Dictionary<string, Vector2> mScales = new Dictionary<string, Vector2>(), mOffsets = new Dictionary<string, Vector2>();
		int mRenderQueue = -1;

		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { CopyPropertiesFromMaterial(source); shader = source.shader; mRenderQueue = source.mRenderQueue; name = source.name; }
		/// <summary>
		/// The contents string is ignored here, giving a material with no shader, unlike Unity,
		/// which builds a shader from that source.
		/// </summary>
		public Material(string contents) { }
		internal override Object CloneAsset() { return new Material(this); }

		public Shader shader { get; set; }
		public int renderQueue { get { return mRenderQueue >= 0 ? mRenderQueue : shader != null ? shader.renderQueue : 2000; } set { mRenderQueue = value; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		public void SetColor(string propertyName, Color c) { mColors[propertyName] = c; }
		public Color GetColor(string propertyName) { Color c; return mColors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetTexture(string propertyName, Texture t) { mTextures[propertyName] = t; }
		public Texture GetTexture(string propertyName) { Texture t; return mTextures.TryGetValue(propertyName, out t) ? t : null; }
		public void SetTextureScale(string propertyName, Vector2 s) { mScales[propertyName] = s; }
		public Vector2 GetTextureScale(string propertyName) { Vector2 v; return mScales.TryGetValue(propertyName, out v) ? v : Vector2.one; }
		public void SetTextureOffset(string propertyName, Vector2 o) { mOffsets[propertyName] = o; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return mOffsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
		public void SetFloat(string propertyName, float f) { mFloats[propertyName] = f; }
		public float GetFloat(string propertyName) { float f; return mFloats.TryGetValue(propertyName, out f) ? f : 0f; }
		public bool HasProperty(string propertyName)
		{
			// _MainTex and _Color are reported as present whatever the shader is in this stub,
			// unlike Unity, where the answer depends on the shader's properties.
			return propertyName == "_MainTex" || propertyName == "_Color" || mTextures.ContainsKey(propertyName) || mColors.ContainsKey(propertyName) || mFloats.ContainsKey(propertyName);
		}
		public void CopyPropertiesFromMaterial(Material m)
		{
			mTextures = new Dictionary<string, Texture>(m.mTextures);
			mColors = new Dictionary<string, Color>(m.mColors);
			mFloats = new Dictionary<string, float>(m.mFloats);
			mScales = new Dictionary<string, Vector2>(m.mScales);
			mOffsets = new Dictionary<string, Vector2>(m.mOffsets);
		}
	}

	// material is a per-renderer copy of sharedMaterial made on first use, as in the engine (a blank one when there is none).
	public class Renderer : Component
	{
		Material mShared;
		[NonSerialized] bool mOwnsMaterial;
		bool mEnabled = true;
		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
		public int lightmapIndex { get; set; }
		/// <summary>
		/// Here visibility means enabled and active in the hierarchy, unlike Unity, where it means
		/// some camera renders the object.
		/// </summary>
		public bool isVisible { get { return mEnabled && gameObject.activeInHierarchy; } }
		public Material sharedMaterial { get { return mShared; } set { mShared = value; mOwnsMaterial = false; } }
		public Material material
		{
			get
			{
				if (!mOwnsMaterial || mShared == null)
				{
					mShared = mShared != null ? new Material(mShared) { name = mShared.name + " (Instance)" } : new Material();
					mOwnsMaterial = true;
				}
				return mShared;
			}
			set { mShared = value; mOwnsMaterial = true; }
		}
		/// <summary>
		/// Only one material slot exists in this stub: extra array entries are dropped, unlike
		/// Unity, which keeps one material per submesh.
		/// </summary>
		public Material[] sharedMaterials { get { return mShared != null ? new Material[] { mShared } : new Material[0]; } set { sharedMaterial = value.Length > 0 ? value[0] : null; } }
		public Material[] materials { get { return new Material[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }
		internal override void OnCloned() { mOwnsMaterial = false; }

		// TextMesh text is measured by its length; a mesh by its vertices; otherwise a unit quad scaled by the transform.
		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 s = t.lossyScale;
				TextMesh tm = GetComponent<TextMesh>();
				if (tm != null) return tm.MeasureBounds();
				MeshFilter mf = GetComponent<MeshFilter>();
				if (mf != null && mf.sharedMesh != null && mf.sharedMesh.vertices.Length > 0)
				{
					Bounds mb = mf.sharedMesh.bounds;
					Bounds b = new Bounds(t.TransformPoint(mb.center), Vector3.zero);
					b.Encapsulate(t.TransformPoint(mb.min));
					b.Encapsulate(t.TransformPoint(mb.max));
					return b;
				}
				return new Bounds(t.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0));
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		Vector3[] mPositions = new Vector3[0];
		public bool useWorldSpace { get; set; }
		public void SetVertexCount(int count) { Array.Resize(ref mPositions, count); }
		public void SetPosition(int index, Vector3 position) { mPositions[index] = position; }
		public void SetWidth(float start, float end) { }
		public void SetColors(Color start, Color end) { }
		internal override void OnCloned() { base.OnCloned(); mPositions = (Vector3[])mPositions.Clone(); }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Font font;
		public int fontSize;
		public float characterSize = 1f;
		public float lineSpacing = 1f;
		public float tabSize = 4f;
		public float offsetZ;
		public TextAnchor anchor = TextAnchor.UpperLeft;
		public TextAlignment alignment = TextAlignment.Left;
		public FontStyle fontStyle;
		public Color color = Color.white;
		public bool richText = true;

		// A line is (fontSize or 16)/10 * characterSize high and a character half as wide, scaled by the transform; the anchor places the box.
		internal Bounds MeasureBounds()
		{
			string[] lines = (text ?? string.Empty).Split('\n');
			int longest = 0;
			foreach (string l in lines) longest = Math.Max(longest, l.Length);
			Vector3 s = transform.lossyScale;
			float h = (fontSize > 0 ? fontSize : 16) * 0.1f * characterSize;
			Vector3 size = new Vector3(Math.Abs(longest * h * 0.5f * s.x), Math.Abs(lines.Length * h * lineSpacing * s.y), 0);
			int a = (int)anchor;
			Vector3 c = transform.position + new Vector3((1 - a % 3) * size.x * 0.5f, (a / 3 - 1) * size.y * 0.5f, 0);
			return new Bounds(c, size);
		}
	}

	public class GUIElement : Behaviour
	{
		public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
		/// <summary>
		/// The rect is zero-size in this stub, unlike Unity, whose screen rect covers the drawn
		/// text or texture.
		/// </summary>
		public Rect GetScreenRect() { Vector3 p = transform.position; return new Rect(p.x * Screen.width, p.y * Screen.height, 0, 0); }
	}

	public class GUIText : GUIElement
	{
		public string text = string.Empty;
		public Material material = new Material();
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public Vector2 pixelOffset;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public float lineSpacing = 1f;
		public bool richText = true;
		public Color color = Color.white;
		internal override void OnCloned() { material = new Material(material); }
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = Color.gray;
		public Rect pixelInset;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector4[] tangents = new Vector4[0];
		public Vector2[] uv = new Vector2[0];
		public Vector2[] uv2 = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public Bounds bounds;
		public int subMeshCount { get; set; }
		public int vertexCount { get { return vertices.Length; } }
		public Color32[] colors32 { get { return Array.ConvertAll(colors, c => (Color32)c); } set { colors = Array.ConvertAll(value, c => (Color)c); } }
		/// <summary>
		/// Tangents are left as they were in this stub, unlike Unity's Clear, which drops all
		/// vertex data.
		/// </summary>
		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; uv2 = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			bounds = b;
		}
		/// <summary>
		/// Normals become zero vectors here, unlike Unity, which computes them from the triangles.
		/// </summary>
		public void RecalculateNormals() { normals = new Vector3[vertices.Length]; }
		public void Optimize() { }
		public void MarkDynamic() { }
		/// <summary>
		/// The submesh index is ignored here, so every submesh shares the one triangle list.
		/// </summary>
		public void SetTriangles(int[] tris, int submesh) { triangles = tris; }
		public int[] GetTriangles(int submesh) { return triangles; }
		internal override Object CloneAsset()
		{
			Mesh m = (Mesh)base.CloneAsset();
			// Normals, tangents and uv2 stay shared with the source mesh here, so writing into one
			// of those arrays changes both, unlike Unity's copy, which is independent.
			m.vertices = (Vector3[])vertices.Clone(); m.uv = (Vector2[])uv.Clone(); m.colors = (Color[])colors.Clone(); m.triangles = (int[])triangles.Clone();
			return m;
		}
	}

	// mesh is a per-filter copy of sharedMesh made on first use, as in the engine.
	public class MeshFilter : Component
	{
		Mesh mShared;
		[NonSerialized] bool mOwnsMesh;
		public Mesh sharedMesh { get { return mShared; } set { mShared = value; mOwnsMesh = false; } }
		public Mesh mesh
		{
			get
			{
				if (!mOwnsMesh) { mShared = mShared != null ? (Mesh)mShared.CloneAsset() : new Mesh(); mOwnsMesh = true; }
				return mShared;
			}
			set { mShared = value; mOwnsMesh = true; }
		}
		internal override void OnCloned() { mOwnsMesh = false; }
	}
}
