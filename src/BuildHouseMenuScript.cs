/*
 * Handles bottom-menu buttons that start building or upgrading, plus an open_menu button that only
 * switches submenus. The Action property maps the button's action string to a new worker action.
 * Its Type selects the BuildingInfo that both the enable check and the popup read. An enabled
 * click registers the action on the current building, dispatches one worker and stores an
 * ExpensePayload with the gold and stone costs, then refreshes the menu and moves to the button's
 * submenu.
 */
using UnityEngine;

public class BuildHouseMenuScript : InGameButtonBase {
    protected override void UpdateButtonState() {
        if ( mButtonObject.mAssociatedAction != "open_menu" ) {
            // The info is fetched again on every call through a new Action instance.
            BuildingInfo currentBuilding = BuildingsInfoLoader.GetBuildingInfo( (BuildingTypeID)Action.Type );

            // Disabled if gold, stone or free builders fall short, or if the building needs a
            // spruce set that is not the current one. NeedFirstSet requires exactly the first set,
            // so having the second set current still disables it.
            if ( ( ResourceManager.Instance().GetGold() < currentBuilding.GoldCost )
                || ( ResourceManager.Instance().GetStone() < currentBuilding.StoneCost )
                || ( ResourceManager.Instance().GetAvailableBuilders() < currentBuilding.WorkersCost )
                || ( currentBuilding.NeedFirstSet && CharacterManager.Instance().GetCurrentSpruceType() != SpruceType.SpruceType_FirstSet )
                || ( currentBuilding.NeedSecondSet && CharacterManager.Instance().GetCurrentSpruceType() != SpruceType.SpruceType_SecondSet ) )
                mButtonObject.SetEnabled( false );
            else
                mButtonObject.SetEnabled( true );
        }
        base.UpdateButtonState();
    }

