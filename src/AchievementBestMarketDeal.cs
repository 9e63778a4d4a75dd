/// <summary>
/// Reports full progress of 100 on ReportProgress, but only after BestDealStarted(true) has set the
/// started flag.
/// </summary>
public class AchievementBestMarketDeal: Achievement {
	private bool started;
	
	public AchievementBestMarketDeal() {
		ID = AchievementID.BestMarketDeal;
	}
	
	public void BestDealStarted(bool isStarted) {
		started = isStarted;
	}
	
	public override void ReportProgress () {
		if (started) {
			AchievementManager.Instance ().ReportAchievement (ID, 100);
		}
	}
}
