using UnityEngine;
using Xunit;

public class GameplayTests
{
	/// <summary>
	/// Clicks the button of the shown bottom menu that carries the action.
	/// </summary>
	private static void Press(string action, int subMenu = 2103)
	{
		foreach (CheckboxButton button in Object.FindObjectsOfType(typeof(CheckboxButton)))
		{
			if (button.mAssociatedAction == action && button.mSubMenuID == subMenu)
			{
				Host.Click(button.gameObject);
				return;
			}
		}
		Assert.Fail("no button " + action);
	}

	[Fact]
	public void OrderingAHouseReservesItsCostAndCancellingGivesItBack()
	{
		CharacterTests.StartLevel(3);
		Building site = BuildingManager.Instance().GetBuildingsOfType("building_site", true)[0];
		int gold = ResourceManager.Instance().GetGold();
		int builders = ResourceManager.Instance().GetAvailableBuilders();
		BuildingInfo house = BuildingsInfoLoader.GetBuildingInfo(BuildingTypeID.House01_State1);

		GameObject.Find("BottomMenuGUI").GetComponent<BottomMenuGUI>().SetCurrentMenu(site);
		Host.RunFrames(1);
		Press("open_menu", 2101);
		Press("build_home_1_0");
		Assert.Equal(gold - house.GoldCost, ResourceManager.Instance().GetGold());
		Host.RunFrames(10);

		Press("cancel_action", 0);
		Assert.Equal(gold, ResourceManager.Instance().GetGold());
		Host.RunFrames(150);
		Assert.Equal(builders, ResourceManager.Instance().GetAvailableBuilders());
		Assert.Equal(BuildingTypeID.BuildSite, site.GetBuildingInfo().buildingTypeID);
	}

	/// <summary>
	/// A thief's loot from a temple comes out of the temple's bank, and a saved one read back by
	/// its tag still gives it back there.
	/// </summary>
	[Fact]
	public void TempleLootComesFromItsBankAndGoesBackAfterASave()
	{
		CharacterTests.StartLevel(2);
		Building temple = BuildingManager.Instance().GetBuildingsOfType(BuildingTypeID.smoker, false)[0];
		Building.BankingFunctionnality bank;
		Building.BaseFunctionnality.GetThisFunctionnality(temple.BuildingFunctionnality, out bank);
		bank.CurrentSmokerGoldTotal = 100;
		int gold = ResourceManager.Instance().GetGold();

		ExpensePayload loot = new SmokerExpensePayload(temple, 60, 0);
		Assert.Equal(40, bank.CurrentSmokerGoldTotal);
		IPayload restored = (IPayload)EmptyPayload.Deserialize(loot.Serialize());
		Assert.True(restored.IsCharged);
		restored.Revert();
		Assert.Equal(100, bank.CurrentSmokerGoldTotal);
		Assert.Equal(gold, ResourceManager.Instance().GetGold());
	}

	private static void RunSeconds(float seconds)
	{
		for (int i = 0; i < seconds * 30; i++)
		{
			Host.RunFrames(1);
			ObjectiveManager.Update();
		}
	}

	[Fact]
	public void AnObjectiveCompletesOnItsEventCounters()
	{
		Host.Reset();
		ObjectiveManager.OnLevelWasLoaded(-1);
		Objective objective = new Objective();
		objective.Description = "OBJ_ROCKS";
		objective.RequiredRockObstacle = 2;
		ObjectiveManager.AddObjective(objective);
		GameObject text = new GameObject("ObjectiveText", typeof(MeshRenderer), typeof(TextMesh));
		objective.textMesh = text.GetComponent<TextMesh>();

		ObjectiveEventManager.Instance().OnEventRockDemolished();
		RunSeconds(2);
		Assert.False(ObjectiveManager.LevelCompleted);
		ObjectiveEventManager.Instance().OnEventRockDemolished();
		RunSeconds(2);
		Assert.True(objective.IsCompleted());
		Assert.True(ObjectiveManager.LevelCompleted);
	}

	/// <summary>
	/// A goal on houses that also asks for joy counts the houses it names.
	/// </summary>
	[Fact]
	public void AHouseGoalThatAlsoAsksForJoyCountsItsHouses()
	{
		Objective objective = new Objective();
		objective.RequiredHouseLevel1_0 = 2;
		objective.RequiredJoy = 6;
		objective.Init();
		Assert.Equal(2, objective.GetFirstRequiredValue());
	}

	/// <summary>
	/// The counts are rebuilt when a building is added, so the others are not counted twice.
	/// </summary>
	[Fact]
	public void AddingABuildingLeavesTheOtherCountsAsTheyWere()
	{
		CharacterTests.StartLevel(3);
		int caverns = BuildingManager.Instance().GetBuildingCount(BuildingTypeID.BigCavern);
		LevelElementFactory.CreateBuilding("building_site", 54, 45, new System.Collections.Generic.Dictionary<string, Node>());
		Assert.Equal(1, caverns);
		Assert.Equal(caverns, BuildingManager.Instance().GetBuildingCount(BuildingTypeID.BigCavern));
	}

	/// <summary>
	/// Gold is won while the time spent is under the level's gold time; the clock runs from the
	/// first order until the level is completed.
	/// </summary>
	[Fact]
	public void GoldTimeLastsUntilTheLevelTimeAndTheClockStopsAtCompletion()
	{
		Host.Reset();
		ObjectiveManager.OnLevelWasLoaded(-1);
		ResourceManager resources = ResourceManager.Instance();
		resources.SetInitialResources(100, 0, 0, 1, 1, 10, 3, 0, 0, 0, 0);
		RunSeconds(4);
		Assert.False(resources.IsLevelStarted());
		Assert.Equal(0f, resources.GetElapedTime());

		resources.StartLevelTimer(true);
		RunSeconds(7.5f);
		Assert.True(resources.IsGoldTime());
		Assert.True(resources.IsSoundThresholdReached());
		RunSeconds(3);
		Assert.False(resources.IsGoldTime());
		Assert.Equal(1f, resources.GetProgress());

		resources.SetCurrentTime(5);
		ObjectiveManager.CheatLevelComplete();
		RunSeconds(10);
		Assert.False(resources.IsTimeRunning());
		Assert.True(resources.IsGoldTime());
	}
}
