/// <summary>
/// Counts hires, one per worker or priest increase event, toward a configured target; the count is
/// read from the current profile at construction and written back as an int.
/// </summary>
public class AchievementCharactersHired : CountAchievement {

    public AchievementCharactersHired()
    {
        ID = AchievementID.CharactersHired;
        LoadCountNumbers();
    }

    public override void LoadCountNumbers()
    {
        amountNeeded = GlobalConfig.GetOrCreate().GetIntValue("ACHIEVE_CHARACTERS_HIRED");
        amount = SaveGameGlobals.Instance.CurrentProfile.CharactersHired;
    }

    public override void SaveToProfile()
    {
        SaveGameGlobals.Instance.CurrentProfile.CharactersHired = (int)amount;
    }
	
}
