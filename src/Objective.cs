/*
 * Tracks one game objective: a set of minimum counts for resources, buildings, character state and
 * event tallies, checked every frame against the ResourceManager, BuildingManager,
 * CharacterManager and ObjectiveEventManager singletons. The caller fills in the requirement
 * properties and assigns textMesh; Init then picks the first nonzero requirement as the headline
 * type and count shown beside the objective text. Update keeps a "more needed" label in step with
 * progress. It flies a TrailEffect from the newest matching building to the label and lowers the
 * shown count only when that trail ends. Once every requirement holds for COMPLETION_DELAY, the
 * objective is marked completed with a sound, and it reverts to incomplete if any requirement
 * later fails.
 */
using UnityEngine;
using System;
using System.Collections.Generic;	// required to get Lists

public class Objective
{
	/// <summary>
	/// How long every requirement must keep holding, as read from mCompletedTimer.getTime(), before
	/// Update marks the objective completed; a failed check in between resets the timer.
	/// </summary>
	private const float COMPLETION_DELAY = 1.3f;
	/// <summary>
	/// Chooses how the remaining count is computed: Build reads a building count, Event reads an
	/// ObjectiveEventManager tally, and Others leaves the count at mRequiredCount.
	/// </summary>
	private enum ObjectiveType
	{
		Build,
		Event,
		Others
	};
	
	/// <summary>
	/// Set true when the completion countdown starts, before mIsCompleted is set; Update clears it
	/// only in the branch where an already completed objective stops meeting its requirements.
	/// </summary>
	public bool ObjectiveCompletionStartedOrCompleted
	{
		get; private set;
	}
	
	/// <summary>
	/// Every requirement starts at 0, which the check in Update passes whenever the matching count
	/// is not negative, so only the properties a caller sets actually constrain completion.
	/// </summary>
	public Objective ()
	{
		mDescription = String.Empty;
		
		mRequiredGold = 0;
		mRequiredStone = 0;
		mRequiredJoy = 0;
		mRequiredBuilder = 0;
		mRequiredPriest = 0;
		mRequiredHouseLevel1_0 = 0;
		mRequiredHouseLevel1_1 = 0;
		mRequiredHouseLevel1_2 = 0;
		mRequiredHouseLevel1_3 = 0;
		mRequiredHouseLevel2_0 = 0;
		mRequiredHouseLevel2_1 = 0;
		mRequiredHouseLevel2_2 = 0;
		mRequiredHouseLevel2_3 = 0;
		mRequiredHouseLevel3_0 = 0;
		mRequiredHouseLevel3_1 = 0;
		mRequiredHouseLevel3_2 = 0;
		mRequiredHouseLevel3_3 = 0;
		mRequiredHouseLevel4_0 = 0;
		mRequiredHouseLevel4_1 = 0;
		mRequiredHouseLevel4_2 = 0;
		mRequiredHouseLevel4_3 = 0;
		mRequiredSpecialBuilding = 0;
		mRequiredQuarry = 0;
		mRequiredMarket = 0;
		mRequiredSmoker = 0;
		mRequiredWindmill = 0;
		mRequiredCampfire = 0;
		mRequiredMusicalHorn = 0;
		mRequiredFountain = 0;
		mRequiredGears = 0;
		mRequiredCrystal = 0;
		mRequiredStatue = 0;
		
		mRequiredMammoth = 0;
		mRequiredTriceratops = 0;
		mRequiredBridgesRepaired = 0;
		mRequiredRockObstacle = 0;
		mRequiredCarnivorousPlant = 0;
		mRequiredFoodEgg = 0;
		mRequiredFastEgg = 0;
		mRequiredSlowEgg = 0;
		mRequiredStoneEgg = 0;
		mRequiredTreasurePlant = 0;
		mRequiredHiddenTreasure = 0;
		mRequiredSaberToothCleared = 0;
		mRequiredPortActivated = 0;
		mRequiredCrocodileCleared = 0;
		mRequiredSaberToothFed = 0;
		mRequiredMarketDeal = 0;
		mRequiredPortDeal = 0;
		mRequiredAnyEgg = 0;
		mRequiredXGoldFromMarket = 0;
		mRequiredXGoldFromTemple = 0;
		
			
		ObjectiveCompletionStartedOrCompleted = false;
		mObjectiveType = ObjectiveType.Build;
	}
	
#region Init Functions
	//For TextMesh 
	public TextMesh textMesh{
		// Write-only: runs a BuildingManager update and then stores the mesh that the
		// remaining-count label and the completion trail are positioned against. It must be
		// assigned before the first Update, which builds the label from this mesh's position and
		// bounds.
		set{
			BuildingManager.Instance ().Update ();
			mObjectiveTextMesh = value;
		}
	}
	
