/*
 * When its Button reports a click, plays the menu click sound and loads the world map.
 */
using UnityEngine;
using System.Diagnostics.CodeAnalysis;

[RequireComponent(typeof(Button))]
public class GoToWorldMapButton : MonoBehaviour
{
    [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
	public void OnButtonClicked()
    {
        AudioManager.PlaySFX("001_menu_button_click");
        LoadLevelHelper.LoadWorldMap();
    }
}
