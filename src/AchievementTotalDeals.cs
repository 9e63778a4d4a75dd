/// <summary>
/// Deal count achievement that loads its target from ACHIEVE_TOTAL_DEALS and its current count from
/// the profile's TotalDeals.
/// </summary>
public class AchievementTotalDeals: CountAchievement {
	public AchievementTotalDeals() {
		ID = AchievementID.TotalDeals;
		LoadCountNumbers ();
	}

	public override void LoadCountNumbers () {
		amountNeeded = GlobalConfig.GetOrCreate ().GetIntValue ("ACHIEVE_TOTAL_DEALS");
		amount = SaveGameGlobals.Instance.CurrentProfile.TotalDeals;
	}
}