	/// <summary>
	/// Call after the requirement properties are set and before the first Update, since the first
	/// Update computes the initial remaining count from mRequiredType and mRequiredCount.
	/// </summary>
	public void Init()
	{
		//First required value implies the first value from the top of the company data which is not zero
		//e.g. company "NewKanto_TutObj" has the values mRequiredHouseLevel1_0 = 2 and mRequiredJoy = 6
		// GetFirstRequiredValue() should return mRequiredHouseLevel1_0 bc it's located at the top and has a value other than 0
		// the first required count serves as the initial objective's text count value i.e. "Build 2 House Level 1"
		DetermineObjectiveActionType();
		
		// mRequiredType holds either an ObjectiveEvent or a BuildingTypeID as an int, and later
		// code casts it back according to mObjectiveType; Others takes the building branch and so
		// stores BuildingTypeID.None.
		if(mObjectiveType == ObjectiveType.Event){
			mRequiredType = (int)GetFirstRequiredEventType();
		}
		else{
			mRequiredType = (int)GetFirstRequiredBuildingType();
		}
		
		// The headline count; for a Build objective with mRequiredHouseLevel2_0 = 4 and no earlier
		// house requirement set, the type is House02_State1 and the count is 4.
		mRequiredCount = GetFirstRequiredValue();
	}
	
#endregion

#region Package Setter Getters	
	/// <summary>
	/// Matched against the percentage keys in UpdateRemainingCount to choose between percentage
	/// text and count text for the label.
	/// </summary>
	public string Description {
		get {
			return mDescription;
		}
		set {
			mDescription = value;
		}
	}
	public int RequiredBuilder {
		get {
			return mRequiredBuilder;
		}
		set {
			mRequiredBuilder = value;
		}
	}
	public int RequiredGold {
		get {
			return mRequiredGold;
		}
		set {
			mRequiredGold = value;
		}
	}
	public int RequiredHouseLevel1_0 {
		get {
			return mRequiredHouseLevel1_0;
		}
		set {
			mRequiredHouseLevel1_0 = value;
		}
	}
	public int RequiredHouseLevel1_1 {
		get {
			return mRequiredHouseLevel1_1;
		}
		set {
			mRequiredHouseLevel1_1 = value;
		}
	}
	public int RequiredHouseLevel1_2 {
		get {
			return mRequiredHouseLevel1_2;
		}
		set {
			mRequiredHouseLevel1_2 = value;
		}
	}
	public int RequiredHouseLevel1_3 {
		get {
			return mRequiredHouseLevel1_3;
		}
		set {
			mRequiredHouseLevel1_3 = value;
		}
	}
	public int RequiredHouseLevel2_0 {
		get {
			return mRequiredHouseLevel2_0;
		}
		set {
			mRequiredHouseLevel2_0 = value;
		}
	}
	public int RequiredHouseLevel2_1 {
		get {
			return mRequiredHouseLevel2_1;
		}
		set {
			mRequiredHouseLevel2_1 = value;
		}
	}
	public int RequiredHouseLevel2_2 {
		get {
			return mRequiredHouseLevel2_2;
		}
		set {
			mRequiredHouseLevel2_2 = value;
		}
	}
	public int RequiredHouseLevel2_3 {
		get {
			return mRequiredHouseLevel2_3;
		}
		set {
			mRequiredHouseLevel2_3 = value;
		}
	}
	public int RequiredHouseLevel3_0 {
		get {
			return mRequiredHouseLevel3_0;
		}
		set {
			mRequiredHouseLevel3_0 = value;
		}
	}
	public int RequiredHouseLevel3_1 {
		get {
			return mRequiredHouseLevel3_1;
		}
		set {
			mRequiredHouseLevel3_1 = value;
		}
	}
	public int RequiredHouseLevel3_2 {
		get {
			return mRequiredHouseLevel3_2;
		}
		set {
			mRequiredHouseLevel3_2 = value;
		}
	}
	public int RequiredHouseLevel3_3 {
		get {
			return mRequiredHouseLevel3_3;
		}
		set {
			mRequiredHouseLevel3_3 = value;
		}
	}
	public int RequiredHouseLevel4_0 {
		get {
			return mRequiredHouseLevel4_0;
		}
		set {
			mRequiredHouseLevel4_0 = value;
		}
	}
	public int RequiredHouseLevel4_1 {
		get {
			return mRequiredHouseLevel4_1;
		}
		set {
			mRequiredHouseLevel4_1 = value;
		}
	}
	public int RequiredHouseLevel4_2 {
		get {
			return mRequiredHouseLevel4_2;
		}
		set {
			mRequiredHouseLevel4_2 = value;
		}
	}
	public int RequiredHouseLevel4_3 {
		get {
			return mRequiredHouseLevel4_3;
		}
		set {
			mRequiredHouseLevel4_3 = value;
		}
	}
	public int RequiredJoy {
		get {
			return mRequiredJoy;
		}
		set {
			mRequiredJoy = value;
		}
	}
	public int RequiredMarket {
		get {
			return mRequiredMarket;
		}
		set {
			mRequiredMarket = value;
		}
	}
	/// <summary>
	/// Reads and writes mRequiredWindmill, which Update compares against the Windmill_State3
	/// building count and GetFirstRequiredValue also considers.
	/// </summary>
	public int RequiredPort {
		get {
			return mRequiredWindmill;
		}
		set {
			mRequiredWindmill = value;
		}
	}
	public int RequiredPriest {
		get {
			return mRequiredPriest;
		}
		set {
			mRequiredPriest = value;
		}
	}
	public int RequiredSpecialBuilding {
		get {
			return mRequiredSpecialBuilding;
		}
		set {
			mRequiredSpecialBuilding = value;
		}
	}
	public int RequiredQuarry {
		get {
			return mRequiredQuarry;
		}
		set {
			mRequiredQuarry = value;
		}
	}
	public int RequiredStone {
		get {
			return mRequiredStone;
		}
		set {
			mRequiredStone = value;
		}
	}
	public int RequiredSmoker {
		get {
			return mRequiredSmoker;
		}
		set {
			mRequiredSmoker = value;
		}
	}
	
	public int RequiredCampfire {
		get {
			return mRequiredCampfire;
		}
		set {
			mRequiredCampfire = value;
		}
	}
	
	public int RequiredMusicalHorn {
		get {
			return mRequiredMusicalHorn;
		}
		set {
			mRequiredMusicalHorn = value;
		}
	}
	
	public int RequiredFountain {
		get {
			return mRequiredFountain;
		}
		set {
			mRequiredFountain = value;
		}
	}
	
	public int RequiredGears {
		get {
			return mRequiredGears;
		}
		set {
			mRequiredGears = value;
		}
	}
	
	public int RequiredCrystal {
		get {
			return mRequiredCrystal;
		}
		set {
			mRequiredCrystal = value;
		}
	}
	
	public int RequiredStatue {
		get {
			return mRequiredStatue;
		}
		set {
			mRequiredStatue = value;
		}
	}
	
	/// <summary>
	/// Update turns "current spruce type is the first set" into 1 or 0, so a value of 1 requires
	/// that set to be active and 0 always passes.
	/// </summary>
	public int RequiredMammoth {
		get{
			return mRequiredMammoth;
		}
		set{
			mRequiredMammoth = value;
		}
	}
	
	public int RequiredTriceratops {
		get{
			return mRequiredTriceratops;
		}
		set{
			mRequiredTriceratops = value;
		}
	}
	
	
	public int RequiredBridgesRepaired {
		get {
			return mRequiredBridgesRepaired;
		}
		set {
			mRequiredBridgesRepaired = value;
		}
	}

	public int RequiredRockObstacle {
		get {
			return mRequiredRockObstacle;
		}
		set {
			mRequiredRockObstacle = value;
		}
	}
	
	public int RequiredCarnivorousPlant {
		get {
			return mRequiredCarnivorousPlant;
		}
		set {
			mRequiredCarnivorousPlant = value;
		}
	}
	
	public int RequiredFoodEgg {
		get {
			return mRequiredFoodEgg;
		}
		set {
			mRequiredFoodEgg = value;
		}
	}
	
	public int RequiredFastEgg {
		get {
			return mRequiredFastEgg;
		}
		set {
			mRequiredFastEgg = value;
		}
	}
	
