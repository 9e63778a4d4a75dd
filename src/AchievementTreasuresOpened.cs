/// <summary>
/// Counts opened treasures toward a configured target, taking the saved count from the current
/// profile at construction and writing it back as an int.
/// </summary>
public class AchievementTreasuresOpened : CountAchievement 
{
    public AchievementTreasuresOpened()
    {
        ID = AchievementID.TreasuresOpened;
        LoadCountNumbers();
    }

    public override void LoadCountNumbers()
    {
        amountNeeded = GlobalConfig.GetOrCreate().GetIntValue("ACHIEVE_TREASURES_OPENED");
        amount = SaveGameGlobals.Instance.CurrentProfile.TreasuresOpened;
    }

    public override void SaveToProfile()
    {
        SaveGameGlobals.Instance.CurrentProfile.TreasuresOpened = (int)amount;
    }
}
