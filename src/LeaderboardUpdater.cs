/*
 * On start, submits leaderboard scores for the four main chapters and the expansion chapter, each
 * only when every level of that chapter is complete. For each chapter it gets the inclusive level
 * range from ProgressManager, walks the profile's LevelCompleted flags from the first level, and
 * sums levelTime over the completed run. The sum goes to GameCenterBinding.reportScore under CHAP_
 * plus the chapter number; the expansion is reported as CHAP_5 and skipped when the profile has no
 * entry for it.
 */
using UnityEngine;

public class LeaderboardUpdater : MonoBehaviour {

	// Use this for initialization
	void Start () {
		//Go thru Each chapter and update it's leaderboard
		for (int i=1; i <=4; ++i) {
			if (ConfigSwitcher.IsShowingGameCenterDebug) {
				Debug.Log("updating leaderboard for chapter : " + i);
			}
			UpdateLeaderboard (i);
		}
		
		//Handle DLC Here
		UpdateDLCLeaderboard ();
	}

	void UpdateLeaderboard(int chapter) {
		var mNumLevelsSubtoArray = ProgressManager.Episodes [ProgressManager.DefaultEpisodeProductIdentifier].GetChapterMinMax (chapter);
		var minLevel = mNumLevelsSubtoArray [0];
		var maxLevel = mNumLevelsSubtoArray [1];
		var totalLevelsInChapter = (float)(maxLevel - minLevel + 1);

		var tempLevelComplete = SaveGameGlobals.Instance.CurrentProfile.Episodes [ProgressManager.DefaultEpisodeProductIdentifier].LevelCompleted;
		var tempMaxTime = SaveGameGlobals.Instance.CurrentProfile.Episodes [ProgressManager.DefaultEpisodeProductIdentifier].levelTime;

		var allLevelsAreCompleted = true;
		var timeSum = 0;
		var lvl = minLevel;
		// A break skips ++lvl, so lvl stops on the first incomplete level and that level's time is
		// not added.
		for (; allLevelsAreCompleted && lvl <= maxLevel; ++lvl) {
			if (tempLevelComplete [lvl] == 0) {
				allLevelsAreCompleted = false;
				break;
			} else {
				timeSum += tempMaxTime [lvl];
			}
		}

		var lastCompletedLevel = (float)(lvl - 1);
		var completedLevelsCount = lastCompletedLevel - minLevel + 1;
		// Example: range 0 to 9 with all ten levels complete leaves lvl at 10, a count of 10 and
		// progress exactly 1; any gap gives less than 1 and no report.
		var progress = (float)completedLevelsCount / totalLevelsInChapter;

		if (progress == 1.0f) {
			if (ConfigSwitcher.IsShowingGameCenterDebug) {
				Debug.Log("Reporting Leaderboard score : " + timeSum + " for chapter " + chapter);
			}
			GameCenterBinding.reportScore (timeSum, "CHAP_" + chapter);
		}
	}

	void UpdateDLCLeaderboard() {
		if (SaveGameGlobals.Instance.CurrentProfile.Episodes.ContainsKey(LORVOZAConfig.FirstExpansionProductIdentifier)) {
			var mNumLevelsSubtoArray = ProgressManager.Episodes[LORVOZAConfig.FirstExpansionProductIdentifier].GetChapterMinMax(1);
			var minLevel = mNumLevelsSubtoArray[0];
			var maxLevel = mNumLevelsSubtoArray[1];
			var totalLevelsInChapter = (float) (maxLevel - minLevel + 1);
			
			var tempLevelComplete = SaveGameGlobals.Instance.CurrentProfile.Episodes[LORVOZAConfig.FirstExpansionProductIdentifier].LevelCompleted;
			var tempMaxTime = SaveGameGlobals.Instance.CurrentProfile.Episodes[LORVOZAConfig.FirstExpansionProductIdentifier].levelTime;
			
			var allLevelsAreCompleted = true;
			var timeSum = 0;
			var i = minLevel;
			// Same walk as UpdateLeaderboard, over chapter 1 of the first expansion episode.
			for (; allLevelsAreCompleted && i <= maxLevel; ++i) {
				if (tempLevelComplete[i] == 0) {
					allLevelsAreCompleted = false;
					break;
				} else {
					timeSum += tempMaxTime[i];
				}
			}
			
			var lastCompletedLevel = (float)(i -1);
			var completedLevelsCount = lastCompletedLevel - minLevel + 1;
			var progress = (float) completedLevelsCount / totalLevelsInChapter;

			if (progress == 1.0f) {
				if (ConfigSwitcher.IsShowingGameCenterDebug) {
					Debug.Log("Reporting Leaderboard score : " + timeSum + " for chapter 5 ");
				}
				GameCenterBinding.reportScore (timeSum, "CHAP_5");
			}
		}
	}
}
