/// <summary>
/// Counts scared crocodiles toward a configured target, loading the saved count on construction and
/// storing it back to the profile as an int.
/// </summary>
public class AchievementCrocodilesScared : CountAchievement 
{
    public AchievementCrocodilesScared() 
    {
        ID = AchievementID.CrocodilesScared;
        LoadCountNumbers();
    }

    public override void LoadCountNumbers()
    {
        amountNeeded = GlobalConfig.GetOrCreate().GetIntValue("ACHIEVE_CROCO_SCARED");
        amount = SaveGameGlobals.Instance.CurrentProfile.CrocodilesScared;
    }

    public override void SaveToProfile()
    {
        SaveGameGlobals.Instance.CurrentProfile.CrocodilesScared = (int)amount;
    }
}
