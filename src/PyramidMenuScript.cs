using UnityEngine;

/// <summary>
/// Special building menu (MENUID 1017): add_eater sends one more worker to feed the wonder in eater
/// mode, up to the stage's WorkersCost (the split bar counts them); remove_eater sends one home.
/// </summary>
public class PyramidMenuScript : InGameButtonBase
{
	protected override void UpdateButtonState()
	{
		Building building = BuildingManager.Instance().GetBuildingByID(mMenu.GetCurrentBuildingID());
		Building.EaterFunctionnality eater;
		Building.BaseFunctionnality.GetThisFunctionnality(building.BuildingFunctionnality, out eater);
		int eaters = eater == null ? 0 : eater.EaterDispatchedCount;
		if (mButtonObject.mAssociatedAction == "add_eater")
		{
			mButtonObject.SetEnabled(ResourceManager.Instance().GetAvailableBuilders() >= 1 && eaters < building.GetBuildingInfo().WorkersCost);
		}
		else
		{
			mButtonObject.SetEnabled(eaters > 0);
		}
		base.UpdateButtonState();
	}

	void OnButtonClicked()
	{
		if (mButtonObject.ButtonIsEnable)
		{
			AudioManager.PlaySFX("011_gui_button_click", false);
			if (mButtonObject.mAssociatedAction == "add_eater")
			{
				Character.ActionType action = new WorkerCharacter.CharacterAction_EaterMode();
				BuildingManager.Instance().GetBuildingByID(mMenu.GetCurrentBuildingID()).SetCharacterActionOnBuilding(action);
				CharacterManager.Instance().DispatchCharacter(CharacterType.CharacterType_Worker, action, 1, mMenu.GetCurrentBuildingID());
			}
			else
			{
				CharacterManager.Instance().RemoveEaterCharacters(1, mMenu.GetCurrentBuildingID());
			}
			mMenu.UpdateMenu();
			ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.MenuClicked(mButtonObject));
		}
	}
}
