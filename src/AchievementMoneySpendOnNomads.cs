/// <summary>
/// Sums gold paid to nomads, one building's gold cost per payment, toward a config target; the
/// total loads from and saves to the profile as an int.
/// </summary>
public class AchievementMoneySpendOnNomads : CountAchievement 
{
    public AchievementMoneySpendOnNomads()
    {
        ID = AchievementID.MoneySpentOnNomads;
        LoadCountNumbers();
    }

    public override void LoadCountNumbers()
    {
        amountNeeded = GlobalConfig.GetOrCreate().GetIntValue("ACHIEVE_MONEY_SPENT_NOMADS");
        amount = SaveGameGlobals.Instance.CurrentProfile.MoneySpentOnNomads;
    }

    public override void SaveToProfile()
    {
        SaveGameGlobals.Instance.CurrentProfile.MoneySpentOnNomads = (int)amount;
    }
}
