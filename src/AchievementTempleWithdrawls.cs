/// <summary>
/// Counts temple withdrawals, one per bank withdrawal event, toward a configured target, with the
/// count loaded from and saved to the current profile as an int.
/// </summary>
public class AchievementTempleWithdrawls : CountAchievement 
{
    public AchievementTempleWithdrawls()
    {
        ID = AchievementID.TempleWithdrawals;
        LoadCountNumbers();
    }

    public override void LoadCountNumbers()
    {
        amountNeeded = GlobalConfig.GetOrCreate().GetIntValue("ACHIEVE_TEMPLE_WITHDRAWALS");
        amount = SaveGameGlobals.Instance.CurrentProfile.TempleWithdrawals;
    }


    public override void SaveToProfile()
    {
        SaveGameGlobals.Instance.CurrentProfile.TempleWithdrawals = (int)amount;
    }
}
