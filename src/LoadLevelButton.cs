/*
 * Button that loads a level by number. The factory instantiates the prefab and sets Level and the
 * object's name. OnButtonInit writes the number as the label text after clearing TextFromLocal,
 * and a click loads that level.
 */
using UnityEngine;
using System.Diagnostics.CodeAnalysis;

[RequireComponent(typeof(Button))]
public class LoadLevelButton : MonoBehaviour
{
    public int Level = 1 ;

    void OnButtonClicked()
    {
        LoadLevelHelper.LoadLevel(Level) ;       
    }

    void OnButtonInit()
    {
        GetComponent<Button>().textLabel.TextFromLocal = false ;
        GetComponent<Button>().textLabel.Text = Level.ToString() ;
    }

    public static GameObject CreateLoadLevelButton(int level)
    {
        GameObject go = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("Prefabs/LoadLevelButton")) as GameObject;
        go.GetComponent<LoadLevelButton>().Level = level;
        go.name = "LoadLevelButton" + level.ToString();
        return go;
    }

}
