/*
 * Controls the egg-building buttons of a bottom menu, plus an "open_menu" button that only
 * switches submenus. For egg buttons, the Action property maps the button's action string to a
 * fresh worker action, and that action's Type selects the egg type. UpdateButtonState then places
 * the button in one of four slots, shows it with a count only while eggs of that type exist, and
 * enables it when a builder is free. A click stores an ExpensePayload on the current building,
 * registers the action on it and dispatches one worker, then refreshes the menu and switches
 * submenu. The popup shows the worker cost and display name from the loaded building info.
 */
using UnityEngine;

public class BuildEggMenuScript : InGameButtonBase {

	/// <summary>
	/// Four slot positions, filled from left to right. Each egg type's slot index is the number of
	/// types before it, in the order food, stone, fast, slow, that have at least one egg.
	/// </summary>
	readonly Vector2 [] mEggPosition = new Vector2 []
	{
		new Vector2( 405, 683 ), //1
		new Vector2( 504, 683 ), //2
		new Vector2( 603, 683 ), //3
		new Vector2( 702, 683 )  //4
	};

	protected override void UpdateButtonState() {
        if ( mButtonObject.mAssociatedAction != "open_menu" ) {
            // Stays None when Action.Type matches none of the four egg building IDs.
            EggType currentButtonEggType = EggType.None;
            // Action builds a new object on every read. It is read here and again inside
            // SetEggPositionAndVisibility.
            switch ( Action.Type ) {
                case (int)BuildingTypeID.FoodEgg:
                currentButtonEggType = EggType.FoodEgg;
                break;

                case (int)BuildingTypeID.StoneEgg:
                currentButtonEggType = EggType.StoneEgg;
                break;

                case (int)BuildingTypeID.FastUnknownEgg:
                currentButtonEggType = EggType.FastUnknownEgg;
                break;

                case (int)BuildingTypeID.SlowUnknownEgg:
                currentButtonEggType = EggType.SlowUnknownEgg;
                break;
            }

            // Runs even when the type is None. Visibility then depends on the count that
            // ResourceManager returns for None.
            SetEggPositionAndVisibility( currentButtonEggType );
          
            if ( currentButtonEggType != EggType.None ) {

                // The enabled state is only updated while the button is visible, so a hidden
                // button keeps its last enabled value.
                if ( mButtonObject.ButtonIsVisible ) {
                    if ( ResourceManager.Instance().GetAvailableBuilders() >= 1 )
                        mButtonObject.SetEnabled( true );
                    else
                        mButtonObject.SetEnabled( false );
                }
            }
        }
        base.UpdateButtonState();
    }

    private void SetEggPositionAndVisibility( EggType CurrentEggButtonType )
	{
		// Slot index. For example, for the slow egg with 2 food, 0 stone and 1 fast egg, the index
		// is 2, which places the button at (603, 683).
		int currentPositionInTheArray = 0;
		// The count written into the label. It stays 0 for a type that matches no case.
		int numberOfThisBuilding = 0;

		switch ( Action.Type ) {
			// Food Egg
			case (int)BuildingTypeID.FoodEgg:
				numberOfThisBuilding  = ResourceManager.Instance().GetEggTypeCount(EggType.FoodEgg);
				break;
			case (int)BuildingTypeID.StoneEgg:
				// Each type skips past the earlier types that are present, so slots pack without
				// gaps. At most three increments keep the index inside the four-entry array.
				if ( ResourceManager.Instance().GetEggTypeCount( EggType.FoodEgg ) > 0 ) currentPositionInTheArray++;

				numberOfThisBuilding = ResourceManager.Instance().GetEggTypeCount(EggType.StoneEgg);
				break;
			case (int)BuildingTypeID.FastUnknownEgg:
				if ( ResourceManager.Instance().GetEggTypeCount( EggType.FoodEgg ) > 0 ) currentPositionInTheArray++;
				if ( ResourceManager.Instance().GetEggTypeCount( EggType.StoneEgg ) > 0 ) currentPositionInTheArray++;
				 
				numberOfThisBuilding = ResourceManager.Instance().GetEggTypeCount( EggType.FastUnknownEgg );
				break;
			case (int)BuildingTypeID.SlowUnknownEgg:
				if ( ResourceManager.Instance().GetEggTypeCount( EggType.FoodEgg ) > 0 ) currentPositionInTheArray++;
				if ( ResourceManager.Instance().GetEggTypeCount( EggType.StoneEgg ) > 0 ) currentPositionInTheArray++;
				if ( ResourceManager.Instance().GetEggTypeCount( EggType.FastUnknownEgg ) > 0 ) currentPositionInTheArray++;

				numberOfThisBuilding = ResourceManager.Instance().GetEggTypeCount(EggType.SlowUnknownEgg);
				break;
		}
		
		// BottomMenuGUI applies its offset to the base slot position, and the result is then
		// pushed to the button.
		mButtonObject.ScreenPosition = BottomMenuGUI.GetButtonPositionWithNeededOffset( mEggPosition[ currentPositionInTheArray ] );
		mButtonObject.SetButtonPosition(mButtonObject.ScreenPosition);

		// The check uses the count of the type passed in, while the label uses
		// numberOfThisBuilding taken from Action.Type. Both come from the same mapping of building
		// IDs to egg types.
		if ( ResourceManager.Instance().GetEggTypeCount( CurrentEggButtonType ) > 0 ) {
			mButtonObject.textLabel.Text = numberOfThisBuilding.ToString();
			mButtonObject.textLabel.characterSize = 26;
			mButtonObject.SetVisible(true);
		}
		else {
			mButtonObject.textLabel.Text = string.Empty;
			mButtonObject.SetVisible(false);
		}
	}

