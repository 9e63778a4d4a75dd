/*
 * Drives one quarry-menu button. Trade() is the lookup that every other method shares: it picks
 * the gold cost, stone and worker count from the building's QuarryBuildingInfo by the button's
 * action and the current spruce type, so the label, the enable check, the dispatch and the popup
 * use the same numbers. Demolish bypasses it and needs one builder.
 */
using UnityEngine;

/// <summary>
/// Quarry menu (MENUID 1015): quarry_level1..3 send the level's workers to dig stone for its gold
/// cost; the values follow the current mount set, as the worker's trade actions do.
/// </summary>
public class QuarryMenuScript : InGameButtonBase
{
	/// <summary>
	/// Set in LocalStart; Trade() and OnButtonClicked read it, so LocalStart must have run first.
	/// </summary>
	private Building mBuilding;

	protected override void LocalStart()
	{
		mBuilding = BuildingManager.Instance().GetBuildingByID(mMenu.GetCurrentBuildingID());
		if (mButtonObject.mAssociatedAction != "demolish")
		{
			// Trade()[1] is the stone amount, so each trade button is labelled with its yield; the
			// demolish button keeps its own label.
			mButtonObject.textLabel.Text = Trade()[1].ToString();
			mButtonObject.textLabel.characterSize = 26;
		}
	}

	/// <summary>
	/// Gold cost, stone and workers of the button's trade for the current mount set.
	/// </summary>
	private int[] Trade()
	{
		// The cast throws InvalidCastException if the building's info is another type, so only
		// quarry buildings may use this script.
		QuarryBuildingInfo info = (QuarryBuildingInfo)mBuilding.GetBuildingInfo();
		SpruceType spruce = CharacterManager.Instance().GetCurrentSpruceType();
		// Slot order is gold cost, stone, workers. The default branch serves quarry_level3 and any
		// unknown action; any spruce type other than the two named sets takes the base values.
		switch (mButtonObject.mAssociatedAction)
		{
		case "quarry_level1":
			if (spruce == SpruceType.SpruceType_FirstSet) return new int[] { info.Trade_1_FirstSet_GoldCost, info.Trade_1_FirstSet_Stone, info.Trade_1_FirstSet_Required_Worker };
			if (spruce == SpruceType.SpruceType_SecondSet) return new int[] { info.Trade_1_SecondSet_GoldCost, info.Trade_1_SecondSet_Stone, info.Trade_1_SecondSet_Required_Worker };
			return new int[] { info.Trade_1_GoldCost, info.Trade_1_Stone, info.Trade_1_Required_Worker };
		case "quarry_level2":
			if (spruce == SpruceType.SpruceType_FirstSet) return new int[] { info.Trade_2_FirstSet_GoldCost, info.Trade_2_FirstSet_Stone, info.Trade_2_FirstSet_Required_Worker };
			if (spruce == SpruceType.SpruceType_SecondSet) return new int[] { info.Trade_2_SecondSet_GoldCost, info.Trade_2_SecondSet_Stone, info.Trade_2_SecondSet_Required_Worker };
			return new int[] { info.Trade_2_GoldCost, info.Trade_2_Stone, info.Trade_2_Required_Worker };
		default:
			if (spruce == SpruceType.SpruceType_FirstSet) return new int[] { info.Trade_3_FirstSet_GoldCost, info.Trade_3_FirstSet_Stone, info.Trade_3_FirstSet_Required_Worker };
			if (spruce == SpruceType.SpruceType_SecondSet) return new int[] { info.Trade_3_SecondSet_GoldCost, info.Trade_3_SecondSet_Stone, info.Trade_3_SecondSet_Required_Worker };
			return new int[] { info.Trade_3_GoldCost, info.Trade_3_Stone, info.Trade_3_Required_Worker };
		}
	}

	/// <summary>
	/// Any action other than the three levels, demolish included, becomes a demolish order.
	/// </summary>
	private Character.ActionType Action()
	{
		switch (mButtonObject.mAssociatedAction)
		{
		case "quarry_level1": return new WorkerCharacter.CharacterAction_WorkerTrade_Level1();
		case "quarry_level2": return new WorkerCharacter.CharacterAction_WorkerTrade_Level2();
		case "quarry_level3": return new WorkerCharacter.CharacterAction_WorkerTrade_Level3();
		default: return new WorkerCharacter.CharacterAction_Demolish();
		}
	}

	protected override void UpdateButtonState()
	{
		if (mButtonObject.mAssociatedAction == "demolish")
		{
			mButtonObject.SetEnabled(ResourceManager.Instance().GetAvailableBuilders() >= 1);
		}
		else
		{
			int[] trade = Trade();
			// With a trade of 100 gold and 2 workers, the button is enabled only at 100 gold or
			// more and 2 or more free builders.
			mButtonObject.SetEnabled(ResourceManager.Instance().GetGold() >= trade[0] && ResourceManager.Instance().GetAvailableBuilders() >= trade[2]);
		}
		base.UpdateButtonState();
	}

	void OnButtonClicked()
	{
		if (mButtonObject.ButtonIsEnable)
		{
			AudioManager.PlaySFX("011_gui_button_click", false);
			Character.ActionType action = Action();
			// Demolish takes one worker; a trade takes its worker count for the set that is
			// current at the click.
			int workers = mButtonObject.mAssociatedAction == "demolish" ? 1 : Trade()[2];
			mBuilding.SetCharacterActionOnBuilding(action);
			CharacterManager.Instance().DispatchCharacter(CharacterType.CharacterType_Worker, action, workers, mMenu.GetCurrentBuildingID());
			if (mButtonObject.mAssociatedAction != "demolish")
			{
				// The gold cost is stored on the building as its payload; this script does not
				// subtract gold itself.
				mBuilding.Payload = new ExpensePayload(Trade()[0], 0, EggType.None);
			}
			mMenu.UpdateMenu();
			mMenu.SetCurrentMenu(mButtonObject.mSubMenuID);
			ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.MenuClicked(mButtonObject));
		}
	}

	public override void OnButtonInfo()
	{
		if (mButtonObject.mHasResourcePopup && mButtonObject.mAssociatedAction != "demolish")
		{
			int[] trade = Trade();
			// Placed 122 units above the button, since screen y grows downward.
			mMenu.mResourcePopup.SetPosition(new Vector2(mButtonObject.ScreenPosition.x, mButtonObject.ScreenPosition.y - 122f));
			mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.WorkerCost, trade[2]);
			mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.GoldCost, trade[0]);
			mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.StoneProduction, trade[1]);
			mMenu.mResourcePopup.SetTitle("QUARRY_TRADE");
			mMenu.mResourcePopup.ShowPopup(true);
		}
		base.OnButtonInfo();
	}

	public override void OnButtonQuit()
	{
		mMenu.mResourcePopup.ShowPopup(false);
		mMenu.mResourcePopup.ResetValue();
		base.OnButtonQuit();
	}
}
