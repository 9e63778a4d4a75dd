/// <summary>
/// Joy counter achievement: the target comes from config ACHIEVE_COLLECTED_JOY, and the count is
/// loaded from and saved back to the profile's CollectJoy field.
/// </summary>
public class AchievementCollectJoy: CountAchievement {
	public AchievementCollectJoy() {
		ID = AchievementID.CollectJoy;
		LoadCountNumbers ();
	}

	public override void LoadCountNumbers () {
		amountNeeded = GlobalConfig.GetOrCreate ().GetIntValue ("ACHIEVE_COLLECTED_JOY");
		amount = SaveGameGlobals.Instance.CurrentProfile.CollectJoy;
	}
	
	public override void SaveToProfile () {
		SaveGameGlobals.Instance.CurrentProfile.CollectJoy = (int) amount;
	}
}
