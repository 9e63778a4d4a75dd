/*
 * Drives one button in a port building's menu, either "activate_port" or "exchange_port". Each
 * method reads the building's TradingPortFunctionnality and its PortTradeInfo.CurrentTrade, the
 * current offer of what is given and what is received. LocalStart caches the building in
 * mBuilding, which the other methods use without looking it up again. UpdateButtonState refreshes
 * the trade label and icons, then enables and shows the button from resources, population caps,
 * spruce state and egg count. A click records the pending spruce-up, the payload and the
 * dispatched priest. OnButtonInfo builds the cost/return popup from the same trade data.
 */
using UnityEngine;

public class PortMenuScript : InGameButtonBase
{
    /// <summary>
    /// Set in LocalStart and refreshed by UpdateButtonText. UpdateIcons, UpdateButtonState, the
    /// popup helpers and OnButtonClicked all read it, so they rely on LocalStart having run first.
    /// </summary>
    private Building mBuilding;

    /// <summary>
    /// Pads both numbers with underscores to four characters: A on the left and B on the right, so
    /// the two counts line up around Spacing. For example, A=5, Spacing="   ", B=120 gives "___5
    /// 120_". Values above 999 get no padding.
    /// </summary>
    static private string AlignTwoInt(int A, string Spacing, int B)
    {
        string RightString = string.Empty;
        if (B > 999)
        {
            RightString = string.Empty;
        }
        else if (B > 99)
        {
            RightString = "_";
        }
        else if (B > 9)
        {
            RightString = "__";
        }
        else
        {
            RightString = "___";
        }
        string LeftString = string.Empty;
        if (A > 999)
        {
            LeftString = string.Empty;
        }
        else if (A > 99)
        {
            LeftString = "_";
        }
        else if (A > 9)
        {
            LeftString = "__";
        }
        else
        {
            LeftString = "___";
        }
        string final = LeftString + A.ToString() + Spacing + B.ToString() + RightString;

        return final;
    } 


    protected override void LocalStart()
    {
        mBuilding = BuildingManager.Instance().GetBuildingByID(mMenu.GetCurrentBuildingID());
        // The trade text is written right away so the label is correct before the first state
        // update.
        UpdateButtonText();

        if (mButtonObject.mAssociatedAction == "activate_port")
        {
            // The activation price is read through a cast of the building info to
            // PortBuildingInfo.
            mButtonObject.textLabel.Text = (mBuildingInfo as PortBuildingInfo).ActivationCostInGold.ToString();
            mButtonObject.textLabel.characterSize = 26;
        }
    }

    private void UpdateButtonText()
    {
        // The building is fetched again because this method is also called from UpdateButtonState,
        // and the menu may have switched buildings since LocalStart.
        mBuilding = BuildingManager.Instance().GetBuildingByID(mMenu.GetCurrentBuildingID());
        switch (mButtonObject.mAssociatedAction)
        {
            case "exchange_port":
                Building.TradingPortFunctionnality tradingPortFunctionnality = null;
                if (Building.BaseFunctionnality.GetThisFunctionnality<Building.TradingPortFunctionnality>(mBuilding.BuildingFunctionnality, out tradingPortFunctionnality))
                {
                    // With no trade on offer, the label keeps its previous text.
                    if (tradingPortFunctionnality.PortTradeInfo != null)
                    {
                        mButtonObject.textLabel.characterSize = 26;
                        mButtonObject.textLabel.Text = AlignTwoInt(tradingPortFunctionnality.PortTradeInfo.CurrentTrade.GiveResourceCount, "   ", tradingPortFunctionnality.PortTradeInfo.CurrentTrade.ReceiveResourceCount);
                    }
                }          
                break;
        }
    }

