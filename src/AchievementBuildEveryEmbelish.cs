/// <summary>
/// Tracks which of six decoration building types have been built, as 0/1 flags loaded from and
/// saved back to the current profile. UpdateAchievement maps a BuildingTypeID to its slot, sets it
/// to 1 and reports; an ID outside the six changes nothing but still reports. ReportProgress counts
/// the set flags over a float, so 3 of 6 gives 3 / 6 * 100 = 50. Indexes 0 to 5 must exist in the
/// array loaded from the profile.
/// </summary>
public class AchievementBuildEveryEmbelish : Achievement 
{
    int[] emblishBuilt = new int[6];
    public AchievementBuildEveryEmbelish()
    {
        ID = AchievementID.BuildEveryEmbelish;
        LoadFromSave();
    }

    public void LoadFromSave()
    {
        emblishBuilt = SaveGameGlobals.Instance.CurrentProfile.EmbelishBuilt;
    }

    public override void SaveToProfile()
    {
        SaveGameGlobals.Instance.CurrentProfile.EmbelishBuilt = emblishBuilt;
    }

    public void UpdateAchievement(BuildingTypeID EmbelishID)
    {
        switch (EmbelishID)
        {
            case BuildingTypeID.EmbelishMin:
                emblishBuilt[0] = 1;
                break;
            case BuildingTypeID.Crystal:
                emblishBuilt[1] = 1;
                break;
            case BuildingTypeID.Statue:
                emblishBuilt[2] = 1;
                break;
            case BuildingTypeID.Fountain:
                emblishBuilt[3] = 1;
                break;
            case BuildingTypeID.EmbelishMax:
                emblishBuilt[4] = 1;
                break;
            case BuildingTypeID.MusicalHorn:
                emblishBuilt[5] = 1;
                break;
            default:
                break;
        }
        ReportProgress();
    }

    public override void ReportProgress()
    {
        float res = 0;
        for (int i = 0; i < emblishBuilt.Length; i++)
        {
            if (emblishBuilt[i] == 1)
                res++;
        }
        float elapsedPer = res / emblishBuilt.Length * 100;
        AchievementManager.Instance().ReportAchievement(ID, elapsedPer);
    }
}
