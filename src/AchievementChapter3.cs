/*
 * Binds the shared chapter-progress achievement to chapter 3 and its ID.
 */
using UnityEngine;

public class AchievementChapter3 : AchievementChapter 
{
    public AchievementChapter3()
    {
        ID = AchievementID.Chapter3;
        chapter = 3;
    }
}
