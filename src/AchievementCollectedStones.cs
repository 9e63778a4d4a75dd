/// <summary>
/// Stone counter achievement: the constructor loads the ACHIEVE_COLLECTED_STONES target and the
/// profile's CollectedStones count, and SaveToProfile stores the count back.
/// </summary>
public class AchievementCollectedStones : CountAchievement {

	public AchievementCollectedStones() {
		ID = AchievementID.CollectedStones;
		LoadCountNumbers ();
	}

	public override void LoadCountNumbers () {
		amountNeeded = GlobalConfig.GetOrCreate ().GetIntValue ("ACHIEVE_COLLECTED_STONES");
		amount = SaveGameGlobals.Instance.CurrentProfile.CollectedStones;
	}
	
	public override void SaveToProfile () {
		SaveGameGlobals.Instance.CurrentProfile.CollectedStones = (int) amount;
	}
}