    private void UpdateIcons()
    {
        Building.TradingPortFunctionnality tradingPortFunctionnality = null;
        if (Building.BaseFunctionnality.GetThisFunctionnality<Building.TradingPortFunctionnality>(mBuilding.BuildingFunctionnality, out tradingPortFunctionnality))
        {
            if (tradingPortFunctionnality.PortTradeInfo != null)
            {
                // A give count of -1 means no icons are added, so the button shows no trade pair.
                if (tradingPortFunctionnality.PortTradeInfo.CurrentTrade.GiveResourceCount != -1)
                {
                    Building.PortTradeInfos infos = tradingPortFunctionnality.PortTradeInfo;

                    string leftIcons = string.Empty;
                    string rightIcons = string.Empty;

                    // Only food or stone can be given. Any other give type is logged as an error
                    // and leaves leftIcons empty, which blocks both overlays further down.
                    switch (infos.CurrentTrade.GiveResourceType)
                    {
                        case ResourceType.Food:
                            leftIcons = "icon_tooltip_steak";
                            break;
                        case ResourceType.Stone:
                            leftIcons = "icon_tooltip_stone";
                            break;
                        default:
                            Debug.LogError("This kind of resource is not valid for the left part of a trade : " + infos.CurrentTrade.GiveResourceType.ToString());
                            break;
                    }
                    switch (infos.CurrentTrade.ReceiveResourceType)
                    {
                        case ResourceType.Food:
                            rightIcons = "icon_tooltip_steak";
                            break;
                        case ResourceType.Stone:
                            rightIcons = "icon_tooltip_stone";
                            break;
                        case ResourceType.Priest:
                            // Priest and worker icons follow the current spruce state: unspruced,
                            // first set, or any later set. For example, a worker received while in
                            // the first set shows the brown mammoth icon.
                            if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_UnSpruced)
                            {
                                rightIcons = "icon_tooltip_woman";
                            }
                            else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet)
                            {
                                rightIcons = "icon_tooltip_white_mammoth";
                            }
                            else
                            {
                                rightIcons = "icon_tooltip_ostrich";
                            }
                            break;
                        case ResourceType.SpruceFirstSet:
                            rightIcons = "icon_tooltip_upgrade_mamoth";
                            break;
                        case ResourceType.SpruceSecondSet:
                            rightIcons = "icon_tooltip_upgrade_trice_ostrish";
                            break;
                        case ResourceType.Worker:
                            rightIcons = "icon_tooltip_man";
                            if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_UnSpruced)
                            {
                                rightIcons = "icon_tooltip_man";
                            }
                            else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet)
                            {
                                rightIcons = "icon_tooltip_brown_mammoth";
                            }
                            else
                            {
                                rightIcons = "icon_tooltip_triceratop";
                            }
                            break;
                        case ResourceType.FoodEgg:
                            rightIcons = "icon_tooltip_food_egg";
                            break;
                        case ResourceType.StoneEgg:
                            rightIcons = "icon_tooltip_stone_egg";
                            break;
                        case ResourceType.SlowEgg:
                            rightIcons = "icon_tooltip_slow_egg";
                            break;
                        case ResourceType.FastEgg:
                            rightIcons = "icon_tooltip_fast_egg";
                            break;
                        default:
                            Debug.LogError("This kind of resource is not valid for the right part of a trade : " + infos.CurrentTrade.ReceiveResourceType.ToString());
                            break;
                    }