	public int RequiredSlowEgg {
		get {
			return mRequiredSlowEgg;
		}
		set {
			mRequiredSlowEgg = value;
		}
	}
	
	public int RequiredStoneEgg {
		get {
			return mRequiredStoneEgg;
		}
		set {
			mRequiredStoneEgg = value;
		}
	}
	
	public int RequiredTreasurePlant {
		get {
			return mRequiredTreasurePlant;
		}
		set {
			mRequiredTreasurePlant = value;
		}
	}
	
	public int RequiredHiddenTreasure {
		get {
			return mRequiredHiddenTreasure;
		}
		set {
			mRequiredHiddenTreasure = value;
		}
	}
	
	public int RequiredSaberToothCleared {
		get {
			return mRequiredSaberToothCleared;
		}
		set {
			mRequiredSaberToothCleared = value;
		}
	}
	
	public int RequiredPortActivated {
		get {
			return mRequiredPortActivated;
		}
		set {
			mRequiredPortActivated = value;
		}
	}
	
	public int RequiredCrocodileCleared {
		get {
			return mRequiredCrocodileCleared;
		}
		set {
			mRequiredCrocodileCleared = value;
		}
	}
	
	public int RequiredSaberToothFed {
		get {
			return mRequiredSaberToothFed;
		}
		set {
			mRequiredSaberToothFed = value;
		}
	}
	
	public int RequiredMarketDeal {
		get {
			return mRequiredMarketDeal;
		}
		set {
			mRequiredMarketDeal = value;
		}
	}
	
	public int RequiredPortDeal {
		get {
			return mRequiredPortDeal;
		}
		set {
			mRequiredPortDeal = value;
		}
	}
	
	public int RequiredAnyEgg {
		get {
			return mRequiredAnyEgg;
		}
		set {
			mRequiredAnyEgg = value;
		}
	}
	
	public int RequiredXGoldFromMarket {
		get {
			return mRequiredXGoldFromMarket;
		}
		set {
			mRequiredXGoldFromMarket = value;
		}
	}
	
	public int RequiredXGoldFromTemple {
		get {
			return mRequiredXGoldFromTemple;
		}
		set {
			mRequiredXGoldFromTemple = value;
		}
	}
	
#endregion

#region First required value getter functions
	/// <summary>
	/// Returns the headline count shown in the remaining label by scanning requirements in a fixed
	/// order and returning the first nonzero one, or 0 when none is set. The five resource
	/// requirements at the top are skipped whenever GetFirstRequiredBuildingType finds a building
	/// requirement, so with mRequiredGold = 100 and mRequiredMarket = 3 the result is 3, while with
	/// only mRequiredGold = 100 it is 100.
	/// </summary>
	public int GetFirstRequiredValue()
	{
		// Computed once up front so each resource branch below can be bypassed in favour of the
		// building or later requirements.
		bool hasBuildingType = GetFirstRequiredBuildingType() != BuildingTypeID.None;
		if(mRequiredGold != 0 && !hasBuildingType)
			return mRequiredGold;
		else if(mRequiredStone != 0 && !hasBuildingType)
			return mRequiredStone;
		else if(mRequiredJoy != 0 && !hasBuildingType)
			return mRequiredJoy;
		else if(mRequiredBuilder != 0 && !hasBuildingType)
			return mRequiredBuilder;
		else if(mRequiredPriest != 0 && !hasBuildingType)
			return mRequiredPriest;
		else if(mRequiredHouseLevel1_0 != 0)
			return mRequiredHouseLevel1_0;
		else if(mRequiredHouseLevel1_1 != 0)
			return mRequiredHouseLevel1_1;
		else if(mRequiredHouseLevel1_2 != 0)
			return mRequiredHouseLevel1_2;
		else if(mRequiredHouseLevel1_3 != 0)
			return mRequiredHouseLevel1_3;
		else if(mRequiredHouseLevel2_0 != 0)
			return mRequiredHouseLevel2_0;
		else if(mRequiredHouseLevel2_1 != 0)
			return mRequiredHouseLevel2_1;
		else if(mRequiredHouseLevel2_2 != 0)
			return mRequiredHouseLevel2_2;
		else if(mRequiredHouseLevel2_3 != 0)
			return mRequiredHouseLevel2_3;
		else if(mRequiredHouseLevel3_0 != 0)
			return mRequiredHouseLevel3_0;
		else if(mRequiredHouseLevel3_1 != 0)
			return mRequiredHouseLevel3_1;
		else if(mRequiredHouseLevel3_2 != 0)
			return mRequiredHouseLevel3_2;
		else if(mRequiredHouseLevel3_3 != 0)
			return mRequiredHouseLevel3_3;
		else if(mRequiredHouseLevel4_0 != 0)
			return mRequiredHouseLevel4_0;
		else if(mRequiredHouseLevel4_1 != 0)
			return mRequiredHouseLevel4_1;
		else if(mRequiredHouseLevel4_2 != 0)
			return mRequiredHouseLevel4_2;
		else if(mRequiredHouseLevel4_3 != 0)
			return mRequiredHouseLevel4_3;
		else if(mRequiredSpecialBuilding != 0)
			return mRequiredSpecialBuilding;
		else if(mRequiredQuarry != 0)
			return mRequiredQuarry;
		else if(mRequiredMarket != 0)
			return mRequiredMarket;
		else if(mRequiredSmoker != 0)
			return mRequiredSmoker;
		else if(mRequiredWindmill != 0)
			return mRequiredWindmill;
		else if(mRequiredCampfire != 0)
			return mRequiredCampfire;
		else if(mRequiredMusicalHorn != 0)
			return mRequiredMusicalHorn;
		else if(mRequiredFountain != 0)
			return mRequiredFountain;
		else if(mRequiredGears != 0)
			return mRequiredGears;
		else if(mRequiredCrystal != 0)
			return mRequiredCrystal;
		else if(mRequiredStatue != 0)
			return mRequiredStatue;
		else if(mRequiredMammoth != 0)
			return mRequiredMammoth;
		else if(mRequiredTriceratops != 0)
			return mRequiredTriceratops;
		else if(mRequiredBridgesRepaired != 0)
			return mRequiredBridgesRepaired;
		else if(mRequiredRockObstacle != 0)
			return mRequiredRockObstacle;
		else if(mRequiredCarnivorousPlant != 0)
			return mRequiredCarnivorousPlant;
		else if(mRequiredFoodEgg != 0)
			return mRequiredFoodEgg;
		else if(mRequiredFastEgg != 0)
			return mRequiredFastEgg;
		else if(mRequiredSlowEgg != 0)
			return mRequiredSlowEgg;
		else if(mRequiredStoneEgg != 0)
			return mRequiredStoneEgg;
		else if(mRequiredTreasurePlant != 0)
			return mRequiredTreasurePlant;
		else if(mRequiredHiddenTreasure != 0)
			return mRequiredHiddenTreasure;
		else if(mRequiredSaberToothCleared != 0)
			return mRequiredSaberToothCleared;
		else if(mRequiredPortActivated != 0)
			return mRequiredPortActivated;
		else if(mRequiredCrocodileCleared != 0)
			return mRequiredCrocodileCleared;
		else if(mRequiredSaberToothFed != 0)
			return mRequiredSaberToothFed;
		else if(mRequiredMarketDeal != 0)
			return mRequiredMarketDeal;
		else if(mRequiredPortDeal != 0)
			return mRequiredPortDeal;
		else if(mRequiredAnyEgg != 0)
			return mRequiredAnyEgg;
		else if(mRequiredXGoldFromMarket != 0)
			return mRequiredXGoldFromMarket;
		else if(mRequiredXGoldFromTemple != 0)
			return mRequiredXGoldFromTemple;
		else
			return 0;
	}
	
