/// <summary>
/// Money counter achievement: the constructor loads the ACHIEVE_COLLECTED_MONEY target and the
/// profile's CollectedMoney count, and SaveToProfile writes the count back there.
/// </summary>
public class AchievementCollectedMoney : CountAchievement {

	public AchievementCollectedMoney() {
		ID = AchievementID.CollectedMoney;
		LoadCountNumbers ();
	}

	public override void LoadCountNumbers () {
		amountNeeded = GlobalConfig.GetOrCreate ().GetIntValue ("ACHIEVE_COLLECTED_MONEY");
		amount = SaveGameGlobals.Instance.CurrentProfile.CollectedMoney;
	}
	
	public override void SaveToProfile () {
		SaveGameGlobals.Instance.CurrentProfile.CollectedMoney = (int) amount;
	}
}
