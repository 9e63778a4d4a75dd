/*
 * Runs building behaviour as a state machine: each building holds one state object, and
 * BuildingStateMachine swaps it for a new one and handles exit, transition history and entry in a
 * fixed order. The timed states shown (port trading, sprucing up, training) start a Timer on
 * entry, compare its elapsed time against a duration read from the building's info, and switch
 * state once that duration is reached. Callers either name an exact BuildingStateID or a
 * BuildingStateFamilyID, which the private lookups below resolve to a concrete ID from the
 * building's type. SpruceUpState and TrainingState save their chosen option and timer as
 * '@'-separated fields after the base state's own serialized text.
 */
using UnityEngine;
using System;
using System.Text;

public partial class Building : MonoBehaviour {

    public partial class PortTradingState : BaseBuildingState
    {
        /// <summary>
        /// Returns the trade's completion as elapsed seconds over the trade duration, clamped to
        /// 0..1; for example 15 s elapsed of a 60 s trade gives 0.25, and 90 s gives 1. A zero
        /// duration returns 0 instead of dividing by zero.
        /// </summary>
        public override float GetProgress()
        {
            if (mTradeDuration != 0)
            {
                return Mathf.Clamp01(((float)mTradeTimer.getTime()) / mTradeDuration);
            }
            return 0f;
        }

        public override void EnterState()
        {

            // Looks up the port functionality on the owning building; the result is kept in
            // mPortFunctionnality so UpdateState and ExitState can reach the same sprite and
            // audio.
            Building.BaseFunctionnality.GetThisFunctionnality<TradingPortFunctionnality>(mOwner.BuildingFunctionnality, out mPortFunctionnality);
            if (mPortFunctionnality != null)
            {
                // The trader sprite is created at scale 1.0 only when none exists yet, so
                // re-entering the state reuses the sprite left from an earlier trade.
                if (mPortFunctionnality.TraderSprite == null)
                {
                    mPortFunctionnality.InstanciateTradeSprite(1.0f);
                }

                mPortFunctionnality.TraderSprite.PlayAnim("talk_bottom", true);
                // The looping sound handle is stored on the functionality so UpdateState can fade
                // it out when the trade ends.
                mPortFunctionnality.TraderAudio = AudioManager.PlayLoopingSFX("070_trade_talk");
            }

            base.EnterState();

            if (mOwner.mBuildingInfo is PortBuildingInfo)
            {
                // The duration comes only from PortBuildingInfo; with any other info type it keeps
                // its previous value, which is 0 on a new state, and GetProgress then reports 0.
                mTradeDuration = ((PortBuildingInfo)(mOwner.mBuildingInfo)).TimeToExchangeInSeconds;
            }

            // The timer is started only if it is not already running, so a timer that is running
            // keeps its elapsed time instead of restarting from zero.
            if (!mTradeTimer.IsTimerRunning())
            {
                mTradeTimer.startTime();
            }
        }

        /// <summary>
        /// Called by SwitchState before the next state enters; StopTrade runs on the functionality,
        /// and the reference is then dropped so this state no longer holds the port after leaving.
        /// </summary>
        public override void ExitState()
        {
            base.ExitState();
            if (mPortFunctionnality != null)
            {
                mPortFunctionnality.StopTrade();
            }
            mPortFunctionnality = null;
        }

        public override void UpdateState()
        {
            // The timer advances once per update, and the trade completes on the first update
            // where elapsed time is strictly greater than the duration.
            mTradeTimer.Update();

            if (mTradeTimer.getTime() > mTradeDuration)
            {
                // Fades the looping trade talk sound over 0.1 s before the trade result is
                // applied.
                AudioManager.FadeOutAndDestroyLoopingSFX(mPortFunctionnality.TraderAudio, 0.1f);

                mPortFunctionnality.ApplyTrade();

                // Adds a tween to the trader sprite's object that fades its alpha to 0 linearly
                // over 0.5 s with no delay and no looping, so the trader disappears after the
                // deal.
                UnityTween tween = mPortFunctionnality.TraderSprite.GetGameObject().AddComponent<UnityTween>();
                tween.spriteAlphas = new TweenSpriteAlphaObject[1];
                TweenSpriteAlphaObject tweenSpriteAlpha = new TweenSpriteAlphaObject(mPortFunctionnality.TraderSprite);
                tweenSpriteAlpha.delay = 0;
                tweenSpriteAlpha.ease = Ease.Linear;
                tweenSpriteAlpha.totalTime = 0.5f;
                tweenSpriteAlpha.tweenValue = 0;
                tween.spriteAlphas[0] = tweenSpriteAlpha;
                tween.loopArray = false;

                // The ship flag is cleared before switching, so the waiting-for-boat state begins
                // with no ship started.
                mPortFunctionnality.IsShipStarted = false;
                // SwitchState calls this state's ExitState, which stops the trade and sets
                // mPortFunctionnality to null, so nothing after this call may use that field.
                BuildingStateMachine.SwitchState(BuildingStateID.WaitBoat_Port, mOwner, null);


                // Objective and achievement notifications are sent only once per completed trade,
                // after the building has already moved to the waiting-for-boat state.
                ObjectiveEventManager.Instance().OnEventPortDeal();
                AchievementManager.Instance().EventOnDealWithPort();
            }
        }
    }

