/*
 * Singleton holding progress snapshots so the world map can tell whether a level or cinematic was
 * just unlocked; the Update methods refresh the snapshots and the query methods read them.
 */
using UnityEngine;

public class WorldMapPageHandler
{
    private WorldMapPageHandler()
    {
        Init();
    }
    private static WorldMapPageHandler mPageHandler = null;

    private int mHighestLevelUnlockBefore;
    private bool mNewLevelUnlocked;

    private int mHighestCinematicUnlockBefore;

    void Start()
    {
        Init();
    }

    /// <summary>
    /// Created lazily on first call; the constructor's Init snapshots progress at that moment.
    /// </summary>
    public static WorldMapPageHandler Instance()
    {
        if (mPageHandler == null) 
        {
            mPageHandler = new WorldMapPageHandler();
        }
        return mPageHandler;
    }

    public void Init()
    {
        mHighestLevelUnlockBefore = ProgressManager.HighestLevelPlayable;
        mNewLevelUnlocked = false;
        mHighestCinematicUnlockBefore = 0;
    }

 	public void UpdateUnlockValue()
    {
        // On a retry, the flag and the snapshot keep their previous values.
        if(LoadLevelHelper.GetOrCreateParamObject().mLevelRetry)
        {
            return;
        }
        // For example, loading level 5 while 5 is the highest playable level sets the flag.
        if(LoadLevelHelper.GetOrCreateParamObject().mLevelToLoad == ProgressManager.HighestLevelPlayable)
        {
            mNewLevelUnlocked = true;
        }
        else
        {
            mNewLevelUnlocked = false;
        }

        mHighestLevelUnlockBefore = ProgressManager.HighestLevelPlayable;
    }

    public void UpdateCinematicUnlockValue()
    {
        mHighestCinematicUnlockBefore = ProgressManager.CurrentProgress.HighestCinematicPlayable;
    }

    public bool IsNewLevelJustUnlocked()
    {
        return mNewLevelUnlocked;
    }

    public bool IsLastCinematicJustUnlocked()
    {
        // True only when the highest playable cinematic is exactly 10 and differs from the
        // snapshot, which starts at 0.
        if(ProgressManager.CurrentProgress.HighestCinematicPlayable == 10
           && mHighestCinematicUnlockBefore != ProgressManager.CurrentProgress.HighestCinematicPlayable)
        {
            return true;
        }
        return false;
    }


}
