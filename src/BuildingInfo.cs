using System.Collections.Generic;

/// <summary>
/// One entry of the buildings catalogue (Configs/Buildings), filled by BuildingsInfoLoader and
/// shared by every building of that kind. The subclasses add the keys of particular kinds.
/// </summary>
public class BuildingInfo
{
	public BuildingTypeID buildingTypeID;
	/// <summary>
	/// The catalogue key (BUILDINGTYPE), also the building's sprite name.
	/// </summary>
	public string buildingType;
	/// <summary>
	/// A locale key; DisplayName is its text.
	/// </summary>
	public string displayName;
	public int GoldCost;
	public int StoneCost;
	public int WorkersCost;
	public int PriestCost;
	public float TimeToBuildInSeconds;

	public float SelectionScaleMin;
	public float SelectionScaleMax;
	public float SelectionOffsetX;
	public float SelectionOffsetY;

	public float TimeToCollectInSeconds;
	public float TimeBetweenCollectionInSeconds;
	public int CollectedGold;
	public int CollectedStone;

	public float IconOffsetX;
	public float IconOffsetY;
	public string IconName;
	public float ProgressbarOffsetX;
	public float ProgressbarOffsetY;
	public int JoyPerHouse;
	public bool NeedFirstSet;
	public bool NeedSecondSet;

	public float ColliderOffsetX;
	public float ColliderOffsetY;
	public float ColliderScaleX;
	public float ColliderScaleY;

	public bool AnimRandom;
	public bool AnimLoop;
	public bool AnimFront;
	public bool AnimBack;
	public float AnimRandomMinDelay;
	public float AnimRandomMaxDelay;
	public int AnimRandomLoopRepetition;

	/// <summary>
	/// A locale key; InfoText is its text.
	/// </summary>
	public string Description;
	/// <summary>
	/// The per-instance level keys this kind takes (INSTANCE_FIELDS_n), for the level designer.
	/// </summary>
	public List<string> InstanceFields = new List<string>();

	public string DisplayName
	{
		get { return LocalizationManager.GetInstance().GetLocalizedText(displayName).str; }
	}

	public string InfoText
	{
		get { return LocalizationManager.GetInstance().GetLocalizedText(Description).str; }
	}

	/// <summary>
	/// The kind without its upgrade state: "house01_state2" gives "house01". Scenario unlocks name
	/// buildings this way.
	/// </summary>
	public string GenericBuildingType
	{
		get
		{
			int index = buildingType.LastIndexOf("_state");
			return index < 0 ? buildingType : buildingType.Substring(0, index);
		}
	}

	/// <summary>
	/// The last state of this special building's upgrade chain (null for other kinds).
	/// </summary>
	public BuildingInfo FinalSpecialBuildingUpgrade
	{
		get
		{
			BuildingInfo info = this;
			while (info != null && info.IsSpecial && !info.IsSpecialFinished)
			{
				info = BuildingsInfoLoader.GetBuildingInfo(info.buildingTypeID + 1);
			}
			return info != null && info.IsSpecialFinished ? info : null;
		}
	}

	public bool IsHouse
	{
		get
		{
			return (buildingTypeID >= BuildingTypeID.House01_State1 && buildingTypeID <= BuildingTypeID.House03_State4)
				|| (buildingTypeID >= BuildingTypeID.House04_State1 && buildingTypeID <= BuildingTypeID.House04_State4);
		}
	}

	public bool IsEgg
	{
		get { return buildingTypeID >= BuildingTypeID.FoodEgg && buildingTypeID <= BuildingTypeID.SlowEgg; }
	}

	public bool IsEmbelish
	{
		get { return buildingTypeID >= BuildingTypeID.EmbelishMin && buildingTypeID <= BuildingTypeID.EmbelishMax; }
	}

	public bool IsNomad
	{
		get { return buildingTypeID == BuildingTypeID.Nomad_Obstacle; }
	}

	public bool IsObstacle
	{
		get { return IsRockObstacle || IsNomad || IsCrocodile || buildingTypeID == BuildingTypeID.Bridge_Obstacle; }
	}

	public bool IsRockObstacle
	{
		get { return buildingTypeID == BuildingTypeID.Rock_Obstacle; }
	}

	public bool IsCrocodile
	{
		get { return buildingTypeID == BuildingTypeID.Crocodile_Obstacle; }
	}

	public bool IsPort
	{
		get { return buildingTypeID == BuildingTypeID.Port; }
	}

	/// <summary>
	/// Any state of a special building (the wonders workers feed), the last one included.
	/// </summary>
	public bool IsSpecial
	{
		get
		{
			return (buildingTypeID >= BuildingTypeID.Golem_Dino_State1 && buildingTypeID <= BuildingTypeID.Golem_Dino_State3)
				|| (buildingTypeID >= BuildingTypeID.Air_Ballon_State1 && buildingTypeID <= BuildingTypeID.Windmill_State3);
		}
	}

	public bool IsSpecialFinished
	{
		get
		{
			switch (buildingTypeID)
			{
			case BuildingTypeID.Golem_Dino_State3:
			case BuildingTypeID.Air_Ballon_State4:
			case BuildingTypeID.Catapult_State4:
			case BuildingTypeID.Magnifying_Glass_State3:
			case BuildingTypeID.Monolith_Scrap_State4:
			case BuildingTypeID.Parameteor_State5:
			case BuildingTypeID.Stone_Boat_State4:
			case BuildingTypeID.Sundial_State3:
			case BuildingTypeID.Windmill_State3:
				return true;
			default:
				return false;
			}
		}
	}

	public bool IsThiefHideout
	{
		get { return buildingTypeID == BuildingTypeID.Thief_Hideout_Monolith || buildingTypeID == BuildingTypeID.Thief_Hideout_Urn; }
	}

	public bool IsTreasure
	{
		get { return buildingTypeID == BuildingTypeID.Treasure; }
	}

	public bool IsTreasureUncovered
	{
		get { return buildingTypeID == BuildingTypeID.Treasure_Uncovered; }
	}

	/// <summary>
	/// Saves name the catalogue entry by its key; Deserialize gives back the shared entry.
	/// </summary>
	public string Serialize()
	{
		return buildingType;
	}

	public static BuildingInfo Deserialize(string s)
	{
		return BuildingsInfoLoader.GetBuildingInfo(s);
	}
}
