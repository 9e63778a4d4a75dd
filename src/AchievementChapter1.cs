/*
 * Binds the shared chapter-progress achievement to chapter 1 and its ID.
 */
using UnityEngine;

public class AchievementChapter1 : AchievementChapter 
{
    public AchievementChapter1()
    {
        ID = AchievementID.Chapter1;
        chapter = 1;
    }
}
