/*
 * Shared base for in-game bottom-menu buttons. Start caches the Button component and the
 * BottomMenuGUI. It then runs the subclass hook LocalStart before the first UpdateButtonState, and
 * registers for scenario commands until the object is disabled. Every frame it recomputes the
 * scenario lock and calls UpdateButtonState, where subclasses set their own enabled state and then
 * call base so the lock can force the button off. Scenario DisplayTooltip and HideTooltip commands
 * open or close this button's tooltip and pin it open while shown.
 */
using UnityEngine;

public class InGameButtonBase : MonoBehaviour 
{
    /// <summary>
    /// Recomputed every frame in Update from the menu's control and lock state.
    /// </summary>
    private bool mScenario_locked = false;
    /// <summary>
    /// While true, OnButtonInfo and OnButtonQuit in the base do nothing, so hover events cannot
    /// open or close a scenario-shown tooltip.
    /// </summary>
    protected bool mScanario_TootipLocked = false;

    protected Button mButtonObject;
    protected BottomMenuGUI mMenu;
    public BuildingInfo mBuildingInfo;

    private void Start()
    {
        mButtonObject = gameObject.GetComponent<Button>();
        mButtonObject.SetVisible(true);

        mMenu = GameObject.Find("BottomMenuGUI").GetComponent<BottomMenuGUI>();
        // The current building's info is cached once at start and not refreshed by Update.
        mBuildingInfo = BuildingManager.Instance().GetBuildingByID(mMenu.GetCurrentBuildingID()).GetBuildingInfo();

        if (mMenu.IsMenuControlled() == true)
        {
            if (mMenu.IsMenuItemLocked(mButtonObject.UID) == true)
                mScenario_locked = true; 
        }

        // LocalStart runs before the first UpdateButtonState, so subclasses can set fields their
        // state check reads (MarketMenuScript sets mBuilding here).
        LocalStart();
        UpdateButtonState();

        ScenarioManager.RegisterCommand(OnScenarioCommand);
    }

    private void OnDisable()
    {
        ScenarioManager.UnregisterCommand(OnScenarioCommand);
    }

    private void Update()
    {
        if (mMenu.IsMenuControlled() == true && mMenu.IsMenuItemLocked(mButtonObject.UID) == true)
            mScenario_locked = true;
        else
            mScenario_locked = false;

        UpdateButtonState();
    }

    protected virtual void LocalStart() {}

    protected virtual void UpdateButtonState()
    {
        // Only disables. Re-enabling is left to the subclass, which runs its own check each frame
        // before calling this.
        if (mScenario_locked == true)
            mButtonObject.SetEnabled(false);
    }

    public virtual void OnButtonInfo()
    {
        if (mScanario_TootipLocked == true)
            return;

        if (mButtonObject.mHasTextPopup == true)
        {
            mMenu.mTextPopup.SetPosition(new Vector2(mButtonObject.ScreenPosition.x, mButtonObject.ScreenPosition.y + -122f));
            mMenu.mTextPopup.SetTitle(mButtonObject.mTooltipTitleID);
            mMenu.mTextPopup.SetText(mButtonObject.mTooltipTextID);
            mMenu.mTextPopup.ShowPopup(true);
        }
    }

    public virtual void OnButtonQuit()
    {
        if (mScanario_TootipLocked == true)
            return;

        if (mButtonObject.mHasTextPopup == true)
            mMenu.mTextPopup.ShowPopup(false);
    }

    public void OnScenarioCommand(ScenarioManager.ScenarioCommand command)
    {
        ScenarioManager.ScenarioCommand.DisplayTooltip displayCommand = command as ScenarioManager.ScenarioCommand.DisplayTooltip;
        ScenarioManager.ScenarioCommand.HideTooltip hideCommand = command as ScenarioManager.ScenarioCommand.HideTooltip;

        if (displayCommand != null)
        {
            // This is not the button you are looking for ...
            if (mButtonObject.UID != displayCommand.ID)
                return;

            // A SubMenu of -1 matches any submenu. Any other value must equal this button's
            // mSubMenuID.
            if (displayCommand.SubMenu != -1) // Tooltips from the action menu (second menu columns)
                if (mButtonObject.mSubMenuID != displayCommand.SubMenu)
                    return;
            
            // OnButtonInfo runs before the lock is set, because it returns early while the lock is
            // true.
            OnButtonInfo();
            mScanario_TootipLocked = true;

            // Activate tuto animations
            TutorialAnimation tuto = GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>();
            // The arrow is offset by (-15, -80) from the button's screen position.
            tuto.DisplayTutorialAnimation(mButtonObject.ScreenPosition + new Vector2(-15f, -80f), TutorialAnimationType.arrow_on_top_right);
        }
        else if (hideCommand != null)
        {
            // The lock is cleared before OnButtonQuit for the same reason, otherwise the tooltip
            // would stay shown.
            mScanario_TootipLocked = false;
            OnButtonQuit();
        }
    }
}
