/*
 * Drives the upgrade and demolish buttons for a selected house. Each frame it hides the upgrade
 * button once the house is at a State4 type. Otherwise it enables upgrade only when the next
 * tier's costs and spruce set are met. Demolish is enabled whenever at least one builder is free.
 * A click cancels any pending menu action, then sends one worker with an upgrade or demolish
 * action. GetUpgradeBuildingInfo supplies the next-tier data that the state check, the click
 * expenses and the popup all read.
 */
using UnityEngine;
using System;

public class HouseMenuScript : InGameButtonBase
{
	protected override void UpdateButtonState()
	{
        // Both guards return before base.UpdateButtonState, so the scenario lock is not applied on
        // those frames.
        if (mMenu == null)
        {
            Debug.LogWarning("Crash évité UpdateButtonState(mMenu)");
            return;
        }

        Building building = BuildingManager.Instance().GetBuildingByID(mMenu.GetCurrentBuildingID());
        if (building == null)
        {
            Debug.LogWarning("Crash évité UpdateButtonState (building)");
            return;
        }

        BuildingInfo CurBuildingInfo = building.GetBuildingInfo();
		

		// These costs stay 0 on the State4 path. That path never reads them.
		int GoldCost = 0;
		int StoneCost = 0;
		int BuilderCost = 0;
		// State4 is the last tier for all four house families, so there is nothing to upgrade to.
		if (CurBuildingInfo.buildingTypeID == BuildingTypeID.House01_State4 || CurBuildingInfo.buildingTypeID == BuildingTypeID.House02_State4
            || CurBuildingInfo.buildingTypeID == BuildingTypeID.House03_State4 || CurBuildingInfo.buildingTypeID == BuildingTypeID.House04_State4)
        {
            if (mButtonObject.mAssociatedAction == "upgrade")
                mButtonObject.SetVisible(false);
        }
        else
        {
            // From here on, CurBuildingInfo holds the next tier's data, so costs and set
            // requirements are those of the upgrade target.
            CurBuildingInfo = GetUpgradeBuildingInfo();

            GoldCost = CurBuildingInfo.GoldCost;
            StoneCost = CurBuildingInfo.StoneCost;
            BuilderCost = CurBuildingInfo.WorkersCost;

            if (ResourceManager.Instance().GetGold() < GoldCost ||
                ResourceManager.Instance().GetStone() < StoneCost ||
                ResourceManager.Instance().GetAvailableBuilders() < BuilderCost ||
                (CurBuildingInfo.NeedFirstSet == true && CharacterManager.Instance().GetCurrentSpruceType() != SpruceType.SpruceType_FirstSet) ||
                (CurBuildingInfo.NeedSecondSet == true && CharacterManager.Instance().GetCurrentSpruceType() != SpruceType.SpruceType_SecondSet))
            {
                if (mButtonObject.mAssociatedAction == "upgrade")
                    mButtonObject.SetEnabled(false);
            }
            else if (mButtonObject.mAssociatedAction == "upgrade")
                mButtonObject.SetEnabled(true);
        }

		// Demolish needs one free builder, matching the single worker dispatched on click.
		if (mButtonObject.mAssociatedAction == "demolish")
			mButtonObject.SetEnabled(ResourceManager.Instance().GetAvailableBuilders() >= 1);

		base.UpdateButtonState();
	}

