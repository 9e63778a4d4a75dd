/*
 * Drives a treasure building's dig button: it shows only while the building waits for a treasure
 * harvest, is enabled while a builder is free, and a click dispatches one worker.
 */
using UnityEngine;

/// <summary>
/// Hidden treasure menu (MENUID 2001): dig_treasure sends a worker to dig out the next harvest
/// once the treasure is ready for it.
/// </summary>
public class TreasureMenuScript : InGameButtonBase
{
	protected override void UpdateButtonState()
	{
		Building building = BuildingManager.Instance().GetBuildingByID(mMenu.GetCurrentBuildingID());
		mButtonObject.SetVisible(building.CurrentState.BuildingStateID == Building.BuildingStateID.Wait_TreasureHarvestAvailable);
		mButtonObject.SetEnabled(ResourceManager.Instance().GetAvailableBuilders() >= 1);
		base.UpdateButtonState();
	}

	void OnButtonClicked()
	{
		// Clicks on a disabled button do nothing, not even the sound.
		if (mButtonObject.ButtonIsEnable)
		{
			AudioManager.PlaySFX("011_gui_button_click", false);
			Building building = BuildingManager.Instance().GetBuildingByID(mMenu.GetCurrentBuildingID());
			Character.ActionType action = new WorkerCharacter.CharacterAction_Dig_Treasure();
			// The building and the dispatched worker share this one action object.
			building.SetCharacterActionOnBuilding(action);
			CharacterManager.Instance().DispatchCharacter(CharacterType.CharacterType_Worker, action, 1, mMenu.GetCurrentBuildingID());
			mMenu.UpdateMenu();
			// Once the menu is refreshed, it switches to the button's submenu.
			mMenu.SetCurrentMenu(mButtonObject.mSubMenuID);
			ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.MenuClicked(mButtonObject));
		}
	}
}
