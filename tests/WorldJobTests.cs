/*
 * Drives a level's buildings as a player would and checks what each job does to resources,
 * building states and event counters. Each test first starts a level with
 * CharacterTests.StartLevel and then finds its buildings through First. Press and Click stand in
 * for menu clicks. RunUntil advances frames until the job's result shows, and resources are read
 * through Res. Press needs a building to select, while Click only searches the menu already shown,
 * so the caller must set that menu first.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The rest of a level's world: each job from the level file that holds it, through
/// the bottom menu's buttons as the player clicks them.
/// </summary>
public class WorldJobTests
{
	/// <summary>
	/// Calls ResourceManager.Instance() again on every access instead of keeping one reference, so
	/// each read sees the instance of the level that was just started.
	/// </summary>
	static ResourceManager Res { get { return ResourceManager.Instance(); } }

	static Building First(string type)
	{
		// Returns the first building of the type whose IsAccessible is true and skips the ones
		// that cannot be reached yet.
		return BuildingManager.Instance().GetBuildingsOfType(type, false).Find(delegate(Building b) { return b.IsAccessible(); });
	}

	/// <summary>
	/// Selects the building, as a click on it does, and clicks the menu button with that action.
	/// </summary>
	static void Press(Building building, string action)
	{
		// Setting the current menu takes the place of clicking the building. The two frames let
		// the bottom menu create its buttons before they are searched.
		GameObject.Find("BottomMenuGUI").GetComponent<BottomMenuGUI>().SetCurrentMenu(building);
		Host.RunFrames(2);
		foreach (CheckboxButton button in UnityEngine.Object.FindObjectsOfType(typeof(CheckboxButton)))
		{
			// A matching button that is disabled, for example by its cost or by the building's
			// state, is skipped, so only a button the player could really press gets clicked.
			if (button.mAssociatedAction == action && button.ButtonIsEnable)
			{
				Host.Click(button.gameObject);
				Host.RunFrames(2);
				return;
			}
		}
		string shown = "";
		// The failure message lists every button as action/enabled, such as " harvest/False",
		// along with the building's state, to show why no button matched.
		foreach (CheckboxButton button in UnityEngine.Object.FindObjectsOfType(typeof(CheckboxButton))) shown += " " + button.mAssociatedAction + "/" + button.ButtonIsEnable;
		Assert.Fail("no enabled button " + action + " in" + shown + " state " + building.CurrentState);
	}

	/// <summary>
	/// Clicks a button of the shown menu (a submenu's buttons share their action).
	/// </summary>
	static void Click(string action, int subMenu)
	{
		foreach (CheckboxButton button in UnityEngine.Object.FindObjectsOfType(typeof(CheckboxButton)))
		{
			// Matches the action and the submenu id but ignores the enabled flag. The food egg
			// test uses it to click open_menu in 4101 and then build_food_egg in 2103.
			if (button.mAssociatedAction == action && button.mSubMenuID == subMenu)
			{
				Host.Click(button.gameObject);
				Host.RunFrames(2);
				return;
			}
		}
		Assert.Fail("no button " + action);
	}

	static void RunUntil(Func<bool> done, int seconds)
	{
		// Counts 30 frames per second, so seconds = 20 allows at most 600 frames. The loop stops
		// as soon as done returns true.
		for (int i = 0; i < seconds * 30 && !done(); i++)
		{
			Host.RunFrames(1);
		}
		// Checks the condition once more, so a wait that runs out of frames fails the test here.
		Assert.True(done());
	}

	[Fact]
	public void AMarketDealSellsStoneForGoldAtABadBestOrMaxRate()
	{
		CharacterTests.StartLevel(3);
		Building market = First("market");
		RunUntil(delegate { return market.CurrentState is Building.MarketWaitTradeAvailableState; }, 30);
		Building.TradingMarketFunctionnality trading;
		Building.BaseFunctionnality.GetThisFunctionnality(market.BuildingFunctionnality, out trading);
		// One deal of each tier: bad, best and max.
		int[] order = (int[])((MarketBuildingInfo)market.GetBuildingInfo()).DealsOrder.Clone();
		Array.Sort(order);
		Assert.Equal(new int[] { 0, 1, 2 }, order);

		// Both counts are taken before the press. The stone is paid at once, but the gold only
		// arrives later, which is why the gold is awaited with RunUntil.
		int gold = Res.GetGold(), stone = Res.GetStone();
		int cost = trading.MarketTradeInfo.Trade_2_StoneCost, price = trading.MarketTradeInfo.Trade_2_Gold;
		Press(market, "market_level2");
		Assert.Equal(stone - cost, Res.GetStone());
		RunUntil(delegate { return Res.GetGold() == gold + price; }, 20);
		Assert.Equal(1, ObjectiveEventManager.Instance().EventMarketDeal);
		Assert.True(GameCenterBinding.getAchievementPercent("TotalDeals") > 0);
	}

	[Fact]
	public void APriestActivatesThePortThenTradesALevelOffer()
	{
		CharacterTests.StartLevel(3);
		Building port = First("harbour");
		int gold = Res.GetGold();
		Press(port, "activate_port");
		// The activation fee comes off the gold as soon as the button is clicked, before the port
		// becomes ready to trade.
		Assert.Equal(gold - ((PortBuildingInfo)port.GetBuildingInfo()).ActivationCostInGold, Res.GetGold());
		RunUntil(delegate { return port.CurrentState is Building.PortWaitTradeAvailableState; }, 40);
		Assert.Equal(1, ObjectiveEventManager.Instance().EventPortActivated);

		// The offer is one of the level file's INSTANCE_TRADE_PORT_n (Food is the gold).
		Building.TradingPortFunctionnality trading;
		Building.BaseFunctionnality.GetThisFunctionnality(port.BuildingFunctionnality, out trading);
		Building.PortTradeInfos.TradeInfoData offer = trading.PortTradeInfo.CurrentTrade;
		Assert.Contains(offer.GiveResourceCount + "|" + offer.GiveResourceType, new string[] { "50|Food", "30|Stone", "100|Food" });
		// given and got map a resource type to the counter it changes: Food reads gold, Worker
		// reads builders (got only) and any other type reads stone.
		Func<int> given = delegate { return offer.GiveResourceType == ResourceType.Food ? Res.GetGold() : Res.GetStone(); };
		Func<int> got = delegate { return offer.ReceiveResourceType == ResourceType.Worker ? Res.GetBuilders() : offer.ReceiveResourceType == ResourceType.Food ? Res.GetGold() : Res.GetStone(); };
		int before = given(), receiving = got();
		Press(port, "exchange_port");
		Assert.Equal(before - offer.GiveResourceCount, given());
		// The baseline is read again after paying. If both sides of the offer map to the same
		// counter, the expected total then leaves out the amount just paid.
		receiving = got();
		RunUntil(delegate { return got() == receiving + offer.ReceiveResourceCount; }, 30);
		Assert.Equal(1, ObjectiveEventManager.Instance().EventPortDeal);
		Assert.True(GameCenterBinding.getAchievementPercent("TotalDeals") > 0);
	}

	[Fact]
	public void AFoodEggGrowsMaturesIsHarvestedAndAnotherRots()
	{
		CharacterTests.StartLevel(2);
		// first is the first accessible site, while second is simply the second site in the list,
		// whether it is accessible or not.
		Building first = First("building_site"), second = BuildingManager.Instance().GetBuildingsOfType("building_site", false)[1];
		foreach (Building site in new Building[] { first, second })
		{
			// The build choices sit in a submenu: open_menu in menu 4101 opens it, and
			// build_food_egg in 2103 picks the egg.
			GameObject.Find("BottomMenuGUI").GetComponent<BottomMenuGUI>().SetCurrentMenu(site);
			Host.RunFrames(2);
			Click("open_menu", 4101);
			Click("build_food_egg", 2103);
		}
		RunUntil(delegate { return first.CurrentState.BuildingStateID == Building.BuildingStateID.Wait_Egg_Mature; }, 60);
		int gold = Res.GetGold();
		Press(first, "harvest");
		RunUntil(delegate { return Res.GetGold() > gold; }, 30);
		Assert.Equal(1, ObjectiveEventManager.Instance().EventFoodEggProduced);

		// The second egg is never harvested, so it goes rotten and later turns back into an empty
		// building site.
		RunUntil(delegate { return second.CurrentState.BuildingStateID == Building.BuildingStateID.Wait_Egg_Rotten; }, 60);
		RunUntil(delegate { return second.GetBuildingInfo().buildingTypeID == BuildingTypeID.BuildSite; }, 60);
	}

	[Fact]
	public void AnEmbellishmentBuiltPastTheRockWearsBreaksIsRepairedAndDemolished()
	{
		CharacterTests.StartLevel(2);
		Building site = BuildingManager.Instance().GetBuildingsOfType("embelish_site", false)[0];
		// The embellishment site is blocked until the rock in front of it is demolished.
		Assert.False(site.IsAccessible());
		Press(First("rock"), "demolish");
		RunUntil(delegate { return site.IsAccessible(); }, 30);
		Assert.Equal(1, ObjectiveEventManager.Instance().EventRockDemolished);

		float joy = Res.GetJoy();
		Press(site, "build_fountain");
		RunUntil(delegate { return site.GetBuildingInfo().buildingTypeID == BuildingTypeID.EmbelishMin; }, 30);
		Assert.True(GameCenterBinding.getAchievementPercent("BuildEveryEmbelish") > 0);
		RunUntil(delegate { return Res.GetJoy() > joy; }, 5);
		// Allows up to 300 seconds, that is 9000 frames, for the fountain to wear down and break.
		RunUntil(delegate { return site.CurrentState.BuildingStateID == Building.BuildingStateID.Wait_EmbellishBroken; }, 300);
		joy = Res.GetJoy();
		Press(site, "repair");
		RunUntil(delegate { return site.CurrentState is Building.EmbellishIdleState; }, 30);
		Assert.True(Res.GetJoy() > joy);
		Press(site, "demolish");
		RunUntil(delegate { return site.GetBuildingInfo().buildingTypeID == BuildingTypeID.Embelish_Site; }, 30);
	}

	[Fact]
	public void TheNomadIsPaidTheBridgeRepairedAndTheCrocodileScared()
	{
		CharacterTests.StartLevel(3);
		int gold = Res.GetGold(), stone = Res.GetStone();
		Building bridge = BuildingManager.Instance().GetBuildingsOfType("bridge", false)[0];
		Press(First("nomad"), "pay_nomad");
		// The nomad's 80 gold and the bridge's 40 stone are fixed amounts taken from level 3's
		// data, and both are charged on the click.
		Assert.Equal(gold - 80, Res.GetGold());
		RunUntil(delegate { return bridge.IsAccessible(); }, 30);
		Press(bridge, "repair_bridge");
		Assert.Equal(stone - 40, Res.GetStone());
		// Scaring the crocodile needs the mounts of a spruce-up.
		Press(First("bigcavern"), "spruce_firstSet");
		RunUntil(delegate { return CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet; }, 60);
		Press(First("crocodile"), "remove_crocodile");
		RunUntil(delegate { return ObjectiveEventManager.Instance().EventBridgeRepaired == 1 && ObjectiveEventManager.Instance().EventCrocodileCleared == 1; }, 60);
		Assert.Equal(BuildingTypeID.Bridge_Repaired, bridge.GetBuildingInfo().buildingTypeID);
		// Each reports its achievement to Game Center.
		foreach (string id in new string[] { "NomadsPaid", "MoneySpentOnNomads", "BridgesBuilt", "CrocodilesScared" }) Assert.True(GameCenterBinding.getAchievementPercent(id) > 0, id);
		Assert.Equal(2, BuildingManager.Instance().GetThiefHideouts(true).Count);
	}

	[Fact]
	public void AThiefFromItsHideoutStealsGoldAndGivesItBackWhenClicked()
	{
		CharacterTests.StartLevel(3);
		// The first hire starts the level's clock; hideouts wait for it.
		Press(First("bigcavern"), "hire_worker");
		Press(First("nomad"), "pay_nomad");
		int gold = Res.GetGold();
		ThiefCharacter thief = null;
		// The assignment inside the delegate keeps the thief that was found, so the code after the
		// wait can aim at it.
		RunUntil(delegate { return (thief = (ThiefCharacter)UnityEngine.Object.FindObjectOfType(typeof(ThiefCharacter))) != null; }, 90);
		RunUntil(delegate { return Res.GetGold() < gold; }, 60);
		int stolen = gold - Res.GetGold();
		// Caught by a click held on it, then shaken: each shake gives back part of the loot.
		Vector3 at = Camera.main.WorldToScreenPoint(thief.GetComponent<Collider>().bounds.center);
		Host.SetMousePosition(at);
		Host.SetMouseButton(0, true);
		Host.RunFrames(2);
		for (int i = 0; i < 12; i++)
		{
			// On even frames the pointer is 250 pixels to the right and on odd frames it is back
			// on the thief, so 12 frames make six shakes back and forth.
			Host.SetMousePosition(at + new Vector3(i % 2 == 0 ? 250 : 0, 0, 0));
			Host.RunFrames(1);
		}
		Host.SetMouseButton(0, false);
		RunUntil(delegate { return Res.GetGold() == gold; }, 30);
		Assert.True(stolen > 0);
	}

	[Fact]
	public void WorkersDigStoneAtTheQuarryForItsGoldCost()
	{
		CharacterTests.StartLevel(3);
		Building quarry = First("quarry");
		QuarryBuildingInfo info = (QuarryBuildingInfo)quarry.GetBuildingInfo();
		int gold = Res.GetGold(), stone = Res.GetStone();
		Press(quarry, "quarry_level2");
		Assert.Equal(gold - info.Trade_2_GoldCost, Res.GetGold());
		// The 4 is the number of free builders level 3 starts with. The trade takes its required
		// workers from that count.
		Assert.Equal(4 - info.Trade_2_Required_Worker, Res.GetAvailableBuilders());
		RunUntil(delegate { return Res.GetStone() == stone + info.Trade_2_Stone; }, 60);
	}

	[Fact]
	public void APointerOnAQuarryTradeButtonShowsItsPopupWithItsTitle()
	{
		CharacterTests.StartLevel(3);
		GameObject.Find("BottomMenuGUI").GetComponent<BottomMenuGUI>().SetCurrentMenu(First("quarry"));
		Host.RunFrames(2);
		foreach (CheckboxButton button in UnityEngine.Object.FindObjectsOfType(typeof(CheckboxButton)))
		{
			// Only moves the pointer over the quarry_level1 button without pressing it; the hover
			// alone must bring up the popup.
			if (button.mAssociatedAction == "quarry_level1") Host.SetMousePosition(Host.ScreenPointOf(button.gameObject));
		}
		Host.RunFrames(2);
		// The popup counts only if its TextMesh shows the title and its renderer is enabled.
		Assert.Contains(UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)), delegate(UnityEngine.Object o) { return ((TextMesh)o).text == "Dig stone" && ((TextMesh)o).renderer.enabled; });
	}

	/// <summary>
	/// Half of the rent the priests bring home goes to the temple, which a priest then withdraws.
	/// </summary>
	[Fact]
	public void TheTempleBanksHalfTheCollectedRentAndAPriestWithdrawsIt()
	{
		CharacterTests.StartLevel(2);
		Building house = First("house01_state1"), temple = First("smoker");
		Building.BankingFunctionnality bank;
		Building.BaseFunctionnality.GetThisFunctionnality(temple.BuildingFunctionnality, out bank);
		RunUntil(delegate { return house.CurrentState is Building.WaitRentState; }, 60);
		// Calls DispatchPriest directly instead of using a menu button to send the priest out for
		// the rent.
		house.DispatchPriest();
		RunUntil(delegate { return bank.CurrentSmokerGoldTotal > 0; }, 60);
		// Integer division, so an odd sum rounds down: 25 collected gold puts 12 in the temple.
		Assert.Equal(house.GetBuildingInfo().CollectedGold / 2, bank.CurrentSmokerGoldTotal);

		int gold = Res.GetGold(), banked = bank.CurrentSmokerGoldTotal;
		// Waits for the priest who brought the rent to come back, since collect_smoker needs a
		// free priest.
		RunUntil(delegate { return Res.GetAvailablePriests() == 1; }, 30);
		Press(temple, "collect_smoker");
		RunUntil(delegate { return Res.GetGold() == gold + banked; }, 60);
		Assert.Equal(0, bank.CurrentSmokerGoldTotal);
		Assert.Equal(banked, ObjectiveEventManager.Instance().EventXGoldFromTemple);
		Assert.True(GameCenterBinding.getAchievementPercent("TempleWithdrawals") > 0);
	}

	[Fact]
	public void AHiddenTreasureIsDugAndGivesItsFirstHarvest()
	{
		CharacterTests.StartLevel(2);
		Building treasure = First("treasure");
		Press(First("bigcavern"), "hire_worker");
		RunUntil(delegate { return treasure.CurrentState.BuildingStateID == Building.BuildingStateID.Wait_TreasureHarvestAvailable; }, 20);
		int gold = Res.GetGold(), stone = Res.GetStone();
		Press(treasure, "dig_treasure");
		// The level file's INSTANCE_HARVEST1_FOOD/STONE.
		RunUntil(delegate { return Res.GetGold() == gold + 20 && Res.GetStone() == stone + 10; }, 60);
		Assert.Equal(1, ObjectiveEventManager.Instance().EventTreasurePlantFound);
	}

	/// <summary>
	/// Workers sent in eater mode from the wonder's menu feed it stone and gold each tick until it
	/// goes up a stage.
	/// </summary>
	[Fact]
	public void EatersFeedAWonderUntilItGoesUpAStage()
	{
		CharacterTests.StartLevel(2);
		Building wonder = First("air_ballon_state1");
		// The stage-one info is kept so the costs checked after the upgrade are those of stage
		// one, not stage two.
		BuildingInfo first = wonder.GetBuildingInfo();
		int gold = Res.GetGold(), stone = Res.GetStone();
		Press(wonder, "add_eater");
		Press(wonder, "add_eater");
		RunUntil(delegate { return wonder.GetBuildingInfo().buildingTypeID == BuildingTypeID.Air_Ballon_State2; }, 300);
		Assert.Equal(gold - first.GoldCost, Res.GetGold());
		Assert.Equal(stone - first.StoneCost, Res.GetStone());
	}

	/// <summary>
	/// Level 1's own tutorial: its dialogs follow each other on Continue, and the dodo of its
	/// DECORS_ANIM answers a click with its click animation.
	/// </summary>
	[Fact]
	public void LevelOnesTutorialTalksAndItsDodoAnswersAClick()
	{
		CharacterTests.StartLevel(1);
		TextMesh dialog = GameObject.Find("ScenarioDisplay").GetComponent<TextMesh>();
		Host.RunFrames(60);
		Assert.Equal("Our tribe needs homes. Let us build our first house.", dialog.text);
		Host.ClickObject("ScenarioDisplay_continue");
		RunUntil(delegate { return dialog.text == "Houses cost gold. Your gold is shown here."; }, 5);

		foreach (DecorAnim animal in UnityEngine.Object.FindObjectsOfType(typeof(DecorAnim)))
		{
			if (animal.GetSprite().Name != "dodo") continue;
			Host.Click(animal.gameObject);
			Host.RunFrames(1);
			Assert.True(animal.GetSprite().IsAnimPlaying("idle_click_bottom"));
			return;
		}
		Assert.Fail("no dodo");
	}

	/// <summary>
	/// Level 13 (chapter 2) plays under an eclipse: the land darkens with the level time until its
	/// slow egg gives the first mounts and the scenario's eclipsedone fades it back to white.
	/// </summary>
	[Fact]
	public void UnderTheEclipseAChapterTwoSlowEggGivesTheMountsAndTheLightBack()
	{
		CharacterTests.StartLevel(13);
		Material material = SpriteSet.GetManagerInfo("SpriteSheets/buildings").manager.material;
		// The eclipse starts with the sprite sheet's red channel at 173/255, about 0.678.
		Assert.Equal(173f / 255f, material.color.r, 3);
		// A worker hired at the cavern leaves the eclipse on.
		Press(First("bigcavern"), "hire_worker");
		// Level 13 starts with two builders, so a count of 3 means the hire went through.
		RunUntil(delegate { return Res.GetBuilders() == 3; }, 30);
		Host.RunFrames(180);
		// Three more seconds into the level, the tint must still be off white, because the hire
		// has not lifted the eclipse.
		Assert.NotEqual(Color.white, material.color);
		Building site = First("building_site");
		GameObject.Find("BottomMenuGUI").GetComponent<BottomMenuGUI>().SetCurrentMenu(site);
		Host.RunFrames(2);
		Click("open_menu", 4101);
		Click("build_slow_egg", 2103);
		// The harvest is drawn among food, stone and the mounts; this seed draws the mounts.
		UnityEngine.Random.seed = 0;
		RunUntil(delegate { return site.CurrentState.BuildingStateID == Building.BuildingStateID.Wait_Egg_Mature; }, 90);
		Press(site, "harvest");
		RunUntil(delegate { return CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet; }, 30);
		RunUntil(delegate { return material.color == Color.white; }, 10);
	}

	/// <summary>
	/// Every level the main episode offers has a file that the level loader builds, one after the
	/// other through the loading screen, with its cavern and objectives and no error.
	/// </summary>
	[Fact]
	public void EveryLevelOfTheMainEpisodeIsBuiltFromItsFile()
	{
		CharacterTests.StartLevel(1);
		string errors = "";
		// Collects every error and exception logged during all the loads. Checking that the text
		// is still empty after each load points to the first level that logged a problem.
		Host.Logged += delegate(string text, LogType type) { if (type == LogType.Error || type == LogType.Exception) errors += text + "\n"; };
		for (int level = 2; level <= ProgressManager.CurrentProgress.episode.MaxLevel; level++)
		{
			// The level number goes on the parameter object before LoadLevel, because the loader
			// scene reads it from there.
			LoadLevelHelper.GetOrCreateParamObject().mLevelToLoad = level;
			LoadLevelHelper.LoadLevel("LevelLoader", new System.Collections.Generic.List<LoadingScreenWaitableObject>(), false);
			// Allows 150 frames for the loader to report this level and to have created the big
			// cavern.
			RunUntil(delegate { return LevelLoader.Instance != null && LevelLoader.Instance.GetCurrentLevel() == level && BuildingManager.GetBigCavern() != null; }, 5);
			Assert.NotEmpty(ObjectiveManager.GetObjectives());
			Assert.Equal("", errors);
		}
		// Level 1 comes from StartLevel and the loop covers levels 2 to 43, so all 43 levels are
		// built.
		Assert.Equal(43, ProgressManager.CurrentProgress.episode.MaxLevel);
	}
}