                    // Both icons must resolve before either overlay is added, so the button never
                    // shows half a trade.
                    if (leftIcons.Length > 0 && rightIcons.Length > 0)
                    {
                        // Add left icon to button
                        mButtonObject.AddOverlay(leftIcons + "_normal", leftIcons + "_down", leftIcons + "_normal", leftIcons + "_disable", new Vector2(11.0f, 30.0f));
                        // Add right icon to menu
                        Vector2 size = new Vector2(115.0f, 32.0f);

                        // The two upgrade icons are drawn smaller than the default 115x32
                        // right-hand overlay.
                        if (rightIcons == "icon_tooltip_upgrade_mamoth")
                        {
                            size = new Vector2(110.0f, 25.0f);
                        }
                        else if (rightIcons == "icon_tooltip_upgrade_trice_ostrish")
                        {
                            size = new Vector2(108.0f, 25.0f);
                        }

                        mButtonObject.AddSecondOverlay(rightIcons + "_normal", rightIcons + "_down", rightIcons + "_normal", rightIcons + "_disable", size);
                    }
                }
            }
        }
    }

    protected override void UpdateButtonState()
    {
        Building.TradingPortFunctionnality tradingPortFunctionnality = null;
        if (Building.BaseFunctionnality.GetThisFunctionnality<Building.TradingPortFunctionnality>(mBuilding.BuildingFunctionnality, out tradingPortFunctionnality))
        {
            switch (mButtonObject.mAssociatedAction)
            {
                case "activate_port":
                    // The activate button hides once the port has left its not-activated state. It
                    // never makes itself visible again here.
                    if (mBuilding.CurrentState.BuildingStateID != Building.BuildingStateID.Idle_PortNotActivated)
                    {
                        mButtonObject.SetVisible(false);
                    }
                    // Activation needs one free priest and at least ActivationCostInGold gold.
                    if (ResourceManager.Instance().GetAvailablePriests() < 1 || ResourceManager.Instance().GetGold() < (mBuilding.GetBuildingInfo() as PortBuildingInfo).ActivationCostInGold)
                        mButtonObject.SetEnabled(false);
                    else
                        mButtonObject.SetEnabled(true);
                    break;
                case "exchange_port":
                    // The label and icons are refreshed on every state update, so they follow the
                    // trade when CurrentTrade changes.
                    UpdateButtonText();
                    UpdateIcons();

                    // A baseline state is set here, and the checks below can only turn it off. The
                    // order therefore matters: any later condition overrides an enabled result.
                    if (ResourceManager.Instance().GetAvailablePriests() < 1 || tradingPortFunctionnality.PortTradeInfo == null || !HaveEnoughResources())
                    {
                        mButtonObject.SetEnabled(false);
                    }
                    else
                    {
                        mButtonObject.SetEnabled(true);
                    }

                    // Don't pop spruce up if no room available
                    if (tradingPortFunctionnality.PortTradeInfo != null)
                    {
                        // A second-set upgrade is refused when the second set is already current
                        // or pending.
                        if (tradingPortFunctionnality.PortTradeInfo.CurrentTrade.ReceiveResourceType == ResourceType.SpruceSecondSet)
                        {
                            if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet
                                || CharacterManager.Instance().GetPendingSpruceUpType() == SpruceType.SpruceType_SecondSet)
                            {
                                mButtonObject.SetEnabled(false);
                            }
                        }

                        // A first-set upgrade is refused when the characters already have, or are
                        // waiting for, the first set or the second set. Together these two checks
                        // block it in either case.
                        if (tradingPortFunctionnality.PortTradeInfo.CurrentTrade.ReceiveResourceType == ResourceType.SpruceFirstSet)
                        {
                            if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet
                                || CharacterManager.Instance().GetPendingSpruceUpType() == SpruceType.SpruceType_SecondSet)
                            {
                                mButtonObject.SetEnabled(false);
                            }
                        }

                        if (tradingPortFunctionnality.PortTradeInfo.CurrentTrade.ReceiveResourceType == ResourceType.SpruceFirstSet)
                        {
                            if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet
                                || CharacterManager.Instance().GetPendingSpruceUpType() == SpruceType.SpruceType_FirstSet)
                            {
                                mButtonObject.SetEnabled(false);
                            }
                        }

                        if (tradingPortFunctionnality.PortTradeInfo.CurrentTrade.ReceiveResourceType == ResourceType.Priest)
                        {
                            // Receiving a priest is refused at the Big Cavern's priest cap. It is
                            // also refused one below the cap when the cavern is already training a
                            // priest that would fill the last slot.
                            if (ResourceManager.Instance().GetPriests() >= (BuildingManager.GetBigCavern().GetBuildingInfo() as BigCavernBuildingInfo).MaximumPriest
                                || LastPriestPending())
                            {
                                mButtonObject.SetEnabled(false);
                            }
                        }

                        if (tradingPortFunctionnality.PortTradeInfo.CurrentTrade.ReceiveResourceType == ResourceType.Worker)
                        {
                            // The same cap test applies to workers, using builders and
                            // MaximumWorker.
                            if (ResourceManager.Instance().GetBuilders() >= (BuildingManager.GetBigCavern().GetBuildingInfo() as BigCavernBuildingInfo).MaximumWorker
                                || LastWorkerPending())
                            {
                                mButtonObject.SetEnabled(false);
                            }
                        }

                        if (tradingPortFunctionnality.PortTradeInfo.CurrentTrade.ReceiveResourceType == ResourceType.FastEgg
                            || tradingPortFunctionnality.PortTradeInfo.CurrentTrade.ReceiveResourceType == ResourceType.SlowEgg
                            || tradingPortFunctionnality.PortTradeInfo.CurrentTrade.ReceiveResourceType == ResourceType.FoodEgg
                            || tradingPortFunctionnality.PortTradeInfo.CurrentTrade.ReceiveResourceType == ResourceType.StoneEgg)
                        {
                            // Egg trades of any kind are refused once the player holds 9 or more
                            // eggs in total.
                            if (ResourceManager.Instance().GetAllEggCount() >= 9)
                            {
                                mButtonObject.SetEnabled(false);
                            }
                        }
                    }

                    // The exchange button is visible only while the port waits with a trade
                    // available. Otherwise it is hidden whatever its enabled state.
                    if (mBuilding.CurrentState.BuildingStateID != Building.BuildingStateID.Wait_PortTradeAvailable
                        || tradingPortFunctionnality.PortTradeInfo == null)
                    {
                        mButtonObject.SetVisible(false);
                    }
                    else
                    {
                        mButtonObject.SetVisible(true);
                    }
                    break;
            }
        }
        // The base class runs last, after this class's visibility and enable settings.
        base.UpdateButtonState();
    }

    /// <summary>
    /// Returns whether the player can pay the give side of the current trade. A food give is
    /// compared with the gold count and a stone give with the stone count, for example 30 food
    /// against 25 gold returns false. None, other give types and a missing functionality all return
    /// false.
    /// </summary>
    private bool HaveEnoughResources()
    {
        Building.TradingPortFunctionnality tradingPortFunctionnality = null;
        if (Building.BaseFunctionnality.GetThisFunctionnality<Building.TradingPortFunctionnality>(mBuilding.BuildingFunctionnality, out tradingPortFunctionnality))
        {
            Building.PortTradeInfos tradeInfo = tradingPortFunctionnality.PortTradeInfo;

            switch (tradeInfo.CurrentTrade.GiveResourceType)
            {
                case ResourceType.None:
                    return false;
                case ResourceType.Food:
                    return ResourceManager.Instance().GetGold() >= tradeInfo.CurrentTrade.GiveResourceCount;
                case ResourceType.Stone:
                    return ResourceManager.Instance().GetStone() >= tradeInfo.CurrentTrade.GiveResourceCount;
                default:
                    // should have return earlier
                    break;
            }
        }
        return false;
    }

    /// <summary>
    /// True when priests stand exactly one below MaximumPriest and the Big Cavern is training a
    /// priest. For example, with a cap of 5, 4 priests plus one in training returns true.
    /// </summary>
    static private bool LastPriestPending()
    {
        return ResourceManager.Instance().GetPriests() == (BuildingManager.GetBigCavern().GetBuildingInfo() as BigCavernBuildingInfo).MaximumPriest - 1 &&
            BuildingManager.GetBigCavern().IsTraining(CharacterType.CharacterType_Priest);
    }

    static private bool LastWorkerPending()
    {
        return ResourceManager.Instance().GetBuilders() == (BuildingManager.GetBigCavern().GetBuildingInfo() as BigCavernBuildingInfo).MaximumWorker - 1 &&
            BuildingManager.GetBigCavern().IsTraining(CharacterType.CharacterType_Worker);
    }

    /// <summary>
    /// Stores the give side of the trade as the building's payload: food goes in the first (gold)
    /// slot and stone in the second. A None give type leaves the payload untouched.
    /// </summary>
    private void ModifyResources()
    {
        Building.TradingPortFunctionnality tradingPortFunctionnality = null;
        if (Building.BaseFunctionnality.GetThisFunctionnality<Building.TradingPortFunctionnality>(mBuilding.BuildingFunctionnality, out tradingPortFunctionnality))
        {
            Building.PortTradeInfos tradeInfo = tradingPortFunctionnality.PortTradeInfo;

            switch (tradeInfo.CurrentTrade.GiveResourceType)
            {
                case ResourceType.None:
                    return;
                case ResourceType.Food:
                    mBuilding.Payload = new ExpensePayload(tradeInfo.CurrentTrade.GiveResourceCount, 0);
                    break;
                case ResourceType.Stone:
                    mBuilding.Payload = new ExpensePayload(0, tradeInfo.CurrentTrade.GiveResourceCount);
                    break;
            }
        }
    }

    /// <summary>
    /// Adds the give side to the popup: food appears as GoldCost and stone as StoneCost.
    /// </summary>
    private void SetTradePopUpCost()
    {
        Building.TradingPortFunctionnality tradingPortFunctionnality = null;
        if (Building.BaseFunctionnality.GetThisFunctionnality<Building.TradingPortFunctionnality>(mBuilding.BuildingFunctionnality, out tradingPortFunctionnality))
        {
            Building.PortTradeInfos tradeInfo = tradingPortFunctionnality.PortTradeInfo;

            switch (tradeInfo.CurrentTrade.GiveResourceType)
            {
                case ResourceType.None:
                    return;
                case ResourceType.Food:
                    mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.GoldCost, tradeInfo.CurrentTrade.GiveResourceCount);
                    break;
                case ResourceType.Stone:
                    mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.StoneCost, tradeInfo.CurrentTrade.GiveResourceCount);
                    break;
            }
        }
    }

    /// <summary>
    /// Adds the receive side to the popup, mapping each ResourceType to its matching production
    /// entry. None and unlisted types add nothing.
    /// </summary>
    private void SetTradePopUpInReturn()
    {
        Building.TradingPortFunctionnality tradingPortFunctionnality = null;
        if (Building.BaseFunctionnality.GetThisFunctionnality<Building.TradingPortFunctionnality>(mBuilding.BuildingFunctionnality, out tradingPortFunctionnality))
        {
            Building.PortTradeInfos tradeInfo = tradingPortFunctionnality.PortTradeInfo;

            switch (tradeInfo.CurrentTrade.ReceiveResourceType)
            {
                case ResourceType.None:
                    break;
                case ResourceType.Food:
                    mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.GoldProduction, tradeInfo.CurrentTrade.ReceiveResourceCount);
                    break;
                case ResourceType.Stone:
                    mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.StoneProduction, tradeInfo.CurrentTrade.ReceiveResourceCount);
                    break;
                case ResourceType.SpruceSecondSet:
                    mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.SecondSetSpruce, tradeInfo.CurrentTrade.ReceiveResourceCount);
                    break;
                case ResourceType.SpruceFirstSet:
                    mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.FirstSetSpruce, tradeInfo.CurrentTrade.ReceiveResourceCount);
                    break;
                case ResourceType.Worker:
                    mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.WorkerProduction, tradeInfo.CurrentTrade.ReceiveResourceCount);
                    break;
                case ResourceType.Priest:
                    mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.PriestProduction, tradeInfo.CurrentTrade.ReceiveResourceCount);
                    break;
                case ResourceType.FoodEgg:
                    mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.FoodEggProduction, tradeInfo.CurrentTrade.ReceiveResourceCount);
                    break;
                case ResourceType.StoneEgg:
                    mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.StoneEggProduction, tradeInfo.CurrentTrade.ReceiveResourceCount);
                    break;
                case ResourceType.SlowEgg:
                    mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.SlowEggProduction, tradeInfo.CurrentTrade.ReceiveResourceCount);
                    break;
                case ResourceType.FastEgg:
                    mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.FastEggProduction, tradeInfo.CurrentTrade.ReceiveResourceCount);
                    break;
            }
        }
    }

    private void OnButtonClicked()
    {
        // The sound, the menu refresh and the scenario trigger all happen only when the port
        // functionality exists. A building without one ignores the click.
        if (mButtonObject.ButtonIsEnable)
        {
            Building.TradingPortFunctionnality tradingPortFunctionnality = null;
            if (Building.BaseFunctionnality.GetThisFunctionnality<Building.TradingPortFunctionnality>(mBuilding.BuildingFunctionnality, out tradingPortFunctionnality))
            {
                AudioManager.PlaySFX("011_gui_button_click");

                switch (mButtonObject.mAssociatedAction)
                {
                    case "activate_port":
                        Character.ActionType activateFormerAction = new PriestCharacter.CharacterAction_Priest_ActivatePort();
                        mBuilding.SetCharacterActionOnBuilding(activateFormerAction);
                        // The activation gold is stored as the payload before the priest is
                        // dispatched with the same action instance.
                        mBuilding.Payload = new ExpensePayload((mBuilding.GetBuildingInfo() as PortBuildingInfo).ActivationCostInGold, 0);
                        CharacterManager.Instance().DispatchCharacter(CharacterType.CharacterType_Priest, activateFormerAction, 1, mMenu.GetCurrentBuildingID());
                        break;
                    case "exchange_port":
                        if (tradingPortFunctionnality.PortTradeInfo != null)
                        {
                            // Marking the spruce-up as pending right away makes UpdateButtonState
                            // refuse a second spruce trade while this one is on its way.
                            if (tradingPortFunctionnality.PortTradeInfo.CurrentTrade.ReceiveResourceType == ResourceType.SpruceFirstSet)
                            {
                                CharacterManager.Instance().SetPendingSpruceUpType(SpruceType.SpruceType_FirstSet);
                            }
                            else if (tradingPortFunctionnality.PortTradeInfo.CurrentTrade.ReceiveResourceType == ResourceType.SpruceSecondSet)
                            {
                                CharacterManager.Instance().SetPendingSpruceUpType(SpruceType.SpruceType_SecondSet);
                            }
                            Character.ActionType portFormerAction = new PriestCharacter.CharacterAction_Priest_ExchangePort();
                            mBuilding.SetCharacterActionOnBuilding(portFormerAction);
                            // The payload is set after the action is attached and before the
                            // priest is dispatched.
                            ModifyResources();
                            CharacterManager.Instance().DispatchCharacter(CharacterType.CharacterType_Priest, portFormerAction, 1, mMenu.GetCurrentBuildingID());
                        }
                        break;
                }

                mMenu.UpdateMenu();

                // After any click the menu switches to the button's own sub-menu ID.
                mMenu.SetCurrentMenu(gameObject.GetComponent<Button>().mSubMenuID);

                ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.MenuClicked(mButtonObject));
            }
        }
    }

    public override void OnButtonInfo()
    {
        if (mButtonObject.mHasResourcePopup)
        {
            Building.TradingPortFunctionnality tradingPortFunctionnality = null;
            if (Building.BaseFunctionnality.GetThisFunctionnality<Building.TradingPortFunctionnality>(mBuilding.BuildingFunctionnality, out tradingPortFunctionnality))
            {
                mMenu.mResourcePopup.SetPosition(new Vector2(mButtonObject.ScreenPosition.x, mButtonObject.ScreenPosition.y + -122));

                switch (mButtonObject.mAssociatedAction)
                {
                    case "exchange_port":
                        if (tradingPortFunctionnality.PortTradeInfo != null)
                        {
                            // The exchange popup is reset first, because only the entries for the
                            // current trade's give and receive types are set. Values left from an
                            // earlier trade would otherwise remain.
                            mMenu.mResourcePopup.ResetValue();
                            mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.PriestCost, 1);
                            SetTradePopUpCost();
                            SetTradePopUpInReturn();
                            mMenu.mResourcePopup.SetTitle("EXCHANGE");
                            mMenu.mResourcePopup.ShowPopup(true);
                        }
                        break;
                    case "activate_port":
                        mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.PriestCost, 1);
                        mMenu.mResourcePopup.SetValue(ResourcePopup.ResourceItem.GoldCost, (mBuilding.GetBuildingInfo() as PortBuildingInfo).ActivationCostInGold);
                        mMenu.mResourcePopup.SetTitle("ACTIVATE");
                        mMenu.mResourcePopup.ShowPopup(true);
                        break;
                }
            }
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
