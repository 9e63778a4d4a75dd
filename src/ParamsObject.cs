/*
 * Holds level, menu and scene choices and game-flow flags as public fields, and survives scene
 * loads so one scene can pass them to the next.
 */
using UnityEngine;

public class ParamsObject : MonoBehaviour
{
    public int mLevelToLoad;
    public bool mLoadLevelFromLocalFile = false;
    public string mFilePath;
    public bool mLoadedFromBuiltInLevel;
    public bool mContinueGame = false;
    public bool mCameFromWorldMap = false;
    public bool mGameFinished = false;
    public bool mLevelRetry = false;

    public string mMenuToLoad = string.Empty;
    public string mSceneToLoad = string.Empty;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
