using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SaveTests
{
	/// <summary>
	/// The save path is fixed by the game, so each test starts from an empty save folder and
	/// drops the loaded globals, as a new start of the program would.
	/// </summary>
	private static void Restart(bool clear)
	{
		Host.Reset();
		if (clear && Directory.Exists(PlatformConfig.GameSavePath))
		{
			Directory.Delete(PlatformConfig.GameSavePath, true);
		}
		typeof(SaveGameGlobals).GetField("mInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	[Fact]
	public void GlobalsAndAProfileComeBackFromTheirFiles()
	{
		Restart(true);
		// As the menu's name entry does: a new profile named once its name is typed.
		SaveGameGlobals globals = SaveGameGlobals.Instance;
		SaveGameProfile profile = new SaveGameProfile("_");
		profile.Index = 2;
		globals.Profiles[2] = profile;
		globals.CurrentProfile = profile;
		profile.ProfileName = "Tester";
		profile.Save();
		SaveGames.SetCurrentProfile(2);
		ProgressManager.SetCurrentEpisode(ProgressManager.DefaultEpisodeProductIdentifier);
		ProgressManager.OnLevelCompleted(3, true, 95);
		profile.RocksDestroyed = 4;
		globals.MusicVolume = 3;
		globals.Save();

		Restart(false);
		SaveGameProfile loaded = SaveGameGlobals.Instance.CurrentProfile;
		Assert.Equal(3, SaveGameGlobals.Instance.MusicVolume);
		Assert.Equal("Tester", loaded.ProfileName);
		Assert.Equal(2, loaded.Index);
		Assert.Equal(4, loaded.RocksDestroyed);
		Assert.Equal(95, loaded.CurrentEpisode.levelTime[3]);
		Assert.Equal(1, loaded.CurrentEpisode.GetGoldCount());
		Assert.Equal(3, ProgressManager.HighestLevelCompleted);
		Assert.False(Directory.Exists(PlatformConfig.GameSavePath + "/_"));
		Assert.False(SaveGameGlobals.Instance.IsCorrupted);
	}

	[Fact]
	public void AnAccentedProfileNameComesBackAsTyped()
	{
		Restart(true);
		SaveGameProfile profile = new SaveGameProfile("_");
		profile.Index = 0;
		SaveGameGlobals.Instance.Profiles[0] = profile;
		SaveGameGlobals.Instance.CurrentProfile = profile;
		profile.ProfileName = "Zoé";
		profile.Save();
		SaveGames.SetCurrentProfile(0);

		Restart(false);
		Assert.Equal("Zoé", SaveGameGlobals.Instance.CurrentProfile.ProfileName);
	}

	/// <summary>
	/// An egg state's transition data is saved with its timer freeze flags and read back as egg
	/// data.
	/// </summary>
	[Fact]
	public void AnEggsTimerFreezeComesBackFromItsSave()
	{
		Building.EggTransitionData saved = new Building.EggTransitionData();
		saved.myTimerFreezed = true;
		saved.myTimerUnfreezedUntilMature = true;
		Building.BaseBuildingState state = new Building.BaseBuildingState(null);
		Building.TransitionData.Deserialize(saved.Serialize(), state);

		Building.EggTransitionData restored = Assert.IsType<Building.EggTransitionData>(state.TransitionData);
		Assert.True(restored.myTimerFreezed);
		Assert.True(restored.myTimerUnfreezedUntilMature);
	}

	/// <summary>
	/// Buildings by id with their type and state, characters with their state, and resources.
	/// </summary>
	private static string DescribeLevel()
	{
		List<string> lines = new List<string>();
		foreach (Building building in BuildingManager.Instance().GetBuildings())
		{
			lines.Add(building.GetUniqueID() + " " + building.GetBuildingInfo().buildingType + " " + building.CurrentState.GetType().Name);
		}
		foreach (Object found in Object.FindObjectsOfType(typeof(Character)))
		{
			Character character = (Character)found;
			lines.Add(character.GetType().Name + " " + character.State.GetType().Name);
		}
		ResourceManager resources = ResourceManager.Instance();
		lines.Add(resources.GetGold() + " " + resources.GetStone() + " " + resources.GetAvailableBuilders() + "/" + resources.GetBuilders());
		lines.Sort();
		return string.Join("\n", lines);
	}

	[Fact]
	public void ALevelSavedAndRestoredHasTheSameCity()
	{
		Restart(true);
		Prefabs.Register();
		Scenes.Register();
		SaveGameProfile profile = new SaveGameProfile("Tester");
		SaveGameGlobals.Instance.Profiles[0] = profile;
		SaveGameGlobals.Instance.CurrentProfile = profile;
		LoadLevelHelper.LoadLevel(1);
		Host.RunFrames(4);
		// A house ordered on a building site: the site changes state and a worker walks to it.
		Building site = BuildingManager.Instance().GetBuildingsOfType("building_site", false)[0];
		site.SetCharacterActionOnBuilding(new WorkerCharacter.CharacterAction_Build_Home_1());
		CharacterManager.Instance().DispatchCharacter(CharacterType.CharacterType_Worker, new WorkerCharacter.CharacterAction_Build_Home_1(), 1, site.GetUniqueID());
		ResourceManager.Instance().ChangeFoodRessource(-30);
		Host.RunFrames(10);
		string saved = DescribeLevel();
		SceneSerializer.GetInstance().SaveGame();
		Assert.True(profile.IsValidResume);
		Assert.Equal(1, profile.GameStateLevelToLoad);

		// As the menu's Continue does.
		ParamsObject param = LoadLevelHelper.GetOrCreateParamObject();
		param.mContinueGame = true;
		LoadLevelHelper.LoadLevel(1);
		Host.RunFrames(4);
		Assert.Equal(saved, DescribeLevel());
		Assert.False(profile.IsValidResume);
	}

	[Fact]
	public void ADamagedFileIsCorrupted()
	{
		Restart(true);
		SaveGameGlobals globals = SaveGameGlobals.Instance;
		SaveGameProfile profile = new SaveGameProfile("Tester");
		globals.Profiles[0] = profile;
		globals.CurrentProfile = profile;
		globals.Save();
		File.AppendAllText(PlatformConfig.GameSavePath + "/Globals.txt", "MusicVolume = loud\n");
		File.AppendAllText(PlatformConfig.GameSavePath + "/Tester/Profile.txt", "a line without its value\n");
		File.AppendAllText(PlatformConfig.GameSavePath + "/Tester/Profile.txt", "AnimalsClicked = 5|1|2|3|4|5\n"); // one more than the 4 animals

		Restart(false);
		Assert.True(SaveGameGlobals.Instance.IsCorrupted);
		Assert.True(SaveGameGlobals.Instance.Profiles[0].IsCorrupted);
		Assert.Equal(new[] { 1, 2, 3, 4 }, SaveGameGlobals.Instance.Profiles[0].AnimalsClicked);
		Assert.False(SaveGameGlobals.Instance.Profiles[0].CurrentEpisode.IsCorrupted);
	}

	/// <summary>
	/// The review build's episode stops at level 12 (ProgressManager.Init) but keeps the four
	/// chapters: ending a level reports every chapter's achievement, which reads levels up to 43.
	/// </summary>
	[Fact]
	public void AReviewBuildsTwelveLevelEpisodeHoldsEveryChaptersLevels()
	{
		Restart(true);
		SaveGameGlobals globals = SaveGameGlobals.Instance;
		string id = ProgressManager.DefaultEpisodeProductIdentifier;
		ProgressManager.EpisodeConstants release = ProgressManager.Episodes[id];
		ProgressManager.Episodes[id] = new ProgressManager.EpisodeConstants(id, 12, 10, new int[][] { release.GetChapterMinMax(1), release.GetChapterMinMax(2), release.GetChapterMinMax(3), release.GetChapterMinMax(4) }, release.Cinematics, release.BonusLevels);
		try
		{
			SaveGameProfile profile = new SaveGameProfile("Tester");
			globals.Profiles[0] = profile;
			globals.CurrentProfile = profile;
			ProgressManager.SetCurrentEpisodeToDefault();
			ProgressManager.OnLevelCompleted(12, false, 95);
			Assert.Equal(12, ProgressManager.HighestLevelCompleted);
		}
		finally
		{
			ProgressManager.Episodes[id] = release;
		}
	}
}
