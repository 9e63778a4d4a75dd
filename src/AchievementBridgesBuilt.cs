/// <summary>
/// Counts bridges built toward a config target; the count starts from the current profile, and
/// SaveToProfile writes it back cast to int.
/// </summary>
public class AchievementBridgesBuilt : CountAchievement 
{
    public AchievementBridgesBuilt()
    {
        ID = AchievementID.BridgesBuilt;
        LoadCountNumbers();
    }

    public override void LoadCountNumbers()
    {
        amountNeeded = GlobalConfig.GetOrCreate().GetIntValue("ACHIEVE_BRIDGES_BUILT");
        amount = SaveGameGlobals.Instance.CurrentProfile.BridgesBuilt;
    }

    public override void SaveToProfile()
    {
        SaveGameGlobals.Instance.CurrentProfile.BridgesBuilt = (int)amount;
    }
}
