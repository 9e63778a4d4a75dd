/* This achievement is easier to use for achievements that need to count a certain amount */
public abstract class CountAchievement : Achievement
{    
    public float amount;
    public float amountNeeded;

    public override void ReportProgress()
    {
        // For example, 30 of 50 reports 60.
        AchievementManager.Instance().ReportAchievement(ID, (amount / amountNeeded) * 100);        
    }
    
    public void AddToCount(float toAdd)
    {
        amount += toAdd;
        // The count is clamped, so the reported progress never exceeds 100.
        if (amount > amountNeeded)
            amount = amountNeeded;
    }

    public abstract void LoadCountNumbers();
}
