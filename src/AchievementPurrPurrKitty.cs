/// <summary>
/// Counts kitty purrs toward a configured number of times, reading the saved count from the current
/// profile at construction and storing it back as an int.
/// </summary>
public class AchievementPurrPurrKitty : CountAchievement 
{

    public AchievementPurrPurrKitty()
    {
        ID = AchievementID.PurrPurrKitty;
        LoadCountNumbers();
    }

    public override void LoadCountNumbers()
    {
        amountNeeded = GlobalConfig.GetOrCreate().GetIntValue("ACHIEVE_PURRPURRKITTY_TIMES");
        amount = SaveGameGlobals.Instance.CurrentProfile.PurrPurrKittyTimes;
    }

    public override void SaveToProfile()
    {
        SaveGameGlobals.Instance.CurrentProfile.PurrPurrKittyTimes = (int)amount;
    }
}
