/*
 * Binds the shared chapter-progress achievement to chapter 2 and its ID.
 */
using UnityEngine;

public class AchievementChapter2 : AchievementChapter 
{
    public AchievementChapter2()
    {
        ID = AchievementID.Chapter2;
        chapter = 2;
    }
}
