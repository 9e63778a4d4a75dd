/// <summary>
/// Counts mount upgrades toward a target from global config; the count comes from the current
/// profile when constructed and goes back to it, truncated to int.
/// </summary>
public class AchievementMountUpgradesDone : CountAchievement 
{
    public AchievementMountUpgradesDone()
    {
        ID = AchievementID.MountUpgradesDone;
        LoadCountNumbers();
    }

    public override void LoadCountNumbers()
    {
        amountNeeded = GlobalConfig.GetOrCreate().GetIntValue("ACHIEVE_MOUNT_UPGRADES");
        amount = SaveGameGlobals.Instance.CurrentProfile.MountUpgradesDone;
    }

    public override void SaveToProfile()
    {
        SaveGameGlobals.Instance.CurrentProfile.MountUpgradesDone = (int)amount;
    }
}