	/// <summary>
	/// Maps the first nonzero building requirement to the BuildingTypeID that Update and the label
	/// code count. Campfire maps to EmbelishMin and gears to EmbelishMax, matching the counts
	/// Update checks for them. Windmill and special-building requirements are not mapped here, so
	/// an objective holding only those gets None and is not classed as Build.
	/// </summary>
	public BuildingTypeID GetFirstRequiredBuildingType()
	{
		// Houses are checked level by level and state by state, so a level-1 house requirement
		// outranks any higher one when several are set.
		if(mRequiredHouseLevel1_0 != 0)
			return BuildingTypeID.House01_State1;
		else if(mRequiredHouseLevel1_1 != 0)
			return BuildingTypeID.House01_State2;
		else if(mRequiredHouseLevel1_2 != 0)
			return BuildingTypeID.House01_State3;
		else if(mRequiredHouseLevel1_3 != 0)
			return BuildingTypeID.House01_State4;
		else if(mRequiredHouseLevel2_0 != 0)
			return BuildingTypeID.House02_State1;
		else if(mRequiredHouseLevel2_1 != 0)
			return BuildingTypeID.House02_State2;
		else if(mRequiredHouseLevel2_2 != 0)
			return BuildingTypeID.House02_State3;
		else if(mRequiredHouseLevel2_3 != 0)
			return BuildingTypeID.House02_State4;
		else if(mRequiredHouseLevel3_0 != 0)
			return BuildingTypeID.House03_State1;
		else if(mRequiredHouseLevel3_1 != 0)
			return BuildingTypeID.House03_State2;
		else if(mRequiredHouseLevel3_2 != 0)
			return BuildingTypeID.House03_State3;
		else if(mRequiredHouseLevel3_3 != 0)
			return BuildingTypeID.House03_State4;
		else if(mRequiredHouseLevel4_0 != 0)
			return BuildingTypeID.House04_State1;
		else if(mRequiredHouseLevel4_1 != 0)
			return BuildingTypeID.House04_State2;
		else if(mRequiredHouseLevel4_2 != 0)
			return BuildingTypeID.House04_State3;
		else if(mRequiredHouseLevel4_3 != 0)
			return BuildingTypeID.House04_State4;
		else if(mRequiredQuarry != 0)
			return BuildingTypeID.Quarry;
		else if(mRequiredMarket != 0)
			return BuildingTypeID.Market;
		else if(mRequiredSmoker != 0)
			return BuildingTypeID.smoker;
		else if(mRequiredCampfire != 0)
			return BuildingTypeID.EmbelishMin;
		else if(mRequiredMusicalHorn != 0)
			return BuildingTypeID.MusicalHorn;
		else if(mRequiredFountain != 0)
			return BuildingTypeID.Fountain;
		else if(mRequiredGears != 0)
			return BuildingTypeID.EmbelishMax;
		else if(mRequiredCrystal != 0)
			return BuildingTypeID.Crystal;
		else if(mRequiredStatue != 0)
			return BuildingTypeID.Statue;
		else
			return BuildingTypeID.None;
	}
	
	/// <summary>
	/// Maps the first nonzero event requirement, in the order below, to the ObjectiveEvent whose
	/// tally the remaining label counts down. When no event requirement is set it still returns
	/// BridgeRepaired, which DetermineObjectiveActionType then compares with 0.
	/// </summary>
	public ObjectiveEventManager.ObjectiveEvent GetFirstRequiredEventType()
	{
		if(mRequiredBridgesRepaired != 0)
			return ObjectiveEventManager.ObjectiveEvent.BridgeRepaired;
		else if(mRequiredRockObstacle != 0)
			return ObjectiveEventManager.ObjectiveEvent.RockDemolished;
		else if(mRequiredCarnivorousPlant != 0)
			return ObjectiveEventManager.ObjectiveEvent.CarnivorousPlantFed;
		else if(mRequiredFoodEgg != 0)
			return ObjectiveEventManager.ObjectiveEvent.FoodEggProduced;
		else if(mRequiredFastEgg != 0)
			return ObjectiveEventManager.ObjectiveEvent.FastEggProduced;
		else if(mRequiredSlowEgg != 0)
			return ObjectiveEventManager.ObjectiveEvent.SlowEggProduced;
		else if(mRequiredStoneEgg != 0)
			return ObjectiveEventManager.ObjectiveEvent.StoneEggProduced;
		else if(mRequiredTreasurePlant != 0)
			return ObjectiveEventManager.ObjectiveEvent.TreasurePlantFound;
		else if(mRequiredSaberToothCleared != 0)
			return ObjectiveEventManager.ObjectiveEvent.SaberToothCleared;
		else if(mRequiredPortActivated != 0)
			return ObjectiveEventManager.ObjectiveEvent.PortActivated;
		else if(mRequiredMarketDeal != 0)
			return ObjectiveEventManager.ObjectiveEvent.MarketDeal;
		else if(mRequiredPortDeal != 0)
			return ObjectiveEventManager.ObjectiveEvent.PortDeal;
		else if(mRequiredCrocodileCleared != 0)
			return ObjectiveEventManager.ObjectiveEvent.CrocodileCleared;
		else if(mRequiredAnyEgg != 0)
			return ObjectiveEventManager.ObjectiveEvent.AnyEggProduced;
		else if(mRequiredXGoldFromMarket != 0)
			return ObjectiveEventManager.ObjectiveEvent.XGoldFromMarket;
		else if(mRequiredXGoldFromTemple != 0)
			return ObjectiveEventManager.ObjectiveEvent.XGoldFromTemple;
		else
			return ObjectiveEventManager.ObjectiveEvent.BridgeRepaired;
	}
	
#endregion

