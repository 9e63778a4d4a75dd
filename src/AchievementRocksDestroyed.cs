/// <summary>
/// Counts destroyed rocks toward a config target; the saved count is read when constructed, and
/// SaveToProfile writes the float count back as an int.
/// </summary>
public class AchievementRocksDestroyed : CountAchievement 
{
    public AchievementRocksDestroyed()
    {
        ID = AchievementID.RocksDestroyed;
        LoadCountNumbers();
    }

    public override void LoadCountNumbers()
    {
        amountNeeded = GlobalConfig.GetOrCreate().GetIntValue("ACHIEVE_ROCK_DESTROYED");
        amount = SaveGameGlobals.Instance.CurrentProfile.RocksDestroyed;
    }   
    
    public override void SaveToProfile()
    {
        SaveGameGlobals.Instance.CurrentProfile.RocksDestroyed = (int)amount;
    }
}
