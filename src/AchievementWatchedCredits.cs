/// <summary>
/// Reports the credits achievement as fully complete, at 100 percent, each time ReportProgress is
/// called; no state is kept.
/// </summary>
public class AchievementWatchedCredits : Achievement 
{

    public AchievementWatchedCredits()
    {
        ID = AchievementID.WatchedCredits;
    }

    public override void ReportProgress()
    {
        AchievementManager.Instance().ReportAchievement(AchievementID.WatchedCredits, 100);

    }
}
