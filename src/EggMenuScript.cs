/*
 * Manages the harvest button of an egg building. It needs a free priest, is hidden once the
 * building is in the rotten-egg wait state, and on click registers a harvest action on the
 * building and dispatches one priest with it. Hovering shows a priest cost of one, and leaving
 * hides and resets the popup.
 */
using UnityEngine;

public class EggMenuScript : InGameButtonBase {
	protected override void UpdateButtonState() {
        // These early returns skip base.UpdateButtonState as well, logging a warning when the menu
        // or the building is missing.
        if ( mMenu == null ) {
            Debug.LogWarning( "Crash évité UpdateButtonState(mMenu)" );
            return;
        }

        Building currentBuilding = BuildingManager.Instance().GetBuildingByID( mMenu.GetCurrentBuildingID() );

        if ( currentBuilding == null ) {
            Debug.LogWarning( "Crash évité UpdateButtonState (building)" );
            return;
        }

        if ( mButtonObject.mAssociatedAction == "harvest" ) {
            // In Wait_Egg_Rotten the button is hidden rather than disabled, and nothing in this
            // class shows it again.
            if ( currentBuilding.CurrentState.BuildingStateID != Building.BuildingStateID.Wait_Egg_Rotten ) {
				mButtonObject.SetEnabled( ( ResourceManager.Instance().GetAvailablePriests() >= 1 ) );
			} else {
				mButtonObject.SetVisible ( false );
			}
        }
        base.UpdateButtonState();
    }

    void OnButtonClicked() {
        if ( gameObject.GetComponent<Button>().ButtonIsEnable ) {

            AudioManager.PlaySFX( "011_gui_button_click", false );
            // The menu's CancelAction runs for every enabled click, before the building lookup and
            // whatever the action is.
            mMenu.CancelAction();
            Building currentBuilding = BuildingManager.Instance().GetBuildingByID( mMenu.GetCurrentBuildingID() );

            switch ( gameObject.GetComponent<Button>().mAssociatedAction ) {
                case "harvest":
                    // The same instance is registered on the building and dispatched, so both
                    // refer to one action.
                    Character.ActionType actionToAdd = new PriestCharacter.CharacterAction_HarvestEgg();
                    currentBuilding.SetCharacterActionOnBuilding( actionToAdd );
					CharacterManager.Instance().DispatchCharacter( CharacterType.CharacterType_Priest, actionToAdd, 1, mMenu.GetCurrentBuildingID() );
					ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.MenuClicked(mButtonObject));
					break;
            }
        }
    }

    #region Resource Panel
    public override void OnButtonInfo() {
        if ( mButtonObject.mHasResourcePopup ) {
            // Only harvest buttons fill the popup; other actions leave it untouched.
            if ( gameObject.GetComponent<Button>().mAssociatedAction == "harvest" ) {
                mMenu.mResourcePopup.SetPosition( new Vector2( mButtonObject.ScreenPosition.x, mButtonObject.ScreenPosition.y - 122f ) );

                // ResourcePopup.ResourceItem.PriestCost
                mMenu.mResourcePopup.SetValue( ResourcePopup.ResourceItem.PriestCost, 1 );

                mMenu.mResourcePopup.SetTitle( "HARVEST_EGG" );
                mMenu.mResourcePopup.ShowPopup( true );
            }
        }

        base.OnButtonInfo();
    }

    public override void OnButtonQuit() {
        if ( mButtonObject.mHasResourcePopup ) {
            mMenu.mResourcePopup.ShowPopup( false );
            mMenu.mResourcePopup.ResetValue();
        }
        base.OnButtonQuit();
    }
    #endregion
}
