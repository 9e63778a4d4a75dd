/// <summary>
/// Counter achievement whose target is config ACHIEVE_COLLECT_MORE_STONES and whose count
/// round-trips through the profile's CollectedMoreStones field on load and on SaveToProfile.
/// </summary>
public class AchievementCollectedMoreStones : CountAchievement {

	public AchievementCollectedMoreStones() {
		ID = AchievementID.CollectedMoreStones;
		LoadCountNumbers ();
	}

	public override void LoadCountNumbers () {
		amountNeeded = GlobalConfig.GetOrCreate ().GetIntValue ("ACHIEVE_COLLECT_MORE_STONES");
		amount = SaveGameGlobals.Instance.CurrentProfile.CollectedMoreStones;
	}
	
	public override void SaveToProfile () {
		SaveGameGlobals.Instance.CurrentProfile.CollectedMoreStones = (int) amount;
	}
}
