/// <summary>
/// Reports the improved-time achievement at 100 percent on every call; it keeps no state.
/// </summary>
public class AchievementImprovedTime : Achievement 
{

    public AchievementImprovedTime()
    {
        ID = AchievementID.ImprovedTime;
    }

    public override void ReportProgress()
    {
        AchievementManager.Instance().ReportAchievement(ID, 100);
    }
}
