/*
 * Enables and dispatches one embellishment order for the selected building. Each frame,
 * UpdateButtonState looks up the cost of the action tied to the button and enables it only if
 * gold, stone, free builders and the spruce set all allow it. A click sends one worker with that
 * action, stores the gold and stone cost on the building as its payload, and refreshes the bottom
 * menu. Hovering fills the shared resource popup, and leaving hides and clears it.
 */
using UnityEngine;
using System;

public class EmbelishSiteMenuScript : InGameButtonBase
{	
	protected override void UpdateButtonState()
	{
	    // The building data comes from the action's Type cast to BuildingTypeID, so each action
	    // string in Action must map to a type that BuildingsInfoLoader knows.
	    BuildingInfo buildingInfo = BuildingsInfoLoader.GetBuildingInfo((BuildingTypeID)Action.Type);
        // Any single shortfall disables the button. A building flagged NeedFirstSet or
        // NeedSecondSet also needs the matching current spruce type.
        if (ResourceManager.Instance().GetGold() < buildingInfo.GoldCost ||
            ResourceManager.Instance().GetStone() < buildingInfo.StoneCost ||
            ResourceManager.Instance().GetAvailableBuilders() < buildingInfo.WorkersCost ||
            (buildingInfo.NeedFirstSet == true && CharacterManager.Instance().GetCurrentSpruceType() != SpruceType.SpruceType_FirstSet) ||
            (buildingInfo.NeedSecondSet == true && CharacterManager.Instance().GetCurrentSpruceType() != SpruceType.SpruceType_SecondSet))
        {
                mButtonObject.SetEnabled(false);
                
        }
        else
        {
            mButtonObject.SetEnabled(true);
        }

		// Base is called last so that a scenario lock can still disable a button that the cost
		// check just enabled.
		base.UpdateButtonState();
	}

	// Callback public from Editor
    private void OnButtonClicked()
	{
        if (gameObject.GetComponent<Button>().ButtonIsEnable)
		{
            AudioManager.PlaySFX("011_gui_button_click", false);
			// Send character
			Character.ActionType action = Action;
			
			// The action is set on the building before the worker is dispatched to the same
			// building ID.
			Building building = BuildingManager.Instance().GetBuildingByID(mMenu.GetCurrentBuildingID());
			building.SetCharacterActionOnBuilding(action);
			CharacterManager.Instance().DispatchCharacter(CharacterType.CharacterType_Worker, action, 1, mMenu.GetCurrentBuildingID());

            // Set expenses
			BuildingInfo buildingInfo = BuildingsInfoLoader.GetBuildingInfo((BuildingTypeID)action.Type);
			// The payload carries only gold and stone. The worker cost is covered by the one
			// dispatched worker.
			building.Payload = new ExpensePayload(buildingInfo.GoldCost, buildingInfo.StoneCost, EggType.None);

			// Refresh the GUI
			mMenu.UpdateMenu();
			// The menu is rebuilt before switching to the button's submenu.
			mMenu.SetCurrentMenu(gameObject.GetComponent<Button>().mSubMenuID);

			// Scenario trigger: MenuCLicked
			ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.MenuClicked(mButtonObject));
		}
	}
	
    /// <summary>
    /// Builds a new action object on every read from the button's associated action string. An
    /// unknown string gives CharacterAction_None.
    /// </summary>
    private Character.ActionType Action
	{
		get
		{
            switch (mButtonObject.mAssociatedAction)
			{
				case "build_fountain":
					return new WorkerCharacter.CharacterAction_Build_Fountain();
				
				case "build_statue":
					return new WorkerCharacter.CharacterAction_Build_Statue();
				
				case "build_obelisk":
					return new WorkerCharacter.CharacterAction_Build_Obelisk();
				
				case "plant_tree":
					return new WorkerCharacter.CharacterAction_Plant_Tree();
				
				case "incense_offering":
					return new WorkerCharacter.CharacterAction_Incense_Offering();
				
				case "build_ra_eye":
					return new WorkerCharacter.CharacterAction_Build_Ra_Eye();

				default:
					return new Character.CharacterAction_None();
			}
		}
	}

    public override void OnButtonInfo()
	{
        if (mButtonObject.mHasResourcePopup == true)
        {
            BuildingInfo buildingInfo = BuildingsInfoLoader.GetBuildingInfo((BuildingTypeID)Action.Type);
            // The popup is placed 122 units above the button's screen position, the same offset
            // the base text popup uses.
            mMenu.mResourcePopup.SetPosition(new Vector2(mButtonObject.ScreenPosition.x, mButtonObject.ScreenPosition.y + -122f));
            // The worker cost row depends on the required set: NeedFirstSet is checked first, then
            // NeedSecondSet, otherwise the plain worker row is used. Rows with a zero or negative
            // cost are not shown.
            if (buildingInfo.WorkersCost > 0)
            {
                if (buildingInfo.NeedFirstSet)
                    mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.ShaggyMammothCost, buildingInfo.WorkersCost);
                else if(buildingInfo.NeedSecondSet)
                    mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.TriceratopCost, buildingInfo.WorkersCost);
                else
                    mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.WorkerCost, buildingInfo.WorkersCost);
            }
            if (buildingInfo.StoneCost > 0)
                mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.StoneCost, buildingInfo.StoneCost);
            if (buildingInfo.GoldCost > 0)
                mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.GoldCost, buildingInfo.GoldCost);
            if (buildingInfo.JoyPerHouse > 0)
                mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.JoyProduction, buildingInfo.JoyPerHouse);
            mMenu.mResourcePopup.SetTitle(buildingInfo.displayName);
            mMenu.mResourcePopup.ShowPopup(true);   
        }

        // Only the base text popup respects the scenario tooltip lock; the resource popup above
        // does not check it.
        base.OnButtonInfo();
	}

    public override void OnButtonQuit()
	{
        if (mButtonObject.mHasResourcePopup == true)
        {
            mMenu.mResourcePopup.ShowPopup(false);
            // Values are reset so that rows set for this button do not appear in the next popup.
            mMenu.mResourcePopup.ResetValue();
        }

        base.OnButtonQuit();
	}
}