	/// <summary>
	/// Clears mLocked, which IsLocked reports; Update and the label code in this class do not
	/// consult it.
	/// </summary>
	public void UnLock()
	{
		mLocked = false;
	}
	
	public bool IsLocked()
	{
		return mLocked;
	}

	/// <summary>
	/// True only after the requirements held for COMPLETION_DELAY with no trails in flight; Update
	/// sets it back to false as soon as any requirement fails.
	/// </summary>
	public bool IsCompleted()
	{
		return mIsCompleted;
	}
		
	/// <summary>
	/// Expected to run once per frame. The steps run in order: first-frame label setup, the timer
	/// tick, and a text refresh only while no countdown is active and the objective is not
	/// completed. Then comes the full requirement check that starts or cancels the countdown, and
	/// finally completion once the delay has passed.
	/// </summary>
	public void Update()
	{
		// The label is created here, on the first frame, and needs mObjectiveTextMesh to have been
		// set through textMesh already.
		if(mFirstFrame)
		{
			UpdateInitialObjectiveText();
			mFirstFrame = false;
		}
		
		// Advances the countdown before IsTimerRunning and getTime read it below.
		mCompletedTimer.Update();
		
		// No new trails or label resets start while the countdown runs or once completed; trails
		// already in flight still update the label through EndTrail.
		if(!mCompletedTimer.IsTimerRunning() && !mIsCompleted)
		{
			UpdateObjectiveText();
		}
		
		// Every requirement is a minimum compared with >=, so extra buildings or resources never
		// block completion. Mammoth and triceratops compare a 0 or 1 taken from the current spruce
		// type. The special-building requirement is met by the summed count of nine listed
		// building types, including Windmill_State3, which is also checked on its own against
		// mRequiredWindmill.
		if(ResourceManager.Instance().GetGold() >= mRequiredGold
			&& ResourceManager.Instance().GetStone() >= mRequiredStone
			&& ResourceManager.Instance().GetJoy() >= mRequiredJoy
			&& ResourceManager.Instance().GetBuilders() >= mRequiredBuilder
			&& ResourceManager.Instance().GetPriests() >= mRequiredPriest
			&& BuildingManager.Instance().GetBuildingCount(BuildingTypeID.House01_State1) >= mRequiredHouseLevel1_0
			&& BuildingManager.Instance().GetBuildingCount(BuildingTypeID.House01_State2) >= mRequiredHouseLevel1_1
			&& BuildingManager.Instance().GetBuildingCount(BuildingTypeID.House01_State3) >= mRequiredHouseLevel1_2
			&& BuildingManager.Instance().GetBuildingCount(BuildingTypeID.House01_State4) >= mRequiredHouseLevel1_3
			&& BuildingManager.Instance().GetBuildingCount(BuildingTypeID.House02_State1) >= mRequiredHouseLevel2_0
			&& BuildingManager.Instance().GetBuildingCount(BuildingTypeID.House02_State2) >= mRequiredHouseLevel2_1
			&& BuildingManager.Instance().GetBuildingCount(BuildingTypeID.House02_State3) >= mRequiredHouseLevel2_2
			&& BuildingManager.Instance().GetBuildingCount(BuildingTypeID.House02_State4) >= mRequiredHouseLevel2_3
			&& BuildingManager.Instance().GetBuildingCount(BuildingTypeID.House03_State1) >= mRequiredHouseLevel3_0
			&& BuildingManager.Instance().GetBuildingCount(BuildingTypeID.House03_State2) >= mRequiredHouseLevel3_1
			&& BuildingManager.Instance().GetBuildingCount(BuildingTypeID.House03_State3) >= mRequiredHouseLevel3_2
			&& BuildingManager.Instance().GetBuildingCount(BuildingTypeID.House03_State4) >= mRequiredHouseLevel3_3
			&& BuildingManager.Instance().GetBuildingCount(BuildingTypeID.House04_State1) >= mRequiredHouseLevel4_0
			&& BuildingManager.Instance().GetBuildingCount(BuildingTypeID.House04_State2) >= mRequiredHouseLevel4_1
			&& BuildingManager.Instance().GetBuildingCount(BuildingTypeID.House04_State3) >= mRequiredHouseLevel4_2
			&& BuildingManager.Instance().GetBuildingCount(BuildingTypeID.House04_State4) >= mRequiredHouseLevel4_3
			&& BuildingManager.Instance().GetBuildingCount(BuildingTypeID.Quarry) >= mRequiredQuarry
			&& BuildingManager.Instance().GetBuildingCount(BuildingTypeID.Market) >=mRequiredMarket
			&& BuildingManager.Instance().GetBuildingCount(BuildingTypeID.smoker) >= mRequiredSmoker
			&& BuildingManager.Instance().GetBuildingCount(BuildingTypeID.Windmill_State3) >= mRequiredWindmill
			&& BuildingManager.Instance().GetBuildingCount(BuildingTypeID.EmbelishMin) >= mRequiredCampfire
			&& BuildingManager.Instance().GetBuildingCount(BuildingTypeID.MusicalHorn) >= mRequiredMusicalHorn
			&& BuildingManager.Instance().GetBuildingCount(BuildingTypeID.Fountain) >= mRequiredFountain
			&& BuildingManager.Instance().GetBuildingCount(BuildingTypeID.EmbelishMax) >= mRequiredGears
			&& BuildingManager.Instance().GetBuildingCount(BuildingTypeID.Crystal) >= mRequiredCrystal
			&& BuildingManager.Instance().GetBuildingCount(BuildingTypeID.Statue) >= mRequiredStatue
			&& Convert.ToInt32(CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet) >= mRequiredMammoth
			&& Convert.ToInt32(CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet) >= mRequiredTriceratops
			&& ObjectiveEventManager.Instance().EventBridgeRepaired >= mRequiredBridgesRepaired
			&& ObjectiveEventManager.Instance().EventRockDemolished >= mRequiredRockObstacle
			&& ObjectiveEventManager.Instance().EventCarnivorousPlantFed >= mRequiredCarnivorousPlant
			&& ObjectiveEventManager.Instance().EventFoodEggProduced >= mRequiredFoodEgg
			&& ObjectiveEventManager.Instance().EventFastEggProduced >= mRequiredFastEgg
			&& ObjectiveEventManager.Instance().EventSlowEggProduced >= mRequiredSlowEgg
			&& ObjectiveEventManager.Instance().EventStoneEggProduced >= mRequiredStoneEgg
			&& ObjectiveEventManager.Instance().EventTreasurePlantFound >= mRequiredTreasurePlant
			&& ObjectiveEventManager.Instance().EventHiddenTreasureFound >= mRequiredHiddenTreasure
			&& ObjectiveEventManager.Instance().EventSaberToothCleared >= mRequiredSaberToothCleared
			&& ObjectiveEventManager.Instance().EventPortActivated >= mRequiredPortActivated
			&& ObjectiveEventManager.Instance().EventCrocodileCleared >= mRequiredCrocodileCleared
			&& ObjectiveEventManager.Instance().EventSaberToothFed >= mRequiredSaberToothFed
			&& ObjectiveEventManager.Instance().EventMarketDeal >= mRequiredMarketDeal
			&& ObjectiveEventManager.Instance().EventPortDeal >= mRequiredPortDeal
			&& ObjectiveEventManager.Instance().EventAnyEggProduced >= mRequiredAnyEgg
			&& ObjectiveEventManager.Instance().EventXGoldFromMarket >= mRequiredXGoldFromMarket
			&& ObjectiveEventManager.Instance().EventXGoldFromTemple >= mRequiredXGoldFromTemple
			&& (BuildingManager.Instance().GetBuildingCount(BuildingTypeID.Golem_Dino_State3) +
				BuildingManager.Instance().GetBuildingCount(BuildingTypeID.Catapult_State4) +
				BuildingManager.Instance().GetBuildingCount(BuildingTypeID.Sundial_State3) +
				BuildingManager.Instance().GetBuildingCount(BuildingTypeID.Windmill_State3) +
				BuildingManager.Instance().GetBuildingCount(BuildingTypeID.Stone_Boat_State4) +
				BuildingManager.Instance().GetBuildingCount(BuildingTypeID.Air_Ballon_State4) +
				BuildingManager.Instance().GetBuildingCount(BuildingTypeID.Magnifying_Glass_State3) +
				BuildingManager.Instance().GetBuildingCount(BuildingTypeID.Parameteor_State5) +
				BuildingManager.Instance().GetBuildingCount(BuildingTypeID.Monolith_Scrap_State4) >= mRequiredSpecialBuilding))
		{
			// startTime is called on every frame the requirements hold and the objective is not
			// yet completed; completion itself waits for the delay check further down.
			if(!mIsCompleted)
			{
				ObjectiveCompletionStartedOrCompleted = true;
				mCompletedTimer.startTime();
			}
		}
		else
		{
			// Only an objective that had completed clears the started-or-completed flag here.
			if(mIsCompleted){
				ObjectiveCompletionStartedOrCompleted = false;
			}
			
			// Any failure cancels the countdown and undoes completion, so completion lasts only as
			// long as the requirements keep holding.
			mIsCompleted = false;
			mCompletedTimer.resetTime();
			mCompletedTimer.stopTime();
		}
		
		// A trail still flying while the countdown runs marks this completion to skip the trail
		// across the objective text below.
		if(mCompletedTimer.IsTimerRunning() && mPendingFeedback != 0){
			mDontDisplaycompletionFeedback = true;
		}
		
		// Completion also waits for mPendingFeedback to reach 0, so the last EndTrail has lowered
		// the label before the objective is marked done; with trails in flight the countdown keeps
		// running past COMPLETION_DELAY.
		if(mCompletedTimer.IsTimerRunning() && mCompletedTimer.getTime() > COMPLETION_DELAY && mPendingFeedback == 0)
		{
			
			// Draws a trail along the objective text, from the text's position to 5 units past its
			// right edge, using negated y values as ShowFeedback does.
			if(!mDontDisplaycompletionFeedback)
			{
				Vector3 textPos = mObjectiveTextMesh.transform.position;
				TrailEffect trailEffect = new TrailEffect();
				trailEffect.Init (50, -800,new Vector2(textPos.x, -(textPos.y - 7)),new Vector2(textPos.x + mObjectiveTextMesh.renderer.bounds.size.x+5, -(textPos.y - 2)), TrailEffect.Type.Default);
			}
			
			// The sound plays on each completion, including a later one after the objective lost
			// and regained its requirements.
			AudioManager.PlaySFX("014_task_update");
			
			// Stopping the timer here, together with the mIsCompleted check in the requirement
			// branch, keeps the countdown from restarting while the requirements keep holding.
			mIsCompleted = true;
			mCompletedTimer.resetTime();
			mCompletedTimer.stopTime();
		}
	}
	
