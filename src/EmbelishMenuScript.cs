/*
 * Drives the demolish and repair buttons of an embellishment building, both of which need a free
 * builder. Repair hides itself while the building is in Idle_Embellishment and shows again in any
 * other state. A click registers a worker action on the current building and dispatches one worker
 * with it. Only demolish fills the hover popup, with its worker cost.
 */
using UnityEngine;

public class EmbelishMenuScript : InGameButtonBase {
	protected override void LocalStart() {
    }

	protected override void UpdateButtonState() {
		// base.UpdateButtonState is called inside each branch, so buttons with other actions never
		// reach it.
		if ( mButtonObject.mAssociatedAction == "demolish" ) {

			if ( ResourceManager.Instance().GetAvailableBuilders() >= 1 ) {
				mButtonObject.SetEnabled( true );
			}
			else {
				mButtonObject.SetEnabled( false );
			}

			base.UpdateButtonState();
		}

		if ( mButtonObject.mAssociatedAction == "repair" ) {
			Building NeedRepairBuilding = BuildingManager.Instance().GetBuildingByID( mMenu.GetCurrentBuildingID() );

			// The building is looked up by the menu's current building ID on every update.
			if ( NeedRepairBuilding.CurrentState.BuildingStateID == Building.BuildingStateID.Idle_Embellishment ) {
				//hide Repair Button
				if ( mButtonObject.ButtonIsVisible ) {
					// Visibility is changed only when it differs from the wanted state.
					mButtonObject.SetVisible( false );
				}
			}
			else {
				//Show Repair Button
				if ( !mButtonObject.ButtonIsVisible ) {
					mButtonObject.SetVisible( true );
				}

				// The enabled state is only computed while the button is shown.
				if ( ResourceManager.Instance().GetAvailableBuilders() >= 1 ) {
					mButtonObject.SetEnabled( true );
				}
				else {
					mButtonObject.SetEnabled( false );
				}
			}

			base.UpdateButtonState();
		}
	}

    void OnButtonClicked() {
        if ( gameObject.GetComponent<Button>().ButtonIsEnable ) {
            switch ( gameObject.GetComponent<Button>().mAssociatedAction ) {
                case "demolish":
                    // The click sound plays inside each case, so other actions stay silent.
                    AudioManager.PlaySFX( "011_gui_button_click", false );
                    Character.ActionType characterActionToAdd = new WorkerCharacter.CharacterAction_Demolish();
					BuildingManager.Instance().GetBuildingByID( mMenu.GetCurrentBuildingID() ).SetCharacterActionOnBuilding( characterActionToAdd );
					CharacterManager.Instance().DispatchCharacter( CharacterType.CharacterType_Worker, characterActionToAdd, 1, mMenu.GetCurrentBuildingID() );
					break;
				case "repair":
					AudioManager.PlaySFX( "011_gui_button_click", false );
					Character.ActionType characterActionToAdds = new WorkerCharacter.CharacterAction_RepairEmbellish();
					BuildingManager.Instance().GetBuildingByID( mMenu.GetCurrentBuildingID() ).SetCharacterActionOnBuilding( characterActionToAdds );
					CharacterManager.Instance().DispatchCharacter( CharacterType.CharacterType_Worker, characterActionToAdds, 1, mMenu.GetCurrentBuildingID() );
					break;
            }
        }
    }

    #region Resource Panel
    public override void OnButtonInfo() {
        if ( mButtonObject.mHasResourcePopup ) {

            if ( mButtonObject.mAssociatedAction == "demolish" ) {
                mMenu.mResourcePopup.SetPosition( new Vector2( mButtonObject.ScreenPosition.x, mButtonObject.ScreenPosition.y - 122f ) );

                // ResourcePopup.ResourceItem.WorkerCost
                mMenu.mResourcePopup.SetValue( ResourcePopup.ResourceItem.WorkerCost, mBuildingInfo.WorkersCost );

                // The title comes from the button's own tooltip ID. Repair has no popup branch
                // here.
                mMenu.mResourcePopup.SetTitle( mButtonObject.mTooltipTitleID );
                mMenu.mResourcePopup.ShowPopup( true );
            }

        }

        base.OnButtonInfo();
    }

    public override void OnButtonQuit() {
        if ( mButtonObject.mHasResourcePopup ) {
            // Hides the popup and clears its values for the next hover.
            mMenu.mResourcePopup.ShowPopup( false );
            mMenu.mResourcePopup.ResetValue();
        }
        base.OnButtonQuit();
    }
    #endregion
}
