/*
 * Specializes the generic character for priests: it binds animations per spruce type and decides,
 * when a timed action ends, what gold to carry and whether a priest is released back to the
 * ResourceManager pool. The nested action types supply the per-action behaviour the character
 * delegates to: a numeric Type, a duration read from the destination's building info, and a
 * waiting update that starts the building's action, plays an animation and adds an animal. On most
 * actions only the character whose mCharacterID is 0 starts the building action. The AddGold
 * overrides route returned gold into the big cavern through FoodChanged, with extra objective or
 * achievement events for some actions.
 */
using System;
using UnityEngine;

//!Provide all priest-dedicated code for the character
public class PriestCharacter : Character
{
    public PriestCharacter()
        : base()
    {
    }

    public override void Start()
    {
        base.Start();

        // Runs after base.Start, then applies the speed for the spruce type currently held by
        // CharacterManager.
        SetCurrentSpruceUpSpeed(CharacterManager.Instance().GetCurrentSpruceType());
    }

    /// <summary>
    /// Clears the helper and rebuilds every binding. Only run and walk depend on the spruce type.
    /// For a spruce type other than the three handled cases, no run or walk binding is added. All
    /// other actions always use the plain woman sprite.
    /// </summary>
    protected override void InitAnimationHelper(SpruceType SpruceType, ref CharacterAnimationBindingHelper AnimationHelper)
    {
        AnimationHelper.ResetHelper();
        // This hidden sprite is shared by the idle, dance and all priest work bindings below, even
        // when a mount sprite handles movement.
        Sprite woman = SpriteSet.InstanciateAnimatedSprite("woman", true);
        woman.hidden = true;

        switch (SpruceType)
        {
            case SpruceType.SpruceType_None:
                AnimationHelper.AddAnimationAction(AnimationAction.Generic_Run, "run", woman, 15);
                AnimationHelper.AddAnimationAction(AnimationAction.Generic_Walk, "walk", woman, 15);
                break;
            case SpruceType.SpruceType_FirstSet:
                // Each mount case creates its own hidden sprite instance, so every call to this
                // method makes new sprites.
                Sprite womanMamoth = SpriteSet.InstanciateAnimatedSprite("mamothwoman", true);
                womanMamoth.hidden = true;
                AnimationHelper.AddAnimationAction(AnimationAction.Generic_Run, "run", womanMamoth, 15);
                AnimationHelper.AddAnimationAction(AnimationAction.Generic_Walk, "walk", womanMamoth, 15);
                break;
            case SpruceType.SpruceType_SecondSet:
                Sprite ostrich = SpriteSet.InstanciateAnimatedSprite("ostrich", true);
                ostrich.hidden = true;
                AnimationHelper.AddAnimationAction(AnimationAction.Generic_Run, "run", ostrich, 15);
                AnimationHelper.AddAnimationAction(AnimationAction.Generic_Walk, "walk", ostrich, 15);
                break;
        }


        // These bindings follow the switch, so they are added for every spruce type.
        AnimationHelper.AddAnimationAction(AnimationAction.Generic_Idle, "idle", woman, 8);
        AnimationHelper.AddAnimationAction(AnimationAction.Generic_EndDance, "enddance", woman, 8);

        AnimationHelper.AddAnimationAction(AnimationAction.Priest_Collect, "collect", woman, 1);
        AnimationHelper.AddAnimationAction(AnimationAction.Priest_PayNomad, "feeding", woman, 15);
        // ActivatePort is bound to the "talk" clip under a group. The next two lines add
        // ExchangePort and TradeMarket to that same group rather than binding clips of their own.
        AnimationHelper.AddAnimationAction(AnimationAction.Priest_ActivatePort, AnimationGroup.Priest_ActivatePort_ExchangePort_TradeMarket, "talk", woman, 1);
        AnimationHelper.AddAnimationToGroup(AnimationAction.Priest_ExchangePort, AnimationGroup.Priest_ActivatePort_ExchangePort_TradeMarket);
        AnimationHelper.AddAnimationToGroup(AnimationAction.Priest_TradeMarket, AnimationGroup.Priest_ActivatePort_ExchangePort_TradeMarket);

        AnimationHelper.AddAnimationAction(AnimationAction.Priest_CollectEgg, "collectegg", woman, 1);
    }

    public override CharacterType GetCharacterType()
    {
        return CharacterType.CharacterType_Priest;
    }