	/// <summary>
	/// Runs once from the first Update: creates the label and sets both the displayed and the
	/// tracked count straight to the true remaining amount, with no trail. For a Build objective
	/// requiring 2 houses with 1 already built, 2 - 1 = 1 is shown; with none built, remaining
	/// equals mRequiredCount and UpdateRemainingCount leaves the label blank.
	/// </summary>
	private void UpdateInitialObjectiveText(){
		
		CreateRemainingCountLabel();
		
		// Others keeps the full mRequiredCount, so its label starts blank.
		int internalCounter = mRequiredCount;
		if(mObjectiveType == ObjectiveType.Build){
			internalCounter = mRequiredCount - BuildingManager.Instance().GetBuildingCount((BuildingTypeID)mRequiredType);
		}
		else if(mObjectiveType == ObjectiveType.Event){
			internalCounter = mRequiredCount - ObjectiveEventManager.Instance().GetEventCount((ObjectiveEventManager.ObjectiveEvent)mRequiredType);
		}
		
		mRemainingCount = internalCounter;
		UpdateRemainingCount(internalCounter);
	}
	
	/// <summary>
	/// Build takes priority over Event, so an objective with both a house and an event requirement
	/// is tracked by its building count. Event is chosen when GetFirstRequiredEventType's result
	/// compares unequal to 0, otherwise Others.
	/// </summary>
	private void DetermineObjectiveActionType(){
		if(GetFirstRequiredBuildingType() != BuildingTypeID.None){
			mObjectiveType = ObjectiveType.Build;
		}
		else if(GetFirstRequiredEventType() != 0){
			mObjectiveType = ObjectiveType.Event;
		} 
		else{
			mObjectiveType = ObjectiveType.Others;
		}
	}
	
