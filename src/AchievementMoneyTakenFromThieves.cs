/// <summary>
/// Sums money taken from thieves toward a config target; each event adds its whole amount, and the
/// total loads from and saves to the profile as an int.
/// </summary>
public class AchievementMoneyTakenFromThieves : CountAchievement 
{

    public AchievementMoneyTakenFromThieves()
    {
        ID = AchievementID.MoneyTakenFromThieves;
        LoadCountNumbers();
    }

    public override void LoadCountNumbers()
    {
        amountNeeded = GlobalConfig.GetOrCreate().GetIntValue("ACHIEVE_MONEY_TAKEN_THIEVES");
        amount = SaveGameGlobals.Instance.CurrentProfile.MoneyTakenFromThieves;
    }

    public override void SaveToProfile()
    {
        SaveGameGlobals.Instance.CurrentProfile.MoneyTakenFromThieves = (int)amount;
    }
}
