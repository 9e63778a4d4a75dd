/*
 * Back button for the MetaGoal scene. After a click sound and a 0.05 s wait, it loads the world
 * map when the shared ParamsObject's mSceneToLoad is "WorldMap", and otherwise opens the Extra
 * menu.
 */
using UnityEngine;
using System.Diagnostics.CodeAnalysis;

[RequireComponent(typeof(Button))]
public class MetaGoalBackButton : MonoBehaviour
{
	[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
	public void OnButtonClicked()
	{
		AudioManager.PlaySFX("001_menu_button_click");
		StartCoroutine(startTransition());
	}

	System.Collections.IEnumerator startTransition()
	{
		yield return new WaitForSeconds(0.05f);
		
		ParamsObject param = LoadLevelHelper.GetOrCreateParamObject();
		
		if(param.mSceneToLoad == "WorldMap")
		{
			LoadLevelHelper.LoadWorldMap();
		}
		else
		{
			param.mMenuToLoad = "Extra";
			LoadLevelHelper.LoadLevel("Menu");	
		}      
	}
}
