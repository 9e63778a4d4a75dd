using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the level's characters: spawns workers, priests and thieves, sends them to buildings,
/// queues the requests no one can take yet, ticks them every frame (LevelLoader calls Update) and
/// keeps the spruce-up set they wear. Workers and priests leave from the big cavern and are taken
/// from the available builders and priests of the ResourceManager; the characters give them back
/// themselves when their job is done.
/// </summary>
public class CharacterManager
{
	private class QueuedDispatch
	{
		public CharacterType Type;
		public Character.ActionType Action;
		public int Count;
		public int BuildingID;
	}

	private static CharacterManager mInstance;

	private List<Character> mCharacters = new List<Character>();
	private List<QueuedDispatch> mQueue = new List<QueuedDispatch>();
	[Simple()]
	private SpruceType mCurrentSpruceType = SpruceType.SpruceType_None;
	[Simple()]
	private SpruceType mPreviousSpruceType = SpruceType.SpruceType_None;
	[Simple()]
	private SpruceType mPendingSpruceType = SpruceType.SpruceType_None;

	public static CharacterManager Instance()
	{
		if (mInstance == null)
		{
			mInstance = new CharacterManager();
		}
		return mInstance;
	}

	public static void OnLevelWasLoaded(int level)
	{
		mInstance = null;
		BigBrother.Instance().Reset();
	}

	public void Update()
	{
		foreach (Character character in new List<Character>(mCharacters))
		{
			if (character != null)
			{
				character.UpdateState();
			}
		}

		// Queued requests are served in order as soon as someone is free.
		while (mQueue.Count > 0)
		{
			QueuedDispatch queued = mQueue[0];
			Building building = BuildingManager.Instance().GetBuildingByID(queued.BuildingID);
			if (building != null)
			{
				if (!DispatchCharacter(queued.Type, queued.Action, queued.Count, queued.BuildingID))
				{
					break;
				}
				building.SetCharacterActionOnBuilding(queued.Action);
				building.RemoveIcon();
			}
			mQueue.RemoveAt(0);
		}
	}

	/// <summary>
	/// Takes back a character restored from a save.
	/// </summary>
	public void RegisterCharacter(Character character)
	{
		mCharacters.Add(character);
	}

	/// <summary>
	/// Sends count characters from the big cavern to the building. False when there is no big
	/// cavern or not enough builders or priests are available.
	/// </summary>
	public bool DispatchCharacter(CharacterType type, Character.ActionType action, int count, int buildingID)
	{
		Building bigCavern = BuildingManager.GetBigCavern();
		if (bigCavern == null)
		{
			Debug.LogWarning("No big cavern to dispatch characters from");
			return false;
		}
		if (type == CharacterType.CharacterType_Worker)
		{
			if (ResourceManager.Instance().GetAvailableBuilders() < count)
			{
				return false;
			}
			ResourceManager.Instance().FreeBuilders(-count);
		}
		else if (type == CharacterType.CharacterType_Priest)
		{
			if (ResourceManager.Instance().GetAvailablePriests() < count)
			{
				return false;
			}
			ResourceManager.Instance().FreePriests(-count);
		}
		Dispatch(type, action, count, bigCavern.GetUniqueID(), buildingID);
		return true;
	}

	/// <summary>
	/// Sends thieves from their hideout to the building they rob.
	/// </summary>
	public bool DispatchCharacter(CharacterType type, ThiefCharacter.CharacterAction_Thief_Steal action, int count, int hideoutID, int targetID)
	{
		Dispatch(type, action, count, hideoutID, targetID);
		return true;
	}

	public void EnqueueCharacter(CharacterType type, Character.ActionType action, int count, int buildingID)
	{
		QueuedDispatch queued = new QueuedDispatch();
		queued.Type = type;
		queued.Action = action;
		queued.Count = count;
		queued.BuildingID = buildingID;
		mQueue.Add(queued);
	}

	/// <summary>
	/// Calls back every worker and priest heading to or working at the building, and drops the
	/// requests queued for it.
	/// </summary>
	public void CancelAnyAction(int buildingID)
	{
		mQueue.RemoveAll(delegate(QueuedDispatch queued) { return queued.BuildingID == buildingID; });
		foreach (Character character in GetCharactersOn(buildingID))
		{
			if (character is ThiefCharacter)
			{
				continue;
			}
			if (!(character.State is Character.CharacterStateRunning || character.State is Character.CharacterStateWaitingWorker || character.State is Character.CharacterStateInAction))
			{
				continue;
			}
			if (character.InEaterMode())
			{
				character.CancelEaterAction(character.State is Character.CharacterStateRunning);
			}
			else
			{
				character.CancelAction();
			}
		}
	}

	public void RemoveAllEaterCharacter(int buildingID)
	{
		RemoveEaterCharacters(int.MaxValue, buildingID);
	}