	// Callback public from Editor
	private void OnButtonClicked()
	{
        if (gameObject.GetComponent<Button>().ButtonIsEnable == true)
		{
            AudioManager.PlaySFX("011_gui_button_click", false);
			// Remove Range of any buildings
			mMenu.CancelAction();
			
			Building building = BuildingManager.Instance().GetBuildingByID(mMenu.GetCurrentBuildingID());
			switch(gameObject.GetComponent<Button>().mAssociatedAction)
			{
				case "upgrade":
					// Send character
					Character.ActionType actionUpgrade = new WorkerCharacter.CharacterAction_Upgrade();
					building.SetCharacterActionOnBuilding(actionUpgrade);
					CharacterManager.Instance().DispatchCharacter(CharacterType.CharacterType_Worker, actionUpgrade, 1, mMenu.GetCurrentBuildingID());
					
					// Set expenses
					BuildingInfo upgradeBuildingInfo = GetUpgradeBuildingInfo();
					// Expenses use the next tier's gold and stone, read after the action is set
					// but while the building still has its current type.
					building.Payload = new ExpensePayload(upgradeBuildingInfo.GoldCost, upgradeBuildingInfo.StoneCost, EggType.None);

				    // Only the upgrade branch sends the MenuClicked scenario trigger; demolish
				    // sends none.
				    ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.MenuClicked(mButtonObject));
     
					break;
				case "demolish":
					Character.ActionType actionDemolish= new WorkerCharacter.CharacterAction_Demolish();
					building.SetCharacterActionOnBuilding(actionDemolish);
					CharacterManager.Instance().DispatchCharacter(CharacterType.CharacterType_Worker, actionDemolish, 1, mMenu.GetCurrentBuildingID());
					break;
				
				default:
					break;
			}
		}
	}

    /// <summary>
    /// Maps House01–House04 State1→State2, State2→State3 and State3→State4. For example,
    /// House02_State2 returns the House02_State3 data. For a State4 house or any other type, the
    /// current building's own data is returned unchanged.
    /// </summary>
    private BuildingInfo GetUpgradeBuildingInfo()
    {
        BuildingInfo CurBuildingInfo = BuildingManager.Instance().GetBuildingByID(mMenu.GetCurrentBuildingID()).GetBuildingInfo();

        #region Get next building infos (to test upgradability)
        if (CurBuildingInfo.buildingTypeID == BuildingTypeID.House01_State1)
            CurBuildingInfo = BuildingsInfoLoader.GetBuildingInfo(BuildingTypeID.House01_State2);
        else if (CurBuildingInfo.buildingTypeID == BuildingTypeID.House01_State2)
            CurBuildingInfo = BuildingsInfoLoader.GetBuildingInfo(BuildingTypeID.House01_State3);
        else if (CurBuildingInfo.buildingTypeID == BuildingTypeID.House01_State3)
            CurBuildingInfo = BuildingsInfoLoader.GetBuildingInfo(BuildingTypeID.House01_State4);
        else if (CurBuildingInfo.buildingTypeID == BuildingTypeID.House02_State1)
            CurBuildingInfo = BuildingsInfoLoader.GetBuildingInfo(BuildingTypeID.House02_State2);
        else if (CurBuildingInfo.buildingTypeID == BuildingTypeID.House02_State2)
            CurBuildingInfo = BuildingsInfoLoader.GetBuildingInfo(BuildingTypeID.House02_State3);
        else if (CurBuildingInfo.buildingTypeID == BuildingTypeID.House02_State3)
            CurBuildingInfo = BuildingsInfoLoader.GetBuildingInfo(BuildingTypeID.House02_State4);
        else if (CurBuildingInfo.buildingTypeID == BuildingTypeID.House03_State1)
            CurBuildingInfo = BuildingsInfoLoader.GetBuildingInfo(BuildingTypeID.House03_State2);
        else if (CurBuildingInfo.buildingTypeID == BuildingTypeID.House03_State2)
            CurBuildingInfo = BuildingsInfoLoader.GetBuildingInfo(BuildingTypeID.House03_State3);
        else if (CurBuildingInfo.buildingTypeID == BuildingTypeID.House03_State3)
            CurBuildingInfo = BuildingsInfoLoader.GetBuildingInfo(BuildingTypeID.House03_State4);
        else if (CurBuildingInfo.buildingTypeID == BuildingTypeID.House04_State1)
            CurBuildingInfo = BuildingsInfoLoader.GetBuildingInfo(BuildingTypeID.House04_State2);
        else if (CurBuildingInfo.buildingTypeID == BuildingTypeID.House04_State2)
            CurBuildingInfo = BuildingsInfoLoader.GetBuildingInfo(BuildingTypeID.House04_State3);
        else if (CurBuildingInfo.buildingTypeID == BuildingTypeID.House04_State3)
            CurBuildingInfo = BuildingsInfoLoader.GetBuildingInfo(BuildingTypeID.House04_State4);

        #endregion

        return CurBuildingInfo;
    }

    public override void OnButtonInfo()
    {
        if (mButtonObject.mHasResourcePopup == true)
        {
            if (gameObject.GetComponent<Button>().mAssociatedAction == "upgrade")
            {
                BuildingInfo CurBuildingInfo = GetUpgradeBuildingInfo();

                // The position is 122 units above the button, the same as the other popups.
                mMenu.mResourcePopup.SetPosition(new Vector2(mButtonObject.ScreenPosition.x, mButtonObject.ScreenPosition.y + -122f));
                if (CurBuildingInfo.WorkersCost > 0)
                {
                    if (CurBuildingInfo.NeedFirstSet)
                        mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.ShaggyMammothCost, CurBuildingInfo.WorkersCost);
                    else if(CurBuildingInfo.NeedSecondSet)
                        mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.TriceratopCost, CurBuildingInfo.WorkersCost);
                    else
                        mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.WorkerCost, CurBuildingInfo.WorkersCost);
                }
                if (CurBuildingInfo.StoneCost > 0)
                    mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.StoneCost, CurBuildingInfo.StoneCost);
                if (CurBuildingInfo.GoldCost > 0)
                    mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.GoldCost, CurBuildingInfo.GoldCost);
                // Upgrade popups also list the next tier's gold and stone production when it is
                // positive.
                if (CurBuildingInfo.CollectedGold > 0)
                    mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.GoldProduction, CurBuildingInfo.CollectedGold);
                if (CurBuildingInfo.CollectedStone > 0)
                    mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.StoneProduction, CurBuildingInfo.CollectedStone);
                
                // Title strings here are passed as given to SetTitle, unlike the embellishment
                // popup, which uses the building's displayName.
                mMenu.mResourcePopup.SetTitle("IMPROVE");
                mMenu.mResourcePopup.ShowPopup(true);
            }
            else if (gameObject.GetComponent<Button>().mAssociatedAction == "demolish")
            {
                // The demolish worker cost is taken from GetUpgradeBuildingInfo: for a
                // State1–State3 house that is the next tier's WorkersCost, and for a State4 house
                // it is the current one's.
                BuildingInfo CurBuildingInfo = GetUpgradeBuildingInfo();
                mMenu.mResourcePopup.SetPosition(new Vector2(mButtonObject.ScreenPosition.x, mButtonObject.ScreenPosition.y + -122f));
                // This value is set even when it is zero, unlike the guarded rows in the upgrade
                // branch.
                mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.WorkerCost, CurBuildingInfo.WorkersCost);
                mMenu.mResourcePopup.SetTitle("DEMOLISH");
                mMenu.mResourcePopup.ShowPopup(true);
            }
        }

        base.OnButtonInfo();
    }

    public override void OnButtonQuit()
    {
        if (mButtonObject.mHasResourcePopup == true)
        {
            mMenu.mResourcePopup.ShowPopup(false);
            mMenu.mResourcePopup.ResetValue();
        }

        base.OnButtonQuit();
    }
}