    void OnButtonClicked() {
        if ( gameObject.GetComponent<Button>().ButtonIsEnable ) {

            AudioManager.PlaySFX( "011_gui_button_click", false );
            Building currentBuilding = BuildingManager.Instance().GetBuildingByID( mMenu.GetCurrentBuildingID() );
            // Stays null for open_menu, so nothing is registered or dispatched for that action.
            Character.ActionType taskToRegister = null;
            
            switch ( mButtonObject.mAssociatedAction ) {
                case "open_menu":
                    BottomMenuGUI bottomMenu = GameObject.Find( "BottomMenuGUI" ).GetComponent<BottomMenuGUI>();
                    bottomMenu.SetCurrentMenu( gameObject.GetComponent<Button>().mSubMenuID );
                    break;

                case "build_food_egg":
                    // Egg payloads carry zero gold and zero stone, only the egg type.
                    currentBuilding.Payload = new ExpensePayload( 0, 0, EggType.FoodEgg );
                    taskToRegister = new WorkerCharacter.CharacterAction_Build_Food_Egg();
                    break;

				case "build_stone_egg":
					currentBuilding.Payload = new ExpensePayload( 0, 0, EggType.StoneEgg );
					taskToRegister = new WorkerCharacter.CharacterAction_Build_Stone_Egg();
                    break;

                case "build_fast_egg":
                    currentBuilding.Payload = new ExpensePayload( 0, 0, EggType.FastUnknownEgg );
					taskToRegister = new WorkerCharacter.CharacterAction_Build_Fast_Egg();
                    break;

				case "build_slow_egg":
					currentBuilding.Payload = new ExpensePayload( 0, 0, EggType.SlowUnknownEgg );
					taskToRegister = new WorkerCharacter.CharacterAction_Build_Slow_Egg();
                    break;
            }

            if ( taskToRegister != null ) {
                // The same action instance is registered on the building and then given to the
                // dispatch of one worker to the current building ID.
                currentBuilding.SetCharacterActionOnBuilding( taskToRegister );
                CharacterManager.Instance().DispatchCharacter( CharacterType.CharacterType_Worker, taskToRegister, 1, mMenu.GetCurrentBuildingID() );
            }

            // The refresh and submenu switch run for every enabled click, open_menu included.
            mMenu.UpdateMenu();
            mMenu.SetCurrentMenu( gameObject.GetComponent<Button>().mSubMenuID );

			ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.MenuClicked(mButtonObject));
		}
    }

	/// <summary>
	/// Returns a new action instance on each read. Unmatched actions, including open_menu, give
	/// CharacterAction_None.
	/// </summary>
	Character.ActionType Action {
        get {
            switch ( mButtonObject.mAssociatedAction ) {
                case "build_food_egg":
                    return new WorkerCharacter.CharacterAction_Build_Food_Egg();

				case "build_stone_egg":
                    return new WorkerCharacter.CharacterAction_Build_Stone_Egg();

                case "build_fast_egg":
                    return new WorkerCharacter.CharacterAction_Build_Fast_Egg();

				case "build_slow_egg":
                    return new WorkerCharacter.CharacterAction_Build_Slow_Egg();
            }

            return new Character.CharacterAction_None();
        }
    }

    #region Resource Panel
    public override void OnButtonInfo() {
		// While mScanario_TootipLocked is set, hover does nothing, not even the base call, so the
		// popup stays as it is.
		if ( mScanario_TootipLocked ) {
			return;
		}
        if ( mButtonObject.mHasResourcePopup ) {
            // The building info is looked up by casting the action's Type to BuildingTypeID.
            BuildingInfo currentBuildingInfo = BuildingsInfoLoader.GetBuildingInfo( (BuildingTypeID)Action.Type );
            mMenu.mResourcePopup.SetPosition( new Vector2( mButtonObject.ScreenPosition.x, mButtonObject.ScreenPosition.y - 122f ) );

            // ResourcePopup.ResourceItem.WorkersCost
            if ( currentBuildingInfo.WorkersCost > 0 )
                mMenu.mResourcePopup.SetValue( ResourcePopup.ResourceItem.WorkerCost, currentBuildingInfo.WorkersCost );

            mMenu.mResourcePopup.SetTitle( currentBuildingInfo.displayName );
            mMenu.mResourcePopup.ShowPopup( true );
        }

        base.OnButtonInfo();
    }

    public override void OnButtonQuit() {
		// Same lock as on hover, so a locked tooltip is neither hidden nor reset here.
		if ( mScanario_TootipLocked ) {
			return;
		}
        if ( mButtonObject.mHasResourcePopup ) {
            mMenu.mResourcePopup.ShowPopup( false );
            mMenu.mResourcePopup.ResetValue();
        }
        base.OnButtonQuit();
    }
    #endregion
}
