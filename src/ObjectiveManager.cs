using System.Collections.Generic;

/// <summary>
/// The objectives of the current level. The level is completed once every objective is; it then
/// stays completed (the level timer stops) until the next level is loaded.
/// </summary>
public static class ObjectiveManager
{
	static List<Objective> mObjectives = new List<Objective>();

	public static bool LevelCompleted
	{
		get; private set;
	}

	/// <summary>
	/// Takes an objective whose requirements are all set.
	/// </summary>
	public static void AddObjective(Objective objective)
	{
		objective.Init();
		mObjectives.Add(objective);
	}

	public static IEnumerable<Objective> GetObjectives()
	{
		return mObjectives;
	}

	/// <summary>
	/// Once per frame while the level runs; each objective needs its text mesh (set by ResourceGUI).
	/// </summary>
	public static void Update()
	{
		if (LevelCompleted || mObjectives.Count == 0)
		{
			return;
		}
		bool allCompleted = true;
		foreach (Objective objective in mObjectives)
		{
			objective.Update();
			allCompleted &= objective.IsCompleted();
		}
		if (allCompleted)
		{
			CompleteLevel();
		}
	}

	public static void CheatLevelComplete()
	{
		CompleteLevel();
	}

	static void CompleteLevel()
	{
		LevelCompleted = true;
		ResourceManager.Instance().StartLevelTimer(false);
	}

	/// <summary>
	/// A new level starts with no objectives and no counted events.
	/// </summary>
	public static void OnLevelWasLoaded(int level)
	{
		mObjectives.Clear();
		LevelCompleted = false;
		ObjectiveEventManager.Reset();
	}
}
