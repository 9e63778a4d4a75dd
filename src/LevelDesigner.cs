/*
 * Level editor component kept alive across scene loads, with editing off until the LevelLoader
 * scene arrives and sets mLevelLoaded. While that scene is built, LevelElementFactory fills the
 * element lists and starting resources through the Store calls. Each frame, Update and OnGUI
 * forward to whichever ILevelDesignerState ChangeState made current; the tool tabs and Save appear
 * only once mLocked is true. SaveLevel passes BuildLevelConfig's node list to
 * ConfigManager.saveConfig. That list is one LEVEL section holding starting resources, background,
 * waypoints, connections, buildings, decors, decor anims and objectives, in that order.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The in-game level editor. It is added to the "LevelDesigner" object by the designer menu and
/// survives the load of the LevelLoader scene, where LevelElementFactory hands it every element it
/// creates (the Store* calls). It runs one tool state at a time beside the game view, and writes
/// the level file back from what it holds.
/// </summary>
public class LevelDesigner : MonoBehaviour
{
	/// <summary>
	/// ChangeState calls LeaveState on the old state and EnterState on the new one. Update and
	/// DrawGUI run every frame, but only after a level has loaded; DrawGUI runs after the tool
	/// panel is drawn.
	/// </summary>
	public interface ILevelDesignerState
	{
		void EnterState(LevelDesigner ld);
		void LeaveState(LevelDesigner ld);
		void Update(LevelDesigner ld);
		void DrawGUI(LevelDesigner ld);
	}

	public const string MenuScene = "LevelDesignerMenu";

	/// <summary>
	/// Top-left corner of the tool panel, right of the 1024x768 game view.
	/// </summary>
	public Vector2 DockingPoint = new Vector2(1024, 0);
	public Vector2 Resolution = new Vector2(1024, 768);

	/// <summary>
	/// While false, no tabs and no Save button appear. OnLevelWasLoaded sets it at once for
	/// local-file and no-network levels.
	/// </summary>
	public bool mLocked = false;
	/// <summary>
	/// Hides Save even when the level is locked.
	/// </summary>
	public bool readOnly = false;
	/// <summary>
	/// Shared params object: OnLevelWasLoaded and LevelFilePath read it, and BackToMenu clears its
	/// local-file flag.
	/// </summary>
	public ParamsObject mParams;

	/// <summary>
	/// These lists keep the order in which the factory stored elements, and BuildLevelConfig writes
	/// them back in that order.
	/// </summary>
	public List<Building> mBuildingsList = new List<Building>();
	public List<DecorAnim> mDecorAnimList = new List<DecorAnim>();
	public List<Objective> mObjectiveList = new List<Objective>();
	private List<Sprite> mDecoList = new List<Sprite>();
	private List<RouteEngine.Location> mWayPoints = new List<RouteEngine.Location>();
	private List<RouteEngine.Connection> mConnections = new List<RouteEngine.Connection>();
	private GameObject mBackground;

	/// <summary>
	/// Copied by StoreStartingResoucesInfo and written back unchanged as the STARTINGRESOURCES
	/// element.
	/// </summary>
	public int mGold;
	public int mStones;
	public int mJoy;
	public int mPriests;
	public int mBuilders;
	public int mTime;
	public int mTimerSoundThreshold;
	public int mFoodEgg;
	public int mRockEgg;
	public int mFastUnkownEgg;
	public int mSlowUnknownEgg;

	/// <summary>
	/// Stays false in the menu scene, so no state's Update or DrawGUI runs there.
	/// </summary>
	private bool mLevelLoaded = false;
	private ILevelDesignerState mCurrentState = null;
	private string mMessage = string.Empty;

	/// <summary>
	/// Parallel to mTabs: button i switches to mTabs[i], and the loop runs to mTabs.Length. The
	/// state objects are created once and reused, so a state keeps its fields between visits.
	/// </summary>
	private readonly string[] mTabNames = { "Buildings", "Decor Anims", "Objectives", "Resources" };
	private readonly ILevelDesignerState[] mTabs = { new BuildingPlacementState(), new DecoAnimPlacementState(), new ObjectivesState(), new StartingResourcesState() };
	/// <summary>
	/// Kept outside the tab arrays; it is reached from OnLevelWasLoaded and from the SVN button.
	/// </summary>
	private readonly ILevelDesignerState mSVNState = new SVNState();

	void Awake()
	{
		// Keeps this component through the scene change, so the factory can store elements into
		// it. The params are fetched here because OnLevelWasLoaded reads them.
		DontDestroyOnLoad(gameObject);
		mParams = LoadLevelHelper.GetOrCreateParamObject();
	}

	/// <summary>
	/// A level read from a local file, or any level with -nonetwork, is kept off the repository,
	/// so it is editable at once; a level of the working copy must first be locked (or opened
	/// read-only) in the SVN tab.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		// Loads of any other scene are ignored, so mLevelLoaded is set only once the game scene is
		// up.
		if (Application.loadedLevelName != "LevelLoader")
		{
			return;
		}
		mLevelLoaded = true;
		if (mParams.mLoadLevelFromLocalFile || CommandLineArguments.isNoNetwork())
		{
			mLocked = true;
		}
		else
		{
			ChangeState(mSVNState);
		}
	}

	/// <summary>
	/// Passing null only leaves the current state. Passing the current state again makes it run
	/// LeaveState and then EnterState.
	/// </summary>
	public void ChangeState(ILevelDesignerState state)
	{
		if (mCurrentState != null)
		{
			mCurrentState.LeaveState(this);
		}
		mCurrentState = state;
		if (mCurrentState != null)
		{
			mCurrentState.EnterState(this);
		}
	}

	void Update()
	{
		if (mLevelLoaded && mCurrentState != null)
		{
			mCurrentState.Update(this);
		}
	}

	void OnGUI()
	{
		if (!mLevelLoaded)
		{
			return;
		}
		// A 320x80 panel inset 20 px from DockingPoint; with the default (1024,0) it starts at x
		// 1044, y 20.
		GUILayout.BeginArea(new Rect(DockingPoint.x + 20, DockingPoint.y + 20, 320, 80));
		GUILayout.BeginHorizontal();
		if (mLocked)
		{
			for (int i = 0; i < mTabs.Length; i++)
			{
				if (GUILayout.Button(mTabNames[i]))
				{
					ChangeState(mTabs[i]);
				}
			}
		}
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		// The && chain stops before GUILayout.Button, so the SVN button is neither drawn nor
		// clicked for local-file or no-network levels. These are the same levels OnLevelWasLoaded
		// locks at once.
		if (!mParams.mLoadLevelFromLocalFile && !CommandLineArguments.isNoNetwork() && GUILayout.Button("SVN"))
		{
			ChangeState(mSVNState);
		}
		if (mLocked && !readOnly && GUILayout.Button("Save"))
		{
			SaveLevel();
		}
		if (GUILayout.Button("Back To Menu"))
		{
			BackToMenu();
		}
		GUILayout.EndHorizontal();
		GUILayout.Label(mMessage);
		GUILayout.EndArea();

		// Drawn outside the panel's area, so the state lays out its own screen region.
		if (mCurrentState != null)
		{
			mCurrentState.DrawGUI(this);
		}
	}

	public void BackToMenu()
	{
		// Lets the current state run LeaveState before the scene goes. Clearing the flag means a
		// later level picked in the menu is not read from the old local file.
		ChangeState(null);
		mParams.mLoadLevelFromLocalFile = false;
		LoadLevelHelper.LoadLevel(MenuScene);
		// The menu scene brings a fresh "LevelDesigner" object.
		Destroy(gameObject);
	}

	public string LevelFilePath
	{
		// For a local-file level this is the file it was read from; otherwise it is the SVNUtils
		// path of the level number in the params.
		get { return mParams.mLoadLevelFromLocalFile ? mParams.mFilePath : SVNUtils.LevelPath(mParams.mLevelToLoad); }
	}

	public void SaveLevel()
	{
		// Overwrites the whole file with what the lists hold now, including any changes the tool
		// states made to them.
		ConfigManager.saveConfig(BuildLevelConfig(), LevelFilePath);
		mMessage = "Saved " + LevelFilePath;
	}

	#region Store calls made by LevelElementFactory
	public void StoreStartingResoucesInfo(int gold, int stones, int joy, int priests, int builders, int time, int timerSoundThreshold, int foodEgg, int rockEgg, int fastUnknownEgg, int slowUnknownEgg)
	{
		mGold = gold;
		mStones = stones;
		mJoy = joy;
		mPriests = priests;
		mBuilders = builders;
		mTime = time;
		mTimerSoundThreshold = timerSoundThreshold;
		mFoodEgg = foodEgg;
		mRockEgg = rockEgg;
		mFastUnkownEgg = fastUnknownEgg;
		mSlowUnknownEgg = slowUnknownEgg;
	}

	public void StoreBackgroundInfo(GameObject background)
	{
		mBackground = background;
	}

	public void StoreBuildingInfo(Building building)
	{
		mBuildingsList.Add(building);
	}

	public void StoreDecoInfo(Sprite sprite)
	{
		mDecoList.Add(sprite);
	}

	public void StoreDecoAnimInfo(DecorAnim decorAnim)
	{
		mDecorAnimList.Add(decorAnim);
	}

	public void StoreWayPoints(RouteEngine.Location waypoint)
	{
		mWayPoints.Add(waypoint);
	}

	public void StoreConnections(RouteEngine.Connection connection)
	{
		mConnections.Add(connection);
	}

	public void StoreObjective(Objective objective)
	{
		mObjectiveList.Add(objective);
	}
	#endregion

	#region Level file writer (the reverse of LevelElementFactory)
	/// <summary>
	/// LevelLoader.BuildLevel gathers the values between a section's begin and end by name. The
	/// TYPE value repeats the section name so the element's values carry their own kind.
	/// </summary>
	private static void AddElement(List<Node> config, string type, params ValueNode[] values)
	{
		config.Add(new BeginSectionNode(type));
		config.Add(new StringNode("TYPE", type));
		config.AddRange(values);
		config.Add(new EndSectionNode(type));
	}

	/// <summary>
	/// Texture names are the last part of the asset path the factory loaded.
	/// </summary>
	private string BackgroundTextureName(string slot)
	{
		// Example: a texture named "a/b" gives "b"; a name without '/' gives LastIndexOf -1, so
		// Substring(0) returns the whole name. A slot with no texture gives null.
		Texture texture = mBackground.renderer.material.GetTexture(slot);
		return texture == null ? null : texture.name.Substring(texture.name.LastIndexOf('/') + 1);
	}

	public List<Node> BuildLevelConfig()
	{
		List<Node> config = new List<Node>();
		// BuildLevel skips a LEVEL begin node and ignores its end node, because no element is open
		// at that point.
		config.Add(new BeginSectionNode("LEVEL"));

		AddElement(config, "STARTINGRESOURCES",
			new IntNode("GOLD", mGold), new IntNode("STONES", mStones), new IntNode("JOY", mJoy),
			new IntNode("PRIESTS", mPriests), new IntNode("BUILDERS", mBuilders),
			new IntNode("LEVELTIMEINSECOND", mTime), new IntNode("TIMERSOUNDTHRESHOLD", mTimerSoundThreshold),
			new IntNode("FOODEGG", mFoodEgg), new IntNode("ROCKEGG", mRockEgg),
			new IntNode("UNKNOWNFASTEGG", mFastUnkownEgg), new IntNode("UNKNOWNSLOWEGG", mSlowUnknownEgg));

		if (mBackground != null)
		{
			List<ValueNode> values = new List<ValueNode>();
			values.Add(new StringNode("GROUND", BackgroundTextureName("_MainTex")));
			values.Add(new StringNode("ROAD", BackgroundTextureName("_TileTex")));
			// Water is optional: with no texture in that slot the WATER key is left out, while
			// GROUND and ROAD are always written.
			string water = BackgroundTextureName("_WaterTex");
			if (water != null)
			{
				values.Add(new StringNode("WATER", water));
			}
			Vector3 position = mBackground.transform.position;
			values.Add(new FloatNode("POSX", position.x));
			values.Add(new FloatNode("POSY", position.y));
			values.Add(new FloatNode("POSZ", position.z));
			AddElement(config, "BACKGROUND", values.ToArray());
		}

		// Waypoints come before the connections that name them.
		foreach (RouteEngine.Location waypoint in mWayPoints)
		{
			// Waypoints are written before connections, and each connection refers to its two
			// endpoints only by Identifier.
			AddElement(config, "WAYPOINT", new StringNode("ID", waypoint.Identifier), new IntNode("POSX", waypoint.GridPosX), new IntNode("POSY", waypoint.GridPosY));
		}
		foreach (RouteEngine.Connection connection in mConnections)
		{
			AddElement(config, "CONNECTION", new StringNode("LOCATION_1", connection.A.Identifier), new StringNode("LOCATION_2", connection.B.Identifier));
		}

		foreach (Building building in mBuildingsList)
		{
			AddElement(config, "BUILDING", BuildingValues(building).ToArray());
		}

		foreach (Sprite sprite in mDecoList)
		{
			Vector2 position = sprite.GetPosition();
			// The casts truncate toward zero, so a position of 12.7 is saved as 12 and -3.5 as -3.
			AddElement(config, "DECORS", new StringNode("SPRITE", sprite.Name), new IntNode("POSX", (int)position.x), new IntNode("POSY", (int)position.y), new IntNode("LAYER", sprite.drawLayer));
		}

		foreach (DecorAnim decorAnim in mDecorAnimList)
		{
			DecorAnimInfo info = decorAnim.GetAnimInfo();
			AddElement(config, "DECORS_ANIM",
				new StringNode("SPRITE", info.spriteName), new StringNode("ANIM", info.animName),
				new StringNode("ACTIONSOUND", info.actionSoundName), new StringNode("LOOPSOUND", info.loopSoundName),
				new StringNode("RANDOMSOUND", info.randomSoundName),
				new IntNode("RANDOMSOUNDMINFREQUENCY", info.randomSoundMinFrequency), new IntNode("RANDOMSOUNDMAXFREQUENCY", info.randomSoundMaxFrequency),
				new IntNode("POSX", (int)decorAnim.GetSprite().GetPosition().x), new IntNode("POSY", (int)decorAnim.GetSprite().GetPosition().y),
				new IntNode("DESTX", (int)info.destination.x), new IntNode("DESTY", (int)info.destination.y),
				new BoolNode("LOOP", info.loop), new IntNode("MINFREQUENCY", info.minFrequency), new IntNode("MAXFREQUENCY", info.maxFrequency),
				new IntNode("LAYER", info.layer), new FloatNode("SPEED", info.speedVariation));
		}

		foreach (Objective objective in mObjectiveList)
		{
			AddElement(config, "OBJECTIVE", ObjectiveValues(objective));
		}

		config.Add(new EndSectionNode("LEVEL"));
		return config;
	}

	/// <summary>
	/// Instance fields are declared "type:name" in the catalogue and stored as INSTANCE_NAME.
	/// </summary>
	private static List<ValueNode> BuildingValues(Building building)
	{
		// Example: an InstanceFields entry "int:Capacity" gives the key INSTANCE_CAPACITY, read
		// through GetIntInstanceField. The type part is matched case-insensitively, and an entry
		// of any type other than string, int or float adds nothing.
		List<ValueNode> values = new List<ValueNode>();
		values.Add(new StringNode("BUILDINGTYPE", building.GetBuildingInfo().buildingType));
		values.Add(new IntNode("POSX", building.GridPosX));
		values.Add(new IntNode("POSY", building.GridPosY));
		foreach (string field in building.GetBuildingInfo().InstanceFields)
		{
			string[] parts = field.Split(':');
			string key = "INSTANCE_" + parts[1].ToUpper();
			switch (parts[0].ToLower())
			{
				case "string":
					values.Add(new StringNode(key, building.BuildingFunctionnality.GetStringInstanceField(key)));
					break;
				case "int":
					values.Add(new IntNode(key, building.BuildingFunctionnality.GetIntInstanceField(key)));
					break;
				case "float":
					values.Add(new FloatNode(key, building.BuildingFunctionnality.GetFloatInstanceField(key)));
					break;
			}
		}
		return values;
	}

	private static ValueNode[] ObjectiveValues(Objective o)
	{
		// Some keys do not follow the property names: RequiredSpecialBuilding is saved as
		// REQUIRED_PYRAMID and RequiredSmoker as REQUIRED_TEMPLE. A change to these pairs changes
		// the file format.
		return new ValueNode[] {
			new StringNode("DESCRIPTION", o.Description),
			new IntNode("REQUIRED_GOLD", o.RequiredGold), new IntNode("REQUIRED_STONE", o.RequiredStone),
			new IntNode("REQUIRED_JOY", o.RequiredJoy), new IntNode("REQUIRED_BUILDER", o.RequiredBuilder),
			new IntNode("REQUIRED_PRIEST", o.RequiredPriest),
			new IntNode("REQUIRED_HOUSE_LEVEL_1_0", o.RequiredHouseLevel1_0), new IntNode("REQUIRED_HOUSE_LEVEL_1_1", o.RequiredHouseLevel1_1),
			new IntNode("REQUIRED_HOUSE_LEVEL_1_2", o.RequiredHouseLevel1_2), new IntNode("REQUIRED_HOUSE_LEVEL_1_3", o.RequiredHouseLevel1_3),
			new IntNode("REQUIRED_HOUSE_LEVEL_2_0", o.RequiredHouseLevel2_0), new IntNode("REQUIRED_HOUSE_LEVEL_2_1", o.RequiredHouseLevel2_1),
			new IntNode("REQUIRED_HOUSE_LEVEL_2_2", o.RequiredHouseLevel2_2), new IntNode("REQUIRED_HOUSE_LEVEL_2_3", o.RequiredHouseLevel2_3),
			new IntNode("REQUIRED_HOUSE_LEVEL_3_0", o.RequiredHouseLevel3_0), new IntNode("REQUIRED_HOUSE_LEVEL_3_1", o.RequiredHouseLevel3_1),
			new IntNode("REQUIRED_HOUSE_LEVEL_3_2", o.RequiredHouseLevel3_2), new IntNode("REQUIRED_HOUSE_LEVEL_3_3", o.RequiredHouseLevel3_3),
			new IntNode("REQUIRED_HOUSE_LEVEL_4_0", o.RequiredHouseLevel4_0), new IntNode("REQUIRED_HOUSE_LEVEL_4_1", o.RequiredHouseLevel4_1),
			new IntNode("REQUIRED_HOUSE_LEVEL_4_2", o.RequiredHouseLevel4_2), new IntNode("REQUIRED_HOUSE_LEVEL_4_3", o.RequiredHouseLevel4_3),
			new IntNode("REQUIRED_PYRAMID", o.RequiredSpecialBuilding), new IntNode("REQUIRED_QUARRY", o.RequiredQuarry),
			new IntNode("REQUIRED_MARKET", o.RequiredMarket), new IntNode("REQUIRED_TEMPLE", o.RequiredSmoker),
			new IntNode("REQUIRED_CAMPFIRE", o.RequiredCampfire), new IntNode("REQUIRED_MUSICAL_HORN", o.RequiredMusicalHorn),
			new IntNode("REQUIRED_FOUNTAIN", o.RequiredFountain), new IntNode("REQUIRED_GEARS", o.RequiredGears),
			new IntNode("REQUIRED_CRYSTAL", o.RequiredCrystal), new IntNode("REQUIRED_STATUE", o.RequiredStatue),
			new IntNode("REQUIRED_MAMMOTH", o.RequiredMammoth), new IntNode("REQUIRED_TRICERATOPS", o.RequiredTriceratops),
			new IntNode("REQUIRED_BRIDGE_REPAIRED", o.RequiredBridgesRepaired), new IntNode("REQUIRED_ROCK_OBSTACLE", o.RequiredRockObstacle),
			new IntNode("REQUIRED_CARNIVOROUS_PLANT", o.RequiredCarnivorousPlant),
			new IntNode("REQUIRED_FOOD_EGG", o.RequiredFoodEgg), new IntNode("REQUIRED_FAST_EGG", o.RequiredFastEgg),
			new IntNode("REQUIRED_SLOW_EGG", o.RequiredSlowEgg), new IntNode("REQUIRED_STONE_EGG", o.RequiredStoneEgg),
			new IntNode("REQUIRED_TREASURE_PLANT", o.RequiredTreasurePlant), new IntNode("REQUIRED_HIDDEN_TREASURE", o.RequiredHiddenTreasure),
			new IntNode("REQUIRED_SABER_TOOTH_CLEARED", o.RequiredSaberToothCleared), new IntNode("REQUIRED_PORT_ACTIVATED", o.RequiredPortActivated),
			new IntNode("REQUIRED_CROCODILE_CLEARED", o.RequiredCrocodileCleared), new IntNode("REQUIRED_SABER_TOOTH_FED", o.RequiredSaberToothFed),
			new IntNode("REQUIRED_MARKET_DEAL", o.RequiredMarketDeal), new IntNode("REQUIRED_PORT_DEAL", o.RequiredPortDeal),
			new IntNode("REQUIRED_ANY_EGG", o.RequiredAnyEgg),
			new IntNode("REQUIRED_X_GOLD_FROM_MARKET", o.RequiredXGoldFromMarket), new IntNode("REQUIRED_X_GOLD_FROM_TEMPLE", o.RequiredXGoldFromTemple)
		};
	}
	#endregion
}
