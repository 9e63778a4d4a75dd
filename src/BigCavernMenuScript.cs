/*
 * Drives the buttons of a building menu that hire workers or priests and buy one of two spruce-up
 * sets, taking caps and costs from the current building's BigCavernBuildingInfo. Each
 * UpdateButtonState call reads gold, unit counts and the current and pending spruce types from the
 * ResourceManager and CharacterManager singletons to enable or disable the button. For hire
 * buttons it also swaps the sprite when the spruce type changes. An enabled click hands the action
 * to the current building, refreshes the menu, moves to the button's submenu, starts the level
 * timer and sends a scenario trigger. Hovering fills the shared resource popup, and leaving hides
 * and resets it.
 */
using UnityEngine;

public class BigCavernMenuScript : InGameButtonBase {
	/// <summary>
	/// Last spruce type applied to this button's sprite. The sprite is swapped only when the
	/// current type differs from it, so repeated updates with an unchanged type skip UpdateSprite.
	/// It is a per-instance field, so a worker button and a priest button track their changes
	/// separately.
	/// </summary>
	private SpruceType previousButtonType;

    /// <summary>
    /// Only the two hire buttons get the plus overlay, placed at offset (60, 28). Spruce buttons
    /// fall to the default case and get none.
    /// </summary>
    protected override void LocalStart() {

		// set the + in the bigger button
		switch ( mButtonObject.mAssociatedAction ) {
		case "hire_worker":
		case "hire_priest":
			mButtonObject.AddOverlay( "icon_button_plus_normal", "icon_button_plus_down", "icon_button_plus_normal", "icon_button_plus_disable", new Vector2( 60, 28 ) );
			break;
		default:
			break;
		}
    }

	protected override void UpdateButtonState() {
		// The cast requires mBuildingInfo to be a BigCavernBuildingInfo. Any other type throws
		// InvalidCastException before any case runs.
		BigCavernBuildingInfo currentBuildingInfo = (BigCavernBuildingInfo)mBuildingInfo;

		switch ( mButtonObject.mAssociatedAction ) {
		case "hire_worker":
			// change the button type according to the spruce type
			if ( CharacterManager.Instance().GetCurrentSpruceType() != previousButtonType ) {
				previousButtonType = CharacterManager.Instance().GetCurrentSpruceType();

				if ( previousButtonType == SpruceType.SpruceType_FirstSet ) {
					mButtonObject.UpdateSprite( "button_mamoth_brown_normal", "button_mamoth_brown_down", "button_simple_rollover", "button_mamoth_brown_disable" );
				}
				else if ( previousButtonType == SpruceType.SpruceType_SecondSet ) {
					mButtonObject.UpdateSprite( "button_triceratops_normal", "button_triceratops_down", "button_simple_rollover", "button_triceratops_disable" );
				}
			}

			// Disabled when the builder count has reached the cap or gold is below the cost. For
			// example, MaximumWorker 5 with 5 builders disables even with enough gold, and gold 40
			// against a cost of 50 disables at 3 builders.
			if ( ResourceManager.Instance().GetBuilders() >= currentBuildingInfo.MaximumWorker || ResourceManager.Instance().GetGold() < currentBuildingInfo.HireWorkerCost ) {
				mButtonObject.SetEnabled( false );
			}
			else {
				mButtonObject.SetEnabled( true );
			}
			break;
		case "hire_priest":
			// Same sprite tracking as the worker case, using the white mammoth and ostrich sprite
			// sets.
			if ( CharacterManager.Instance().GetCurrentSpruceType() != previousButtonType ) {
				previousButtonType = CharacterManager.Instance().GetCurrentSpruceType();

				if ( previousButtonType == SpruceType.SpruceType_FirstSet ) {
					mButtonObject.UpdateSprite( "button_mamoth_white_normal", "button_mamoth_white_down", "button_simple_rollover", "button_mamoth_white_disable" );
				}
				else if ( previousButtonType == SpruceType.SpruceType_SecondSet ) {
					mButtonObject.UpdateSprite( "button_ostrich_normal", "button_ostrich_down", "button_simple_rollover", "button_ostrich_disable" );
				}
			}

			// Same rule for priests: a count at MaximumPriest, or gold below HirePriestCost,
			// disables the button.
			if ( ResourceManager.Instance().GetPriests() >= currentBuildingInfo.MaximumPriest || ResourceManager.Instance().GetGold() < currentBuildingInfo.HirePriestCost ) {
				mButtonObject.SetEnabled( false );
			}
			else {
				mButtonObject.SetEnabled( true );
			}
			break;
		case "spruce_firstSet":
			// The first set can only be bought when no spruce exists at all. It is disabled once
			// either set is current or pending, or when gold is short.
			if ( ResourceManager.Instance().GetGold() < currentBuildingInfo.FirstSetCost
				|| CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet
				|| CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet
				|| CharacterManager.Instance().GetPendingSpruceUpType() == SpruceType.SpruceType_SecondSet
				|| CharacterManager.Instance().GetPendingSpruceUpType() == SpruceType.SpruceType_FirstSet ) {
				mButtonObject.SetEnabled( false );
			}
			else {
				mButtonObject.SetEnabled( true );
			}
			break;
		case "spruce_secondSet":
			// The second set stays available while the first set is current or pending. Only a
			// gold shortfall or a current or pending second set blocks it.
			if ( ResourceManager.Instance().GetGold() < currentBuildingInfo.SecondSetCost || CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet
				|| CharacterManager.Instance().GetPendingSpruceUpType() == SpruceType.SpruceType_SecondSet ) {
				mButtonObject.SetEnabled( false );
			}
			else {
				mButtonObject.SetEnabled( true );
			}
			break;
		default:
			break;
		}

		// Runs after this class's enable decision for every action, including those in the default
		// case.
		base.UpdateButtonState();
	}

