/// <summary>
/// Counts thieves beaten toward a config target; the count is loaded from the current profile at
/// construction and stored back as an int on save.
/// </summary>
public class AchievementThievesStopped : CountAchievement 
{
    public AchievementThievesStopped()
    {
        ID = AchievementID.ThievesStopped;
        LoadCountNumbers();
    }

    public override void LoadCountNumbers()
    {
        amountNeeded = GlobalConfig.GetOrCreate().GetIntValue("ACHIEVE_THIEVES_STOPPED");
        amount = SaveGameGlobals.Instance.CurrentProfile.ThievesStopped;
    }

    public override void SaveToProfile()
    {
        SaveGameGlobals.Instance.CurrentProfile.ThievesStopped = (int)amount;
    }
}
