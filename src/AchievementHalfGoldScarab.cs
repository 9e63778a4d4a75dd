/*
 * Reports progress toward 20 gold levels in the freemium episode, counting Gold flags equal to 1
 * across indexes 0 to 39.
 */
using UnityEngine;

public class AchievementHalfGoldScarab: Achievement {
	public AchievementHalfGoldScarab() {
		ID = AchievementID.HalfGoldScarab;
	}
	
	public override void ReportProgress () {
		var tempGold = SaveGameGlobals.Instance.CurrentProfile.Episodes[LORVOZAConfig.FreemiumProductIdentifier].Gold;
		float completedLevelsCount = 0;
		
		for (int i = 0; i < 40; ++i) {
			if (tempGold[i] == 1) {
				completedLevelsCount = completedLevelsCount + 1;
			}
		}
		// The cap keeps the report at no more than 100; for example, 25 gold levels still give
		// 100.
		if (completedLevelsCount > 20f) {
			completedLevelsCount = 20f;	
		}
			
		float progress = completedLevelsCount / 20.0f * 100f;
		AchievementManager.Instance().ReportAchievement (ID, progress);
	}
}
