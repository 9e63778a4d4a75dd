/*
 * Checks three whole-program paths on the test host: a numbered level loaded through LevelLoader
 * and finished by the cheat, the loading screen holding until its waitable object reports done,
 * and the level designer writing back the level file it read. Each test calls Start first, then
 * steps frames with Host.RunFrames and reads the managers' state. The designer test forces a
 * private static switch by reflection and, in a finally block, sets it back and deletes its
 * temporary file.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Linq;
using UnityEngine;
using Xunit;

public class FlowTests
{
	/// <summary>
	/// Host.Reset clears the objects and state left by an earlier test, and the prefab and scene
	/// registrations needed by the loads and factories are made again, so Start must come before
	/// any load.
	/// </summary>
	private static void Start()
	{
		Host.Reset();
		Prefabs.Register();
		Scenes.Register();
	}

	[Fact]
	public void LevelLoaderBuildsLevelOneFromItsFile()
	{
		Start();
		// As a level button does: the number goes on the params object, then LevelLoader loads.
		LoadLevelHelper.LoadLevel(1);
		// The four frames let the scene change and the level build run before the managers are
		// read.
		Host.RunFrames(4);

		Assert.Equal("LevelLoader", Application.loadedLevelName);
		Assert.Equal(1, LevelLoader.Instance.GetCurrentLevel());
		// These counts come from level 1's file: one big cavern, three building sites, one market,
		// five connections, 200 gold and 50 stone.
		Assert.Single(BuildingManager.Instance().GetBuildingsOfType("bigcavern", false));
		Assert.Equal(3, BuildingManager.Instance().GetBuildingsOfType("building_site", false).Count);
		Assert.Single(BuildingManager.Instance().GetBuildingsOfType("market", false));
		Assert.Equal(5, RouteEngine.RouteEngine.Connections.Count());
		Assert.Equal(200, ResourceManager.Instance().GetGold());
		Assert.Equal(50, ResourceManager.Instance().GetStone());
		Assert.Equal(new[] { "OBJ_L1_HOUSES", "OBJ_L1_GOLD" }, ObjectiveManager.GetObjectives().Select(o => o.Description));
		Assert.False(ObjectiveManager.LevelCompleted);
		// No EndOfLevelHandler exists before completion, so the single handler found after the
		// cheat was created by it.
		Assert.Null(GameObject.Find("EndOfLevelHandler"));

		// The pause menu's cheat meets the objectives: the end-of-level panel comes up once.
		ObjectiveManager.CheatLevelComplete();
		Host.RunFrames(3);
		Assert.Single(Object.FindObjectsOfType(typeof(EndOfLevelHandler)));
	}

	[Fact]
	public void LoadingScreenWaitsForItsWaitablesBeforeItMovesOn()
	{
		Start();
		// DontDestroyOnLoad keeps the waitable alive across the switch to LoadingScreen, so the
		// test can still drive it.
		GameObject loader = new GameObject("Loader", typeof(LoadingScreenWaitableObject));
		Object.DontDestroyOnLoad(loader);
		LoadingScreenWaitableObject waitable = loader.GetComponent<LoadingScreenWaitableObject>();
		// With the default textures asked for, the scene's additive loader is waited for too.
		LoadLevelHelper.LoadLevel("Survey", new List<LoadingScreenWaitableObject> { waitable }, true);
		Host.RunFrames(10);
		Assert.Equal("LoadingScreen", Application.loadedLevelName);

		// Progress at 50 is not enough: the screen stays until done is set.
		waitable.SetProgress(50);
		Host.RunFrames(10);
		Assert.Equal("LoadingScreen", Application.loadedLevelName);

		waitable.SetDoneLoaded(true);
		Host.RunFrames(3);
		Assert.Equal("Survey", Application.loadedLevelName);
		// Once the target scene is up, the LoadingScreenParams object is gone.
		Assert.Null(GameObject.Find("LoadingScreenParams"));
	}

	[Fact]
	public void LevelDesignerWritesBackTheLevelItLoaded()
	{
		Start();
		// The designer build (ISLEVELEDITOR) on a level picked with "Load From File".
		bool unused = ConfigSwitcher.IsLevelEditor;
		FieldInfo editor = typeof(ConfigSwitcher).GetField("_IsLevelEditor", BindingFlags.NonPublic | BindingFlags.Static);
		// The private static field is set to true by reflection; the finally block sets it back to
		// false so later tests run outside designer mode.
		editor.SetValue(null, true);
		string file = Path.GetTempFileName();
		try
		{
			// The level is copied to a temporary file, so SaveLevel writes over the copy and the
			// resource file stays unchanged.
			File.Copy(Host.ResourcesRoot + "/Platform/Common/Levels/1.txt", file, true);
			ParamsObject param = LoadLevelHelper.GetOrCreateParamObject();
			param.mLoadLevelFromLocalFile = true;
			param.mFilePath = file;
			new GameObject("LevelDesigner").AddComponent<LevelDesigner>();
			Application.LoadLevel("LevelLoader");
			Host.RunFrames(3);

			LevelDesigner designer = GameObject.Find("LevelDesigner").GetComponent<LevelDesigner>();
			Assert.True(designer.mLocked);
			Assert.Equal(6, designer.mBuildingsList.Count);
			designer.mGold = 999;
			// Gold goes to 999 and the second of the two objectives is removed, so the saved file
			// must show that gold and a single OBJECTIVE section.
			designer.mObjectiveList.RemoveAt(1);
			designer.SaveLevel();

			List<Node> saved = ConfigManager.getConfig(File.ReadAllText(file));
			Assert.Equal(999, (saved.First(n => n.name == "GOLD") as IntNode).intValue);
			// Each key is a section name, and its value is the number of BeginSectionNode entries
			// with that name in the saved text.
			foreach (KeyValuePair<string, int> count in new Dictionary<string, int> { { "BUILDING", 6 }, { "WAYPOINT", 6 }, { "CONNECTION", 5 }, { "OBJECTIVE", 1 }, { "DECORS", 2 }, { "DECORS_ANIM", 2 } })
			{
				Assert.Equal(count.Value, saved.Count(n => n is BeginSectionNode && n.name == count.Key));
			}
		}
		finally
		{
			editor.SetValue(null, false);
			File.Delete(file);
		}
	}
}
