/// <summary>
/// Counts buildings built toward a target read from global config, starting from the profile's
/// saved count and saving the float count back as an int.
/// </summary>
public class AchievementBuildBuildings : CountAchievement 
{
    public AchievementBuildBuildings()
    {
        ID = AchievementID.BuildBuildings;
        LoadCountNumbers();
    }

    public override void LoadCountNumbers()
    {
        amountNeeded = GlobalConfig.GetOrCreate().GetIntValue("ACHIEVE_BUILD_BUILDINGS");
        amount = SaveGameGlobals.Instance.CurrentProfile.BuildBuildings;
    }
       
    public override void SaveToProfile()
    {
        SaveGameGlobals.Instance.CurrentProfile.BuildBuildings = (int)amount;
    }
}
