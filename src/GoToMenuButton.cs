/*
 * On click, plays a sound, writes ScreenName into the shared ParamsObject as the menu to show, and
 * loads the Menu scene.
 */
using UnityEngine;
using System.Diagnostics.CodeAnalysis;
using System;

[RequireComponent(typeof(Button))]
public class GoToMenuButton : MonoBehaviour
{
    public string ScreenName = String.Empty; 

    void OnButtonClicked()
    {
        AudioManager.PlaySFX("001_menu_button_click");
        ParamsObject param = LoadLevelHelper.GetOrCreateParamObject();
        param.mMenuToLoad = ScreenName;
        LoadLevelHelper.LoadLevel("Menu");
    }
}