    /// <summary>
    /// Timed state in which the big cavern pays for and applies a character set upgrade; the chosen
    /// set arrives in BigCavernTransitionData, and SpruceUpFinished applies the cost and the new
    /// look once the timer reaches the set's duration.
    /// </summary>
    public class SpruceUpState : BaseBuildingState {

        public SpruceUpState(Building Owner)
            : base (Owner) {
            mBuildingStateID = BuildingStateID.SpruceUp;
        }

        // [MODEL]
        private SpruceType mSprucingType;
        /// <summary>
        /// Exposes the set being applied; only this class can change it, through EnterState, a
        /// restore or a cancel.
        /// </summary>
        public SpruceType SprucingUpCharacter {
            get {
                return mSprucingType;
            }
            private set {
                mSprucingType = value;
            }
        }
        /// <summary>
        /// Seconds needed for the chosen set, read from BigCavernBuildingInfo in EnterState; it is
        /// not part of the serialized string.
        /// </summary>
        private float mSprucingDuration;
        /// <summary>
        /// Elapsed-time source for progress and completion; it is saved and restored with the
        /// state.
        /// </summary>
        private Timer mSprucingTimer = new Timer();

        /// <summary>
        /// Produces the base state's text, then '@', the set name, '@' and the timer text;
        /// RestoreValues reads those last two fields by position.
        /// </summary>
        public override string Serialize() {
            StringBuilder sBuilder = new StringBuilder(256);

            sBuilder.Append(base.Serialize());
            sBuilder.Append('@');

            sBuilder.Append(this.mSprucingType.ToString());
            sBuilder.Append('@');

            sBuilder.Append(mSprucingTimer.Serialize());

            return sBuilder.ToString();
        }

        protected override void RestoreValues(string s) {
            base.RestoreValues(s);

            // The whole string is split, so the set is expected at field 2 and the timer at field
            // 3; this relies on the base part taking exactly fields 0 and 1, and on the timer text
            // holding no '@'.
            string[] myData = s.Split('@');

            // The saved set name is converted back to SpruceType through TypeConverter and an int
            // cast.
            this.mSprucingType = (SpruceType)(int)TypeConverter.ConvertType(myData[2], typeof(SpruceType));

            this.mSprucingTimer.Deserialize(myData[3]);
        }

        /// <summary>
        /// Same ratio as the other timed states: elapsed over duration, clamped to 0..1, or 0 when
        /// the duration is 0.
        /// </summary>
        public override float GetProgress() {
            if (mSprucingDuration != 0)
            {
                return Mathf.Clamp01(((float)mSprucingTimer.getTime()) / mSprucingDuration);
            }
            return 0;
        }

        /// <summary>
        /// Only Cancel is handled; other actions are ignored. Cancelling resets the set to none and
        /// returns to the idle family without running SpruceUpFinished, so no characters are
        /// spruced here and the payload is not applied.
        /// </summary>
        public override void StartAction(BuildingAction BuildingAction) {
            if (BuildingAction == BuildingAction.Cancel) {
                mSprucingType = SpruceType.SpruceType_None;

                BuildingStateMachine.SwitchState(BuildingStateFamilyID.Idle, mOwner, null);
            }
        }

        public override void EnterState() {
            // Setup runs only when the transition data is BigCavernTransitionData and the building
            // info is BigCavernBuildingInfo; otherwise the previous set, payload and duration stay
            // as they were.
            if (mTransitionData is BigCavernTransitionData)
            {
                BigCavernTransitionData bigCavernTransitionData = (mTransitionData as BigCavernTransitionData);
                mSprucingType = ((BigCavernTransitionData)bigCavernTransitionData).mySprucingType;
                if (mOwner.mBuildingInfo is BigCavernBuildingInfo)
                {
                    // Each set stores its own cost as an ExpensePayload on the owner and takes its
                    // own duration from the cavern info. Any other value logs a warning and leaves
                    // the duration at 0 on a new state, so UpdateState's >= check passes as soon
                    // as the timer reports 0 or more.
                    switch (mSprucingType)
                    {
                        case SpruceType.SpruceType_SecondSet: 
                            mOwner.Payload = new ExpensePayload(((BigCavernBuildingInfo)(mOwner.mBuildingInfo)).SecondSetCost, 0, EggType.None);
                            mSprucingDuration = ((BigCavernBuildingInfo)(mOwner.mBuildingInfo)).TimeToSpruceToSecondSet;
                            break;
                        case SpruceType.SpruceType_FirstSet: 
                            mOwner.Payload = new ExpensePayload(((BigCavernBuildingInfo)(mOwner.mBuildingInfo)).FirstSetCost, 0, EggType.None);
                            mSprucingDuration = ((BigCavernBuildingInfo)(mOwner.mBuildingInfo)).TimeToSpruceToFirstSet;
                            break;
                        default:
                            Debug.LogWarning("SpruceUpState: Undefined sprucing character: " + mSprucingType);
                            break;
                    }
                }
            }

            // Base entry runs after the set and payload are chosen and before the timer starts.
            base.EnterState();

            // The timer starts only when not already running, so a running timer keeps its elapsed
            // time and the countdown is not reset.
            if (!mSprucingTimer.IsTimerRunning())
            {
                mSprucingTimer.startTime();
            }
        }

        public override void UpdateState() {
            mSprucingTimer.Update();
            // Uses >=, so a duration of exactly 10 finishes on the first update where the timer
            // reads 10.
            if (mSprucingTimer.getTime() >= mSprucingDuration) {

                SpruceUpFinished();
            }
        }

