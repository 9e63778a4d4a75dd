/// <summary>
/// Keeps the animal-click count against a configured target, loading both on construction and
/// writing the count back to the profile as an int.
/// </summary>
public class AchievementAnimalsClicked : CountAchievement 
{
    public AchievementAnimalsClicked()
    {
        ID = AchievementID.AnimalsClicked;
        LoadCountNumbers();
    }

    public override void LoadCountNumbers()
    {
        amountNeeded = GlobalConfig.GetOrCreate().GetIntValue("ACHIEVE_ANIMALS_CLICKED");
        amount = SaveGameGlobals.Instance.CurrentProfile.AnimalClicks;
    }
    
    public override void SaveToProfile()
    {
        SaveGameGlobals.Instance.CurrentProfile.AnimalClicks = (int)amount;
    }
}
