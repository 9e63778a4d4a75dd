/// <summary>
/// Counts hidden treasures toward a config target; the saved count is loaded at construction and
/// written back to the current profile as an int on save.
/// </summary>
public class AchievementHiddenTreasures : CountAchievement 
{
    public AchievementHiddenTreasures()
    {
        ID = AchievementID.HiddenTreasures;
        LoadCountNumbers();
    }

    public override void LoadCountNumbers()
    {
        amountNeeded = GlobalConfig.GetOrCreate().GetIntValue("ACHIEVE_HIDDEN_TREASURES");
        amount = SaveGameGlobals.Instance.CurrentProfile.HiddenTreasures;
    }
    

    public override void SaveToProfile()
    {
        SaveGameGlobals.Instance.CurrentProfile.HiddenTreasures = (int)amount;
    }
}
