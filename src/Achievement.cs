/*
 * Achievement base holding an ID, with progress and save hooks that do nothing unless overridden.
 */
using UnityEngine;

public class Achievement
{

    public AchievementID ID;

    public Achievement ()
    {

    }

    public virtual void ReportProgress()
    {

    }

    public virtual void SaveToProfile()
    {

    }
}
