using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Draws the sprites of one sheet as one mesh of quads with the sheet's material, in the order
/// SpriteDrawLayerComparer gives (draw layer, then Z from far to near). It advances the sprites'
/// animations in Update and rebuilds the mesh in LateUpdate when a sprite changed.
/// </summary>
public class SpriteManager : MonoBehaviour
{
	public Material material;

	private List<Sprite> mSprites = new List<Sprite>();
	private Mesh mMesh;
	private int mRenderQueue = 0;
	private bool mAutoUpdateBounds = false;
	private bool mDuplicateOnCreate = false;
	private bool mForceDisabledRenderers = false;
	private bool mDirty = false;

	public SpriteManagerInfo Infos { get; set; }

	/// <summary>
	/// allocBlock is the number of sprites room is made for at once; with duplicateOnCreate each
	/// sprite gets a manager of its own (see SpriteSet).
	/// </summary>
	public void Init(Material mat, int allocBlock, bool autoUpdateBounds, bool duplicateOnCreate)
	{
		material = mat;
		EclipseHandler.Instance().RegisterMaterial(material);
		mSprites.Capacity = allocBlock;
		mAutoUpdateBounds = autoUpdateBounds;
		mDuplicateOnCreate = duplicateOnCreate;
		mMesh = gameObject.AddComponent<MeshFilter>().mesh;
		gameObject.AddComponent<MeshRenderer>();
		renderer.material = material;
		material.renderQueue = mRenderQueue;
		renderer.enabled = !mForceDisabledRenderers;
	}

	public bool DuplicateOnCreateSprite()
	{
		return mDuplicateOnCreate;
	}

	public Sprite InstantiateSprite(SpriteInfo info)
	{
		Sprite sprite = new Sprite(this, info);
		mSprites.Add(sprite);
		if (info.UseZManager)
			ZManager.AddGameObject(sprite.GetGameObject(), sprite);
		return sprite;
	}

	internal void RemoveSprite(Sprite sprite)
	{
		mSprites.Remove(sprite);
		mDirty = true;
	}

	internal void SetDirty()
	{
		mDirty = true;
	}

	public void SetRenderQueue(int renderQueue)
	{
		mRenderQueue = renderQueue;
		if (material != null)
			material.renderQueue = renderQueue;
	}

	public int GetRenderQueue()
	{
		return mRenderQueue;
	}

	/// <summary>
	/// Hides or shows the whole sheet, whatever its sprites' own hidden flags say.
	/// </summary>
	public bool forceDisabledrenderers
	{
		set
		{
			mForceDisabledRenderers = value;
			if (renderer != null)
				renderer.enabled = !value;
		}
	}

	/// <summary>
	/// Frees every sprite of the sheet.
	/// </summary>
	public void Clear()
	{
		foreach (Sprite sprite in mSprites.ToArray())
			sprite.FreeSprite();
		if (mMesh != null)
			mMesh.Clear();
	}

	private void Update()
	{
		// A copy, since an animation's completion delegate may create or free sprites.
		float deltaTime = Time.deltaTime;
		foreach (Sprite sprite in mSprites.ToArray())
			sprite.StepAnim(deltaTime);
	}

	private void LateUpdate()
	{
		ZManager.UpdateZ(this);
		if (!mDirty || mMesh == null)
			return;
		mDirty = false;

		List<Sprite> visible = mSprites.FindAll(delegate(Sprite s) { return !s.hidden; });
		visible.Sort(new SpriteDrawLayerComparer());
		Vector3[] vertices = new Vector3[visible.Count * 4];
		Vector2[] uvs = new Vector2[visible.Count * 4];
		Color[] colors = new Color[visible.Count * 4];
		int[] triangles = new int[visible.Count * 6];
		for (int i = 0; i < visible.Count; i++)
		{
			int v = i * 4;
			Sprite sprite = visible[i];
			System.Array.Copy(sprite.Vertices, 0, vertices, v, 4);
			Rect uv = sprite.CurrentUV;
			uvs[v] = new Vector2(uv.xMin, uv.yMax);
			uvs[v + 1] = new Vector2(uv.xMin, uv.yMin);
			uvs[v + 2] = new Vector2(uv.xMax, uv.yMin);
			uvs[v + 3] = new Vector2(uv.xMax, uv.yMax);
			colors[v] = colors[v + 1] = colors[v + 2] = colors[v + 3] = sprite.color;
			int t = i * 6;
			triangles[t] = v;
			triangles[t + 1] = v + 3;
			triangles[t + 2] = v + 1;
			triangles[t + 3] = v + 3;
			triangles[t + 4] = v + 2;
			triangles[t + 5] = v + 1;
		}
		mMesh.Clear();
		mMesh.vertices = vertices;
		mMesh.uv = uvs;
		mMesh.colors = colors;
		mMesh.triangles = triangles;
		if (mAutoUpdateBounds)
			mMesh.RecalculateBounds();
	}
}
