/*
 * Runs the progress-bar button of a building menu. On start it creates an action-chip sprite for
 * the building's current state and places it by screen ratio; the sprite is freed when the
 * component is disabled. While the building shows progress above 0 (the Big Cavern excepted), the
 * button hides and closes its popup. A "cancel_action" click asks the menu to cancel.
 */
using UnityEngine;

public class ProgressBarScript : InGameButtonBase
{
    private Building mBuilding;
    private Sprite mCurrentActionChip;

    /// <summary>
    /// Freeing and clearing the chip means a disable never leaves a sprite behind, and a second
    /// disable is skipped.
    /// </summary>
    void OnDisable()
    {
        if (mCurrentActionChip != null)
        {
            mCurrentActionChip.FreeSprite();
            mCurrentActionChip = null;
        }
    }

    protected override void LocalStart()
    {
        mBuilding = BuildingManager.Instance().GetBuildingByID(mMenu.GetCurrentBuildingID());
        mCurrentActionChip = SpriteSet.InstanciateSprite(mBuilding.CurrentState.GetActionChipNameByState());
		mCurrentActionChip.SetDrawLayer(5);
        mCurrentActionChip.hidden = false;

        if (PlatformConfig.Ratio == PlatformConfig.PlatformRatio._3_2)
        {
            mCurrentActionChip.SetCenterPosition(457, 661);
        }
        else
        {
            mCurrentActionChip.SetCenterPosition(489.0f, 725.0f);
        }
        // The chip's reference-point offset is added to the ratio-based centre.
        Vector2 finalPosition = new Vector2(mCurrentActionChip.GetCenterPosition().x, mCurrentActionChip.GetCenterPosition().y);
        finalPosition += new Vector2(mCurrentActionChip.ReferencePointOffset.x, mCurrentActionChip.ReferencePointOffset.y);
        mCurrentActionChip.SetCenterPosition(finalPosition);
        mCurrentActionChip.SetZ(-720.0f);
    }

    protected override void UpdateButtonState()
    {
        if (mBuilding.GetProgress() > 0
            && mBuilding.GetBuildingInfo().buildingTypeID != BuildingTypeID.BigCavern)
        {
            mButtonObject.SetVisible(false);

            // If the pointer is over the button as it hides, OnButtonQuit is sent so its popup
            // closes.
            if (mButtonObject.InputIsOverButton())
                SendMessage("OnButtonQuit", SendMessageOptions.DontRequireReceiver);
        }

        base.UpdateButtonState();
    }

    private void OnButtonClicked()
    {
        if (mButtonObject.ButtonIsEnable)
        {
            AudioManager.PlaySFX("011_gui_button_click");

            switch (mButtonObject.mAssociatedAction)
            {
                case "cancel_action":
                    mMenu.CancelAction();
                    break;
            }
        }
    }
}
