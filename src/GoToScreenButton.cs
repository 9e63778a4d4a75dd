/*
 * On click, plays the menu click sound and loads the scene named by ScreenName, which is empty by
 * default.
 */
using UnityEngine;
using System.Diagnostics.CodeAnalysis;
using System;

[RequireComponent(typeof(Button))]
public class GoToScreenButton : MonoBehaviour
{
    public string ScreenName = String.Empty; 

    void OnButtonClicked()
    {
        AudioManager.PlaySFX("001_menu_button_click");
        LoadLevelHelper.LoadLevel(ScreenName);
    }
}
