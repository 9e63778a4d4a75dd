/// <summary>
/// UpdateAmount stores the latest gold total and immediately reports it as a percentage of the
/// ACHIEVE_REACH_GOLD_AMOUNT config target, for example 50 of 200 giving 25.
/// </summary>
public class AchievementReachGoldAmount: Achievement {
	public float toreach;
	public float amount;
	
	public AchievementReachGoldAmount() {
		ID = AchievementID.ReachGoldAmount;
		toreach = GlobalConfig.GetOrCreate ().GetIntValue ("ACHIEVE_REACH_GOLD_AMOUNT");
	}
	
	public void UpdateAmount(float gold) {
		amount = gold;
		ReportProgress ();
	}
	
	public override void ReportProgress () {
		AchievementManager.Instance ().ReportAchievement (ID, (amount / toreach) * 100f);
	}
}
