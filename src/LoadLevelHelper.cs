/*
 * Static helpers that change scenes. Every public load path calls ResetManagers first, then defers
 * Application.LoadLevel to a coroutine run on the ParamsObject component, which waits for the end
 * of the frame and clears SpriteSet before loading. The ParamObject GameObject also carries the
 * level number read for the LevelLoader scene, and the three-argument LoadLevel goes through the
 * LoadingScreen scene with a LoadingScreenParams object naming the target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadLevelHelper
{
    public static void LoadLevel(int level)
    {
        ParamsObject param = GetOrCreateParamObject();
        param.mLevelToLoad = level;

        LoadLevel("LevelLoader");
    }
    public static void LoadLevel(string levelName)
    {
        ResetManagers();
        DoLoadLevel(levelName);
    }
    public static void LoadLevelAndClearEverything(string levelName)
    {
        ResetManagers();
        // Hosted on the ParamsObject component because a static class has no MonoBehaviour to run
        // coroutines on.
        GetOrCreateParamObject().StartCoroutine(ClearEverythingAndLoadLevel(levelName));
    }

    static IEnumerator ClearEverythingAndLoadLevel(string level)
    {
        yield return new WaitForEndOfFrame();

        // Unlike CleanAndLoadLevel, this also clears the AssetLoader cache, resets the sprite set
        // and destroys each SpriteManager's GameObject before the load.
        SpriteSet.Clear();
        AssetLoader.ClearCache();
        SpriteSet.ResetSpriteSet();
        

        foreach (SpriteManager sm in Object.FindObjectsOfType(typeof(SpriteManager)))
        {
            Object.Destroy(sm.gameObject);
        }

        Application.LoadLevel(level);
    }


    public static void LoadLevel(string levelName, IList<LoadingScreenWaitableObject> waitableObjects, bool loadDefaultTextures)
    {
        ResetManagers();

        LoadingScreenParams param = CreateLoadingScreenParam();


        AudioManager.FadeOutBGM(0.25f);

        param.NextLevel = levelName;
        param.WaitableObjectsList = waitableObjects;
        // True only for the exact name "LevelLoader".
        param.isLevelLoader = levelName == "LevelLoader" ? true : false;
        param.loadDefaultTexture = loadDefaultTextures;

        DoLoadLevel("LoadingScreen");
    }

    static void ResetManagers()
    {
        // Each manager gets OnLevelWasLoaded(-1), in this fixed order, before any scene change.
        RouteEngine.RouteEngine.OnLevelWasLoaded(-1);
        CharacterManager.OnLevelWasLoaded(-1);
        ObjectiveManager.OnLevelWasLoaded(-1);
        BuildingManager.OnLevelWasLoaded(-1);
        ZManager.OnLevelWasLoaded(-1);
        SpriteSet.OnLevelWasLoaded(-1);
        RayCasterManager.OnLevelWasLoaded(-1);
        AudioManager.OnLevelWasLoaded(-1);
    }

    public static ParamsObject GetOrCreateParamObject()
    {
        // Found by name; an existing object named ParamObject without a ParamsObject would make
        // this return null.
        GameObject paramObject = GameObject.Find("ParamObject");
        if (paramObject == null)
        {
            paramObject = new GameObject("ParamObject");
            paramObject.AddComponent<ParamsObject>();
        }
        return paramObject.GetComponent<ParamsObject>();
    }

    public static LoadingScreenParams CreateLoadingScreenParam()
    {
        // Makes a new object on each call, with no lookup.
        GameObject paramObject = new GameObject("LoadingScreenParams");
        return paramObject.AddComponent<LoadingScreenParams>();
    }

    public static void LoadWorldMap()
    {
        ResetManagers();

        Resources.UnloadUnusedAssets();

        DoLoadLevel("EpisodeInit");
    }

    public static void LoadNonEpisodeLevel(string levelName)
    {
        ResetManagers();

        DoLoadLevel(levelName);
    }

    public static void PlayCinematic(int cinematic)
    {
        CinematicParamsObject cpo = CinematicParamsObject.GetOrCreate();
        cpo.cinematicIndex = cinematic;
        cpo.AttachToName = "Camera_globale";

        string[] gui2Cinephanha = new string[]
            {
                "Cinematics/Cinematique1",
                "Cinematics/Cinematique2",
                "Cinematics/Cinematique3",
                "Cinematics/Cinematique4",
                "Cinematics/Cinematique5",
                "Cinematics/Cinematique6",
                "Cinematics/Cinematique7",
                "Cinematics/Cinematique8",
                "Cinematics/Cinematique9",
                "Cinematics/Cinematique10"
            };

        // cinematic is 1-based: 3 gives Cinematique3, Subtitles/3 and PR_cine-3; values outside 1
        // to 10 throw IndexOutOfRangeException.
        string atrailToLoad = gui2Cinephanha[cinematic - 1];
        string subtitleAsset = "Cinematics/Subtitles/" + cinematic;
        string soundAsset = "PR_cine-" + cinematic;
        // If the prefab fails to load, cinematic 1's assets are used while cinematicIndex keeps
        // the requested number.
        if (AssetLoader.Load<GameObject>(atrailToLoad) != null)
        {
            cpo.AssetToLoad = atrailToLoad;
            cpo.SubtitleAsset = subtitleAsset;
            cpo.SoundAsset = soundAsset;
        }
        else
        {
            cpo.AssetToLoad = "Cinematics/Cinematique1";
            cpo.SubtitleAsset = "Cinematics/Subtitles/" + "1";
            cpo.SoundAsset = "PR_cine-" + "1";
        }


        IList<LoadingScreenWaitableObject> waitableObjects = new List<LoadingScreenWaitableObject>();
        cpo.onAnimationFinished = new CinematicLoader.LoadWorldMap();
        // Loads Cinematique through LoadingScreen with no objects to wait for and no default
        // textures.
        LoadLevel("Cinematique", waitableObjects, false);

        
    }

    static void DoLoadLevel(string level)
    {
        GetOrCreateParamObject().StartCoroutine(CleanAndLoadLevel(level));        
    }

    static IEnumerator CleanAndLoadLevel(string level)
    {
        // Waiting for end of frame lets the current frame finish before SpriteSet is cleared and
        // the scene changes.
        yield return new WaitForEndOfFrame();

        SpriteSet.Clear();
        Application.LoadLevel(level);
    }
}