        /// <summary>
        /// Finishes the upgrade: spruces all characters with the chosen set, applies and clears the
        /// payload that EnterState set, plays the set's art transition, trigger, sound and icon,
        /// then returns the building to idle.
        /// </summary>
        void SpruceUpFinished() {
            CharacterManager.Instance().SpruceAllCharacters(mSprucingType);

            // Payload must be non-null here; only EnterState's BigCavern branch sets it for this
            // state.
            mOwner.Payload.Apply();
            mOwner.Payload = null;
            if (mSprucingType == SpruceType.SpruceType_SecondSet) {
                // The second set switches the cavern art to its third stage over 0.5 s; the first
                // set, below, switches to the second stage.
                mOwner.StartTransition("bigcavern_state3", 0.5f);

                ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.BuildingActionDone(this.mOwner));
                AudioManager.PlaySFX("082_mount_2_completed");
                ResourceAddedFeedback.CreateFeedback(mOwner.GetCenterPositionWithOffset2(), "icon_upgrade_trice_ostrish", string.Empty);
            }
            else if (mSprucingType == SpruceType.SpruceType_FirstSet) {
                mOwner.StartTransition("bigcavern_state2", 0.5f);

                ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.BuildingActionDone(this.mOwner));
                AudioManager.PlaySFX("075_mount_1_completed");
                ResourceAddedFeedback.CreateFeedback(mOwner.GetCenterPositionWithOffset2(), "icon_upgrade_mamoth", string.Empty);
            }
            // Runs for every set, including one matching neither branch, so the building always
            // leaves this state once the timer is reached.
            BuildingStateMachine.SwitchState(BuildingStateFamilyID.Idle, mOwner, null);

        }
    }

    /// <summary>
    /// Timed state in which the big cavern hires one character; the character type arrives in
    /// BigCavernTransitionData, and ExitState applies the cost and adds the character when the
    /// state is left.
    /// </summary>
    public class TrainingState : BaseBuildingState {
        public TrainingState(Building Owner) : base(Owner) {
            mBuildingStateID = BuildingStateID.Training;
        }

        // [MODEL]
        private CharacterType mTrainingCharacter;
        /// <summary>
        /// Exposes the character being trained; only this class changes it.
        /// </summary>
        public CharacterType TrainingCharacter {
            get {
                return mTrainingCharacter;
            }
            private set {
                mTrainingCharacter = value;
            }
        }
        /// <summary>
        /// Seconds needed to hire the chosen character, read from BigCavernBuildingInfo in
        /// EnterState; it is not saved with the state.
        /// </summary>
        private float mTrainingDuration;
        private Timer mTrainingTimer = new Timer();

        /// <summary>
        /// Produces the base text, '@', the character type name, '@' and the timer text, in the
        /// order RestoreValues reads them back.
        /// </summary>
        public override string Serialize() {
            StringBuilder sBuilder = new StringBuilder(256);

            sBuilder.Append(base.Serialize());
            sBuilder.Append('@');

            sBuilder.Append(this.mTrainingCharacter.ToString());
            sBuilder.Append('@');

            sBuilder.Append(mTrainingTimer.Serialize());

            return sBuilder.ToString();
        }

        protected override void RestoreValues(string s) {
            base.RestoreValues(s);

            // Field 2 holds the character type and field 3 the timer, under the same rule as
            // SpruceUpState: the base part takes fields 0 and 1.
            string[] myData = s.Split('@');

            this.mTrainingCharacter = (CharacterType)(int)TypeConverter.ConvertType(myData[2], typeof(CharacterType));

            this.mTrainingTimer.Deserialize(myData[3]);
        }

        /// <summary>
        /// Elapsed over duration clamped to 0..1, or 0 when no duration has been set.
        /// </summary>
        public override float GetProgress() {
            if (mTrainingDuration != 0) {
                return Mathf.Clamp01(((float)mTrainingTimer.getTime()) / mTrainingDuration);
            }
            return 0;
        }

        /// <summary>
        /// Cancel resets the character to not defined before switching. ExitState still applies the
        /// payload, but because the character no longer matches worker or priest, no character is
        /// added and no feedback is shown.
        /// </summary>
        public override void StartAction(BuildingAction BuildingAction) {
            if (BuildingAction == BuildingAction.Cancel) {
                mTrainingCharacter = CharacterType.CharacterType_NotDefined;

                BuildingStateMachine.SwitchState(BuildingStateFamilyID.Idle, mOwner, null);
            }
        }

        public override void EnterState() {
            // Setup runs only with BigCavernTransitionData on a building whose info is
            // BigCavernBuildingInfo; otherwise the earlier character, payload and duration are
            // kept.
            if (mTransitionData is BigCavernTransitionData) {

                BigCavernTransitionData bigCavernTransitionData = (mTransitionData as BigCavernTransitionData);
                mTrainingCharacter = bigCavernTransitionData.myTrainingCharacter ;
                if (mOwner.mBuildingInfo is BigCavernBuildingInfo) {
                    // Worker and priest each set their own hiring cost and time. Any other type
                    // logs a warning and leaves the duration unchanged, 0 on a new state, which
                    // makes UpdateState finish at once.
                    switch (mTrainingCharacter) {
                        case CharacterType.CharacterType_Worker: 
                            mOwner.Payload = new ExpensePayload(((BigCavernBuildingInfo)(mOwner.mBuildingInfo)).HireWorkerCost, 0, EggType.None);
                            mTrainingDuration = ((BigCavernBuildingInfo)(mOwner.mBuildingInfo)).HireWorkerTimeInSecond;
                            break;
                        case CharacterType.CharacterType_Priest: 
                            mOwner.Payload = new ExpensePayload(((BigCavernBuildingInfo)(mOwner.mBuildingInfo)).HirePriestCost, 0, EggType.None);
                            mTrainingDuration = ((BigCavernBuildingInfo)(mOwner.mBuildingInfo)).HirePriestTimeInSecond;
                            break;
                        default:
                            Debug.LogWarning("SpruceUpState: Undefined trained character: " + mTrainingCharacter);
                            break;
                    }
                }
            }
            
            base.EnterState();

            // The timer starts only if not already running, so a running timer keeps its elapsed
            // time.
            if (!mTrainingTimer.IsTimerRunning()) {
                mTrainingTimer.startTime();
            }
        }

        /// <summary>
        /// All hiring effects happen on exit, whichever way the state is left. The payload is
        /// applied and cleared first, then the counter for the trained character is raised by one.
        /// </summary>
        public override void ExitState() {
            base.ExitState();

            mOwner.Payload.Apply();
            mOwner.Payload = null;
            if (mTrainingCharacter == CharacterType.CharacterType_Worker)
            {
                // Adds one trained builder, then sends the scenario trigger for the worker hire.
                ResourceManager.Instance().ChangeTrainedBuilder(1);

                // Objective event: "hire a worker"
                ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.BuildingActionDone(this.mOwner));

                // The feedback icon follows the current character set: none, first set or second
                // set each show a different icon with "+ 1"; any other spruce type shows no icon.
                if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_None)
                {
                    ResourceAddedFeedback.CreateFeedback(mOwner.GetCenterPositionWithOffset2(), "icon_count_man", "  + 1");
                }
                else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet)
                {
                    ResourceAddedFeedback.CreateFeedback(mOwner.GetCenterPositionWithOffset2(), "icon_count_brown_mamoth", "  + 1");
                }
                else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet)
                {
                    ResourceAddedFeedback.CreateFeedback(mOwner.GetCenterPositionWithOffset2(), "icon_count_trice", "  + 1");
                }

                AudioManager.PlaySFX("020_worker_training_completed");
            }
            else if (mTrainingCharacter == CharacterType.CharacterType_Priest)
            {
                // Adds one priest to the total; unlike the worker branch, no scenario trigger is
                // sent.
                ResourceManager.Instance().ChangeTotalPriest(1);

                // Icon choice follows the current spruce type, as in the worker branch.
                if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_None)
                {
                    ResourceAddedFeedback.CreateFeedback(mOwner.GetCenterPositionWithOffset2(), "icon_count_woman", "  + 1");
                }
                else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet)
                {
                    ResourceAddedFeedback.CreateFeedback(mOwner.GetCenterPositionWithOffset2(), "icon_count_white_mamoth", "  + 1");
                }
                else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet)
                {
                    ResourceAddedFeedback.CreateFeedback(mOwner.GetCenterPositionWithOffset2(), "icon_count_ostrish", "  + 1");
                }
                AudioManager.PlaySFX("021_collector_training_completed");
            }
        }

        public override void UpdateState() {
            mTrainingTimer.Update();
            // Reaching the duration only switches to idle; the payload, counters and feedback come
            // from ExitState, which that switch calls.
            if (mTrainingTimer.getTime() >= mTrainingDuration) {
                BuildingStateMachine.SwitchState(BuildingStateFamilyID.Idle, mOwner, null);
            }
        }
    }

    public class BuildingStateMachine {

        /*
         * Renvoi un nouveau state comme si On venait de l'état NONE.
         * */
        public static BaseBuildingState CreateState(BuildingStateID ID, Building Owner) {

            // Building one state per ID; adding a BuildingStateID needs a case here, or
            // SwitchState receives null.
            BaseBuildingState newState;

            switch (ID) {
                case BuildingStateID.Trading_Market:
                    newState = new Building.MarketTradingState(Owner);
                    break;
                case BuildingStateID.Trading_Port:
                    newState = new Building.PortTradingState(Owner);
                    break;
                case BuildingStateID.Activate_Port:
                    newState = new Building.PortActivatingState(Owner);
                    break;
                case BuildingStateID.Idle_Bank:
                    newState = new Building.BankIdleState(Owner);
                    break;
                case BuildingStateID.Idle_BuildSite:
                    newState = new Building.BuildingSiteIdleState(Owner);
                    break;
                case BuildingStateID.Idle_Market:
                    newState = new Building.MarketIdleState(Owner);
                    break;
                case BuildingStateID.Idle_PortNotActivated:
                    newState = new Building.PortNotActivatedIdleState(Owner);
                    break;
                case BuildingStateID.Idle_Obstacle:
                    newState = new Building.ObstacleIdleState(Owner);
                    break;
                case BuildingStateID.Idle_CrocodileObstacle:
                    newState = new Building.CrocrodileObstacleIdleState(Owner);
                    break;
                case BuildingStateID.Idle_NomadObstacle:
                    newState = new Building.NomadObstacleIdleState(Owner);
                    break;
                case BuildingStateID.Idle_ObstacleRemoved:
                    newState = new Building.ObstacleRemovedIdleState(Owner);
                    break;
                case BuildingStateID.Idle_BridgeRepaired:
                    newState = new Building.BridgeRepairedIdleState(Owner);
                    break;
                case BuildingStateID.Idle_Default:
                    newState = new Building.DefaultIdleState(Owner);
                    break;
                case BuildingStateID.Idle_House:
                    newState = new Building.HouseIdleState(Owner);
                    break;
                case BuildingStateID.Idle_ThiefHideout:
                    newState = new Building.ThiefHideoutIdleState(Owner);
                    break;
                case BuildingStateID.Idle_Embellishment:
                    newState = new Building.EmbellishIdleState(Owner);
                    break;
                case BuildingStateID.Idle_BigCavern:
                    newState = new Building.BigCavernIdleState(Owner);
                    break;
                case BuildingStateID.Idle_Treasure:
                    newState = new Building.TreasureIdleState(Owner);
                    break;
                case BuildingStateID.Idle_Quarry:
                    newState = new Building.QuarryIdleState(Owner);
                    break;
                case BuildingStateID.Idle_Eater:
                    newState = new Building.EaterIdleState(Owner);
                    break;
                case BuildingStateID.Idle_Egg_StartUp:
                    newState = new Building.EggIdleStartUpState(Owner);
                    break;
                case BuildingStateID.Wait_Egg_Growth:
                    newState = new Building.EggWaitGrowthState(Owner);
                    break;
                case BuildingStateID.Wait_Egg_Mature:
                    newState = new Building.EggWaitMatureState(Owner);
                    break;
                case BuildingStateID.Wait_Egg_Rotten:
                    newState = new Building.EggWaitRottenState(Owner);
                    break;
                case BuildingStateID.HarvestEgg:
                    newState = new Building.EggHarvestState(Owner);
                    break;
                case BuildingStateID.Construction_Default:
                    newState = new DefaultConstructionState(Owner);
                    break;
                case BuildingStateID.Upgrade_Default:
                    newState = new Building.DefaultUpgradeState(Owner);
                    break;
                case BuildingStateID.Upgrade_DigTreasure:
                    newState = new Building.DigTreasureUpgradeState(Owner);
                    break;
                case BuildingStateID.Repair_Embellish:
                    newState = new Building.RepairEmbellishState(Owner);
                    break;
                case BuildingStateID.Upgrade_Eater:
                    newState = new Building.UpgradeEaterState(Owner);
                    break;
                case BuildingStateID.Wait_Priest:
                    newState = new Building.WaitPriestState(Owner);
                    break;
                case BuildingStateID.Wait_HousePriest:
                    newState = new Building.HouseWaitPriestState(Owner);
                    break;
                case BuildingStateID.Wait_Worker:
                    newState = new Building.WaitWorkerState(Owner);
                    break;
                case BuildingStateID.Wait_Rent:
                    newState = new Building.WaitRentState(Owner);
                    break;
                case BuildingStateID.WaitBoat_Port:
                    newState = new Building.PortWaitBoatState(Owner);
                    break;
                case BuildingStateID.Wait_PortTradeAvailable:
                    newState = new Building.PortWaitTradeAvailableState(Owner);
                    break;
                case BuildingStateID.Wait_MarketTradeAvailable:
                    newState = new Building.MarketWaitTradeAvailableState(Owner);
                    break;
                case BuildingStateID.Wait_EmbellishNeedsCare:
                    newState = new Building.EmbellishWaitNeedsCareState(Owner);
                    break;
                case BuildingStateID.Wait_EmbellishBroken:
                    newState = new Building.EmbellishWaitBrokenState(Owner);
                    break;
                case BuildingStateID.Wait_TreasureHarvestAvailable:
                    newState = new Building.TreasureWaitHarvestAvailableState(Owner);
                    break;
                case BuildingStateID.Collect_Default:
                    newState = new DefaultCollectingState(Owner);
                    break;
                case BuildingStateID.Collect_Bank:
                    newState = new BankCollecting(Owner);
                    break;
                case BuildingStateID.Destroy_Default:
                    newState = new DefaultDestroyState(Owner);
                    break;
                case BuildingStateID.Destroy_Embellish:
                    newState = new EmbellishDestroyState(Owner);
                    break;
                case BuildingStateID.Destroy_Obstacle:
                    newState = new ObstacleDestroyState(Owner);
                    break;
                case BuildingStateID.Destroy_Croco:
                    newState = new CrocoDestroyState(Owner);
                    break;
                case BuildingStateID.Destroy_Bridge:
                    newState = new BridgeDestroyState(Owner);
                    break;
                case BuildingStateID.Destroy_Nomad:
                    newState = new NomadDestroyState(Owner);
                    break;
                case BuildingStateID.SpruceUp:
                    newState = new SpruceUpState(Owner);
                    break;
                case BuildingStateID.Training:
                    newState = new TrainingState(Owner);
                    break;
                case BuildingStateID.DigStone:
                    newState = new DigStone(Owner);
                    break;
                case BuildingStateID.Burglary:
                    newState = new BurglaryState(Owner);
                    break;
                // Any ID with no case here, including None, logs an error and returns null.
                default:
                    Debug.LogError("No state exist for this BuildingSateID: " + ID);
                    newState = null;
                    break;
            }

            return newState;
        }

        /***
         *                       MAIN FUNCTION
         * */
        public static void SwitchState(BuildingStateID ToStateID, Building Building, TransitionData TransitionData = null) {

            // The new state is built before the current one exits, so its constructor runs while
            // the old state is still current.
            BaseBuildingState newState = CreateState(ToStateID, Building);

            // A fresh TransitionData is made when none is given, so the new state always receives
            // one and its transition-from can be filled in.
            if (TransitionData == null) {
                TransitionData = new TransitionData();
            }

            if (Building.CurrentState != null) {
                // The old state's ExitState runs before the new state gets its transition data or
                // is entered, so exit side effects come first.
                Building.CurrentState.ExitState();

                // Pass-through states marked IrrelevantTransitionState hand on their own origin
                // instead of their ID. For example, going from A to such a state and then to B
                // records A as B's origin, not the pass-through state.
                if (Building.CurrentState.IrrelevantTransitionState) {
                    TransitionData.myTransitionFrom = Building.CurrentState.TransitionData.myTransitionFrom;
                }
                else {
                    TransitionData.myTransitionFrom = Building.CurrentState.BuildingStateID;
                }
            }
            else {
                // With no current state, as on a building's first state, the origin is recorded as
                // None.
                TransitionData.myTransitionFrom = BuildingStateID.None;
            }

            newState.SetTransitionData(TransitionData);

            if (Building.myBuildingIsUnderDebug) {
                Debug.Log("*** Switch State START ***");
                // Logged before CurrentState is replaced, so myCurrentStateName still holds the
                // old state's name.
                Debug.Log("Building: " + Building.myBuildingName + "[" + Building.GetUniqueID() + "]"
                          + " switch state from " + Building.myCurrentStateName + " to " + ToStateID);
                Debug.Log("***  Switch State END  ***");
            }

            // CurrentState is assigned before EnterState, so code in EnterState that reads the
            // building's current state sees the new state; the menu is refreshed only after entry
            // finishes.
            Building.CurrentState = newState;
            Building.CurrentState.EnterState();
            Building.UpdateMenuInfo();
        }

        /// <summary>
        /// Same sequence as the ID overload, except the target ID is first resolved from the family
        /// and the building's type; that lookup runs before the old state exits.
        /// </summary>
        public static void SwitchState(BuildingStateFamilyID ToFamily, Building Building, TransitionData TransitionData = null) {
            BuildingStateID stateID = GetStateEnumForFamily(Building, ToFamily);

            BaseBuildingState newState = CreateState(stateID, Building);

            if (TransitionData == null) {
                TransitionData = new TransitionData();
            }

            if (Building.CurrentState != null) {
                Building.CurrentState.ExitState();

                if (Building.CurrentState.IrrelevantTransitionState) {
                    TransitionData.myTransitionFrom = Building.CurrentState.TransitionData.myTransitionFrom;
                }
                else {
                    TransitionData.myTransitionFrom = Building.CurrentState.BuildingStateID;
                }
            }
            else {
                TransitionData.myTransitionFrom = BuildingStateID.None;
            }
            newState.SetTransitionData(TransitionData);

			if (Building.myBuildingIsUnderDebug) {
                Debug.Log("*** Switch State START ***");
                Debug.Log("Building: " + Building.myBuildingName + "[" + Building.GetUniqueID() + "]"
                          + " switch state from " + Building.myCurrentStateName + " to " + stateID);
                Debug.Log("***  Switch State END  ***");
            }

            Building.CurrentState = newState;
            Building.CurrentState.EnterState();
            Building.UpdateMenuInfo();
        }

        /// <summary>
        /// Maps a family to a concrete state ID through the per-family lookups. A family with no
        /// case logs an error and returns None, which CreateState does not handle.
        /// </summary>
        private static BuildingStateID GetStateEnumForFamily(Building Building, BuildingStateFamilyID Family) {
            switch (Family) {
                case BuildingStateFamilyID.Trade:
                    return GetStateEnumForTradeState(Building);
                case BuildingStateFamilyID.Idle:
                    return GetStateEnumForIdleFamily(Building);
                case BuildingStateFamilyID.Construction:
                    return GetStateEnumForConstructionState(Building);
                case BuildingStateFamilyID.Destroy:
                    return GetStateEnumForDestroyState(Building);
                case BuildingStateFamilyID.Upgrade:
                    return GetStateEnumForUpgradeState(Building);
                case BuildingStateFamilyID.Collect:
                    return GetStateEnumForCollectingState(Building);
                default:
                    Debug.LogError("Building state family ["+Family+"] with this kind of building [" + Building.mBuildingInfo.buildingType + "] not implemented!");
                    return BuildingStateID.None;
            }
        }

        /// <summary>
        /// Only the port gets its own trading state; every other building type, not just the
        /// market, resolves to market trading.
        /// </summary>
        private static BuildingStateID GetStateEnumForTradeState(Building Building){
            BuildingTypeID currentBuilding = Building.GetBuildingInfo().buildingTypeID;

            switch (currentBuilding) {
                case BuildingTypeID.Port:
                    return BuildingStateID.Trading_Port;
                default:
                    return BuildingStateID.Trading_Market;
            }
        }

        /// <summary>
        /// Idle resolution by building type; types not listed fall back to the default idle state.
        /// </summary>
        private static BuildingStateID GetStateEnumForIdleFamily(Building Building) {
            BuildingTypeID currentBuilding = Building.GetBuildingInfo().buildingTypeID;

            switch (currentBuilding) {
                case BuildingTypeID.House01_State1:
                case BuildingTypeID.House01_State2:
                case BuildingTypeID.House01_State3:
                case BuildingTypeID.House01_State4:
                case BuildingTypeID.House02_State1:
                case BuildingTypeID.House02_State2:
                case BuildingTypeID.House02_State3:
                case BuildingTypeID.House02_State4:
                case BuildingTypeID.House03_State1:
                case BuildingTypeID.House03_State2:
                case BuildingTypeID.House03_State3:
                case BuildingTypeID.House03_State4:
                case BuildingTypeID.House04_State1:
                case BuildingTypeID.House04_State2:
                case BuildingTypeID.House04_State3:
                case BuildingTypeID.House04_State4:
                    return BuildingStateID.Idle_House;

                case BuildingTypeID.FoodEgg:
                case BuildingTypeID.StoneEgg:
                case BuildingTypeID.FastEgg:
                case BuildingTypeID.SlowEgg:
                    return BuildingStateID.Idle_Egg_StartUp;

                // A port always resolves to the not-activated idle state, whatever its activation
                // history.
                case BuildingTypeID.Port:
                    return BuildingStateID.Idle_PortNotActivated;

                case BuildingTypeID.Quarry:
                    return BuildingStateID.Idle_Quarry;

                case BuildingTypeID.BuildSite:
                case BuildingTypeID.Embelish_Site:
                    return BuildingStateID.Idle_BuildSite;

                case BuildingTypeID.smoker:
                    return BuildingStateID.Idle_Bank;

                case BuildingTypeID.Rock_Obstacle:
                case BuildingTypeID.Nomad_Obstacle:
                case BuildingTypeID.Bridge_Obstacle:
                case BuildingTypeID.Crocodile_Obstacle:

                    // For obstacles the choice depends on the obstacle functionality and on info
                    // flags, not on the type ID. With no functionality found, the result is the
                    // plain obstacle idle.
                    ObstacleFunctionnality functionnality = null;

                    if (Building.BaseFunctionnality.GetThisFunctionnality<ObstacleFunctionnality>(Building.BuildingFunctionnality, out functionnality))
                    {
                        // A destroyed obstacle of any of the four types resolves to the removed
                        // idle state.
                        if (functionnality.mIsObstacleDestroyed)
                        {
                            return BuildingStateID.Idle_ObstacleRemoved;
                        }
                        else
                        {
                            // Nomad is checked before crocodile, so info with both flags set
                            // resolves to the nomad state; a bridge, or a type whose flags are
                            // unset, resolves to plain obstacle idle.
                            if (Building.GetBuildingInfo().IsNomad)
                            {
                                return BuildingStateID.Idle_NomadObstacle;
                            }
                            else if (Building.GetBuildingInfo().IsCrocodile)
                            {
                                return BuildingStateID.Idle_CrocodileObstacle;
                            }
                            else
                            {
                                return BuildingStateID.Idle_Obstacle;
                            }
                        }
                    }
                    else
                    {
                        return BuildingStateID.Idle_Obstacle;
                    }
                case BuildingTypeID.Bridge_Repaired:
                    return BuildingStateID.Idle_BridgeRepaired;

                case BuildingTypeID.Thief_Hideout_Urn:
                case BuildingTypeID.Thief_Hideout_Monolith:
                    return BuildingStateID.Idle_ThiefHideout;

                case BuildingTypeID.BigCavern:
                    return BuildingStateID.Idle_BigCavern;

                // This embellishment list matches the one in GetStateEnumForDestroyState, so each
                // type that idles as an embellishment also uses the embellishment destroy state.
                case BuildingTypeID.EmbelishMin:
                case BuildingTypeID.Crystal:
                case BuildingTypeID.Fountain:
                case BuildingTypeID.Statue:
                case BuildingTypeID.MusicalHorn:
                case BuildingTypeID.EmbelishMax:
                    return BuildingStateID.Idle_Embellishment;

                case BuildingTypeID.Treasure_Uncovered:
                case BuildingTypeID.Treasure:
                    return BuildingStateID.Idle_Treasure;

                case BuildingTypeID.Market:
                    return BuildingStateID.Idle_Market;

                // These staged building types share one idle state; the same list appears in
                // GetStateEnumForUpgradeState, and the two lists must be changed together to keep
                // idle and upgrade states paired.
                case BuildingTypeID.Golem_Dino_State1:
                case BuildingTypeID.Golem_Dino_State2:
                case BuildingTypeID.Catapult_State1:
                case BuildingTypeID.Catapult_State2:
                case BuildingTypeID.Catapult_State3:
                case BuildingTypeID.Sundial_State1:
                case BuildingTypeID.Sundial_State2:
                case BuildingTypeID.Windmill_State1:
                case BuildingTypeID.Windmill_State2:
                case BuildingTypeID.Stone_Boat_State1:
                case BuildingTypeID.Stone_Boat_State2:
                case BuildingTypeID.Air_Ballon_State1:
                case BuildingTypeID.Air_Ballon_State2:
                case BuildingTypeID.Air_Ballon_State3:
                case BuildingTypeID.Magnifying_Glass_State1:
                case BuildingTypeID.Magnifying_Glass_State2:
                case BuildingTypeID.Parameteor_State1:
                case BuildingTypeID.Parameteor_State2:
                case BuildingTypeID.Parameteor_State3:
                case BuildingTypeID.Parameteor_State4:
                case BuildingTypeID.Monolith_Scrap_State1:
                case BuildingTypeID.Monolith_Scrap_State2:
                case BuildingTypeID.Monolith_Scrap_State3:
                    return BuildingStateID.Idle_Eater;

                default:
                    return BuildingStateID.Idle_Default;
            }
        }

        /// <summary>
        /// Unlike the idle lookup, destroy picks the obstacle state from the type ID alone, with no
        /// functionality or flag checks.
        /// </summary>
        private static BuildingStateID GetStateEnumForDestroyState(Building Building) {
            BuildingTypeID currentBuilding = Building.GetBuildingInfo().buildingTypeID;

            switch (currentBuilding) {
                case BuildingTypeID.Crocodile_Obstacle:
                    return BuildingStateID.Destroy_Croco;

                case BuildingTypeID.Rock_Obstacle:
                    return BuildingStateID.Destroy_Obstacle;

                case BuildingTypeID.Nomad_Obstacle:
                    return BuildingStateID.Destroy_Nomad;

                case BuildingTypeID.Bridge_Obstacle:
                    return BuildingStateID.Destroy_Bridge;

                case BuildingTypeID.EmbelishMin:
                case BuildingTypeID.Crystal:
                case BuildingTypeID.Fountain:
                case BuildingTypeID.Statue:
                case BuildingTypeID.MusicalHorn:
                case BuildingTypeID.EmbelishMax:
                    return BuildingStateID.Destroy_Embellish;

                default:
                    return BuildingStateID.Destroy_Default;
            }
        }

        private static BuildingStateID GetStateEnumForUpgradeState(Building Building) {
            BuildingTypeID currentBuilding = Building.GetBuildingInfo().buildingTypeID;

            switch (currentBuilding) {

                // Only Treasure digs on upgrade; Treasure_Uncovered falls through to the default
                // upgrade.
                case BuildingTypeID.Treasure:
                    return BuildingStateID.Upgrade_DigTreasure;
                case BuildingTypeID.Golem_Dino_State1:
                case BuildingTypeID.Golem_Dino_State2:
                case BuildingTypeID.Catapult_State1:
                case BuildingTypeID.Catapult_State2:
                case BuildingTypeID.Catapult_State3:
                case BuildingTypeID.Sundial_State1:
                case BuildingTypeID.Sundial_State2:
                case BuildingTypeID.Windmill_State1:
                case BuildingTypeID.Windmill_State2:
                case BuildingTypeID.Stone_Boat_State1:
                case BuildingTypeID.Stone_Boat_State2:
                case BuildingTypeID.Air_Ballon_State1:
                case BuildingTypeID.Air_Ballon_State2:
                case BuildingTypeID.Air_Ballon_State3:
                case BuildingTypeID.Magnifying_Glass_State1:
                case BuildingTypeID.Magnifying_Glass_State2:
                case BuildingTypeID.Parameteor_State1:
                case BuildingTypeID.Parameteor_State2:
                case BuildingTypeID.Parameteor_State3:
                case BuildingTypeID.Parameteor_State4:
                case BuildingTypeID.Monolith_Scrap_State1:
                case BuildingTypeID.Monolith_Scrap_State2:
                case BuildingTypeID.Monolith_Scrap_State3:
                    return BuildingStateID.Upgrade_Eater;

                default:
                    return BuildingStateID.Upgrade_Default;
            }
        }

        /// <summary>
        /// Every building type resolves to the default construction state.
        /// </summary>
        private static BuildingStateID GetStateEnumForConstructionState(Building Building) {
            BuildingTypeID currentBuilding = Building.GetBuildingInfo().buildingTypeID;

            switch (currentBuilding) {

                default:
                    return BuildingStateID.Construction_Default;
            }
        }

        private static BuildingStateID GetStateEnumForCollectingState(Building Building) {
            BuildingTypeID currentBuilding = Building.GetBuildingInfo().buildingTypeID;

            switch (currentBuilding) {
                // The smoker type collects through the bank state, matching its bank idle state in
                // GetStateEnumForIdleFamily.
                case BuildingTypeID.smoker:
                    return BuildingStateID.Collect_Bank;

                default:
                    return BuildingStateID.Collect_Default;
            }
        }
    }

    public partial class BankIdleState : BaseBuildingState
    {
        /// <summary>
        /// Sets both the state ID and the Idle family for the bank's resting state.
        /// </summary>
        public BankIdleState(Building Owner)
            : base (Owner)
        {
            mBuildingStateID = BuildingStateID.Idle_Bank;
            mBuildingStateFamilyID = BuildingStateFamilyID.Idle;
        }

        /// <summary>
        /// Adds no fields of its own, so the saved text is just the base state's text.
        /// </summary>
        public override string Serialize()
        {
            StringBuilder sBuilder = new StringBuilder(256);
            sBuilder.Append(base.Serialize());

            return sBuilder.ToString();
        }

        protected override void RestoreValues(string s)
        {
            base.RestoreValues(s);
        }

        /// <summary>
        /// Only a burglary action leaves this state, by switching straight to the burglary state;
        /// every other action is ignored.
        /// </summary>
        public override void StartAction(BuildingAction BuildingAction)
        {
            if (BuildingAction == BuildingAction.Burglary) {
                BuildingStateMachine.SwitchState(BuildingStateID.Burglary, mOwner, null);
            }
        }
    }
}
