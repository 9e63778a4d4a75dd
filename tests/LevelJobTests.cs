using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Level 1 played as the Player plays it: started from the world map, driven by clicks on
/// the buildings and the bottom menu.
/// </summary>
public class LevelJobTests
{
	/// <summary>
	/// A clean save with the profile Ann past the first cinematic; on the map's tutorial level 1
	/// is chosen and Play starts it; its own tutorial is skipped.
	/// </summary>
	private static SaveGameProfile StartLevelOne()
	{
		WorldMapJobTests.Restart(e => e.HighestCinematicPlayed = 1);
		GameCenterBinding.achievementPercents.Clear();
		// A test failing while paused leaves the pause manager paused.
		PauseManager.OnLevelWasLoaded(-1);
		LoadLevelHelper.LoadWorldMap();
		Steps("frames 60", "click Click to continue", "frames 2", "click LevelButton1", "frames 2", "click PlayiPad", "frames 150", "click Skip", "frames 10");
		Assert.Equal("LevelLoader", Application.loadedLevelName);
		return SaveGameGlobals.Instance.CurrentProfile;
	}

	private static void Steps(params string[] steps)
	{
		foreach (string step in steps) Program.RunStep(step);
	}

	/// <summary>
	/// The first shown button carrying that action.
	/// </summary>
	private static CheckboxButton Button(string action)
	{
		foreach (CheckboxButton button in Object.FindObjectsOfType(typeof(CheckboxButton)))
		{
			if (button.mAssociatedAction == action) return button;
		}
		Assert.Fail("no button " + action);
		return null;
	}

	private static CheckboxButton Press(string action)
	{
		CheckboxButton button = Button(action);
		Host.Click(button.gameObject);
		return button;
	}

	private static ResourceManager Resources { get { return ResourceManager.Instance(); } }

	/// <summary>
	/// The level file's n-th building (0 the big cavern, 1, 2 and 5 the sites): ids go on from
	/// level to level within a run.
	/// </summary>
	private static Building Get(int n)
	{
		return BuildingManager.Instance().GetBuildingByID(BuildingManager.GetBigCavern().GetUniqueID() + n);
	}

	private static void Click(int n)
	{
		Host.Click(Get(n).gameObject);
	}

	/// <summary>
	/// Orders a hut on the site, as its menu does.
	/// </summary>
	private static void OrderHut(int site)
	{
		Click(site);
		Press("open_menu");
		Press("build_home_1_0");
	}

	[Fact]
	public void LevelOneShowsItsHudAndAWorkerBuildsAHutForItsCost()
	{
		StartLevelOne();
		Assert.True(MenuJobTests.Shows("Build 2 huts") && MenuJobTests.Shows("Gather 300 food") && MenuJobTests.Shows("200") && MenuJobTests.Shows("2/2"));

		OrderHut(1);
		Assert.Equal(160, Resources.GetGold());
		Assert.Equal(1, Resources.GetAvailableBuilders());
		Host.RunFrames(60);
		Assert.Equal(Building.BuildingStateFamilyID.Construction, Get(1).CurrentState.BuildingStateFamilyID);
		Host.RunFrames(150);
		Assert.Equal(BuildingTypeID.House01_State1, Get(1).GetBuildingInfo().buildingTypeID);
		Assert.Equal(2, Resources.GetAvailableBuilders());
		// The built house counts for the achievement, reported to Game Center.
		Assert.True(GameCenterBinding.getAchievementPercent("BuildBuildings") > 0);
	}

	[Fact]
	public void AHutWithTooLittleGoldIsRefused()
	{
		StartLevelOne();
		Resources.ChangeFoodRessource(-170);
		Click(1);
		Press("open_menu");
		Assert.False(Press("build_home_1_0").ButtonIsEnable);
		Assert.Equal(30, Resources.GetGold());
		Assert.Equal(2, Resources.GetAvailableBuilders());
		Assert.Equal(BuildingTypeID.BuildSite, Get(1).GetBuildingInfo().buildingTypeID);
	}

