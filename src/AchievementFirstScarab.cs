/*
 * Reports the first-scarab achievement as complete once the number of gold flags equal to 1,
 * across the default episode plus the first expansion when the profile holds it, reaches
 * amountNeeded.
 */
using UnityEngine;

public class AchievementFirstScarab : Achievement 
{
    public int amount = 0;
    public int amountNeeded = 1;

    public AchievementFirstScarab()
    {
        ID = AchievementID.FirstScarab;
    }

    public override void ReportProgress()
    {
        // amount is recounted from zero on every call, so repeated reports never pile up; below
        // the target nothing is reported.
        amount = 0;
        int[] goldAmount = SaveGameGlobals.Instance.CurrentProfile.Episodes[ProgressManager.DefaultEpisodeProductIdentifier].Gold;
        foreach (int i in goldAmount)
        {
            if (i == 1)
                    amount++;
        }
        if (SaveGameGlobals.Instance.CurrentProfile.Episodes.ContainsKey(LORVOZAConfig.FirstExpansionProductIdentifier))
        {
        	int[] dlcGoldAmount = SaveGameGlobals.Instance.CurrentProfile.Episodes[LORVOZAConfig.FirstExpansionProductIdentifier].Gold;
        	foreach (int j in dlcGoldAmount)
            {
                if (j == 1)
                    amount++;
            } 
        }
        
        if (amount >= amountNeeded) 
            AchievementManager.Instance().ReportAchievement(ID, 100);

    }
}