	/// <summary>
	/// Sends home nb eaters of the building, those whose eater ID the building no longer holds
	/// first, then the last dispatched.
	/// </summary>
	public void RemoveEaterCharacters(int nb, int buildingID)
	{
		List<Character> eaters = GetCharactersOn(buildingID).FindAll(delegate(Character c) { return c.InEaterMode(); });
		Building building = BuildingManager.Instance().GetBuildingByID(buildingID);
		Building.EaterFunctionnality eaterFunc = null;
		if (building != null && Building.BaseFunctionnality.GetThisFunctionnality(building.BuildingFunctionnality, out eaterFunc))
		{
			eaters.Sort(delegate(Character a, Character b) { return eaterFunc.EaterCharactersID.Contains(a.EaterID).CompareTo(eaterFunc.EaterCharactersID.Contains(b.EaterID)); });
		}
		else
		{
			eaters.Reverse();
		}
		for (int i = 0; i < eaters.Count && i < nb; i++)
		{
			eaters[i].CancelEaterAction(eaters[i].State is Character.CharacterStateRunning);
		}
	}

	/// <summary>
	/// Work time multiplier of the current set: mounts work faster in the ratio of their speed.
	/// </summary>
	public float GetCharacterTypeSpeedup()
	{
		GlobalConfig config = GlobalConfig.GetOrCreate();
		int speed = 0;
		switch (mCurrentSpruceType)
		{
			case SpruceType.SpruceType_FirstSet:
				speed = config.GetIntValue("WORKERSET1_SPEED");
				break;
			case SpruceType.SpruceType_SecondSet:
				speed = config.GetIntValue("WORKERSET2_SPEED");
				break;
		}
		if (speed <= 0)
		{
			return 1f;
		}
		return (float)config.GetIntValue("WORKER_SPEED") / speed;
	}

	public SpruceType GetCurrentSpruceType()
	{
		return mCurrentSpruceType;
	}

	public SpruceType GetPreviousSpruceType()
	{
		return mPreviousSpruceType;
	}

	public SpruceType GetPendingSpruceUpType()
	{
		return mPendingSpruceType;
	}

	public void SetPendingSpruceUpType(SpruceType type)
	{
		mPendingSpruceType = type;
	}

	/// <summary>
	/// The set bought lands: every character changes to it.
	/// </summary>
	public void SpruceAllCharacters(SpruceType type)
	{
		mPreviousSpruceType = mCurrentSpruceType;
		mCurrentSpruceType = type;
		mPendingSpruceType = SpruceType.SpruceType_None;
		AchievementManager.Instance().EventUpgradeToCamelOrElephant();
		foreach (Character character in mCharacters)
		{
			if (character != null)
			{
				character.SpruceUpCharacter(type);
			}
		}
		ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.SpruceUpDone());
	}

	/// <summary>
	/// A set still on its way is dropped.
	/// </summary>
	public void CancelSpruceUp()
	{
		mPendingSpruceType = SpruceType.SpruceType_None;
	}

	/// <summary>
	/// True when a character out on the roads is within the squared distance of the position.
	/// </summary>
	public bool IsPositionNearAnyCharacter(Vector2 position, float sqrDistance)
	{
		return BigBrother.Instance().IsSuspectNear(position, sqrDistance);
	}

	private void Dispatch(CharacterType type, Character.ActionType action, int count, int sourceID, int destinationID)
	{
		for (int i = 0; i < count; i++)
		{
			Character character = GetFreeCharacter(type);
			character.Dispatch(action, sourceID, destinationID, i, count);
			if (action is WorkerCharacter.CharacterAction_EaterMode)
			{
				character.SetEater();
			}
			BigBrother.Instance().AddCharacterToSuspectList(character);
		}
	}

	/// <summary>
	/// A character of the type with nothing to do: one waiting by its last job or walking home
	/// empty-handed first (it turns round where it is), then one at home, else a new one.
	/// </summary>
	private Character GetFreeCharacter(CharacterType type)
	{
		Character home = null;
		foreach (Character character in mCharacters)
		{
			if (character == null || character.GetCharacterType() != type)
			{
				continue;
			}
			if (character.State is Character.CharacterDelayAction || (character.State is Character.CharacterStateRunning_Backhome && !character.CarriesStuff && type != CharacterType.CharacterType_Thief))
			{
				return character;
			}
			if (home == null && character.State is Character.CharacterStateInactive)
			{
				home = character;
			}
		}
		if (home == null)
		{
			home = Character.CreateCharacter(type, mCharacters.FindAll(delegate(Character c) { return c != null && c.GetCharacterType() == type; }).Count);
			mCharacters.Add(home);
		}
		if (home.State is Character.CharacterStateUnavailable)
		{
			home.Enable();
		}
		return home;
	}

	private List<Character> GetCharactersOn(int buildingID)
	{
		return mCharacters.FindAll(delegate(Character c) { return c != null && c.GetDestination() != null && c.GetDestination().GetUniqueID() == buildingID; });
	}
}
