/// <summary>
/// Counts destroyed buildings against a configured target; the manager feeds it only
/// non-decoration, non-obstacle buildings, and the count round-trips through the current profile as
/// an int.
/// </summary>
public class AchievementBuildingsDestroyed : CountAchievement {

    public AchievementBuildingsDestroyed()
    {
        ID = AchievementID.BuildingsDestroyed;
        LoadCountNumbers();
    }

    public override void LoadCountNumbers()
    {
        amountNeeded = GlobalConfig.GetOrCreate().GetIntValue("ACHIEVE_BUILDINGS_DESTROYED");
        amount = SaveGameGlobals.Instance.CurrentProfile.BuildingsDestroyed;
    }

    public override void SaveToProfile()
    {
        SaveGameGlobals.Instance.CurrentProfile.BuildingsDestroyed = (int)amount;
    }
}
