/*
 * Enables a build-site button that leads to submenu 4101 only while at least one egg exists. A
 * click switches the bottom menu to the button's submenu and sends a scenario trigger.
 */
using UnityEngine;

public class BuildSiteScript : InGameButtonBase {
    protected override void LocalStart() {
    }

    protected override void UpdateButtonState() {
        //Test if we have eggs
        if ( mButtonObject.mSubMenuID == 4101 && ResourceManager.Instance().GetAllEggCount() <= 0 ) {
            mButtonObject.SetEnabled( false );
        }
        else {
            mButtonObject.SetEnabled( true );
        }
        base.UpdateButtonState();
    }

    void OnButtonClicked() {
		// Clicks are ignored while IsTutoTooltip returns true, before the enabled check.
		if ( mMenu.IsTutoTooltip() ) {
			return;
		}
        if ( gameObject.GetComponent<Button>().ButtonIsEnable ) {
            BottomMenuGUI bottomMenu = GameObject.Find( "BottomMenuGUI" ).GetComponent<BottomMenuGUI>();
            switch ( gameObject.GetComponent<Button>().mAssociatedAction ) {
                case "open_menu":
                    AudioManager.PlaySFX( "011_gui_button_click", false );
                    bottomMenu.SetCurrentMenu( gameObject.GetComponent<Button>().mSubMenuID );
					ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.MenuClicked(mButtonObject));
					break;
            }
        }
    }
}
