using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One entry of Configs/SpriteSetList: NAME is the asset path of the sheet config (for example
/// SpriteSheets/gui, whose texture is SpriteSets/gui), RENDERQUEUE the material's render queue (the
/// transparent queue by default) and NOBATCHING = true gives every sprite of the sheet a manager
/// of its own. The sheet's SpriteManager is created on first use.
/// </summary>
public class SpriteManagerInfo
{
	/// <summary>
	/// Sheets are the same when their names are.
	/// </summary>
	public class Comparer : IEqualityComparer<SpriteManagerInfo>
	{
		public bool Equals(SpriteManagerInfo x, SpriteManagerInfo y)
		{
			return x.name == y.name;
		}

		public int GetHashCode(SpriteManagerInfo obj)
		{
			return obj.name.GetHashCode();
		}
	}

	private const int ALLOC_BLOCK = 32;
	private const int TRANSPARENT_QUEUE = 3000;
	private const string SHADER = "Shaders/Sprite";

	private List<SpriteInfo> mSpriteInfos = new List<SpriteInfo>();
	private bool mNoBatching;

	public string name;
	public int renderQueue = TRANSPARENT_QUEUE;
	public float Scale { get; set; }
	public SpriteManager manager { get; set; }

	public SpriteManagerInfo(IDictionary<string, string> settings)
	{
		Scale = 1f;
		name = settings["NAME"];
		if (settings.ContainsKey("RENDERQUEUE"))
			renderQueue = int.Parse(settings["RENDERQUEUE"]);
		mNoBatching = settings.ContainsKey("NOBATCHING") && bool.Parse(settings["NOBATCHING"]);
	}

	public IEnumerable<SpriteInfo> SpriteInfos { get { return mSpriteInfos; } }

	public void Add(SpriteInfo spriteInfo)
	{
		mSpriteInfos.Add(spriteInfo);
	}

	public SpriteManager ManagerInstance
	{
		get
		{
			// A manager destroyed with its scene compares equal to null and is made again.
			if (manager == null)
			{
				GameObject go = new GameObject(name);
				manager = go.AddComponent<SpriteManager>();
				manager.Infos = this;
				manager.SetRenderQueue(renderQueue);
				Material material = new Material(AssetLoader.Load<Shader>(SHADER));
				material.mainTexture = AssetLoader.Load<Texture>("SpriteSets/" + name.Substring(name.LastIndexOf('/') + 1));
				manager.Init(material, ALLOC_BLOCK, true, mNoBatching);
				UpdateFilterMode();
			}
			return manager;
		}
	}

	/// <summary>
	/// A sheet drawn at its own pixel size keeps its texels sharp; a scaled sheet is filtered.
	/// </summary>
	public void UpdateFilterMode()
	{
		if (manager == null || manager.material.mainTexture == null)
			return;
		manager.material.mainTexture.filterMode = (Scale == 1f) ? FilterMode.Point : FilterMode.Bilinear;
	}
}