    void OnButtonClicked() {
        // A click on a disabled button does nothing: no sound, no timer and no trigger.
        if ( mButtonObject.ButtonIsEnable ) {
            AudioManager.PlaySFX( "011_gui_button_click", false );

			switch ( mButtonObject.mAssociatedAction ) {
			case "hire_worker":
				// The building is looked up by the menu's current ID on each click. The menu is
				// refreshed before switching to the submenu, so the new training state is shown.
				BuildingManager.Instance().GetBuildingByID( mMenu.GetCurrentBuildingID() ).StartTraining( CharacterType.CharacterType_Worker );
				mMenu.UpdateMenu();
				mMenu.SetCurrentMenu( mButtonObject.mSubMenuID );
				break;
			case "hire_priest":
				BuildingManager.Instance().GetBuildingByID( mMenu.GetCurrentBuildingID() ).StartTraining( CharacterType.CharacterType_Priest );
				mMenu.UpdateMenu();
				mMenu.SetCurrentMenu( mButtonObject.mSubMenuID );
				break;
			case "spruce_firstSet":
				BuildingManager.Instance().GetBuildingByID( mMenu.GetCurrentBuildingID() ).StartSpruceUp( SpruceType.SpruceType_FirstSet );
				mMenu.UpdateMenu();
				mMenu.SetCurrentMenu( mButtonObject.mSubMenuID );
				break;
			case "spruce_secondSet":
				BuildingManager.Instance().GetBuildingByID( mMenu.GetCurrentBuildingID() ).StartSpruceUp( SpruceType.SpruceType_SecondSet );
				mMenu.UpdateMenu();
				mMenu.SetCurrentMenu( mButtonObject.mSubMenuID );
				break;
			default:
				break;
            }
			// Runs for every enabled click, including an action that matches no case, so the timer
			// and the scenario trigger fire even then.
			ResourceManager.Instance().StartLevelTimer( true );
			ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.MenuClicked(mButtonObject));
        }
    }

    #region Resource Panel
    public override void OnButtonInfo() {
        // The popup is placed 122 units above the button. For example, a button at (400, 700) puts
        // it at (400, 578).
        if ( mButtonObject.mHasResourcePopup ) {
            mMenu.mResourcePopup.SetPosition( new Vector2( mButtonObject.ScreenPosition.x, mButtonObject.ScreenPosition.y - 122f ) );

			switch( mButtonObject.mAssociatedAction ) {
			case "hire_worker":
				// When the cost is zero or less, the popup is positioned but neither filled nor
				// shown.
				if ( ( (BigCavernBuildingInfo)mBuildingInfo ).HireWorkerCost > 0 ) {
					mMenu.mResourcePopup.SetValue( ResourcePopup.ResourceItem.GoldCost, ( (BigCavernBuildingInfo)mBuildingInfo ).HireWorkerCost );

					// The production row depends on the current spruce: None shows workers, the
					// first set shows mammoths and the second set shows triceratops, each with the
					// value 1.
					if ( CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_None )
						mMenu.mResourcePopup.SetValue( ResourcePopup.ResourceItem.WorkerProduction, 1 );
					else if ( CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet )
						mMenu.mResourcePopup.SetValue( ResourcePopup.ResourceItem.ShaggyMammothProduction, 1 );
					else if ( CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet )
						mMenu.mResourcePopup.SetValue( ResourcePopup.ResourceItem.TriceratopProduction, 1 );
					
					mMenu.mResourcePopup.SetTitle( "TRAIN_WORKER" );
					mMenu.mResourcePopup.ShowPopup( true );
				}
				break;
			case "hire_priest":
				if ( ( (BigCavernBuildingInfo)mBuildingInfo ).HirePriestCost > 0 ) {
					mMenu.mResourcePopup.SetValue( ResourcePopup.ResourceItem.GoldCost, ( (BigCavernBuildingInfo)mBuildingInfo ).HirePriestCost );
					mMenu.mResourcePopup.SetValue( ResourcePopup.ResourceItem.PriestProduction, 1 );

					mMenu.mResourcePopup.SetTitle( "TRAIN_PRIEST" );
					mMenu.mResourcePopup.ShowPopup( true );
				}
				break;
			case "spruce_firstSet":
				if ( ( (BigCavernBuildingInfo)mBuildingInfo ).FirstSetCost > 0 ) {
					mMenu.mResourcePopup.SetValue( ResourcePopup.ResourceItem.GoldCost, ( (BigCavernBuildingInfo)mBuildingInfo ).FirstSetCost );
					// The spruce row gets -1, unlike the +1 production rows used by the hire
					// buttons.
					mMenu.mResourcePopup.SetValue( ResourcePopup.ResourceItem.FirstSetSpruce, -1 );

					mMenu.mResourcePopup.SetTitle( "SPRUCE_TO_CAMEL" );
					mMenu.mResourcePopup.ShowPopup( true );
				}
				break;
			case "spruce_secondSet":
				if ( ( (BigCavernBuildingInfo)mBuildingInfo ).SecondSetCost > 0 ) {
					mMenu.mResourcePopup.SetValue( ResourcePopup.ResourceItem.GoldCost, ( (BigCavernBuildingInfo)mBuildingInfo ).SecondSetCost );
					mMenu.mResourcePopup.SetValue( ResourcePopup.ResourceItem.SecondSetSpruce, -1 );

					mMenu.mResourcePopup.SetTitle( "SPRUCE_TO_ELEPHANT" );
					mMenu.mResourcePopup.ShowPopup( true );
				}
				break;
			default:
				break;
			}
        }
        // The base call runs whether or not a popup was shown.
        base.OnButtonInfo();
    }

    public override void OnButtonQuit() {
        if ( mButtonObject.mHasResourcePopup ) {
            // Hides the popup and clears its values so the next hover starts from an empty popup.
            mMenu.mResourcePopup.ShowPopup( false );
            mMenu.mResourcePopup.ResetValue();
        }
        base.OnButtonQuit();
    }
    #endregion
}
