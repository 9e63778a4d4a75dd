using UnityEngine;

/// <summary>
/// One episode's progress for a profile, saved as GameSavePath/ProfileName/ProductIdentifier.txt.
/// Per-level arrays are indexed by the episode-local level number, so they hold MaxLevel + 1
/// slots, and reach the chapters' last level when that is further (the review build's 12 levels).
/// </summary>
public class SaveGameProfileEpisode : SavableData
{
	private string mProductIdentifier;
	public int HighestLevelCompleted;
	public int HighestCinematicPlayed;
	public int LastLevelPlayed;
	public bool LastLevelGoldJustUnlocked;
	public bool PyramidAlreadyUnlocked;
	public bool ExtraLevelTutorialPlayed;
	public bool WorldmapTutorialPlayed;
	public bool WoldmapTravelCompleted;
	public int[] LevelCompleted;
	public int[] LevelSeenOnWorldMap;
	public int[] levelTime;
	public int[] Gold;

	public SaveGameProfileEpisode(string profileName, string productIdentifier)
		: base(new WSPlayerPrefs(profileName + "/" + productIdentifier))
	{
		mProductIdentifier = productIdentifier;
		Load();
	}

	protected override void InitValues()
	{
		int levels = 1;
		if (ProgressManager.Episodes.ContainsKey(mProductIdentifier))
		{
			levels += ProgressManager.Episodes[mProductIdentifier].MaxLevel;
			// Chapter achievements and leaderboards read every chapter's levels.
			while (ProgressManager.Episodes[mProductIdentifier].GetChapterOfLevel(levels) > 0)
			{
				levels++;
			}
		}
		HighestLevelCompleted = 0;
		HighestCinematicPlayed = 0;
		LastLevelPlayed = 1;
		LastLevelGoldJustUnlocked = false;
		PyramidAlreadyUnlocked = false;
		ExtraLevelTutorialPlayed = false;
		WorldmapTutorialPlayed = false;
		WoldmapTravelCompleted = false;
		LevelCompleted = new int[levels];
		LevelSeenOnWorldMap = new int[levels];
		levelTime = new int[levels];
		Gold = new int[levels];
	}

	public int GetGoldCount()
	{
		int count = 0;
		foreach (int gold in Gold)
		{
			count += gold;
		}
		return count;
	}
}
