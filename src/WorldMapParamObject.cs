/*
 * Finds or creates one object, named after this type, that carries productIdentifier across scene
 * loads.
 */
using UnityEngine;

public class WorldMapParamObject : MonoBehaviour
{
    private void Awake()
    {
        // Awake runs inside AddComponent, so an object created by GetOrCreate is made persistent
        // at once.
        DontDestroyOnLoad(gameObject);
    }

    public static WorldMapParamObject GetOrCreate()
    {
        GameObject go = GameObject.Find(typeof(WorldMapParamObject).ToString());
        if (go == null)
        {
            go = new GameObject(typeof(WorldMapParamObject).ToString());
            return go.AddComponent<WorldMapParamObject>();
        }
        else
        {
            return go.GetComponent<WorldMapParamObject>();
        }
    }

    public string productIdentifier = string.Empty;
}
