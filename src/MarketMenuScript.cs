/*
 * Drives the three market trade buttons and the demolish button of a trading market. LocalStart
 * caches the building and fills each trade label with its stone cost and gold return. Each frame,
 * UpdateButtonState refreshes a label when the trade info reports a change. It enables a trade
 * only with a free priest and enough stone, and shows trade buttons only while the building is in
 * Wait_MarketTradeAvailable. A click dispatches one priest, or one worker for demolish, stores a
 * stone-only expense payload, and reports the deal to achievements.
 */
using UnityEngine;

public class MarketMenuScript : InGameButtonBase
{
	/// <summary>
	/// Pads A on the left and B on the right with underscores up to four digits, so the two numbers
	/// line up across rows. For example, A=5 and B=120 give "___5" + Spacing + "120_". Values above
	/// 999 get no padding.
	/// </summary>
	private static string AlignTwoInt(int A, string Spacing, int B)
	{
		string first = string.Empty;
		if(B > 999)
			first = string.Empty;
		else if (B > 99)
			first = "_";
		else if (B > 9)
			first = "__";
		else
			first = "___";
		
		string firstar = string.Empty;
		if(A > 999)
			firstar = string.Empty;
		else if (A > 99)
			firstar = "_";
		else if (A > 9)
			firstar = "__";
		else
			firstar = "___";
		
		string comparison = firstar + A.ToString() + Spacing + B.ToString() + first;
		return comparison;
	}
	
	/// <summary>
	/// Set in LocalStart, which the base runs before the first UpdateButtonState that reads it.
	/// </summary>
	private Building mBuilding;
	protected override void LocalStart()
	{
		mBuilding = BuildingManager.Instance().GetBuildingByID(mMenu.GetCurrentBuildingID());

		UpdateButtonText();
	}
	
	void UpdateButtonText()
	{
		Building.TradingMarketFunctionnality TradingMarketFunctionnality;
		if(Building.BaseFunctionnality.GetThisFunctionnality<Building.TradingMarketFunctionnality>(mBuilding.BuildingFunctionnality, out TradingMarketFunctionnality))
		{
			// The building is fetched again by current ID before the label is written.
			mBuilding = BuildingManager.Instance().GetBuildingByID(mMenu.GetCurrentBuildingID());
			switch(mButtonObject.mAssociatedAction)
			{
			case "market_level1":
				mButtonObject.textLabel.Text = AlignTwoInt(TradingMarketFunctionnality.MarketTradeInfo.Trade_1_StoneCost, "   ", TradingMarketFunctionnality.MarketTradeInfo.Trade_1_Gold);
				// The label's character size is set to 26 each time its text is rewritten.
				mButtonObject.textLabel.characterSize = 26;
				break;
			case "market_level2":
				mButtonObject.textLabel.Text = AlignTwoInt(TradingMarketFunctionnality.MarketTradeInfo.Trade_2_StoneCost, "   ", TradingMarketFunctionnality.MarketTradeInfo.Trade_2_Gold);
				mButtonObject.textLabel.characterSize = 26;
				break;
			case "market_level3":
				mButtonObject.textLabel.Text = AlignTwoInt(TradingMarketFunctionnality.MarketTradeInfo.Trade_3_StoneCost, "   ", TradingMarketFunctionnality.MarketTradeInfo.Trade_3_Gold);
				mButtonObject.textLabel.characterSize = 26;
				break;
			}
		}
	}
	
	/// <summary>
	/// Adds the two overlays with their normal, down and disabled sprite names at fixed offsets. It
	/// is called on every state update for trade buttons.
	/// </summary>
	void UpdateIcons(Button button)
	{
		string Gold = "icon_tooltip_stone";
		string Stone = "icon_tooltip_steak";

		button.AddOverlay(Gold+"_normal", Gold + "_down", Gold + "_normal", Gold + "_disable", new Vector2(11.0f, 30.0f));
		button.AddSecondOverlay(Stone+"_normal", Stone + "_down", Stone + "_normal", Stone + "_disable", new Vector2(115.0f, 32.0f));
	}
	
