/*
 * Carries cinematic settings across a scene load on a persistent object named
 * CinematicParamObject. GetOrCreate returns the existing component or creates one. CinematicLoader
 * reads every field in Start and destroys the object at the end of its first frame.
 */
using UnityEngine;

public class CinematicParamsObject : MonoBehaviour
{
    public CinematicLoader.ICinematicOnAnimationFinished onAnimationFinished;
    public int cinematicIndex;
    public string AttachToName = string.Empty;
    public string AssetToLoad = string.Empty;
    public string SubtitleAsset = string.Empty;
    public string SoundAsset = string.Empty;
    public bool ortho = true;

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    public static CinematicParamsObject GetOrCreate ()
    {
        GameObject go = GameObject.Find ("CinematicParamObject");
        if (null == go) 
        {
            go = new GameObject ("CinematicParamObject");
            return go.AddComponent<CinematicParamsObject>();
        }
        
        return go.GetComponent<CinematicParamsObject>();
    }
}
