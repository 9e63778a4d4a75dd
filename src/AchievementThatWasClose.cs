/*
 * Reports 100 percent when a time beats the gold time by less than a configured number of seconds.
 */
using UnityEngine;

public class AchievementThatWasClose : Achievement 
{
    public float seconds;
    
    public AchievementThatWasClose()
    {
        ID = AchievementID.ThatWasClose;
        seconds = GlobalConfig.GetOrCreate().GetFloatValue("ACHIEVE_THAT_WAS_CLOSE_SECONDS");
    }
 
    public void TryBeatingAchieve(int time, int goldtime)
    {
        int dif = goldtime - time;
        // Gold time 120 and time 117 give 3; a negative difference, past the gold time, never
        // counts.
        if (dif < seconds && dif >= 0)
        {
            ReportProgress();
        }
    }

    public override void ReportProgress()
    {
        AchievementManager.Instance().ReportAchievement(ID, 100);
    }
}