	protected override void UpdateButtonState()
	{
		Building.TradingMarketFunctionnality TradingMarketFunctionnality;
		// If the building has no trading functionality, only the base lock check runs.
		if(Building.BaseFunctionnality.GetThisFunctionnality<Building.TradingMarketFunctionnality>(mBuilding.BuildingFunctionnality, out TradingMarketFunctionnality))
		{
			switch(mButtonObject.mAssociatedAction)
			{
			case "market_level1":
				// IsUpdateNeeded takes the trade level, 1 to 3, matching the button's action
				// string.
				if(TradingMarketFunctionnality.MarketTradeInfo.IsUpdateNeeded(1) == true)
				{
					UpdateButtonText();
				}
				// Each trade uses exactly one priest, so one free priest plus the level's stone
				// cost is required.
				if(ResourceManager.Instance().GetAvailablePriests() < 1 || ResourceManager.Instance().GetStone() < TradingMarketFunctionnality.MarketTradeInfo.Trade_1_StoneCost)
				{
						mButtonObject.SetEnabled(false);
				}
				else
				{
					mButtonObject.SetEnabled(true);
				}
				UpdateIcons(mButtonObject);
				
				break;
			case "market_level2":
				if(TradingMarketFunctionnality.MarketTradeInfo.IsUpdateNeeded(2) == true)
				{
					UpdateButtonText();
				}
				if(ResourceManager.Instance().GetAvailablePriests() < 1 || ResourceManager.Instance().GetStone() < TradingMarketFunctionnality.MarketTradeInfo.Trade_2_StoneCost)
				{
						mButtonObject.SetEnabled(false);
				}
				else
				{
					mButtonObject.SetEnabled(true);
				}
				UpdateIcons(mButtonObject);
				
				break;
				
			case "market_level3":
				if(TradingMarketFunctionnality.MarketTradeInfo.IsUpdateNeeded(3) == true)
				{
					UpdateButtonText();
				}
				if(ResourceManager.Instance().GetAvailablePriests() < 1 || ResourceManager.Instance().GetStone() < TradingMarketFunctionnality.MarketTradeInfo.Trade_3_StoneCost)
				{
						mButtonObject.SetEnabled(false);
				}
				else
				{
					mButtonObject.SetEnabled(true);
				}
				UpdateIcons(mButtonObject);
				
				break;
			
			case "demolish":
				if(ResourceManager.Instance().GetAvailableBuilders() >= 1)
					mButtonObject.SetEnabled(true);
				else
					mButtonObject.SetEnabled(false);

				break;
			}

            // Demolish stays visible in every state. Trade buttons show only while the market is
            // waiting for a trade.
            if (mButtonObject.mAssociatedAction != "demolish")
            {
                if (mBuilding.CurrentState.BuildingStateID == Building.BuildingStateID.Wait_MarketTradeAvailable)
                {
                    mButtonObject.SetVisible(true);
                }
                else
                {
                    mButtonObject.SetVisible(false);
                }
            }
		}
		base.UpdateButtonState();
	}
	
