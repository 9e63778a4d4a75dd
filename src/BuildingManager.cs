/*
 * Keeps the registry of placed buildings, keyed by a unique integer ID, and answers queries over
 * it: lookups by ID or type, random picks, selection, smoker gold, thief hideouts and reachability
 * from the big cavern. One lazily created instance is reached through Instance(), and
 * OnLevelWasLoaded clears it so the next call builds a fresh registry. The ID counter is static
 * and keeps counting across instances. Per-type counts live in a Hashtable that Update rebuilds on
 * each call: zero every type, destroy and drop dirty buildings, then count the rest. AddBuilding
 * and AddEnforcedIDBuilding also recount at once.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BuildingManager	{
	/// <summary>
	/// Next ID handed out by AddBuilding; it starts at 100 and only grows. Being static, it is not
	/// reset when the instance is cleared.
	/// </summary>
	static int mIDCount = 100;
	
	static BuildingManager mInstance;
	/// <summary>
	/// Maps each BuildingTypeID to a boxed int, hence the (int) cast on every read.
	/// </summary>
	Hashtable 			mBuildingsCount; //int
	Dictionary<int,Building>	mBuildings = new Dictionary<int,Building>(); //ptr BuildingID
	/// <summary>
	/// Filled only through SetLastBuildingByType.
	/// </summary>
	Dictionary<BuildingTypeID,Building>	mLastBuildingByType = new Dictionary<BuildingTypeID,Building>(); //ptr BuildingTypeID

	/// <summary>
	/// All BuildingTypeID values, captured once and reused by the constructor and
	/// ResetBuildingCount.
	/// </summary>
	private Array 				mEnumValues = Enum.GetValues(typeof(BuildingTypeID));
	
	public BuildingManager()
	{
		mBuildingsCount = new Hashtable(mEnumValues.Length);
		
		foreach (BuildingTypeID type in mEnumValues)
		{
			if(type.ToString().Contains("Min") || type.ToString().Contains("Max") || type.ToString().Contains("Count"))
			{
				mBuildingsCount.Remove(type);
			}
		}
		// Gives each type whose name contains none of Min, Max or Count a starting count of zero.
		foreach (BuildingTypeID type in mEnumValues)
		{
			if(!type.ToString().Contains("Min") && !type.ToString().Contains("Max") && !type.ToString().Contains("Count"))
			{
				if(!mBuildingsCount.ContainsKey(type)){
					mBuildingsCount.Add(type,0);
				}
			}
		}
	}
	
	/// <summary>
	/// Creates the shared instance on first use.
	/// </summary>
	public static BuildingManager Instance(){
		if(mInstance == null)
		{
			mInstance = new BuildingManager();
		}
		return mInstance;
	}

	public static void OnLevelWasLoaded (int level)
	{
		mInstance = null;
	}

	public void DisplayColliderBox()
	{
		// Collider drawings are grouped under one GameObject named ColliderGroup, so
		// RemoveColliderBox can find it by name and destroy them all at once.
		GameObject colliderGroup = new GameObject("ColliderGroup");
		foreach(Building building in mBuildings.Values)
		{
			building.DrawColliderBox(colliderGroup);
		}
	}


	public static void RemoveColliderBox()
	{
		GameObject colliderGroup = GameObject.Find("ColliderGroup");
		if(colliderGroup != null)
		{
			GameObject.Destroy(colliderGroup);
		}
	}

	public	void AddBuilding(Building building)
	{
		// IDs come from the static counter, so the first building gets 100, the next 101, and so
		// on.
		mBuildings[mIDCount] = building;
		building.SetUniqueID(mIDCount);
		mIDCount++;
		// Counts are rebuilt from scratch so the new building is counted at once instead of on the
		// next Update.
		ResetBuildingCount();
		UpdateBuildingsCount();

	}
	
	public void AddEnforcedIDBuilding(Building building){
		// Keeps the building's own ID; an existing entry with that ID is overwritten, since the
		// indexer assigns rather than adds.
		mBuildings[building.GetUniqueID()] = building;
		building.SetUniqueID(building.GetUniqueID());
		// Moves the counter past the enforced ID so later AddBuilding calls cannot reuse it: with
		// the counter at 100, an enforced ID of 150 sets it to 151, while an enforced ID of 50
		// leaves it at 100.
		if(building.GetUniqueID() >= mIDCount){
			mIDCount = building.GetUniqueID()+1;
		}
		ResetBuildingCount();
		UpdateBuildingsCount();
	}

	public void RemoveBuildingByID(int ID)
	{
		// Only unregisters: the building is not destroyed here, unlike in the dirty-building
		// cleanup, and counts change only on the next recount.
		mBuildings.Remove(ID);
	}
	
	public Building GetBuildingByID(int ID)
	{
		if (mBuildings.ContainsKey(ID)){
			return mBuildings[ID];
		}
		
		return null;
	}

	public void SetLastBuildingByType ( BuildingTypeID type, Building building ){
		mLastBuildingByType[type] = building;
	}

	public Building GetLastBuildingByType ( BuildingTypeID type ){
		if (mLastBuildingByType.ContainsKey(type)){
			return mLastBuildingByType[type];
		}
		return null;
	}
	
	public Dictionary<int,Building>.ValueCollection GetBuildings()
	{
		// This is a live view of the dictionary, so adding or removing buildings while a caller
		// enumerates it throws InvalidOperationException.
		return mBuildings.Values;
	}

	public int GetNumberOfHouses()
	{
		int numberOfHouses = 0;
		foreach (Building building in mBuildings.Values)
		{
			// Every registered building is checked, including ones still under construction.
			if( building.GetBuildingInfo().IsHouse )
			{
				numberOfHouses++;
			}
		}
		return numberOfHouses;
	}
	
	public List<Building> GetListOfActiveEmbelishments()
	{
		List<Building> list = new List<Building>();
		
		foreach (Building building in mBuildings.Values)
		{
			// Either embellishment state qualifies, idle or waiting for care, but only for an
			// accessible building.
			if( building.CurrentState.BuildingStateID == Building.BuildingStateID.Idle_Embellishment || building.CurrentState.BuildingStateID == Building.BuildingStateID.Wait_EmbellishNeedsCare )
			{
				if( building.IsAccessible() )
				{
					list.Add(building);
				}
			}
		}
		return list;
	}
	
	public List<Building> GetBuildingsOfType(string type, bool mustBeAccessible)
	{
		List<Building> list = new List<Building>();
		
		foreach (Building building in mBuildings.Values)
		{
			// Matches on the info's buildingType string, while the overload below matches the
			// exact BuildingTypeID. With mustBeAccessible false, unreachable buildings are
			// included.
			if( building.GetBuildingInfo().buildingType == type)
			{
                if (mustBeAccessible)
                {
                    if (building.IsAccessible())
                    {
                        list.Add(building);
                    }
                }
                else
                {
                    list.Add(building);
                }
			}
		}
		return list;
	}

	public Building GetRandomThiefHideout(Building BuildingToAvoidIfPossible)
	{
		// Picks uniformly among accessible hideouts whose spawner is unlocked (lock ID -1) and
		// that differ from BuildingToAvoidIfPossible. Hideouts without a
		// ThiefSpawnerFunctionnality are skipped. When nothing qualifies, it falls back to the
		// avoided building, which may be null.
		List<Building> hideouts = GetThiefHideouts(true);
		List<Building> possibleHideouts = new List<Building>();

		foreach (Building hideout in hideouts)
		{
			Building.ThiefSpawnerFunctionnality spawnerFunctionnality = null;
			if ( Building.BaseFunctionnality.GetThisFunctionnality<Building.ThiefSpawnerFunctionnality>(hideout.BuildingFunctionnality, out spawnerFunctionnality) == true )
			{
				if( spawnerFunctionnality.SpawnerLockedByCharacterID == -1 && hideout != BuildingToAvoidIfPossible )
				{
					possibleHideouts.Add(hideout);
				}
			}
		}
		if( possibleHideouts.Count == 0 )
		{
			return BuildingToAvoidIfPossible;
		}
		// Integer Random.Range excludes the upper bound, so the index falls in 0..Count-1.
		return possibleHideouts[UnityEngine.Random.Range(0, possibleHideouts.Count)];
	}
	
	public List<Building> GetThiefHideouts(bool MustBeAccessible)
	{
		// Hideouts come from two types, monolith and urn, each looked up through its info's
		// buildingType string.
		List<Building> list = GetBuildingsOfType(BuildingsInfoLoader.GetBuildingInfo(BuildingTypeID.Thief_Hideout_Monolith).buildingType, MustBeAccessible);
		list.AddRange(GetBuildingsOfType(BuildingsInfoLoader.GetBuildingInfo(BuildingTypeID.Thief_Hideout_Urn).buildingType, MustBeAccessible));
		return list;
	}

	public List<Building> GetBuildingsOfType(BuildingTypeID type, bool mustBeAccessible)
	{
		List<Building> list = new List<Building>();
		
		foreach (Building building in mBuildings.Values)
		{
			if( building.GetBuildingInfo().buildingTypeID == type)
			{
				if (mustBeAccessible)
				{
					if (building.IsAccessible())
					{
						list.Add(building);
					}
				}
				else
				{
					list.Add(building);
				}
			}
		}
		return list;
	}
	
	public Building GetRandomBuildingOfType(string type, bool mustBeAccessible)
	{
		List<Building> list = GetBuildingsOfType(type, mustBeAccessible);
		// Needs at least one match: with an empty list, Random.Range(0, 0) returns 0 and list[0]
		// throws.
		int index = UnityEngine.Random.Range(0, list.Count);
		return list[index];
	}

    public static RouteEngine.Location GetBuildingLocation(Building building)
    {
        return building.GetLocation();
    }
	
	public static Building GetBigCavern()
    {
		// Takes the first bigcavern in dictionary order and returns null when there is none;
		// GetBigCavernLocation passes that null on.
		List<Building> bigCaverns = Instance().GetBuildingsOfType("bigcavern", false);
		if (bigCaverns.Count==0)
		{
			return null;
		}
        return bigCaverns[0];
    }
	
	public static RouteEngine.Location GetBigCavernLocation()
	{
		Building bigCavern = GetBigCavern();
		if (bigCavern==null)
		{
			return null;
		}
		return GetBuildingLocation(bigCavern);
	}
	
	public void UnSelectAllBuildings()
	{
		foreach (Building building in mBuildings.Values)
		{
			building.UnSelect();
		}
	}
	
	public void UnSelectBuildings(int exceptionID)
	{
		foreach (Building building in mBuildings.Values)
		{
			// An exceptionID that matches nothing unselects every building.
			if(building.GetUniqueID() != exceptionID)
			{
				building.UnSelect();
			}
		}
	}

	public int GetSelectedBuilding()
	{
		// Returns the ID of the first selected building found, or -1 when none is selected.
		foreach (Building building in mBuildings.Values)
		{
			if(building.IsSelected())
			{
				return building.GetUniqueID();
			}
		}
		
		return -1;
	}
	

	public void Update()
	{
		// The order matters: counts are zeroed and dirty buildings removed before recounting, so a
		// removed building drops out of the counts in the same call.
		ResetBuildingCount();
		CleanDirtyBuildings();
		
		UpdateBuildingsCount();
	}
	
	void UpdateBuildingsCount()
	{
		foreach (Building building in mBuildings.Values)
		{
			// Buildings without a current state are not counted at all.
			if(building.CurrentState != null)
			{
                BuildingTypeID buildingID = building.GetBuildingInfo().buildingTypeID;
                
                Building.EaterFunctionnality eaterFunctionnality = null;
                 Building.BaseFunctionnality.GetThisFunctionnality<Building.EaterFunctionnality>(building.BuildingFunctionnality, out eaterFunctionnality);
                // During an eater transition the building is counted under the type whose
                // underlying value is one less than its own.
                if(eaterFunctionnality != null && eaterFunctionnality.IsInEaterTransition)
                {
                    buildingID--;
                }
                
                // Repaired bridges count as bridge obstacles and uncovered treasures count as
                // treasures, so each pair shares one count.
                switch(buildingID)
                {
                    case BuildingTypeID.Bridge_Repaired:
                        buildingID = BuildingTypeID.Bridge_Obstacle;
                        break;
                    case BuildingTypeID.Treasure_Uncovered:
                        buildingID = BuildingTypeID.Treasure;
                        break;
                }
                
				// Buildings in the Construction state family are left out of the counts.
				if( building.CurrentState.BuildingStateFamilyID != Building.BuildingStateFamilyID.Construction && buildingID != BuildingTypeID.Treasure_Uncovered)
				{
                    if (mBuildingsCount.ContainsKey(buildingID))
                    {
                        mBuildingsCount[buildingID] = (int)mBuildingsCount[buildingID] + 1;
                    }
                    else
                    {
                        // A type missing from the table is logged and skipped rather than
                        // throwing.
                        Debug.LogWarning("This building ID [" + buildingID.ToString() + "] not found in mBuildingCount !");
                    }
				}
			}
		}
	}
	
	void CleanDirtyBuildings()
	{
		// Keys are gathered first and removed after the loop, because removing from a Dictionary
		// while enumerating it throws InvalidOperationException.
		List<int> keys = new List<int>();
		
		foreach (KeyValuePair<int, Building> entry in mBuildings)
		{
			if(entry.Value.BuildingIsDirty())
			{
				entry.Value.Destroy();
				keys.Add(entry.Key);
			}
		}
		
		foreach (int key in keys)
		{
			mBuildings.Remove(key);
		}
	}
	
	void ResetBuildingCount()
	{
		foreach (BuildingTypeID type in mEnumValues)
		{
			// Writes zero for every enum value, which also adds any type not yet in the table.
			mBuildingsCount[type] = 0;
		}
	}

	public int GetAccessibleBuildingCount(BuildingTypeID type)
    {
        // Scans the buildings directly instead of using the cached counts, so it includes
        // buildings under construction and stays current between Update calls.
        int count = 0;
        
		foreach(Building building in mBuildings.Values)
		{
            if(building.GetBuildingInfo().buildingTypeID == type)
            {
                if( building.IsAccessible() )
                {
                    ++count;                    
                }
            }
        }
        
        return count;
    }

	public int GetBuildingCount(BuildingTypeID type)
	{
		// NONE returns 0 without reading the table.
		if(type == BuildingTypeID.NONE)
		{
			return 0;
		}
		else if(type == BuildingTypeID.House01_State1){
			return 	(int) mBuildingsCount[BuildingTypeID.House01_State1] +
					(int) mBuildingsCount[BuildingTypeID.House01_State2] +
					(int) mBuildingsCount[BuildingTypeID.House01_State3] + 
					(int) mBuildingsCount[BuildingTypeID.House01_State4];
		}
		else if(type == BuildingTypeID.House01_State2){
			return 	(int) mBuildingsCount[BuildingTypeID.House01_State2] +
					(int) mBuildingsCount[BuildingTypeID.House01_State3] + 
					(int) mBuildingsCount[BuildingTypeID.House01_State4];
		}
		else if(type == BuildingTypeID.House01_State3){
			return 	(int) mBuildingsCount[BuildingTypeID.House01_State3] + 
					(int) mBuildingsCount[BuildingTypeID.House01_State4];
		}
		else if(type == BuildingTypeID.House01_State4){
			return 	(int) mBuildingsCount[BuildingTypeID.House01_State4];
		}
		else if(type == BuildingTypeID.House02_State1){
			return 	(int) mBuildingsCount[BuildingTypeID.House02_State1] +
					(int) mBuildingsCount[BuildingTypeID.House02_State2] +
					(int) mBuildingsCount[BuildingTypeID.House02_State3] + 
					(int) mBuildingsCount[BuildingTypeID.House02_State4];
		}
		else if(type == BuildingTypeID.House02_State2){
			return 	(int) mBuildingsCount[BuildingTypeID.House02_State2] +
					(int) mBuildingsCount[BuildingTypeID.House02_State3] + 
					(int) mBuildingsCount[BuildingTypeID.House02_State4];
		}
		else if(type == BuildingTypeID.House02_State3){
			return 	(int) mBuildingsCount[BuildingTypeID.House02_State3] + 
					(int) mBuildingsCount[BuildingTypeID.House02_State4];
		}
		else if(type == BuildingTypeID.House02_State4){
			return 	(int) mBuildingsCount[BuildingTypeID.House02_State4];
		}
		else if(type == BuildingTypeID.House03_State1){
			return 	(int) mBuildingsCount[BuildingTypeID.House03_State1] +
					(int) mBuildingsCount[BuildingTypeID.House03_State2] +
					(int) mBuildingsCount[BuildingTypeID.House03_State3] + 
					(int) mBuildingsCount[BuildingTypeID.House03_State4];
		}
		else if(type == BuildingTypeID.House03_State2){
			return 	(int) mBuildingsCount[BuildingTypeID.House03_State2] +
					(int) mBuildingsCount[BuildingTypeID.House03_State3] + 
					(int) mBuildingsCount[BuildingTypeID.House03_State4];
		}
		else if(type == BuildingTypeID.House03_State3){
			return 	(int) mBuildingsCount[BuildingTypeID.House03_State3] + 
					(int) mBuildingsCount[BuildingTypeID.House03_State4];
		}
		else if(type == BuildingTypeID.House03_State4){
			return 	(int) mBuildingsCount[BuildingTypeID.House03_State4];
		}
		else if(type == BuildingTypeID.House04_State1){
			return 	(int) mBuildingsCount[BuildingTypeID.House04_State1] +
					(int) mBuildingsCount[BuildingTypeID.House04_State2] +
					(int) mBuildingsCount[BuildingTypeID.House04_State3] + 
					(int) mBuildingsCount[BuildingTypeID.House04_State4];
		}
		else if(type == BuildingTypeID.House04_State2){
			return 	(int) mBuildingsCount[BuildingTypeID.House04_State2] +
					(int) mBuildingsCount[BuildingTypeID.House04_State3] + 
					(int) mBuildingsCount[BuildingTypeID.House04_State4];
		}
		else if(type == BuildingTypeID.House04_State3){
			return 	(int) mBuildingsCount[BuildingTypeID.House04_State3] + 
					(int) mBuildingsCount[BuildingTypeID.House04_State4];
		}
		else if(type == BuildingTypeID.House04_State4){
			return 	(int) mBuildingsCount[BuildingTypeID.House04_State4];
		}
		
		// Other types read the cached count; an unknown key is logged as an error and reports 0.
		if(!mBuildingsCount.ContainsKey(type))
        {
            Debug.LogError("This buildingID not found : " + type.ToString());
            return 0;
        }

		return (int) mBuildingsCount[type];
	}
	
	public void AddGoldToSmokers(int goldToAdd)
	{
		// Each smoker with a banking functionality gets the full goldToAdd. The sound plays once
		// after the loop, and only if at least one smoker received gold.
		bool hasSoundPlayed = false;
		
		foreach(Building building in mBuildings.Values)
		{
			if( building.GetBuildingInfo().buildingTypeID == BuildingTypeID.smoker )
			{
				Building.BankingFunctionnality bankingFunctionnality = null;
				if( Building.BaseFunctionnality.GetThisFunctionnality<Building.BankingFunctionnality>(building.BuildingFunctionnality, out bankingFunctionnality) == true )
				{
					hasSoundPlayed = true;
					bankingFunctionnality.AddGoldToSmoker(goldToAdd);
				}
			}
		}
		
        if(hasSoundPlayed)
        {
		    AudioManager.PlaySFX("067_temple_add");
        }
	}
	
	public void UpdateAccessibleBuildings()
	{
		// Without a big cavern nothing changes and every building keeps its accessibility; with
		// several, the last one found in dictionary order is used.
		Building bigCavern = null;
		foreach(Building building in mBuildings.Values)
		{
			if( building.GetBuildingInfo().buildingTypeID == BuildingTypeID.BigCavern )
			{
				bigCavern = building;
			}
		}
		
		if(bigCavern != null)
		{
			// Each obstacle standing on the roads cuts them until it is destroyed.
			foreach(Building building in mBuildings.Values)
			{
				Building.ObstacleFunctionnality obstacle = building.BuildingFunctionnality as Building.ObstacleFunctionnality;
				// An obstacle that already holds a route engine handle is skipped, so each one is
				// added once, at the screen center of its building's grid cell.
				if(obstacle != null && obstacle.Obstacle == null && !obstacle.mIsObstacleDestroyed)
					obstacle.Obstacle = RouteEngine.RouteEngine.AddObstacle(Grid.Instance().GetScreenCenterPosition(building.GridPosX, building.GridPosY));
			}
			RouteEngine.Location bigCavernLocation = bigCavern.GetLocation();
			foreach(Building building in mBuildings.Values)
			{
				// A building with no route location is marked inaccessible.
				if(building.GetLocation() == null)
				{
					building.SetAccessible(false);
				}
				else
				{
					int distance = RouteEngine.RouteEngine.Distance( bigCavernLocation, building.GetLocation());
					// Any distance below int.MaxValue counts as reachable; int.MaxValue itself
					// marks the building inaccessible.
					building.SetAccessible(distance < int.MaxValue);
				}
			}
		}
	}
	
	public bool IsThereMoneyInSmokers()
	{
		List<Building> smokers = GetBuildingsOfType("smoker", false);
	
		foreach( Building building in smokers )
		{
			Building.BankingFunctionnality bankingFunctionnality = null;
			// Returns at the first smoker with a positive gold total, and false when there are no
			// smokers.
			if( Building.BaseFunctionnality.GetThisFunctionnality<Building.BankingFunctionnality>(building.BuildingFunctionnality, out bankingFunctionnality) == true )
			{
				if(bankingFunctionnality.CurrentSmokerGoldTotal > 0)
				{
					return true;
				}
			}
		}
		
		return false;
	}
	
	public bool SmokersAreAccessibles()
	{
		List<Building> smokers = GetBuildingsOfType("smoker", false);
	
		foreach( Building building in smokers )
		{
			if( !building.IsAccessible() )
			{
				return true;
			}
		}
		
		return false;
	}

	public void StopAllMarketAndPortSounds()
	{
		foreach(Building building in mBuildings.Values)
		{
			Building.TradingFunctionnality tradingFunctionnality = null;
			if( Building.BaseFunctionnality.GetThisFunctionnality<Building.TradingFunctionnality>(building.BuildingFunctionnality, out tradingFunctionnality) == true )
			{
				tradingFunctionnality.StopTrade();
			}
		}
	}
	
	public void ForceIPhonePosition()
	{
		foreach(Building building in mBuildings.Values)
		{
			building.ForceIPhonePosition();
		}
	}
}
