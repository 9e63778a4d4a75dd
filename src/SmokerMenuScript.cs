/*
 * Enables the temple's buttons from free priests or builders and the temple's stored gold. On a
 * click it sets the matching action on the temple, dispatches one character, refreshes the menu
 * and reports the click to the scenario.
 */
using UnityEngine;

/// <summary>
/// Temple menu (MENUID 1020): collect_smoker sends a priest to withdraw the gold the temple keeps
/// (at most MaximumGoldPerCollect a trip); demolish sends a worker.
/// </summary>
public class SmokerMenuScript : InGameButtonBase
{
	protected override void UpdateButtonState()
	{
		Building building = BuildingManager.Instance().GetBuildingByID(mMenu.GetCurrentBuildingID());
		Building.BankingFunctionnality bank;
		// Collect needs a free priest and some stored gold. If the building has no bank, the else
		// branch runs instead; it only matches demolish, so the collect button keeps its previous
		// state.
		if (mButtonObject.mAssociatedAction == "collect_smoker" && Building.BaseFunctionnality.GetThisFunctionnality(building.BuildingFunctionnality, out bank))
		{
			mButtonObject.SetEnabled(ResourceManager.Instance().GetAvailablePriests() >= 1 && bank.CurrentSmokerGoldTotal > 0);
		}
		else if (mButtonObject.mAssociatedAction == "demolish")
		{
			mButtonObject.SetEnabled(ResourceManager.Instance().GetAvailableBuilders() >= 1);
		}
		base.UpdateButtonState();
	}

	void OnButtonClicked()
	{
		if (mButtonObject.ButtonIsEnable)
		{
			AudioManager.PlaySFX("011_gui_button_click", false);
			Building building = BuildingManager.Instance().GetBuildingByID(mMenu.GetCurrentBuildingID());
			bool collect = mButtonObject.mAssociatedAction == "collect_smoker";
			// The cast gives both branches of the conditional one common type.
			Character.ActionType action = collect ? (Character.ActionType)new PriestCharacter.CharacterAction_Collect_Smoker() : new WorkerCharacter.CharacterAction_Demolish();
			building.SetCharacterActionOnBuilding(action);
			CharacterManager.Instance().DispatchCharacter(collect ? CharacterType.CharacterType_Priest : CharacterType.CharacterType_Worker, action, 1, mMenu.GetCurrentBuildingID());
			mMenu.UpdateMenu();
			mMenu.SetCurrentMenu(mButtonObject.mSubMenuID);
			// The trigger carries the button's UID, which a "WAIT = MenuClicked UID" line can
			// require.
			ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.MenuClicked(mButtonObject));
		}
	}
}
