/// <summary>
/// Turns the current profile's per-level flags into chapter achievement percentages and sends them
/// to AchievementManager. The abstract base counts levels whose Gold flag equals 1 within one
/// chapter's level range of the default episode, and the four subclasses only fix the chapter
/// number and ID. The two expansion achievements run the same sums on chapter 1 of the first
/// expansion episode and report nothing when the profile has no entry for it. The completion
/// variant counts only the unbroken run of completed levels that starts at the chapter's first
/// level.
/// </summary>
public abstract class AchievementGoldChapter: Achievement {
	/// <summary>
	/// Chapter number passed to GetChapterMinMax; each subclass sets it in its constructor before
	/// any ReportProgress call.
	/// </summary>
	public int chapter;
	
	protected AchievementGoldChapter() {
	}
	
	public override void ReportProgress () {
		// Element 0 is the first level index and element 1 the last, both inclusive, and both
		// index the profile's Gold array directly.
		var mNumLevelsSubtoArray = ProgressManager.Episodes[ProgressManager.DefaultEpisodeProductIdentifier].GetChapterMinMax(chapter);
		var minLevel = mNumLevelsSubtoArray[0];
		var maxLevel = mNumLevelsSubtoArray[1];
		var totalLevelsInChapter = (float) (maxLevel - minLevel + 1);
		
		var tempGold = SaveGameGlobals.Instance.CurrentProfile.Episodes[ProgressManager.DefaultEpisodeProductIdentifier].Gold;
		var completedLevelsCount = 0f;
		
		for (var i = minLevel; i <= maxLevel; ++i) {
			if (tempGold[i] == 1) {
				completedLevelsCount = completedLevelsCount + 1;
			}
		}
		
		// Example: a range of 10 to 19 with 4 gold flags gives 4 / 10 * 100 = 40.
		var progress = (float) completedLevelsCount / (float) totalLevelsInChapter * 100f;
		AchievementManager.Instance().ReportAchievement(ID, progress);
	}
	
}

public class AchievementGoldChapter1: AchievementGoldChapter {
	public AchievementGoldChapter1() {
		chapter = 1;
		ID = AchievementID.GoldChapter1;
	}
}

public class AchievementGoldChapter2: AchievementGoldChapter {
	public AchievementGoldChapter2() {
		chapter = 2;
		ID = AchievementID.GoldChapter2;
	}
}

public class AchievementGoldChapter3: AchievementGoldChapter {
	public AchievementGoldChapter3() {
		chapter = 3;
		ID = AchievementID.GoldChapter3;
	}
}

public class AchievementGoldChapter4: AchievementGoldChapter {
	public AchievementGoldChapter4() {
		chapter = 4;
		ID = AchievementID.GoldChapter4;
	}
}

/// <summary> DLC Achievements </summary>
public class AchievementDLCCompleted : Achievement {

	public AchievementDLCCompleted () {
		ID = AchievementID.DLCCompleted;
	}

	public override void ReportProgress () {
		if (SaveGameGlobals.Instance.CurrentProfile.Episodes.ContainsKey(LORVOZAConfig.FirstExpansionProductIdentifier)) {
			var mNumLevelsSubtoArray = ProgressManager.Episodes[LORVOZAConfig.FirstExpansionProductIdentifier].GetChapterMinMax(1);
			var minLevel = mNumLevelsSubtoArray[0];
			var maxLevel = mNumLevelsSubtoArray[1];
			var totalLevelsInChapter = (float) (maxLevel - minLevel + 1);

			var tempLevelComplete = SaveGameGlobals.Instance.CurrentProfile.Episodes[LORVOZAConfig.FirstExpansionProductIdentifier].LevelCompleted;
			var allLevelsAreCompleted = true;

			var i = minLevel;
			// A break skips ++i, so i stays on the first incomplete level; if every level is
			// complete, i ends at maxLevel + 1.
			for (; allLevelsAreCompleted && i <= maxLevel; ++i) {
				if (tempLevelComplete[i] == 0) {
					allLevelsAreCompleted = false;
					break;
				}
			}

			var lastTrueIndex = (float)(i -1);
			// Example: range 10 to 14 with levels 10 and 11 complete and 12 not gives i = 12, a
			// count of 2 and progress 40; completed levels after the gap do not count.
			var completedLevelsCount = lastTrueIndex - minLevel + 1;
			var progress = (float) completedLevelsCount / (float) totalLevelsInChapter * 100f;
			AchievementManager.Instance().ReportAchievement(ID, progress);
		}
	}
}

public class AchievementDLCGold : Achievement {

	public AchievementDLCGold () {
		ID = AchievementID.DLCGold;
	}

	public override void ReportProgress () {
		if (SaveGameGlobals.Instance.CurrentProfile.Episodes.ContainsKey(LORVOZAConfig.FirstExpansionProductIdentifier)) {
			var mNumLevelsSubtoArray = ProgressManager.Episodes[LORVOZAConfig.FirstExpansionProductIdentifier].GetChapterMinMax(1);
			var minLevel = mNumLevelsSubtoArray[0];
			var maxLevel = mNumLevelsSubtoArray[1];
			var totalLevelsInChapter = (float) (maxLevel - minLevel + 1);

			var tempGold = SaveGameGlobals.Instance.CurrentProfile.Episodes[LORVOZAConfig.FirstExpansionProductIdentifier].Gold;
			var completedLevelsCount = 0f;

			for (var i = minLevel; i <= maxLevel; ++i) {
				if (tempGold[i] == 1) {
					completedLevelsCount = completedLevelsCount + 1;
				}
			}

			var progress = (float) completedLevelsCount / (float) totalLevelsInChapter * 100f;
			AchievementManager.Instance().ReportAchievement(ID, progress);
		}
	}
}