	[Fact]
	public void AClickOnAHutAskingForRentSendsAPriestWhoBringsItsGold()
	{
		StartLevelOne();
		OrderHut(1);
		Click(0);
		Press("hire_priest");
		Assert.Equal(100, Resources.GetGold());
		for (int i = 0; i < 60 && !(Get(1).CurrentState is Building.WaitRentState); i++) Host.RunFrames(30);
		Assert.Equal(1, Resources.GetAvailablePriests());

		Click(1);
		Assert.Equal(0, Resources.GetAvailablePriests());
		Host.RunFrames(300);
		Assert.Equal(110, Resources.GetGold());
		Assert.Equal(1, Resources.GetAvailablePriests());
		// The hire and the rent count for their achievements.
		Assert.True(GameCenterBinding.getAchievementPercent("CharactersHired") > 0);
		Assert.True(GameCenterBinding.getAchievementPercent("CollectedMoney") > 0);
	}

	[Fact]
	public void TheBigCavernHiresWorkersAndPriestsAndSprucesThemUp()
	{
		StartLevelOne();
		Resources.ChangeFoodRessource(300);
		Click(0);
		Press("hire_worker");
		Assert.Equal(450, Resources.GetGold());
		Host.RunFrames(160);
		Assert.Equal(3, Resources.GetBuilders());
		Click(0);
		Press("spruce_firstSet");
		Assert.Equal(150, Resources.GetGold());
		Host.RunFrames(310);
		Assert.Equal(SpruceType.SpruceType_FirstSet, CharacterManager.Instance().GetCurrentSpruceType());
		Assert.True(GameCenterBinding.getAchievementPercent("MountUpgradesDone") > 0);
	}

	[Fact]
	public void AHutIsUpgradedThenDemolishedBackToASite()
	{
		StartLevelOne();
		OrderHut(1);
		Host.RunFrames(210);
		Click(1);
		Press("upgrade");
		Assert.Equal(90, Resources.GetGold());
		Assert.Equal(40, Resources.GetStone());
		Host.RunFrames(300);
		Assert.Equal(BuildingTypeID.House01_State2, Get(1).GetBuildingInfo().buildingTypeID);

		Click(1);
		Press("demolish");
		Host.RunFrames(300);
		Assert.Equal(BuildingTypeID.BuildSite, Get(1).GetBuildingInfo().buildingTypeID);
	}

	/// <summary>
	/// Plays level 1 to its end: a priest hired (the level clock starts), two huts, the gold the
	/// rent would bring; then waits for the end panel's buttons, when the progress is saved.
	/// </summary>
	private static void CompleteLevelOne(float elapsed)
	{
		Click(0);
		Press("hire_priest");
		OrderHut(1);
		OrderHut(2);
		Resources.ChangeFoodRessource(300);
		Resources.SetCurrentTime(elapsed);
		for (int i = 0; i < 60 && Object.FindObjectOfType(typeof(EndOfLevelHandler)) == null; i++) Host.RunFrames(30);
		Assert.True(ObjectiveManager.LevelCompleted);
		Host.RunFrames(6 * 30);
	}

	[Fact]
	public void FinishingInTheGoldTimeSavesGoldAndBestTimeThenContinuesToMyCity()
	{
		StartLevelOne();
		CompleteLevelOne(100);
		SaveGameProfileEpisode saved = new SaveGameProfileEpisode("Ann", ProgressManager.DefaultEpisodeProductIdentifier);
		Assert.Equal(1, saved.LevelCompleted[1]);
		Assert.Equal(1, saved.Gold[1]);
		Assert.InRange(saved.levelTime[1], 100, 120);
		Assert.Equal(100f, GameCenterBinding.getAchievementPercent("FirstScarab"));

		Steps("click Continue", "frames 10");
		Assert.Equal("MetaGoal", Application.loadedLevelName);
	}

