/*
 * Drives one button in the menu of an obstacle building, with behaviour chosen by the button's
 * action string: "demolish", "pay_nomad", "repair_bridge" or "remove_crocodile". Each method first
 * looks up the building that the menu currently shows and takes its ObstacleFunctionnality, which
 * holds the gold and stone prices. LocalStart writes those prices on the label once.
 * UpdateButtonState enables the button only when the player has the characters and resources the
 * action needs. A click sends one character to the building with a matching action and a payload
 * of costs. OnButtonInfo and OnButtonQuit show and clear the cost popup.
 */
using UnityEngine;

public class ObstacleMenuScript : InGameButtonBase
{
    protected override void LocalStart()
    {
        // The building is looked up again on each call rather than kept in a field, so the button
        // always acts on whatever building the menu shows now.
        Building building = BuildingManager.Instance().GetBuildingByID(mMenu.GetCurrentBuildingID());
        Building.ObstacleFunctionnality obstacleFunctionnality = null;
        // A building without an obstacle functionality leaves the label as it is, because there is
        // no cost to show.
        if (Building.BaseFunctionnality.GetThisFunctionnality<Building.ObstacleFunctionnality>(building.BuildingFunctionnality, out obstacleFunctionnality))
        {
            // Only the two actions with a variable price get a number on the label: the nomad's
            // gold and the bridge's stone.
            if (mButtonObject.mAssociatedAction == "pay_nomad")
            {
                mButtonObject.textLabel.Text = obstacleFunctionnality.NomadGoldCost.ToString();
                mButtonObject.textLabel.characterSize = 26;
            }
            else if (mButtonObject.mAssociatedAction == "repair_bridge")
            {
                mButtonObject.textLabel.Text = obstacleFunctionnality.BridgeStoneCost.ToString();
                mButtonObject.textLabel.characterSize = 26;
            }
        }
    }

    protected override void UpdateButtonState()
    {
        Building building = BuildingManager.Instance().GetBuildingByID(mMenu.GetCurrentBuildingID());
        Building.ObstacleFunctionnality obstacleFunctionnality = null;
        if (Building.BaseFunctionnality.GetThisFunctionnality<Building.ObstacleFunctionnality>(building.BuildingFunctionnality, out obstacleFunctionnality))
        {
            // Each branch turns one affordability test into an on/off state. Buttons whose action
            // is not listed keep whatever state they had, and the base class runs afterwards in
            // every case.
            if (mButtonObject.mAssociatedAction == "demolish")
            {
                // Demolishing needs only enough free builders for the building's WorkersCost. For
                // example, with WorkersCost 1 and 0 idle builders, the button is disabled.
                if (ResourceManager.Instance().GetAvailableBuilders() >= mBuildingInfo.WorkersCost)
                    mButtonObject.SetEnabled(true);
                else
                    mButtonObject.SetEnabled(false);
            }
            else if (mButtonObject.mAssociatedAction == "pay_nomad")
            {
                // Paying the nomad takes one free priest plus at least NomadGoldCost gold. Both
                // tests must pass.
                if (ResourceManager.Instance().GetAvailablePriests() >= 1 && ResourceManager.Instance().GetGold() >= obstacleFunctionnality.NomadGoldCost)
                    mButtonObject.SetEnabled(true);
                else
                    mButtonObject.SetEnabled(false);
            }
            else if (mButtonObject.mAssociatedAction == "repair_bridge")
            {
                if (ResourceManager.Instance().GetAvailableBuilders() >= mBuildingInfo.WorkersCost && ResourceManager.Instance().GetStone() >= obstacleFunctionnality.BridgeStoneCost)
                    mButtonObject.SetEnabled(true);
                else
                    mButtonObject.SetEnabled(false);
            }
            else if (mButtonObject.mAssociatedAction == "remove_crocodile")
            {
                // The crocodile can be removed only once the characters are spruced to the first
                // or second set, and only when enough builders are free. In the unspruced state
                // the button stays disabled whatever the builder count.
                if ((CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet
                        || CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet)
                    && ResourceManager.Instance().GetAvailableBuilders() >= mBuildingInfo.WorkersCost)
                    mButtonObject.SetEnabled(true);
                else
                    mButtonObject.SetEnabled(false);
            }
        }

        base.UpdateButtonState();
    }

