/*
 * Binds the shared chapter-progress achievement to chapter 4 and its ID.
 */
using UnityEngine;

public class AchievementChapter4 : AchievementChapter
{
    public AchievementChapter4()
    {
        ID = AchievementID.Chapter4;
        chapter = 4;
    }
}
