/// <summary>
/// Counter achievement whose target is config ACHIEVE_COLLECT_MORE_MONEY and whose count
/// round-trips through the profile's CollectedMoreMoney field on load and on SaveToProfile.
/// </summary>
public class AchievementCollectedMoreMoney : CountAchievement {

	public AchievementCollectedMoreMoney() {
		ID = AchievementID.CollectedMoreMoney;
		LoadCountNumbers ();
	}

	public override void LoadCountNumbers () {
		amountNeeded = GlobalConfig.GetOrCreate ().GetIntValue ("ACHIEVE_COLLECT_MORE_MONEY");
		amount = SaveGameGlobals.Instance.CurrentProfile.CollectedMoreMoney;
	}
	
	public override void SaveToProfile () {
		SaveGameGlobals.Instance.CurrentProfile.CollectedMoreMoney = (int) amount;
	}
}
