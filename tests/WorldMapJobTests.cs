using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs past the menu's PLAY: episode routing, world map, cinematics, My City and
/// the episode purchase screens, each from a clean save with a profile at a given progress.
/// </summary>
public class WorldMapJobTests
{
	/// <summary>
	/// A new start of the program with an empty save folder, then the profile Ann with the progress
	/// the test gives, saved as the game saves it.
	/// </summary>
	internal static SaveGameProfileEpisode Restart(Action<SaveGameProfileEpisode> progress)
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

	/// <summary>
	/// Runs frames until that scene is loaded (at most 20 s).
	/// </summary>
	private static void Until(string level)
	{
		for (int i = 0; i < 600 && Application.loadedLevelName != level; i++) Host.RunFrames(1);
		Assert.Equal(level, Application.loadedLevelName);
	}

	private static SaveGameProfileEpisode Saved()
	{
		return new SaveGameProfileEpisode("Ann", ProgressManager.DefaultEpisodeProductIdentifier);
	}

	private static string Text(string name)
	{
		return GameObject.Find(name).GetComponentInChildren<TextMesh>().text;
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
		LoadLevelHelper.LoadWorldMap();
		Host.RunFrames(60);
		Assert.NotNull(GameObject.Find("LevelButton1"));
		Assert.Null(GameObject.Find("LevelButton2"));
		Assert.Equal("Welcome, chief! This map shows every place where your tribe can settle.", Text("ScenarioDisplay"));

		Steps("click Click to continue", "frames 2", "click LevelButton1", "frames 2");
		Assert.Equal("Now click on Play to go there.", Text("ScenarioDisplay"));
		Steps("click PlayiPad", "frames 40");
		Assert.Equal("LevelLoader", Application.loadedLevelName);
		Assert.Equal(1, LevelLoader.Instance.GetCurrentLevel());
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
		Assert.True(MenuJobTests.Shows("01'40"));
		Steps("click LevelButton1", "frames 40");
		Assert.Equal("LevelLoader", Application.loadedLevelName);
		Assert.Equal(1, Saved().LastLevelPlayed);
	}

	[Fact]
	public void ACinematicShowsItsSubtitlesAndEventsAndAClickSkipsItRecordingItAsPlayed()
	{
		Restart(e => { e.HighestLevelCompleted = 4; e.HighestCinematicPlayed = 1; e.LevelSeenOnWorldMap[1] = 1; });
		LoadLevelHelper.LoadWorldMap();
		Until("Cinematique");
		Host.RunFrames(50);
		Assert.True(MenuJobTests.Shows("Stone by stone, the village grows."));
		Assert.True(GameObject.Find("ThumbSenmout").renderer.enabled);
		// The camera cut at 3 s switches to the second camera.
		Host.RunFrames(60);
		Assert.True(GameObject.Find("AutoAdjustingCamera_2").camera.enabled);

		Steps("clickat 512 384", "frames 30");
		Assert.NotEqual("Cinematique", Application.loadedLevelName);
		Until("WorldMap");
		Assert.Equal(2, Saved().HighestCinematicPlayed);
	}

	[Fact]
	public void ACinematicReplayedAfterAnotherHasOnlyItsOwnEvents()
	{
		Restart(e => { e.HighestLevelCompleted = 4; e.HighestCinematicPlayed = 2; });
		LoadLevelHelper.PlayCinematic(2);
		Until("Cinematique");
		Until("WorldMap");
		LoadLevelHelper.PlayCinematic(1);
		Until("Cinematique");
		// One camera cut at 3 s (not one per cinematic played), then 1's second caption; it ends after 7.5 s.
		Host.RunFrames(110);
		Assert.True(GameObject.Find("AutoAdjustingCamera_2").camera.enabled);
		Assert.True(MenuJobTests.Shows("Then we build anew, chief. Follow the river."));
		Host.RunFrames(120);
		Assert.NotEqual("Cinematique", Application.loadedLevelName);
	}

	[Fact]
	public void TheLastCinematicEndsOnTheCredits()
	{
		Restart(e => { e.HighestLevelCompleted = 40; e.HighestCinematicPlayed = 9; });
		LoadLevelHelper.LoadWorldMap();
		Until("Cinematique");
		Until("Menu");
		Host.RunFrames(60);
		Assert.True(MenuJobTests.Shows("Credits"));
		Assert.Equal(10, Saved().HighestCinematicPlayed);
	}

	[Fact]
	public void MyCityShowsThePiecesTheGoldUnlocksThenGoesBackToTheMap()
	{
		Restart(e =>
		{
			e.HighestLevelCompleted = 2;
			e.HighestCinematicPlayed = 1;
			e.WorldmapTutorialPlayed = true;
			e.LevelCompleted[1] = e.LevelCompleted[2] = e.Gold[1] = e.Gold[2] = 1;
		});
		LoadLevelHelper.LoadWorldMap();
		Until("WorldMap");
		Host.RunFrames(5);
		Steps("click MyCityiPad");
		Until("MetaGoal");
		Host.RunFrames(5);
		// Two golds: the first two houses each move one stage on from their seed.
		Assert.Equal("2", Text("UnlockTopLabel Bar"));
		Assert.NotNull(GameObject.Find("assets_state1"));
		Assert.NotNull(GameObject.Find("assets_state2"));
		Assert.Null(GameObject.Find("assets_state50"));
		Assert.NotNull(GameObject.Find("assets_state52"));

		Steps("click BackButton");
		Until("WorldMap");
	}

	[Fact]
	public void AnUnpaidExpansionStaysLockedInTheEpisodeScreens()
	{
		Restart(e => { });
		// No button of the shipped flags opens the Episodes screen; the menu opens it by name.
		LoadLevelHelper.GetOrCreateParamObject().mMenuToLoad = "Episodes";
		LoadLevelHelper.LoadLevel("Menu");
		Until("Menu");
		Host.RunFrames(60);
		try
		{
			Steps("click The Nomads", "frames 5");
			Assert.True(MenuJobTests.Shows("Buy Now"));
			Steps("click Buy Now", "frames 40");
			Assert.Equal("Menu", Application.loadedLevelName);
			Assert.True(MenuJobTests.Shows("Buy Now"));
			Assert.Equal(0, SaveGameGlobals.Instance.DLCPurchased[1]);
		}
		finally
		{
			// The episode chosen stays selected in these statics; later tests expect the main one.
			EpisodesManager.Instance.SelectContent(EpisodesManager.Instance.ContentList[0]);
			ProgressManager.SetCurrentEpisodeToDefault();
		}
	}
}
