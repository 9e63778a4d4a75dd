/*
 * After a click sound and a 0.05 s wait, leaves the world map for the Menu scene through the
 * shared ParamsObject. It picks the Main menu when the new workflow is disabled or the save is
 * freemium, and the Episodes menu otherwise.
 */
using UnityEngine;
using System.Diagnostics.CodeAnalysis;

[RequireComponent(typeof(Button))]
public class WorldMapBackButton : MonoBehaviour
{
	[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
	public void OnButtonClicked()
	{
		AudioManager.PlaySFX("001_menu_button_click");
		StartCoroutine(startScene());
	}

	System.Collections.IEnumerator startScene()
	{
		yield return new WaitForSeconds(0.05f);

		ParamsObject param = LoadLevelHelper.GetOrCreateParamObject();
		if(ConfigSwitcher.WIP.IsNewWorkFlowDisabled || SaveGameGlobals.Instance.isFreemium == 1)
		{
			param.mMenuToLoad = "Main";
			LoadLevelHelper.LoadLevel("Menu");
		}
		else
		{
			param.mMenuToLoad = "Episodes";
			LoadLevelHelper.LoadLevel("Menu");
		}
	}

}