	void OnButtonClicked()
	{
		if (mButtonObject.ButtonIsEnable)
		{
			Building.TradingMarketFunctionnality TradingMarketFunctionnality;
			if(Building.BaseFunctionnality.GetThisFunctionnality<Building.TradingMarketFunctionnality>(mBuilding.BuildingFunctionnality, out TradingMarketFunctionnality))
			{
                AudioManager.PlaySFX("011_gui_button_click", false);
				switch(mButtonObject.mAssociatedAction)
				{
				case "market_level1":
					// Send character
					Character.ActionType actionLvl0 = new PriestCharacter.CharacterAction_PriestTrade_Level1();
					mBuilding.SetCharacterActionOnBuilding(actionLvl0);
					CharacterManager.Instance().DispatchCharacter(CharacterType.CharacterType_Priest, actionLvl0, 1, mMenu.GetCurrentBuildingID());
					
					// Set expenses
					mBuilding.Payload = new ExpensePayload(0, TradingMarketFunctionnality.MarketTradeInfo.Trade_1_StoneCost, EggType.None);

					break;
				case "market_level2":
					// Send character
					Character.ActionType actionLvl1 = new PriestCharacter.CharacterAction_PriestTrade_Level2();
					mBuilding.SetCharacterActionOnBuilding(actionLvl1);
					CharacterManager.Instance().DispatchCharacter(CharacterType.CharacterType_Priest, actionLvl1, 1, mMenu.GetCurrentBuildingID());
					
					// Set expenses
					mBuilding.Payload = new ExpensePayload(0, TradingMarketFunctionnality.MarketTradeInfo.Trade_2_StoneCost, EggType.None);
					
					break;
				case "market_level3":
					// Send character
			        Character.ActionType actionLvl2 = new PriestCharacter.CharacterAction_PriestTrade_Level3();
					mBuilding.SetCharacterActionOnBuilding(actionLvl2);
					CharacterManager.Instance().DispatchCharacter(CharacterType.CharacterType_Priest, actionLvl2, 1, mMenu.GetCurrentBuildingID());
			        
			        // Set expenses
			        mBuilding.Payload = new ExpensePayload(0, TradingMarketFunctionnality.MarketTradeInfo.Trade_3_StoneCost, EggType.None);
					break;
			
				case "demolish":
					Character.ActionType action = new WorkerCharacter.CharacterAction_Demolish();
                    mBuilding.SetCharacterActionOnBuilding(action);
					CharacterManager.Instance().DispatchCharacter(CharacterType.CharacterType_Worker, action, 1, mMenu.GetCurrentBuildingID());
					break;
				}

                // This reads the building's current payload, which the demolish branch does not
                // set. A stone value of exactly 500 is reported as true.
                if (mBuilding.Payload is ExpensePayload)
                {
                    if ((mBuilding.Payload as ExpensePayload).Stones == 500)
                        AchievementManager.Instance().OnEventStartedMarketDeal(true);
                    else
                        AchievementManager.Instance().OnEventStartedMarketDeal(false);
                }

				// The menu is refreshed and switched to the button's submenu only when the
				// building has trading functionality.
				mMenu.UpdateMenu();
				mMenu.SetCurrentMenu(gameObject.GetComponent<Button>().mSubMenuID);
				ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.MenuClicked(mButtonObject));
			}	
		}
	}
	
	public override void OnButtonInfo()
	{
        if (mButtonObject.mHasResourcePopup == true)
        {
            Building.TradingMarketFunctionnality TradingMarketFunctionnality;

            if (Building.BaseFunctionnality.GetThisFunctionnality<Building.TradingMarketFunctionnality>(mBuilding.BuildingFunctionnality, out TradingMarketFunctionnality))
            {
                mMenu.mResourcePopup.SetPosition(new Vector2(mButtonObject.ScreenPosition.x, mButtonObject.ScreenPosition.y + -122f));
                switch (mButtonObject.mAssociatedAction)
                {
                    case "market_level1":
                        // Each trade shows a fixed cost of one priest beside its stone cost and
                        // gold return.
                        mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.PriestCost, 1);
                        mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.StoneCost, TradingMarketFunctionnality.MarketTradeInfo.Trade_1_StoneCost);
                        mMenu.mResourcePopup.SetTitle("MARKET_TRADE");
                        mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.GoldProduction, TradingMarketFunctionnality.MarketTradeInfo.Trade_1_Gold);
                        mMenu.mResourcePopup.ShowPopup(true);

                        break;
                    case "market_level2":
                        mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.PriestCost, 1);
                        mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.StoneCost, TradingMarketFunctionnality.MarketTradeInfo.Trade_2_StoneCost);
                        mMenu.mResourcePopup.SetTitle("MARKET_TRADE");
                        mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.GoldProduction, TradingMarketFunctionnality.MarketTradeInfo.Trade_2_Gold);
                        mMenu.mResourcePopup.ShowPopup(true);

                        break;
                    case "market_level3":
                        mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.PriestCost, 1);
                        mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.StoneCost, TradingMarketFunctionnality.MarketTradeInfo.Trade_3_StoneCost);
                        mMenu.mResourcePopup.SetTitle("MARKET_TRADE");
                        mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.GoldProduction, TradingMarketFunctionnality.MarketTradeInfo.Trade_3_Gold);
                        mMenu.mResourcePopup.ShowPopup(true);

                        break;
                    case "demolish":
                        // Demolish shows a fixed cost of one worker, matching the one-builder
                        // requirement in UpdateButtonState.
                        mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.WorkerCost, 1);
                        mMenu.mResourcePopup.SetTitle("DEMOLISH");
                        mMenu.mResourcePopup.ShowPopup(true);

                        break;
                }
            }
        }
        base.OnButtonInfo();
	}
	
	public override void OnButtonQuit()
	{
		// Unlike OnButtonInfo, this hides and clears the resource popup without checking
		// mHasResourcePopup.
		mMenu.mResourcePopup.ShowPopup(false);
		mMenu.mResourcePopup.ResetValue();

        base.OnButtonQuit();
	}	
}
