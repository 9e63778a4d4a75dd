/// <summary>
/// Counts nomad payments, one per payment event, toward a config target, loading and saving the
/// count through the current profile as an int.
/// </summary>
public class AchievementNomadsPaid : CountAchievement 
{
    public AchievementNomadsPaid()
    {
        ID = AchievementID.NomadsPaid;
        LoadCountNumbers();
    }

    public override void LoadCountNumbers()
    {
        amountNeeded = GlobalConfig.GetOrCreate().GetIntValue("ACHIEVE_NOMADS_PAID");
        amount = SaveGameGlobals.Instance.CurrentProfile.NomadsPaid;
    }

    public override void SaveToProfile()
    {
        SaveGameGlobals.Instance.CurrentProfile.NomadsPaid = (int)amount;
    }
}