    private void OnButtonClicked()
    {
        // The enabled flag is read from the Button component here, so a click on a disabled button
        // does nothing and plays no sound.
        if (gameObject.GetComponent<Button>().ButtonIsEnable)
        {
            AudioManager.PlaySFX("011_gui_button_click");

            Building building = BuildingManager.Instance().GetBuildingByID(mMenu.GetCurrentBuildingID());

            switch (gameObject.GetComponent<Button>().mAssociatedAction)
            {
                case "demolish":
                    {                            
                        // In every case the same action object is registered on the building and
                        // then passed to DispatchCharacter with a count of 1. The building and the
                        // dispatched character therefore refer to one shared action instance.
                        Character.ActionType formerAction = new WorkerCharacter.CharacterAction_Demolish_Rock();
                        building.SetCharacterActionOnBuilding(formerAction);
                        // Demolishing sets no payload, so this action records no expense on the
                        // building.
                        CharacterManager.Instance().DispatchCharacter(CharacterType.CharacterType_Worker, formerAction, 1, mMenu.GetCurrentBuildingID());
                    }
                    break;
                case "pay_nomad":
                    {
                        Character.ActionType formerAction = new PriestCharacter.CharacterAction_Pay_Nomad();
                        building.SetCharacterActionOnBuilding(formerAction);
                        CharacterManager.Instance().DispatchCharacter(CharacterType.CharacterType_Priest, formerAction, 1, mMenu.GetCurrentBuildingID());

                        Building.ObstacleFunctionnality obstacleFunctionnality = null;
                        // The payload is set only if the obstacle functionality is found. Its gold
                        // part is the nomad price, and its stone part comes from the building info
                        // rather than from the obstacle.
                        if (Building.BaseFunctionnality.GetThisFunctionnality<Building.ObstacleFunctionnality>(building.BuildingFunctionnality, out obstacleFunctionnality))
                            building.Payload = new ExpensePayload(obstacleFunctionnality.NomadGoldCost, mBuildingInfo.StoneCost);
                    }
                    break;
                case "repair_bridge":
                    {
                        Character.ActionType formerAction = new WorkerCharacter.CharacterAction_Repair_Bridge();
                        building.SetCharacterActionOnBuilding(formerAction);
                        CharacterManager.Instance().DispatchCharacter(CharacterType.CharacterType_Worker, formerAction, 1, mMenu.GetCurrentBuildingID());

                        Building.ObstacleFunctionnality obstacleFunctionnality = null;
                        // Repairing the bridge records stone only: 0 gold and BridgeStoneCost
                        // stone.
                        if (Building.BaseFunctionnality.GetThisFunctionnality<Building.ObstacleFunctionnality>(building.BuildingFunctionnality, out obstacleFunctionnality))
                            building.Payload = new ExpensePayload(0, obstacleFunctionnality.BridgeStoneCost);
                    }
                    break;
                case "remove_crocodile":
                    {
                        Character.ActionType formerAction = new WorkerCharacter.CharacterAction_Remove_Crocodile();
                        building.SetCharacterActionOnBuilding(formerAction);
                        CharacterManager.Instance().DispatchCharacter(CharacterType.CharacterType_Worker, formerAction, 1, mMenu.GetCurrentBuildingID());
						// Unlike the other cases, this cost comes straight from the building info
						// and needs no obstacle functionality.
						building.Payload = new ExpensePayload(mBuildingInfo.GoldCost, mBuildingInfo.StoneCost);
                    }
                    break;
            }

            // The scenario trigger fires after any enabled click, even when the action string
            // matches none of the cases.
            ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.MenuClicked(mButtonObject));
        }
    }

    public override void OnButtonInfo()
    {
        if (mButtonObject.mHasResourcePopup)
        {
            Building building = BuildingManager.Instance().GetBuildingByID(mMenu.GetCurrentBuildingID());

            // The popup is placed 122 units below the button's screen position.
            mMenu.mResourcePopup.SetPosition(new Vector2(mButtonObject.ScreenPosition.x, mButtonObject.ScreenPosition.y + -122));

            Building.ObstacleFunctionnality obstacleFunctionnality = null;
            if (Building.BaseFunctionnality.GetThisFunctionnality<Building.ObstacleFunctionnality>(building.BuildingFunctionnality, out obstacleFunctionnality))
            {
                switch (mButtonObject.mAssociatedAction)
                {
                    case "demolish":
                        mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.WorkerCost, 1);
                        // Demolishing shows the stone the clearing yields (CollectedStone) as
                        // production rather than as a cost.
                        mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.StoneProduction, mBuildingInfo.CollectedStone);
                        mMenu.mResourcePopup.SetTitle("CLEAR");
                        mMenu.mResourcePopup.ShowPopup(true);
                        break;
                    case "pay_nomad":
                        mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.PriestCost, 1);
                        mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.GoldCost, obstacleFunctionnality.NomadGoldCost);
                        mMenu.mResourcePopup.SetTitle("PAY_NOMAD");
                        mMenu.mResourcePopup.ShowPopup(true);
                        break;
                    case "repair_bridge":
                        mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.WorkerCost, 1);
                        mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.StoneCost, obstacleFunctionnality.BridgeStoneCost);
                        mMenu.mResourcePopup.SetTitle("REPAIR_BRIDGE");
                        mMenu.mResourcePopup.ShowPopup(true);
                        break;
                    case "remove_crocodile":
                        // Only the second spruce set shows a triceratops cost. Every other spruce
                        // state falls back to the shaggy mammoth cost.
                        if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet)
                        {
                            mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.TriceratopCost, 1);
                        }
                        else
                        {
                            mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.ShaggyMammothCost, 1);
                        }
                        mMenu.mResourcePopup.SetTitle("REMOVE_CROCODILE");
                        mMenu.mResourcePopup.ShowPopup(true);
                        break;
                }
            }
        }

        base.OnButtonInfo();
    }

    public override void OnButtonQuit()
    {
        // The popup is hidden and its values are cleared, so the next button's info does not show
        // leftover entries.
        mMenu.mResourcePopup.ShowPopup(false);
        mMenu.mResourcePopup.ResetValue();
        base.OnButtonQuit();
    }
}