    void OnButtonClicked() {
        if ( gameObject.GetComponent<Button>().ButtonIsEnable ) {

            AudioManager.PlaySFX( "011_gui_button_click", false );
            switch ( mButtonObject.mAssociatedAction ) {
                case "open_menu":
                    BottomMenuGUI bottomMenu = GameObject.Find( "BottomMenuGUI" ).GetComponent<BottomMenuGUI>();
                    bottomMenu.SetCurrentMenu( gameObject.GetComponent<Button>().mSubMenuID );
                    break;

                default:
                    Building referenceBuilding = BuildingManager.Instance().GetBuildingByID( mMenu.GetCurrentBuildingID() );
                    // Action is read three times in this case, and each read makes a new instance,
                    // so the building, the dispatch and the info lookup each get their own object.
                    referenceBuilding.SetCharacterActionOnBuilding( Action );
                    CharacterManager.Instance().DispatchCharacter( CharacterType.CharacterType_Worker, Action, 1, mMenu.GetCurrentBuildingID() );

                    BuildingInfo currentBuildingInfo = BuildingsInfoLoader.GetBuildingInfo( (BuildingTypeID)Action.Type );
                    // The payload holds the gold and stone costs with no egg type, and is set
                    // after the worker is dispatched.
                    referenceBuilding.Payload = new ExpensePayload( currentBuildingInfo.GoldCost, currentBuildingInfo.StoneCost, EggType.None );

                    mMenu.UpdateMenu();
                    mMenu.SetCurrentMenu( gameObject.GetComponent<Button>().mSubMenuID );

                    // The scenario trigger is sent only for non-open_menu clicks.
                    ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.MenuClicked(mButtonObject));
                    break;
            }
        }
    }

    Character.ActionType Action {
        get {
            switch ( mButtonObject.mAssociatedAction ) {
                case "build_home_1_0":
                    return new WorkerCharacter.CharacterAction_Build_Home_1();

                case "build_home_2_0":
                    return new WorkerCharacter.CharacterAction_Build_Home_2();

                case "build_home_3_0":
                    return new WorkerCharacter.CharacterAction_Build_Home_3();

                case "build_home_4_0":
                    return new WorkerCharacter.CharacterAction_Build_Home_4();

                case "build_quarry":
                    return new WorkerCharacter.CharacterAction_Build_Quarry();

				case "build_temple":
					return new WorkerCharacter.CharacterAction_Build_Smoker();

				case "build_market":
                    return new WorkerCharacter.CharacterAction_Build_Market();

                case "build_pyramid":
                    return new WorkerCharacter.CharacterAction_Build_Pyramid();

				case "upgrade":
					return new WorkerCharacter.CharacterAction_Upgrade();

				// Unknown strings yield CharacterAction_None, and its Type is then used for every
				// info lookup.
				default:
                    return new Character.CharacterAction_None();
            }
        }
    }

    #region Resource Panel
    public override void OnButtonInfo() {
		// While mScanario_TootipLocked is set, hover and leave return at once, skipping the base
		// calls too.
		if ( mScanario_TootipLocked ) {
			return;
		}
        if ( mButtonObject.mHasResourcePopup ) {
            BuildingInfo currentBuildingInfo = BuildingsInfoLoader.GetBuildingInfo((BuildingTypeID)Action.Type);
            mMenu.mResourcePopup.SetPosition( new Vector2( mButtonObject.ScreenPosition.x, mButtonObject.ScreenPosition.y - 122f ) );

            // ResourcePopup.ResourceItem.ShaggyMammothCost
            // ResourcePopup.ResourceItem.TriceratopCost
            // ResourcePopup.ResourceItem.WorkerCost
            if ( currentBuildingInfo.WorkersCost > 0 ) {
                // The worker cost is labelled by spruce requirement: mammoths for the first set,
                // triceratops for the second, plain workers otherwise.
                if ( currentBuildingInfo.NeedFirstSet )
                    mMenu.mResourcePopup.SetValue( ResourcePopup.ResourceItem.ShaggyMammothCost, currentBuildingInfo.WorkersCost );
                else if ( currentBuildingInfo.NeedSecondSet )
                    mMenu.mResourcePopup.SetValue( ResourcePopup.ResourceItem.TriceratopCost, currentBuildingInfo.WorkersCost );
                else
                    mMenu.mResourcePopup.SetValue( ResourcePopup.ResourceItem.WorkerCost, currentBuildingInfo.WorkersCost );
            }

            // ResourcePopup.ResourceItem.StoneCost
            if ( currentBuildingInfo.StoneCost > 0 )
                mMenu.mResourcePopup.SetValue( ResourcePopup.ResourceItem.StoneCost, currentBuildingInfo.StoneCost );

            // ResourcePopup.ResourceItem.GoldCost
            if ( currentBuildingInfo.GoldCost > 0 )
                mMenu.mResourcePopup.SetValue( ResourcePopup.ResourceItem.GoldCost, currentBuildingInfo.GoldCost );

            // ResourcePopup.ResourceItem.GoldProduction
            if ( currentBuildingInfo.CollectedGold > 0 )
                mMenu.mResourcePopup.SetValue( ResourcePopup.ResourceItem.GoldProduction, currentBuildingInfo.CollectedGold );

            // ResourcePopup.ResourceItem.StoneProduction
            if ( currentBuildingInfo.CollectedStone > 0 )
                mMenu.mResourcePopup.SetValue( ResourcePopup.ResourceItem.StoneProduction, currentBuildingInfo.CollectedStone );

            // Only rows with positive values were set, so zero costs or productions do not appear
            // under the title.
            mMenu.mResourcePopup.SetTitle( currentBuildingInfo.displayName );
            mMenu.mResourcePopup.ShowPopup( true );
        }

        base.OnButtonInfo();
    }
	
    public override void OnButtonQuit() {
		if ( mScanario_TootipLocked ) {
			return;
		}
        if ( mButtonObject.mHasResourcePopup ) {
            // Hides the popup and clears its values so the next hover starts empty.
            mMenu.mResourcePopup.ShowPopup( false );
            mMenu.mResourcePopup.ResetValue();
        }
        base.OnButtonQuit();
    }
    #endregion
}
