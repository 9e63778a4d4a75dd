/*
 * On click, stores "WorldMap" as the scene to load in the shared ParamsObject, which
 * MetaGoalBackButton checks, then loads the MetaGoal scene.
 */
using UnityEngine;
using System.Diagnostics.CodeAnalysis;

[RequireComponent(typeof(Button))]
public class WorldMapMyCityButton : MonoBehaviour
{
	[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
	public void OnButtonClicked()
	{
		AudioManager.PlaySFX("001_menu_button_click");
		ParamsObject param = LoadLevelHelper.GetOrCreateParamObject();
		param.mSceneToLoad = "WorldMap" ;
		LoadLevelHelper.LoadLevel("MetaGoal");
	}
}
