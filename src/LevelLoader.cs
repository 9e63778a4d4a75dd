using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Runs the in-game scene. Once the buildings catalogue is loaded (BuildingsInfoLoader sits on the
/// same object) it reads the level file named by the params object and builds every element
/// through LevelElementFactory. Each frame it then ticks the managers that have no component of
/// their own, and it shows the end-of-level panel once the objectives are met.
/// </summary>
public class LevelLoader : MonoBehaviour
{
	public static LevelLoader Instance { get; private set; }

	private ParamsObject mParams;
	private int mCurrentLevel;
	private bool mStarted = false;
	private bool mBuildingsInfoLoaded = false;
	private bool mLevelBuilt = false;
	private bool mEndOfLevelShown = false;

	void Awake()
	{
		Instance = this;
		mParams = LoadLevelHelper.GetOrCreateParamObject();
		mCurrentLevel = mParams.mLevelToLoad;
		// The level plays in the selected content's episode, also when it was started straight
		// from the command line, before anything set the episodes up.
		if (ProgressManager.Episodes.Count == 0)
		{
			ProgressManager.Init();
		}
		ProgressManager.SetCurrentEpisode(EpisodesManager.Instance.SelectedContent.ProductIdentifier);
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public int GetCurrentLevel()
	{
		return mCurrentLevel;
	}

	/// <summary>
	/// Sent by BuildingsInfoLoader, possibly before Start; the level is built when both happened,
	/// so every object of the scene exists by then.
	/// </summary>
	void BuildingsInfoLoaderCompleted()
	{
		mBuildingsInfoLoaded = true;
		if (mStarted && !mLevelBuilt)
		{
			BuildLevel();
		}
	}

	void Start()
	{
		mStarted = true;
		if (mBuildingsInfoLoaded && !mLevelBuilt)
		{
			BuildLevel();
		}
	}

	private string ReadLevelFile()
	{
		if (mParams.mLoadLevelFromLocalFile)
		{
			return File.ReadAllText(mParams.mFilePath);
		}
		if (ConfigSwitcher.IsLoadFromSVN || ConfigSwitcher.IsLevelEditor)
		{
			return File.ReadAllText(SVNUtils.LevelPath(mCurrentLevel));
		}
		TextAsset asset = AssetLoader.Load<TextAsset>("Levels/" + mCurrentLevel);
		if (asset == null)
		{
			Debug.LogError("Level file not found: Levels/" + mCurrentLevel);
			return string.Empty;
		}
		return asset.text;
	}

	/// <summary>
	/// Each section inside the optional LEVEL section is one element: its values are gathered by
	/// name and handed to the factory when the section ends.
	/// </summary>
	private void BuildLevel()
	{
		mLevelBuilt = true;
		LevelElementFactory.ResetFactory();

		Dictionary<string, Node> element = null;
		foreach (Node node in ConfigManager.getConfig(ReadLevelFile()))
		{
			if (node is BeginSectionNode)
			{
				if (node.name != "LEVEL")
				{
					element = new Dictionary<string, Node>();
				}
			}
			else if (node is EndSectionNode)
			{
				if (element != null)
				{
					LevelElementFactory.CreateLevelElement(element);
					element = null;
				}
			}
			else if (element != null)
			{
				element[node.name] = node;
			}
		}

		// The HUD shows the level's resources and objectives, so it is built once they exist.
		GameObject resourceGUI = GameObject.Find("ResourceGUI");
		if (resourceGUI != null)
		{
			resourceGUI.GetComponent<ResourceGUI>().Init();
		}

		// In game the factory only collects the static decors; they are drawn here.
		foreach (LevelElementFactory.DecorElement decor in LevelElementFactory.DecorElements)
		{
			if (decor.spriteInfo == null)
			{
				Debug.LogWarning("Unknown decor sprite");
				continue;
			}
			LevelElementFactory.CreateDecorsElement(decor.spriteInfo.name, decor.x, decor.y, decor.layer);
		}

		// A continued game skipped the file's buildings; they come back from the save, and the
		// tutorial does not start again over the restored city.
		bool continueGame = mParams.mContinueGame && !ConfigSwitcher.IsLevelEditor;
		if (continueGame)
		{
			SceneSerializer.GetInstance().LoadGame();
		}

		// Joins each obstacle to the roads it cuts and marks which buildings can be reached.
		BuildingManager.Instance().UpdateAccessibleBuildings();

		EclipseHandler.OnLevelWasLoaded(mCurrentLevel);
		if (continueGame)
		{
			ScenarioManager.ResetScenario();
		}
		else
		{
			ScenarioManager.OnLevelWasLoaded(mCurrentLevel);
		}
	}

	void Update()
	{
		if (!mLevelBuilt)
		{
			return;
		}

		BuildingManager.Instance().Update();
		CharacterManager.Instance().Update();
		EclipseHandler.Instance().Update();
		ScenarioManager.Update();
		ObjectiveManager.Update();

		if (ObjectiveManager.LevelCompleted && !mEndOfLevelShown && !ConfigSwitcher.IsLevelEditor)
		{
			mEndOfLevelShown = true;
			GameObject endOfLevel = new GameObject("EndOfLevelHandler");
			endOfLevel.AddComponent<EndOfLevelHandler>();
			// The panel starts above the screen (EndOfLevelHandler.Start) and drops to the middle
			// of it well before its buttons come (4.7 s).
			TweenPositionObject drop = new TweenPositionObject();
			drop.delay = 0.5f;
			drop.totalTime = 1.0f;
			drop.ease = Ease.EaseOutSine;
			drop.tweenValue = new Vector3(524.0f, -384.0f, -820.0f);
			endOfLevel.AddComponent<UnityTween>().positions = new TweenPositionObject[] { drop };
		}
	}
}
