using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs past the menu's PLAY (issue 13): episode routing, world map, cinematics, My City and
/// the episode purchase screens, each from a clean save with a profile at a given progress.
/// </summary>
public class WorldMapJobTests
{
	/// <summary>
	/// A new start of the program with an empty save folder, then the profile Ann with the progress
	/// the test gives, saved as the game saves it.
	/// </summary>
	private static SaveGameProfileEpisode Restart(Action<SaveGameProfileEpisode> progress)
	{
		Host.Reset();
		if (Directory.Exists(PlatformConfig.GameSavePath)) Directory.Delete(PlatformConfig.GameSavePath, true);
		typeof(SaveGameGlobals).GetField("mInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		typeof(EpisodesManager).GetField("mInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Scenes.Register();
		Prefabs.Register();
		SaveGameGlobals globals = SaveGameGlobals.Instance;
		SaveGameProfile profile = new SaveGameProfile("Ann");
		globals.Profiles[0] = profile;
		globals.CurrentProfile = profile;
		ProgressManager.SetCurrentEpisodeToDefault();
		progress(profile.CurrentEpisode);
		profile.CurrentEpisode.Save();
		globals.Save();
		return profile.CurrentEpisode;
	}

	private static void Steps(params string[] steps)
	{
		foreach (string step in steps) Program.RunStep(step);
	}

	private static string Text(string name)
	{
		return GameObject.Find(name).GetComponentInChildren<TextMesh>().text;
	}

	private static bool Shows(string text)
	{
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)))
		{
			if (((TextMesh)o).text == text) return true;
		}
		return false;
	}

	[Fact]
	public void EpisodeInitPlaysTheLowestUnplayedCinematicThenMetaGoalAfterANewGoldElseTheMap()
	{
		// Level 4 done unlocks cinematics 1 and 2; none played yet.
		SaveGameProfileEpisode episode = Restart(e => e.HighestLevelCompleted = 4);
		LoadLevelHelper.LoadWorldMap();
		Host.RunFrames(10);
		Assert.Equal("Cinematique", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Cinematique1(Clone)"));

		episode.HighestCinematicPlayed = 2;
		episode.LastLevelGoldJustUnlocked = true;
		LoadLevelHelper.LoadWorldMap();
		Host.RunFrames(10);
		Assert.Equal("MetaGoal", Application.loadedLevelName);

		LoadLevelHelper.LoadWorldMap();
		Host.RunFrames(10);
		Assert.Equal("WorldMap", Application.loadedLevelName);
	}

	[Fact]
	public void TheFirstMapVisitRunsItsTutorialAndPlayStartsTheSelectedLevel()
	{
		Restart(e => e.HighestCinematicPlayed = 1);
		Host.Logged += (m, t) => File.AppendAllText("/tmp/h10/testlog.txt", m + "\n");
		LoadLevelHelper.LoadWorldMap();
		Host.RunFrames(20);
		Assert.Equal("WorldMap", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("LevelButton1"));
		Assert.Null(GameObject.Find("LevelButton2"));
		Assert.Equal("Welcome, chief! This map shows every place where your tribe can settle.", Text("ScenarioDisplay"));

		Steps("click Click to continue", "frames 2", "click LevelButton1", "frames 2");
		Assert.Equal("Now click on Play to go there.", Text("ScenarioDisplay"));
		Steps("click PlayiPad", "frames 40");
		Assert.Equal("LevelLoader", Application.loadedLevelName);
		Assert.Equal(1, LevelLoader.Instance.GetCurrentLevel());
		Assert.True(SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.LevelSeenOnWorldMap[1] == 1);
	}

	[Fact]
	public void TheMapShowsGoldAndBestTimeAndASecondClickStartsTheLevelSavingIt()
	{
		Restart(e =>
		{
			e.HighestLevelCompleted = 2;
			e.HighestCinematicPlayed = 1;
			e.WorldmapTutorialPlayed = true;
			e.LevelCompleted[1] = e.LevelCompleted[2] = 1;
			e.Gold[1] = 1;
			e.levelTime[1] = 100;
			e.levelTime[2] = 400;
		});
		LoadLevelHelper.LoadWorldMap();
		Host.RunFrames(20);
		Assert.NotNull(GameObject.Find("LevelButton3"));
		Assert.Null(GameObject.Find("LevelButton4"));

		Steps("click LevelButton1", "frames 2");
		Assert.True(Shows("01'40"));
		Steps("click LevelButton1", "frames 40");
		Assert.Equal("LevelLoader", Application.loadedLevelName);
		Assert.Equal(1, new SaveGameProfileEpisode("Ann", ProgressManager.DefaultEpisodeProductIdentifier).LastLevelPlayed);
	}
}
