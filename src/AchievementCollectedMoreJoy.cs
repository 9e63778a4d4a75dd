/// <summary>
/// Counter achievement whose target is config ACHIEVE_COLLECT_MORE_JOY and whose count is read
/// from, and written back to, the profile's CollectedMoreJoy field.
/// </summary>
public class AchievementCollectedMoreJoy: CountAchievement {
	public AchievementCollectedMoreJoy() {
		ID = AchievementID.CollectedMoreJoy;
		LoadCountNumbers ();
	}

	public override void LoadCountNumbers () {
		amountNeeded = GlobalConfig.GetOrCreate ().GetIntValue ("ACHIEVE_COLLECT_MORE_JOY");
		amount = SaveGameGlobals.Instance.CurrentProfile.CollectedMoreJoy;
	}
	
	public override void SaveToProfile () {
		SaveGameGlobals.Instance.CurrentProfile.CollectedMoreJoy = (int) amount;
	}
}
