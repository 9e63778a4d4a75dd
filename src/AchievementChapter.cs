/// <summary>
/// Reports progress through a chapter of the default episode by scanning from its first level up to
/// the first uncompleted one, so only the unbroken run from the start counts. For levels 10 to 19
/// with 10 to 13 done and 14 not, index stops at 14, dif is 13, and 4 / 10 * 100 = 40 is reported;
/// with all done, index ends at 20 and 100 is reported.
/// </summary>
public abstract class AchievementChapter : Achievement
{
    public int chapter;
    
    public override void ReportProgress()
    {
        int[] chapterMinMax = ProgressManager.Episodes[ProgressManager.DefaultEpisodeProductIdentifier].GetChapterMinMax(chapter); // get the chapter min and max from ProgressManager
        int Min = chapterMinMax[0];
        int Max = chapterMinMax[1];
        int LevelsInChapter = Max - Min + 1;
        int[] completedLevels = SaveGameGlobals.Instance.CurrentProfile.Episodes[ProgressManager.DefaultEpisodeProductIdentifier].LevelCompleted; // load levels from savegame
        bool goal = true;
        int index = Min;
        while (goal && index <= Max)
        {
            if (completedLevels[index] == 0)
            {
                goal = false;
                break;
            }
            index++;
        }               // looks for the hole in the levels
        int dif = index - 1;
        float inChapter = dif - Min + 1;
        float x = inChapter / LevelsInChapter * 100;
        AchievementManager.Instance().ReportAchievement(ID, x);
    }
}