	/// <summary>
	/// Compares the true remaining amount (internalCounter) with the displayed count plus trails
	/// still in flight. It then either resets the label directly or launches one more trail; with a
	/// trail, the label itself is lowered later in EndTrail.
	/// </summary>
	private void UpdateObjectiveText(){
		
		int internalCounter = 0;
		
		//BUILDING TYPE OBJECTIVES
		if(mObjectiveType == ObjectiveType.Build)
		{
			// Remaining buildings, e.g. 3 required with 1 standing gives 2.
			internalCounter = mRequiredCount - BuildingManager.Instance().GetBuildingCount((BuildingTypeID)mRequiredType);
			
			// The true remaining count rose above what the label and flying trails account for, as
			// when a counted building is removed, so the label jumps straight to the new value
			// less the trails still due to land.
			if(internalCounter > mRemainingCount + mPendingFeedback){
				//Reset location and text
				mRemainingCount = internalCounter - mPendingFeedback;
				UpdateRemainingCount(mRemainingCount);
			}
			else if(internalCounter != mRemainingCount && mRequiredCount != internalCounter)
			{
				//Instantiate Trail Effect
				if(internalCounter == 0)
				{
					// The final trail is skipped once the completion countdown is already running.
					if(!mCompletedTimer.IsTimerRunning()){
						ShowFeedback();
					}
				}
				else if(internalCounter + mPendingFeedback < mRemainingCount){
					// At most one trail starts per frame. With 3 required and 3 shown, placing one
					// building gives 2 + 0 < 3, launching a trail and raising mPendingFeedback to
					// 1; next frame 2 + 1 < 3 fails, so no duplicate. A second building placed
					// meanwhile gives 1 + 1 < 3 and a second trail.
					ShowFeedback();
				}
			}
		}
		// Objective Event Sorting
		else if(mObjectiveType == ObjectiveType.Event){
			
			// Remaining events, from the ObjectiveEventManager tally for the stored event type.
			internalCounter = mRequiredCount - ObjectiveEventManager.Instance().GetEventCount((ObjectiveEventManager.ObjectiveEvent)mRequiredType);
			
			// The comparison here is the reverse of the building branch, so a drop in the
			// remaining event count is written straight to the label. For example, with 3 required
			// and 3 shown, one event gives 2 < 3 and the label shows 2 without a trail.
			if(internalCounter < mRemainingCount + mPendingFeedback){
				//Reset location and text
				mRemainingCount = internalCounter - mPendingFeedback;
				UpdateRemainingCount(mRemainingCount);
			}
			else if(internalCounter != mRemainingCount && mRequiredCount != internalCounter)
			{
				//Instantiate Trail Effect
				if(internalCounter == 0)
				{
					if(!mCompletedTimer.IsTimerRunning()){
						ShowFeedback();
					}
				}
				else if(internalCounter + mPendingFeedback < mRemainingCount){
					ShowFeedback();
				}
			}
		}
		
	}
	
	/// <summary>
	/// Launches a trail from the offset centre of the most recently added building of mRequiredType
	/// to the remaining label, with EndTrail as its end callback. If no such building is found
	/// nothing starts and mPendingFeedback is unchanged, so the next UpdateObjectiveText pass can
	/// try again.
	/// </summary>
	private void ShowFeedback(){
		//Instantiate Trail Effect
		Building building  = BuildingManager.Instance().GetLastBuildingByType((BuildingTypeID)mRequiredType);
		if(building != null)
		{
			Vector3 textPos = mRemainingTextMesh.transform.position;
			TrailEffect trailEffect = new TrailEffect();
			trailEffect.endTrailDelegate = EndTrail;
			
			// Trail coordinates use the negated y of the label's world position.
			Vector2 endpos = new Vector2(textPos.x, -textPos.y);
			trailEffect.Init (400,-800, building.GetCenterPositionWithOffset2(), endpos, TrailEffect.Type.Objective);
			// Counts the trail as in flight until EndTrail runs; UpdateObjectiveText and the
			// completion check both take this count into account.
			mPendingFeedback++;
		}
	}
	
	/// <summary>
	/// Trail end callback: detaches itself, marks one fewer trail in flight and only now lowers the
	/// displayed count by one, so the label ticks down as each trail lands. With 3 required, the
	/// landing trail takes mRemainingCount from 3 to 2 and the label shows 2.
	/// </summary>
	private void EndTrail(TrailEffect trail){
		trail.endTrailDelegate = null;
		mPendingFeedback--;
		UpdateRemainingCount(--mRemainingCount);
	}
	
	/// <summary>
	/// Creates the localized "more needed" label and places it, blank, to the right of the
	/// objective text; UpdateRemainingCount later fills and repositions it.
	/// </summary>
	private void CreateRemainingCountLabel(){
		
		// "more_needed" label		
		mRemainingTextMesh = LocalizationManager.GetInstance().CreateTextMeshFromLocale("OBJ_MORE_NEEDED", "TextLithosBlack").GetComponent<TextMesh>();
		mRemainingTextMesh.text = " ";
		// Placed 5 units past the objective text's width and shifted down by the difference
		// between the two texts' half-heights.
		mRemainingTextMesh.transform.position = mObjectiveTextMesh.transform.position + new Vector3(mObjectiveTextMesh.renderer.bounds.size.x + 5, -(mObjectiveTextMesh.renderer.bounds.extents.y - mRemainingTextMesh.renderer.bounds.extents.y), 0);
	}
	
