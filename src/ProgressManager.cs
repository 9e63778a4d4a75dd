/*
 * Tracks level, gold and cinematic progress per episode; each episode's fixed limits live in an
 * EpisodeConstants keyed by product identifier. Init registers the default and expansion episodes
 * and selects the default, and it must run before any static member here reads CurrentProgress.
 * Progress reads and writes the save data of SaveGameGlobals' current profile and that profile's
 * current episode. Constructing a Progress also switches the profile to its episode, so the two
 * stay aligned. Static members such as OnLevelCompleted and HighestLevelPlayable forward to
 * CurrentProgress and add achievement events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class ProgressManager
#region Constants
{
	public class EpisodeConstants
	{
		public readonly int[] BonusLevels;
		public readonly int MaxLevel;
		public readonly int MaxCinematics;
		public readonly string ProductIdentifier;
		/// <summary>
		/// Inclusive [min, max] level pairs, one per chapter in order; chapter n is entry n - 1.
		/// </summary>
		private readonly int[][] ChaptersMinMax;
		public readonly int[] Cinematics;
		public EpisodeConstants(string episodeProductIdentifier, int maxLevel, int maxCinematics, int[][] chaptersMinMax, int[] cinematics, int[] bonusLevels)
		{
			MaxLevel = maxLevel;
			MaxCinematics = maxCinematics;
			ProductIdentifier = episodeProductIdentifier;
			ChaptersMinMax = chaptersMinMax;
			Cinematics = cinematics;
			BonusLevels = bonusLevels;
		}
		
		/// <summary>
		/// Returns the stored pair itself, not a copy; a level outside every chapter gets a new {0,
		/// 0} pair.
		/// </summary>
		public int[] GetChapterMinMaxOfLevel(int level)
		{
			for (int i = 0; i < ChaptersMinMax.Length; i++)
			{
				int min = ChaptersMinMax[i][0];
				int max = ChaptersMinMax[i][1];
				if (level >= min && level <= max)
				{
					return ChaptersMinMax[i];
				}
			}
			return new int[2];
		}
		/// <summary>
		/// Chapters are 1-based: chapter 1 reads entry 0, and a chapter of 0 or one past the table
		/// throws IndexOutOfRangeException.
		/// </summary>
		public int[] GetChapterMinMax(int chapter)
		{
			return ChaptersMinMax[chapter-1];
		}
	
		/// <summary>
		/// With the default table, level 25 falls within 23 to 32 and gives chapter 3; a level in
		/// no chapter gives -1.
		/// </summary>
		public int GetChapterOfLevel(int level)
		{
			for (int i = 0; i < ChaptersMinMax.Length; i++)
			{
				int min = ChaptersMinMax[i][0];
				int max = ChaptersMinMax[i][1];
				if (level >= min && level <= max)
				{
					return i + 1;
				}
			}
			return -1;
		}
	}

	public static string DefaultEpisodeProductIdentifier
	{
		get
		{
			return LORVOZAConfig.FreemiumProductIdentifier;
		}
	}

	public static Dictionary<string, EpisodeConstants> Episodes = new Dictionary<string, EpisodeConstants>();
#endregion

#region EpisodeProgresses
	public static Progress CurrentProgress { get; private set; }

	public class Progress
	{
		public readonly EpisodeConstants episode;
		/// <summary>
		/// Without a loaded profile only the episode is stored; the getters below need a profile
		/// before they are read.
		/// </summary>
		public Progress(EpisodeConstants episode)
		{
			this.episode = episode;
			if (SaveGameGlobals.Instance.CurrentProfile != null)
			{
				SaveGameGlobals.Instance.CurrentProfile.SetCurrentEpisode(episode.ProductIdentifier);
			}
		}


		public int CurrentChapter
		{
			get
			{
				return episode.GetChapterOfLevel(LevelLoader.Instance.GetCurrentLevel());
			}
		}

		/// <summary>
		/// Saved values are clamped to this episode's MaxLevel, so a saved 48 with MaxLevel 43
		/// reads as 43.
		/// </summary>
		public int HighestLevelCompleted
		{
			get
			{
				return Mathf.Min(SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.HighestLevelCompleted, episode.MaxLevel);
			}
		}

		public bool WoldmapTravelCompleted
		{
			get
			{
				return SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.WoldmapTravelCompleted;
			}
		}

		public int LastLevelPlayed
		{
			get
			{
				return Mathf.Min(SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.LastLevelPlayed, episode.MaxLevel);
			}
		}

		public bool LastLevelGoldJustUnlocked
		{
			get
			{
				return SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.LastLevelGoldJustUnlocked;
			}
		}

		public int HighestCinematicPlayed
		{
			get
			{
				return Mathf.Min(SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.HighestCinematicPlayed, episode.MaxCinematics);
			}
		}

		/// <summary>
		/// The flag arrays are indexed directly by level number, with 1 meaning completed; a level
		/// past the array length throws.
		/// </summary>
		public static bool IsLevelCompleted(int level)
		{
			return SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.LevelCompleted[level] == 1;
		}

		public static bool IsLevelNeverSeenOnWorldMap(int level)
		{
			return SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.LevelSeenOnWorldMap[level] == 0;
		}

		/// <summary>
		/// Records a finished level. Returns true only when the level newly raises the highest
		/// completed level, is the last level of its chapter, and the episode was not already
		/// finished.
		/// </summary>
		public bool OnLevelCompletedLevel(int level, int levelTime)
		{
			if (level == ConfigSwitcher.WIP.FreemiumRateLevel && SaveGameGlobals.Instance.isFreemium == 1)
			{
				RatingPromptLauncher.ShowPromptRatingOnNextWorldMap = true;
			}
			Hashtable eventData = new Hashtable();
			// The time is bucketed for analytics in steps of 30 and capped at 30: 125 gives 4, and
			// 1000 gives 30.
			int val = levelTime / 30;
			if (levelTime > 30 * 30)
			{
				val = 30;
			}
			eventData.Add("TIME", val);
			FlurryLibBinding.LogEventWithParameters("LEVEL_TIME_" + level, eventData);

			// New best time set
			if (levelTime <= SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.levelTime[level] || SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.levelTime[level] == 0)
			{
				// A stored 0 means no time yet, so any time is taken; the beat-time achievement
				// fires only when an earlier recorded time is matched or beaten.
				if (SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.levelTime[level] != 0)
				{
					AchievementManager.Instance().EventOnBeatTime();
				}
				SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.levelTime[level] = levelTime;
			}

			SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.LevelCompleted[level] = 1;
			SaveGameGlobals.Instance.Save();

			// The check uses the clamped value, so replaying a level already passed changes
			// nothing here.
			if (level > HighestLevelCompleted && level <= episode.MaxLevel)
			{
				int oldHighestLevelCompleted = SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.HighestLevelCompleted;
				SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.HighestLevelCompleted = level;
				SaveGameGlobals.Instance.Save();
				// This uses the raw saved value, so once the stored highest has reached MaxLevel
				// no chapter end is reported.
				if (oldHighestLevelCompleted >= episode.MaxLevel)
				{
					return false;
				}

				// Index 1 is the chapter's last level: in the default episode, completing level 12
				// with 11 as the highest returns true.
				int lastLevelOfChapter = episode.GetChapterMinMaxOfLevel(level)[1];
				if (level == lastLevelOfChapter)
				{
					return true;
				}
			}
			return false;

		}
		
		public bool EpisodeCompleted()
		{
			// Exact equality with the raw saved value.
			return episode.MaxLevel == SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.HighestLevelCompleted;
		}

		public bool OnLevelCompletedGold(int level, bool gold)
		{
			if (gold)
			{
				// Gold counts as just unlocked only when the flag was 0; later gold wins on the
				// same level return false.
				bool justUnlocked = SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.Gold[level] == 0;
				if (justUnlocked)
				{
					SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.Gold[level] = 1;
					// Bonus levels get gold but do not raise the just-unlocked flag.
					if (!ProgressManager.IsBonusLevel(level))
					{
						SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.LastLevelGoldJustUnlocked = true;
					}
					SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.Save();

					return true;
				}
			}
			return false;
		}

		public static bool IsLevelWonWithGold(int level)
		{
			return SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.Gold[level] == 1;
		}

		public void OnCinematicPlayed(int cinematic)
		{
			// Only raises the highest cinematic and stays within MaxCinematics; lower or
			// out-of-range numbers are ignored.
			if (cinematic > HighestCinematicPlayed && cinematic <= episode.MaxCinematics)
			{
				SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.HighestCinematicPlayed = cinematic;
				SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.Save();
			}
		}

		public bool IsCinematicPlayed(int cinematic)
		{
			// Cinematics count as played in order: any number up to the highest is treated as
			// seen.
			return HighestCinematicPlayed >= cinematic;
		}

		/// <summary>
		/// Covers every profile and every registered episode, switching each profile's current
		/// episode as it goes. Recorded level times are kept, and only zero entries are filled with
		/// 60 * 100 - 1.
		/// </summary>
		public void UnlockAll()  // cheat
		{
			SaveGameGlobals.Instance.DLCPurchased[0] = 1;
			SaveGameGlobals.Instance.DLCPurchased[1] = 1;
			foreach (KeyValuePair<int, SaveGameProfile> entry in SaveGameGlobals.Instance.Profiles)
			{
				foreach (KeyValuePair<string, EpisodeConstants> episodeEntry in Episodes)
				{
					entry.Value.SetCurrentEpisode(episodeEntry.Value.ProductIdentifier);
					entry.Value.CurrentEpisode.HighestLevelCompleted = episodeEntry.Value.MaxLevel;
					entry.Value.CurrentEpisode.HighestCinematicPlayed = episodeEntry.Value.MaxCinematics;
					entry.Value.CurrentEpisode.LastLevelPlayed = 1;

					for (int level = 0; level < entry.Value.CurrentEpisode.LevelSeenOnWorldMap.Length; level++)
					{
						entry.Value.CurrentEpisode.LevelSeenOnWorldMap[level] = 1;
					}

					for (int level = 0; level < entry.Value.CurrentEpisode.levelTime.Length; level++)
					{
						if (entry.Value.CurrentEpisode.levelTime[level] == 0)
						{
							entry.Value.CurrentEpisode.levelTime[level] = (60 * 100 - 1);
						}
					}

					entry.Value.CurrentEpisode.Save();
				}

				entry.Value.Save();
			}
			SaveGameGlobals.Instance.Save();
		}

		private void UnlockAllLevels()
		{
			for (int level = 1; level <= episode.MaxLevel; level++)
			{
				CurrentProgress.OnLevelCompletedLevel(level, 0);
				CurrentProgress.OnLevelCompletedGold(level, true);
			}
		}

		public int HighestLevelPlayable
		{
			get
			{
				// Normally one past the highest completed level, so 5 completed gives 6. It stays
				// at the highest completed level when the episode is finished, or in a freemium
				// save that has reached LastFreemiumLevel.
				if (HighestLevelCompleted == episode.MaxLevel ||
				    (HighestLevelCompleted >= ConfigSwitcher.WIP.LastFreemiumLevel && SaveGameGlobals.Instance.isFreemium > 0))
					return HighestLevelCompleted;
				return HighestLevelCompleted + 1;
			}
		}

		/// <summary>
		/// With the default table, 20 completed levels read Cinematics[20], which is 5, and 48
		/// reads the last entry, 10.
		/// </summary>
		public int HighestCinematicPlayable
		{
			get
			{
				// Indexed by completed level, capped at the last entry of Cinematics.
				// The default episode has 45.
				return episode.Cinematics[Mathf.Min(HighestLevelCompleted, episode.Cinematics.Length - 1)];
			}
		}
	}
#endregion

	public static int HighestLevelCompleted
	{
		get { return CurrentProgress.HighestLevelCompleted; }
	}

	public static int LastLevelCompleted
	{
		get { return CurrentProgress.LastLevelPlayed; }
	}

	/// <summary>
	/// A linear search of the current episode's bonus list, which for the default episode holds 41,
	/// 42 and 43.
	/// </summary>
	public static bool IsBonusLevel(int level)
	{
		foreach (int bonusLevel in CurrentProgress.episode.BonusLevels)
		{
			if (bonusLevel == level)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Level progress and the completion event come before the gold check, and only whether gold
	/// was newly won is returned.
	/// </summary>
	public static bool OnLevelCompleted(int level, bool gold, int levelTime)
	{
		bool untilThisEpisode = CurrentProgress.OnLevelCompletedLevel(level, levelTime);
		AchievementManager.Instance().EventOnLevelCompleted();
		bool newlyWonGold = CurrentProgress.OnLevelCompletedGold(level, gold);
		if (newlyWonGold)
		    AchievementManager.Instance().EventOnScarabObtained();

		return newlyWonGold;
	}

	public static int HighestLevelPlayable
	{
		get { return CurrentProgress.HighestLevelPlayable; }
	}

	public static bool WoldmapTravelCompleted
	{
		get { return CurrentProgress.WoldmapTravelCompleted; }
	}

	public static int GetCurrentChapter()
	{
		return CurrentProgress.CurrentChapter;
	}

	public static void Init()
	{
		// The review build setting is applied last, so it overrides extra levels. The extra levels
		// close the last chapter.
		int maxLevel = 43;
		if (ConfigSwitcher.IsExtraLevels)
		{
			maxLevel = 48;
		}
		if (ConfigSwitcher.IsPellaRaReviewBuild)
		{
			maxLevel = 12;
		}
		
		// The last chapter's upper bound is at least 43: extra levels stretch it to 48, while the
		// review build's 12 leaves the chapter table unchanged.
		AddEpisode(new EpisodeConstants(ProgressManager.DefaultEpisodeProductIdentifier, 
										maxLevel, 
										10, 
										new int[][]{new int[]{ 1, 12 }, new int[]{ 13, 22 }, new int[]{ 23, 32 }, new int[]{ 33, Mathf.Max(43, maxLevel) } }, 
										new int[]{ 
											1, 1, 1, 1,
											2, 2, 2, 2,
											3, 3, 3, 3,
											4, 4, 4, 4, 4, 4, 4,
											5, 5, 5, 6, 6, 6, 6, 6, 6, 7, 7, 7, 7, 8, 8, 8, 8, 9, 9, 9, 9, 10, 10, 10, 10, 10
										}, 
										new int[] { 41, 42, 43 }));

		// The expansion has 15 levels in one chapter, no cinematics and no bonus levels.
		AddEpisode(new EpisodeConstants(LORVOZAConfig.FirstExpansionProductIdentifier, 
										15, 
										0, 
										new int[][]{new int[]{ 1, 15 }}, 
										new int[15],
										new int[0]));

		// Needs the default episode registered above, because the dictionary lookup otherwise
		// throws KeyNotFoundException.
		SetCurrentEpisodeToDefault();
	}

	public static void AddEpisode(EpisodeConstants episode)
	{
		// A duplicate identifier keeps the first constants, so a second Init only logs warnings.
		if (Episodes.ContainsKey(episode.ProductIdentifier))
		{
			Debug.LogWarning("Episode constants added twice.");
		}
		else
		{
			Episodes.Add(episode.ProductIdentifier, episode);
		}
	}

	public static void UnlockAll()
	{
		foreach (KeyValuePair<string, EpisodeConstants> entry in Episodes)
		{
			// Each temporary Progress also switches the current profile's episode through its
			// constructor.
			Progress p = new Progress(entry.Value);
			p.UnlockAll();
		}
	}
	public static void SetCurrentEpisodeToDefault()
	{
		EpisodeConstants episode = Episodes[DefaultEpisodeProductIdentifier];
		CurrentProgress = new Progress(episode);		
	}

	/// <summary>
	/// An unknown name leaves CurrentProgress unchanged and only logs a message.
	/// </summary>
	public static void SetCurrentEpisode(string episodeName)
	{
		if (Episodes.ContainsKey(episodeName))
		{
			EpisodeConstants episode = Episodes[episodeName];
			CurrentProgress = new Progress(episode);
		}
		else
		{
			Debug.Log(episodeName + " does not exist in progress manager.");
		}
	}
	
	public static float GetProfileProgressPercent(SaveGameProfile saveGameProfile)
	{
		if (saveGameProfile == null)
		{
			return 0.0f;
		}
		// Always reads the default episode and multiplies its highest completed level by 2.5, so
		// 20 levels give 50.
		SaveGameProfileEpisode episode = saveGameProfile.Episodes[ProgressManager.DefaultEpisodeProductIdentifier];
		return episode.HighestLevelCompleted * 2.5f;	
	}

	public static string GetEpisodePercent(SaveGameProfile profile, int contentIndex)
	{
		string identifier = EpisodesManager.Instance.ContentList[contentIndex].ProductIdentifier;
		// This switches the profile's current episode to the chosen content as a side effect.
		profile.SetCurrentEpisode(identifier);
		float levelsCompleted = profile.CurrentEpisode.HighestLevelCompleted;
		float levels = Episodes[identifier].MaxLevel;	

		// Returns the floored whole percent as text: 7 of 15 levels gives 46.67, shown as 46.
		return Mathf.Floor(levelsCompleted/levels*100).ToString();
	}

}
