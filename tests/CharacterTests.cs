using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CharacterTests
{
	/// <summary>
	/// Starts a level the way the world map does, through the loading screen.
	/// </summary>
	internal static void StartLevel(int level)
	{
		Host.Reset();
		Scenes.Register();
		// The game always plays with a profile (its achievements count into it).
		if (SaveGameGlobals.Instance.CurrentProfile == null) SaveGameGlobals.Instance.CurrentProfile = new SaveGameProfile("Ann");
		GameCenterBinding.achievementPercents.Clear();
		LoadLevelHelper.GetOrCreateParamObject().mLevelToLoad = level;
		LoadLevelHelper.LoadLevel("LevelLoader", new List<LoadingScreenWaitableObject>(), false);
		for (int i = 0; i < 60 && BuildingManager.Instance().GetBuildings().Count == 0; i++)
		{
			Host.RunFrames(1);
		}
		Host.RunFrames(3);
	}

	/// <summary>
	/// Orders a house on level 1's first site, as BuildHouseMenuScript does.
	/// </summary>
	private static Building OrderAHouse()
	{
		StartLevel(1);
		Building site = BuildingManager.Instance().GetBuildingsOfType("building_site", true)[0];
		Character.ActionType order = new WorkerCharacter.CharacterAction_Build_Home_1();
		site.SetCharacterActionOnBuilding(order);
		Assert.True(CharacterManager.Instance().DispatchCharacter(CharacterType.CharacterType_Worker, order, 1, site.GetUniqueID()));
		return site;
	}

	[Fact]
	public void ADispatchedWorkerWalksTheRouteToTheBuildingAndStartsItsJob()
	{
		Building site = OrderAHouse();
		Assert.Equal(1, ResourceManager.Instance().GetAvailableBuilders());
		WorkerCharacter worker = (WorkerCharacter)Object.FindObjectOfType(typeof(WorkerCharacter));
		Assert.Equal(BuildingManager.GetBigCavernLocation().Position, worker.CenterPosition);

		Host.RunFrames(60);
		// The worker works at the site's own entry node (reached within 0.1 grid², as the walk
		// counts), and the site is being built.
		Assert.Equal("B_" + site.GetUniqueID(), site.Location.Identifier);
		Assert.True((Grid.ToGridSpace(worker.CenterPosition) - site.Location.GridCoord).sqrMagnitude < .1f);
		Assert.IsType<Character.CharacterStateInAction>(worker.State);
		Assert.Equal(Building.BuildingStateFamilyID.Construction, site.CurrentState.BuildingStateFamilyID);
	}

	[Fact]
	public void ARentCollectionWaitsForAPriestAndGoesOnceOneIsHired()
	{
		Building house = OrderAHouse();
		for (int i = 0; i < 100 && !(house.CurrentState is Building.WaitRentState); i++)
		{
			Host.RunFrames(30);
		}
		// Level 1 starts with no priest.
		house.DispatchPriest();
		Host.RunFrames(1);
		Assert.Null(Object.FindObjectOfType(typeof(PriestCharacter)));

		// As the big cavern does when a priest's training ends.
		ResourceManager.Instance().ChangeTotalPriest(1);
		ResourceManager.Instance().FreePriests(1);
		Host.RunFrames(1);
		PriestCharacter priest = (PriestCharacter)Object.FindObjectOfType(typeof(PriestCharacter));
		Assert.IsType<Character.CharacterStateRunning>(priest.State);
		Assert.Equal(house, priest.GetDestination());
		Assert.Equal(0, ResourceManager.Instance().GetAvailablePriests());
	}
}