	/// <summary>
	/// Shows or hides the label for a remaining count. It is hidden at 0 or below and blank while
	/// nothing has been achieved yet (remaining equals mRequiredCount). Otherwise it shows the
	/// localized text with "%%" replaced by either the count or a progress percentage.
	/// </summary>
	private void UpdateRemainingCount(int remainingCount)
	{
		// Description keys whose label shows progress as a percentage instead of a count; matched
		// against mDescription below.
		mObjectiveWithPercent.Add("OBJ_Market_Money");
		mObjectiveWithPercent.Add("OBJ_Bank_Money");
		mObjectiveWithPercent.Add("OBJ_Market_Money_PLU");
		mObjectiveWithPercent.Add("OBJ_Bank_Money_PLU");
		mObjectiveWithPercent.Add("OBJ_Market_Deal");
		mObjectiveWithPercent.Add("OBJ_Market_Deal_PLU");
		
	    if(remainingCount <= 0){
			mRemainingTextMesh.renderer.enabled = false;
		} else {
			mRemainingTextMesh.renderer.enabled = true;
			int percentResult = 0;
			
			// For a percentage objective with mRequiredCount = 500 and 200 remaining, (500 - 200)
			// * 100 / 500 = 60, so "%%" becomes 60.
			if(mObjectiveWithPercent.Contains(mDescription))
			{
				string withPercent = LocalizationManager.GetInstance().GetLocalizedText("OBJ_MORE_NEEDED_PERCENT").str;
				if(remainingCount != mRequiredCount)
				{
					// Computed in float and rounded with Mathf.Round, so 1 of 3 done gives 33.33,
					// shown as 33.
					percentResult = (int) Mathf.Round((mRequiredCount - remainingCount)* 100f /mRequiredCount);
					mRemainingTextMesh.text = (withPercent).Replace("%%",percentResult.ToString());
				}
				else
				{
					mRemainingTextMesh.text = " ";
				}
			}
			else
			{
				string withoutPercent = LocalizationManager.GetInstance().GetLocalizedText("OBJ_MORE_NEEDED").str;
				// Non-percentage objectives show the remaining count itself, e.g. 2 when two of
				// three are still needed.
				if(remainingCount != mRequiredCount)
				{
					mRemainingTextMesh.text = (withoutPercent).Replace("%%",remainingCount.ToString());
				}
				else
				{
					mRemainingTextMesh.text = " ";
				}
			}
			
			// Repositioned after every text change so it stays beside the objective text, using
			// the same offsets as CreateRemainingCountLabel.
			mRemainingTextMesh.transform.position = mObjectiveTextMesh.transform.position + new Vector3(mObjectiveTextMesh.renderer.bounds.size.x + 5, -(mObjectiveTextMesh.renderer.bounds.extents.y - mRemainingTextMesh.renderer.bounds.extents.y), 0);
		}
	}
	
	//Objective descriptions that include percentages
	
	//"OBJ_Market_Money": {"en_us": "Accumulate %% Gold in the Market."} 
	//"OBJ_Bank_Money": {"en_us": "Accumulate %% Gold in the Bank."}
	//"OBJ_Market_Money_PLU": {"en_us": "Accumulate %% Gold in the Markets."}
	//"OBJ_Bank_Money_PLU": {"en_us": "Accumulate %% Gold in the Banks."}
	//"OBJ_Market_Deal": "Close a Deal with the Market"
	//"OBJ_Market_Deal_PLU": "Close Deals with the Markets"
	private List<string> mObjectiveWithPercent = new List<string>();
	
    /// <summary>
    /// Makes the first Update build the label and set the initial count.
    /// </summary>
    private bool mFirstFrame = true;
	/// <summary>
	/// Completion countdown: started when all requirements hold, reset and stopped on any failure
	/// or on completion.
	/// </summary>
	private Timer mCompletedTimer = new Timer();
	private TextMesh mObjectiveTextMesh;
	/// <summary>
	/// The "more needed" label, created on the first Update; null before that.
	/// </summary>
	private TextMesh mRemainingTextMesh;
	private bool mIsCompleted;
	private bool mLocked;
	private string mDescription;
	/// <summary>
	/// Holds either a BuildingTypeID or an ObjectiveEvent value as an int, as decided by
	/// mObjectiveType.
	/// </summary>
	private int mRequiredType;
	private ObjectiveType mObjectiveType;
	/// <summary>
	/// Trails launched by ShowFeedback that have not yet reached EndTrail.
	/// </summary>
	private int mPendingFeedback = 0;
	/// <summary>
	/// Count currently displayed; it lags the true remaining amount by mPendingFeedback while
	/// trails fly.
	/// </summary>
	private int mRemainingCount;
	/// <summary>
	/// Headline count from Init; the label measures progress against it.
	/// </summary>
	private int mRequiredCount;
	/// <summary>
	/// Set when a completion countdown runs with trails in flight, which skips the objective-text
	/// trail at completion.
	/// </summary>
	private bool mDontDisplaycompletionFeedback = false;
	
#region Package Specific Requirements
	/// <summary>
	/// Minimum thresholds compared with &gt;= in Update; the constructor zeroes them all.
	/// </summary>
	private int mRequiredGold;
    private int mRequiredStone;
    private int mRequiredJoy;
    private int mRequiredBuilder;
    private int mRequiredPriest;
    private int mRequiredHouseLevel1_0;
    private int mRequiredHouseLevel1_1;
    private int mRequiredHouseLevel1_2;
    private int mRequiredHouseLevel1_3;
    private int mRequiredHouseLevel2_0;
    private int mRequiredHouseLevel2_1;
    private int mRequiredHouseLevel2_2;
    private int mRequiredHouseLevel2_3;
    private int mRequiredHouseLevel3_0;
    private int mRequiredHouseLevel3_1;
    private int mRequiredHouseLevel3_2;
    private int mRequiredHouseLevel3_3;
    private int mRequiredHouseLevel4_0;
    private int mRequiredHouseLevel4_1;
    private int mRequiredHouseLevel4_2;
    private int mRequiredHouseLevel4_3;
    private int mRequiredSpecialBuilding;
    private int mRequiredQuarry;
    private int mRequiredMarket;
    private int mRequiredSmoker;
	/// <summary>
	/// Exposed as RequiredPort and compared with the Windmill_State3 count.
	/// </summary>
	private int mRequiredWindmill;
	private int mRequiredCampfire;
	private int mRequiredMusicalHorn;
	private int mRequiredFountain;
	private int mRequiredGears;
	private int mRequiredCrystal;
	private int mRequiredStatue;
	
	private int mRequiredMammoth;
	private int mRequiredTriceratops;
	private int mRequiredBridgesRepaired;
	private int mRequiredRockObstacle;
	private int mRequiredCarnivorousPlant;
	private int mRequiredFoodEgg;
	private int mRequiredFastEgg;
	private int mRequiredSlowEgg;
	private int mRequiredStoneEgg;
	private int mRequiredTreasurePlant;
	private int mRequiredHiddenTreasure;
	private int mRequiredSaberToothCleared;
	private int mRequiredPortActivated;
	private int mRequiredCrocodileCleared;
	private int mRequiredSaberToothFed;
	private int mRequiredMarketDeal;
	private int mRequiredPortDeal;
	private int mRequiredAnyEgg;
	private int mRequiredXGoldFromMarket;
	private int mRequiredXGoldFromTemple;
#endregion
}