    /// <summary>
    /// Cancelling returns one priest to the pool, whichever action was in progress.
    /// </summary>
    protected override void CancelActionSpecific()
    {
        ResourceManager.Instance().FreePriests(1);
    }

    protected override void UpdateCharacterSkin()
    {
    }

    protected override void UpdateDance()
    {
        // Dance updates always play the end-dance animation facing Bottom, through the random
        // playback call.
        PlayAnimRandom(AnimationAction.Generic_EndDance,CharacterDirection.Bottom);
    }

    /// <summary>
    /// Sends the character home. It builds a path from the destination to the big cavern, fires the
    /// action-done trigger, switches to the running-back-home state and removes idle animals.
    /// </summary>
    protected override void TimedActionFinished()
    {
        mPath = CalculatePathToDestination(mDestinationLocation, GetBigCavernLocation());
        ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.CharacterActionDone(this));
        State = new CharacterStateRunning_Backhome();
        RemoveAllIdleAnimals();

        // Only a smoker destination gets its payload set here, from the bank functionality's
        // collected gold. If that functionality is not found, the payload is left as it was.
        if (mDestination.GetBuildingInfo().buildingTypeID == BuildingTypeID.smoker)
        {
            Building.BankingFunctionnality BankFunc;
            if (Building.BaseFunctionnality.GetThisFunctionnality<Building.BankingFunctionnality>(mDestination.BuildingFunctionnality, out BankFunc))
                Payload = new IncomePayload(BankFunc.CollectGoldFromSmoker(), 0);
        }
        // Only Pay_Nomad, ActivatePort and an egg harvest with nothing carried release the priest
        // here. The other actions, and an egg harvest that carries stuff, leave that to
        // FreeCharacter.
        if (Action is CharacterAction_Pay_Nomad)
            ResourceManager.Instance().FreePriests(1);
        if (Action is CharacterAction_Priest_ActivatePort)
            ResourceManager.Instance().FreePriests(1);
        if (Action is CharacterAction_HarvestEgg && !CarriesStuff)
            ResourceManager.Instance().FreePriests(1);
    }

    /// <summary>
    /// Does something only when the character carries stuff. It then sends the action-done trigger
    /// and releases one priest, which covers the carrying cases that TimedActionFinished skipped.
    /// </summary>
    protected override void FreeCharacter()
    {
        if (CarriesStuff)
        {
            ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.CharacterActionDone(this));
            ResourceManager.Instance().FreePriests(1);
        }
    }

    protected override AnimationAction GetMovementAnimationAction()
    {
        // A priest walks only when carrying stuff on the way home. Example: empty-handed and
        // heading home gives Run, and carrying to the destination also gives Run.
        if (CarriesStuff && State is CharacterStateRunning_Backhome)
            return AnimationAction.Generic_Walk;
        return AnimationAction.Generic_Run;
    }

    protected override bool IsStateNeedIdleAnimal(ActionType.CharacterAction CharacterAction)
    {
        // Every action is treated as needing an idle animal.
        return true;
    }

    protected override Sprite GetMountsprite()
    {
        // Creates a new mount sprite on each call, for the current spruce type. It returns null
        // for SpruceType_None or any other value, so callers must handle a missing mount.
        switch (CharacterManager.Instance().GetCurrentSpruceType())
        {
            case SpruceType.SpruceType_FirstSet:
                return SpriteSet.InstanciateAnimatedSprite("mamothwoman", true);
            case SpruceType.SpruceType_SecondSet:
                return SpriteSet.InstanciateAnimatedSprite("ostrich", true);
            default:
                return null;
        }
    }
   
    /// <summary>
    /// Base for all priest actions. Its waiting update starts the building's Collect action and
    /// plays the collect animation facing Top. CharacterAction_Collect and
    /// CharacterAction_Collect_Smoker use it without overriding.
    /// </summary>
    public abstract class PriestActionType : ActionType
    {
        protected PriestActionType()
        {

        }
        public override void UpdateWaitingCharacter(Character sender)
        {
            // The sender is expected to be a PriestCharacter; the cast yields null otherwise.
            PriestCharacter ThisCharacter = sender as PriestCharacter;
            // Only the character with ID 0 starts the building action and leaves the suspect list.
            // Every waiting character still plays the animation and gets an animal.
            if (ThisCharacter.mCharacterID == 0)
            {
                ThisCharacter.mDestination.StartAction(Building.BuildingAction.Collect);
                BigBrother.Instance().RemoveCharacterToSuspectList(sender);
            }

            ThisCharacter.PlayAnim(AnimationAction.Priest_Collect, CharacterDirection.Top, true);
            AddAnimalIfNeeded(sender);
        }
    }

    public class CharacterAction_Pay_Nomad : PriestActionType
    {
        public CharacterAction_Pay_Nomad()
        {
        }

        public override int Type
        {
            get { return 3001; }
        }

        /// <summary>
        /// The offsets come in negated pairs: Bottom (10,-32) against Top (-10,32), and Right
        /// (-47,-10) against Left (47,10). Any other direction gets no offset.
        /// </summary>
        public override Vector2 GetPositionOffset(CharacterDirection dirAnim)
        {
            switch (dirAnim)
            {
                case CharacterDirection.Bottom:
                    return new Vector2(10, -32);
                case CharacterDirection.Right:
                    return new Vector2(-47, -10);
                case CharacterDirection.Left:
                    return new Vector2(47, 10);
                case CharacterDirection.Top:
                    return new Vector2(-10, 32);
                default:
                    return Vector2.zero;
            }
        }

        public override void UpdateActionDuration(Character sender)
        {
            PriestCharacter ThisCharacter = sender as PriestCharacter;
            // The duration comes from the destination's TimeToCollectInSeconds, the same field the
            // collect actions use.
            ThisCharacter.mActionDuration = ThisCharacter.mDestination.GetBuildingInfo().TimeToCollectInSeconds;
        }

        public override void UpdateWaitingCharacter(Character sender)
        {
            PriestCharacter ThisCharacter = sender as PriestCharacter;
            if (ThisCharacter.mCharacterID == 0)
            {
                // Paying a nomad starts the Demolish action on the destination building, not
                // Collect.
                ThisCharacter.mDestination.StartAction(Building.BuildingAction.Demolish);
                BigBrother.Instance().RemoveCharacterToSuspectList(sender);
            }

            Vector2 Dir;
            Vector2 TargetedBuildingScreenPos = Grid.Instance().GetScreenCenterPosition(ThisCharacter.mDestination.GridPosX, ThisCharacter.mDestination.GridPosY);
            // The direction is worked out from the character's position with mOffset removed to
            // the building's screen centre. The same direction drives both the priest's animation
            // and the nomad's, so the two face each other consistently.
            CharacterDirection AnimDir = GetDirection(ThisCharacter.CenterPosition - ThisCharacter.mOffset, TargetedBuildingScreenPos, out Dir);
            ThisCharacter.PlayAnim(AnimationAction.Priest_PayNomad, AnimDir, true);
            Building.ObstacleFunctionnality Obstacle;
            // The nomad animation plays only if the destination has obstacle functionality;
            // otherwise only the priest animates.
            if (Building.BaseFunctionnality.GetThisFunctionnality<Building.ObstacleFunctionnality>(ThisCharacter.mDestination.BuildingFunctionnality, out Obstacle))
                Obstacle.PlayNomadAnim(AnimDir);

            AddAnimalIfNeeded(sender);
        }
    }

    public class CharacterAction_Collect : PriestActionType
    {
        public CharacterAction_Collect()
        {
        }

        public override int Type
        {
            get { return 2003; }
        }

        public override void BeginDispatch(Character sender)
        {
            PriestCharacter ThisCharacter = sender as PriestCharacter;
            // The payload is fixed at dispatch from the building's CollectedGold at that moment,
            // and the building's icon is removed at the same time.
            ThisCharacter.Payload = new IncomePayload(ThisCharacter.mDestination.GetBuildingInfo().CollectedGold, 0);
            ThisCharacter.mDestination.RemoveIcon();
        }

        public override void UpdateActionDuration(Character sender)
        {
            PriestCharacter ThisCharacter = sender as PriestCharacter;
            ThisCharacter.mActionDuration = ThisCharacter.mDestination.GetBuildingInfo().TimeToCollectInSeconds;
        }

    }
    public class CharacterAction_HarvestEgg : PriestActionType
    {
        public CharacterAction_HarvestEgg()
        {
        }

        public override int Type
        {
            get { return 2005; }
        }

        /// <summary>
        /// Works like the base waiting update, but character 0 also plays the harvest sound and
        /// starts Harvest. The animation is the egg-collect one.
        /// </summary>
        public override void UpdateWaitingCharacter(Character sender)
        {
            PriestCharacter ThisCharacter = sender as PriestCharacter;
            if (ThisCharacter.mCharacterID == 0)
            {
                AudioManager.PlaySFX("042_egg_harvest");
                ThisCharacter.mDestination.StartAction(Building.BuildingAction.Harvest);
                BigBrother.Instance().RemoveCharacterToSuspectList(sender);
            }
            ThisCharacter.PlayAnim(AnimationAction.Priest_CollectEgg, CharacterDirection.Top, true);
            AddAnimalIfNeeded(sender);
        }

        /// <summary>
        /// Left empty, so an egg harvest sets no payload at dispatch.
        /// </summary>
        public override void BeginDispatch(Character sender)
        {
        }

        public override void UpdateActionDuration(Character sender)
        {
            PriestCharacter ThisCharacter = sender as PriestCharacter;
            ThisCharacter.mActionDuration = ThisCharacter.mDestination.GetBuildingInfo().TimeToCollectInSeconds;
        }
    }

    public class CharacterAction_Collect_Smoker : PriestActionType
    {
        public CharacterAction_Collect_Smoker()
        {
        }

        public override int Type
        {
            get { return 2004; }
        }

        /// <summary>
        /// Gold returned from the smoker is added through FoodChanged, then reported to objectives
        /// as temple gold and to achievements as a bank withdrawal. The amount comes from the
        /// payload built in TimedActionFinished.
        /// </summary>
        protected override void AddGold(Building bigCavern, int gold)
        {
            bigCavern.FoodChanged(gold, false);
            ObjectiveEventManager.Instance().OnEventXGoldFromTemple(gold);
            AchievementManager.Instance().EventOnBankWithdrawal();
        }

        public override void UpdateActionDuration(Character sender)
        {
            PriestCharacter ThisCharacter = sender as PriestCharacter;
            ThisCharacter.mActionDuration = ThisCharacter.mDestination.GetBuildingInfo().TimeToCollectInSeconds;
        }
    }
    
    /// <summary>
    /// Base for market and port actions. It changes the waiting update to Trade with the
    /// TradeMarket animation, and AddGold to a plain FoodChanged with no events.
    /// </summary>
    public abstract class PriestTradeActionType : PriestActionType
    {
        protected PriestTradeActionType()
        {
        }

        /// <summary>
        /// Sets both the payload gold and the duration. The destination's building info must be a
        /// MarketBuildingInfo, because the `as` cast gives null for any other type.
        /// </summary>
        public static void UpdateTradeActionDuration(PriestCharacter sender, int gold)
        {
            sender.Payload = new IncomePayload(gold, 0);
            sender.mActionDuration = (sender.mDestination.GetBuildingInfo() as MarketBuildingInfo).TimeToCollectInSeconds;
        }

        /// <summary>
        /// Sets only the duration, from a PortBuildingInfo. The amount and type arguments are not
        /// read.
        /// </summary>
        public static void UpdatePortTradeActionDuration(PriestCharacter sender, int amount, ResourceType type)
        {
            sender.mActionDuration = (sender.mDestination.GetBuildingInfo() as PortBuildingInfo).TimeToExchangeInSeconds;
        }

        public override void UpdateWaitingCharacter(Character sender)
        {
            PriestCharacter ThisCharacter = sender as PriestCharacter;
            if (ThisCharacter.mCharacterID == 0)
            {
                ThisCharacter.mDestination.StartAction(Building.BuildingAction.Trade);
                BigBrother.Instance().RemoveCharacterToSuspectList(sender);
            }
            ThisCharacter.PlayAnim(AnimationAction.Priest_TradeMarket, CharacterDirection.Top, true);
            AddAnimalIfNeeded(sender);
        }

        protected override void AddGold(Building bigCavern, int gold)
        {
            bigCavern.FoodChanged(gold, false);
        }
    }

    /// <summary>
    /// The first trade level carries Trade_1_Gold. If the destination has no trading-market
    /// functionality, neither the payload nor the duration is updated. Levels 2 and 3 differ only
    /// in their Type and in the Trade_2_Gold and Trade_3_Gold fields.
    /// </summary>
    public class CharacterAction_PriestTrade_Level1 : PriestTradeActionType
    {
        public override int Type
        {
            get { return 2006; }
        }

        public override void UpdateActionDuration(Character sender)
        {
            PriestCharacter ThisCharacter = sender as PriestCharacter;
            Building.TradingMarketFunctionnality MarketTradingFunc;
            if (Building.BaseFunctionnality.GetThisFunctionnality<Building.TradingMarketFunctionnality>(ThisCharacter.mDestination.BuildingFunctionnality, out MarketTradingFunc))
                UpdateTradeActionDuration(ThisCharacter, MarketTradingFunc.MarketTradeInfo.Trade_1_Gold);
        }

        protected override void AddGold(Building bigCavern, int gold)
        {
            // Adds the gold, then reports it to objectives as market gold, which the inherited
            // AddGold does not do.
            bigCavern.FoodChanged(gold, false);
            ObjectiveEventManager.Instance().OnEventXGoldFromMarket(gold);
        }
    }

    public class CharacterAction_PriestTrade_Level2 : PriestTradeActionType
    {
        public override int Type
        {
            get { return 2007; }
        }

        public override void UpdateActionDuration(Character sender)
        {
            PriestCharacter ThisCharacter = sender as PriestCharacter;
            Building.TradingMarketFunctionnality MarketTradingFunc;
            if (Building.BaseFunctionnality.GetThisFunctionnality<Building.TradingMarketFunctionnality>(ThisCharacter.mDestination.BuildingFunctionnality, out MarketTradingFunc))
                UpdateTradeActionDuration(ThisCharacter, MarketTradingFunc.MarketTradeInfo.Trade_2_Gold);
        }

        protected override void AddGold(Building bigCavern, int gold)
        {
            bigCavern.FoodChanged(gold, false);
            ObjectiveEventManager.Instance().OnEventXGoldFromMarket(gold);
        }
   
    }
    public class CharacterAction_PriestTrade_Level3 : PriestTradeActionType
    {
        public override int Type
        {
            get { return 2008; }
        }

        public override void UpdateActionDuration(Character sender)
        {
            PriestCharacter ThisCharacter = sender as PriestCharacter;
            Building.TradingMarketFunctionnality MarketTradingFunc;
            if (Building.BaseFunctionnality.GetThisFunctionnality<Building.TradingMarketFunctionnality>(ThisCharacter.mDestination.BuildingFunctionnality, out MarketTradingFunc))
                UpdateTradeActionDuration(ThisCharacter, MarketTradingFunc.MarketTradeInfo.Trade_3_Gold);
        }

        protected override void AddGold(Building bigCavern, int gold)
        {
            bigCavern.FoodChanged(gold, false);
            ObjectiveEventManager.Instance().OnEventXGoldFromMarket(gold);
        }
   
    }

    /// <summary>
    /// Activating a port uses the port's TimeToActivateInSeconds, and character 0 starts
    /// ActivatePort. It keeps the inherited AddGold, and its priest is released in
    /// TimedActionFinished.
    /// </summary>
    public class CharacterAction_Priest_ActivatePort : PriestTradeActionType
    {
        public override int Type
        {
            get { return 8001; }
        }

        public override void UpdateActionDuration(Character sender)
        {
            PriestCharacter ThisCharacter = sender as PriestCharacter;
            ThisCharacter.mActionDuration = (ThisCharacter.mDestination.GetBuildingInfo() as PortBuildingInfo).TimeToActivateInSeconds;
        }

        public override void UpdateWaitingCharacter(Character sender)
        {
            PriestCharacter ThisCharacter = sender as PriestCharacter;
            if (ThisCharacter.mCharacterID == 0)
            {
                ThisCharacter.mDestination.StartAction(Building.BuildingAction.ActivatePort);
                BigBrother.Instance().RemoveCharacterToSuspectList(sender);
            }
            ThisCharacter.PlayAnim(AnimationAction.Priest_ActivatePort, CharacterDirection.Top, true);
            AddAnimalIfNeeded(sender);
        }

    }
    public class CharacterAction_Priest_ExchangePort : PriestTradeActionType
    {
        public override int Type
        {
            get { return 8002; }
        }

        public override void UpdateActionDuration(Character sender)
        {
            PriestCharacter ThisCharacter = sender as PriestCharacter;
            ThisCharacter.mActionDuration = (ThisCharacter.mDestination.GetBuildingInfo() as PortBuildingInfo).TimeToExchangeInSeconds;
        }

        /// <summary>
        /// Unlike the other actions, it starts Trade and removes the sender from the suspect list
        /// for every waiting character, with no check on mCharacterID.
        /// </summary>
        public override void UpdateWaitingCharacter(Character sender)
        {
            PriestCharacter ThisCharacter = sender as PriestCharacter;

            ThisCharacter.mDestination.StartAction(Building.BuildingAction.Trade);
            BigBrother.Instance().RemoveCharacterToSuspectList(sender);

            ThisCharacter.PlayAnim(AnimationAction.Priest_ExchangePort, CharacterDirection.Top, true);
            AddAnimalIfNeeded(sender);
        }

    }
}
