/// <summary>
/// Reports 100 when the first expansion's level index 6 is marked completed and 0 otherwise; if the
/// profile has no entry for the expansion, it reports nothing.
/// </summary>
public class AchievementNomadDLC: Achievement {
	public AchievementNomadDLC() {
		ID = AchievementID.NomadDLC;
	}
	
	public override void ReportProgress () {
		if (SaveGameGlobals.Instance.CurrentProfile.Episodes.ContainsKey(LORVOZAConfig.FirstExpansionProductIdentifier)) {
			var completed = SaveGameGlobals.Instance.CurrentProfile.Episodes[LORVOZAConfig.FirstExpansionProductIdentifier].LevelCompleted;
			float progress = 0f;
			if (completed[6] == 1) {
				progress = 100f;	
			}
			
			AchievementManager.Instance().ReportAchievement(AchievementID.NomadDLC, progress);
		}
		// DO NOTHING IF PLAYERS NOT OWN THE DLC
	}
}
