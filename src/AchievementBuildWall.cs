/// <summary>
/// Reports the wall achievement at 100 percent each time ReportProgress is called; it keeps no
/// count.
/// </summary>
public class AchievementBuildWall : Achievement 
{
    public AchievementBuildWall()
    {
        ID = AchievementID.BuildWall;
    }

    public override void ReportProgress()
    {
        AchievementManager.Instance().ReportAchievement(AchievementID.BuildWall, 100);
    }
}