	[Fact]
	public void FinishingLateSavesNoGoldAndRetryPlaysTheLevelAgain()
	{
		StartLevelOne();
		CompleteLevelOne(400);
		SaveGameProfileEpisode saved = new SaveGameProfileEpisode("Ann", ProgressManager.DefaultEpisodeProductIdentifier);
		Assert.Equal(1, saved.LevelCompleted[1]);
		Assert.Equal(0, saved.Gold[1]);
		// The panel has come down from above the screen: its buttons can be clicked.
		Vector3 retry = Host.ScreenPointOf(Press("Retry").gameObject);
		Assert.True(new Rect(0, 0, 1024, 768).Contains(new Vector2(retry.x, retry.y)));

		Steps("frames 60");
		Assert.Equal("LevelLoader", Application.loadedLevelName);
		Assert.False(ObjectiveManager.LevelCompleted);
		Assert.Equal(200, Resources.GetGold());
	}

	[Fact]
	public void EscapeAndTheMenuButtonPauseResumeAndRestart()
	{
		StartLevelOne();
		OrderHut(1);
		Click(0);
		Press("hire_priest");
		Steps("key Escape");
		Assert.True(PauseManager.Instance().IsPauseActivated());
		Assert.NotNull(GameObject.Find("PauseManager"));
		// The level clock (started by the hire) stands still.
		float elapsed = Resources.GetElapedTime();
		Host.RunFrames(60);
		Assert.Equal(elapsed, Resources.GetElapedTime());
		Steps("click Resume", "frames 2");
		Assert.False(PauseManager.Instance().IsPauseActivated());
		Assert.Null(GameObject.Find("PauseManager"));
		Assert.Equal(1f, Time.timeScale);

		Press("quit_to_menu");
		Assert.True(PauseManager.Instance().IsPauseActivated());
		Steps("frames 1", "click Restart", "frames 60");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(200, Resources.GetGold());
		Assert.Equal(BuildingTypeID.BuildSite, Get(1).GetBuildingInfo().buildingTypeID);
	}

	[Fact]
	public void LeavingForTheMenuSavesTheLevelAndContinueRestoresIt()
	{
		SaveGameProfile profile = StartLevelOne();
		OrderHut(1);
		Host.RunFrames(210);
		Steps("key Escape", "click Main Menu", "frames 100");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.True(profile.IsValidResume);

		Steps("click Play", "frames 5", "click Yes", "frames 100");
		Assert.Equal("LevelLoader", Application.loadedLevelName);
		Assert.Equal(BuildingTypeID.House01_State1, Get(1).GetBuildingInfo().buildingTypeID);
		Assert.Equal(160, Resources.GetGold());
		// The restored buildings (the quarry's idle pterodactyl too) go on without failing.
		int errors = 0;
		Host.Logged += (text, type) => errors += type == LogType.Exception ? 1 : 0;
		Host.RunFrames(300);
		Assert.Equal(0, errors);
	}

	[Fact]
	public void WithCheatsOnThePauseMenuFillsResourcesAndPassesInGoldTime()
	{
		StartLevelOne();
		bool unused = ConfigSwitcher.IsCheatEnabled;
		FieldInfo cheats = typeof(ConfigSwitcher).GetField("_IsCheatEnabled", BindingFlags.NonPublic | BindingFlags.Static);
		cheats.SetValue(null, true);
		try
		{
			Steps("key Escape", "click MaxResources");
			Assert.Equal(200 + 99999, Resources.GetGold());
			Assert.Equal(10, Resources.GetPriests());
			Steps("click PassGold", "frames 60");
			Assert.False(PauseManager.Instance().IsPauseActivated());
			Assert.True(ObjectiveManager.LevelCompleted);
			Assert.True(Resources.IsGoldTime());
		}
		finally
		{
			cheats.SetValue(null, false);
		}
	}
}
