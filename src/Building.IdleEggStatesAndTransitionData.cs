/*
 * Building states for the idle and waiting phases of obstacles, ports, quarries, thief hideouts,
 * treasures and eggs, plus the transition data passed between states. Each state reacts to a
 * character action by building a transition data object and calling
 * BuildingStateMachine.SwitchState. Timed states count up a Timer in UpdateState and switch once a
 * duration read from the building's functionality has elapsed. Eggs go from growth to mature to
 * rotten, then become a build site. States save their fields separated by '@' after the base
 * state's fields. Transition data saves its fields separated by '^', with the type name first so
 * loading can pick the right subclass.
 */
using UnityEngine;

public partial class Building : MonoBehaviour
{
    public partial class ObstacleIdleState : BaseBuildingState
    {
        /// <summary>
        /// Both supported actions go to Wait_Worker and carry the action plus this obstacle's own
        /// building type. Any other action only logs a warning and the state stays as it is.
        /// </summary>
        public override void SetCharacterActionOnBuilding(Character.ActionType.CharacterAction Action)
        {
            switch (Action)
            {
                case Character.ActionType.CharacterAction.Demolish_Rock:
                case Character.ActionType.CharacterAction.Repair_Bridge:
                    StandardTransitionData transitionData = new StandardTransitionData();
                    transitionData.myPendingAction = Action;
                    transitionData.myPendingBuildingInfos = mOwner.GetBuildingInfo().buildingTypeID;
                    BuildingStateMachine.SwitchState(BuildingStateID.Wait_Worker, mOwner, transitionData);
                    break;

                default:
                    Debug.LogWarning("ObstacleIdleState doesn't support this action : " + Action.ToString());
                    break;
            }
        }
    }

    //------------------------------------------------------------------------------------------

    public class ObstacleRemovedIdleState : BaseBuildingState
    {
        public ObstacleRemovedIdleState(Building Owner)
            : base(Owner)
        {
            mBuildingStateID = BuildingStateID.Idle_ObstacleRemoved;
            mBuildingStateFamilyID = BuildingStateFamilyID.Idle;
        }

        /// <summary>
        /// Hides the removed obstacle by freeing its sprite, stops input on the building and, if an
        /// obstacle functionality is attached, tells it to destroy the obstacle.
        /// </summary>
        public override void EnterState()
        {
            base.EnterState();

            // The reference is nulled after FreeSprite so the owner never keeps a released sprite.
            // The null check lets this run safely when no sprite is loaded.
            if (mOwner.mCurrentSprite != null)
            {
                mOwner.mCurrentSprite.FreeSprite();
                mOwner.mCurrentSprite = null;
            }
            mOwner.mHandleInput = false;

            ObstacleFunctionnality destroyFunc = null;
            // Nothing is destroyed when the building has no ObstacleFunctionnality.
            if (BaseFunctionnality.GetThisFunctionnality<ObstacleFunctionnality>(mOwner.BuildingFunctionnality, out destroyFunc))
            {
                destroyFunc.DestroyObstacle(false,false);
            }
        }
    }

    //------------------------------------------------------------------------------------------

    public class PortNotActivatedIdleState : BaseBuildingState
    {
        public PortNotActivatedIdleState(Building Owner) : base(Owner)
        {
            mBuildingStateID = BuildingStateID.Idle_PortNotActivated;
            mBuildingStateFamilyID = BuildingStateFamilyID.Idle;
        }

        /// <summary>
        /// Only Activate_Port leads anywhere, to Wait_Priest. Every other action is ignored without
        /// a warning, and myPendingBuildingInfos keeps its enum default.
        /// </summary>
        public override void SetCharacterActionOnBuilding(Character.ActionType.CharacterAction Action)
        {
            if (Action == Character.ActionType.CharacterAction.Activate_Port)
            {
                StandardTransitionData transitionData = new StandardTransitionData();
                transitionData.myPendingAction = Action;
                BuildingStateMachine.SwitchState(BuildingStateID.Wait_Priest, mOwner, transitionData);
            }
        }


    }

    //------------------------------------------------------------------------------------------
    public class QuarryIdleState : BaseBuildingState
    {
        public QuarryIdleState(Building Owner)
            : base(Owner)
        {
            mBuildingStateID = BuildingStateID.Idle_Quarry;
            mBuildingStateFamilyID = BuildingStateFamilyID.Idle;
        }

        /// <summary>
        /// Adds no fields of its own, so the saved form is exactly the base state's string.
        /// </summary>
        public override string Serialize()
        {
            System.Text.StringBuilder DataForSave = new System.Text.StringBuilder(256);
            DataForSave.Append(base.Serialize());

            return DataForSave.ToString();
        }

        /// <summary>
        /// Nothing beyond the base fields to restore, which matches Serialize.
        /// </summary>
        protected override void RestoreValues(string s)
        {
            base.RestoreValues(s);


        }

        /// <summary>
        /// The pterodactyl idle animation starts only when a QuarryFunctionnality is found.
        /// </summary>
        public override void EnterState()
        {
            base.EnterState();
            QuarryFunctionnality quarryFunctionnality = null;
            if (BaseFunctionnality.GetThisFunctionnality<QuarryFunctionnality>(mOwner.BuildingFunctionnality, out quarryFunctionnality))
            {
                quarryFunctionnality.StartPterodactylIdleAnim();
            }
        }

        /// <summary>
        /// The three trade levels go to Wait_Worker with just the action. Demolish also goes to
        /// Wait_Worker but names BuildSite as the pending building type. Other actions fall through
        /// with no transition and no warning.
        /// </summary>
        public override void SetCharacterActionOnBuilding(Character.ActionType.CharacterAction Action)
        {
            switch (Action)
            {
                case Character.ActionType.CharacterAction.WorkerTrade_Level1:
                case Character.ActionType.CharacterAction.WorkerTrade_Level2:
                case Character.ActionType.CharacterAction.WorkerTrade_Level3:
                    StandardTransitionData transitionData = new StandardTransitionData();
                    transitionData.myPendingAction = Action;
                    BuildingStateMachine.SwitchState(BuildingStateID.Wait_Worker, mOwner, transitionData);
                    break;

                case Character.ActionType.CharacterAction.Demolish:
                    StandardTransitionData transitionDataOut = new StandardTransitionData();
                    transitionDataOut.myPendingAction = Action;
                    transitionDataOut.myPendingBuildingInfos = BuildingTypeID.BuildSite;
                    BuildingStateMachine.SwitchState(BuildingStateID.Wait_Worker, mOwner, transitionDataOut);

                    break;

            }
        }
    }

    //------------------------------------------------------------------------------------------
    public class ThiefHideoutIdleState : BaseBuildingState
    {
        /// <summary>
        /// Cached in EnterState and cleared in ExitState. UpdateState does nothing while it is
        /// null.
        /// </summary>
        Building.ThiefSpawnerFunctionnality mThiefSpawner;
        /// <summary>
        /// Counts seconds toward the next thief. It is the only field this state saves.
        /// </summary>
        private Timer mThiefSpawnerTimer = new Timer();
        /// <summary>
        /// Seconds to wait before the next spawn attempt. It is not saved; EnterState and each
        /// completed round read it from the spawner again.
        /// </summary>
        private float mWaitingTime;

        public ThiefHideoutIdleState(Building Owner)
            : base(Owner)
        {
            mBuildingStateID = BuildingStateID.Idle_ThiefHideout;
            mBuildingStateFamilyID = BuildingStateFamilyID.Idle;
        }

        /// <summary>
        /// Format is base fields, '@', then the timer's own serialized string.
        /// </summary>
        public override string Serialize()
        {
            System.Text.StringBuilder DataForSave = new System.Text.StringBuilder(256);
            DataForSave.Append(base.Serialize());
            DataForSave.Append('@');
            DataForSave.Append(mThiefSpawnerTimer.Serialize());

            return DataForSave.ToString();
        }

        /// <summary>
        /// The timer is read from index 2, the first '@' field after the base state's fields, so
        /// its position must match the order used in Serialize.
        /// </summary>
        protected override void RestoreValues(string s)
        {
            base.RestoreValues(s);

            string[] members = s.Split('@');

            mThiefSpawnerTimer.Deserialize(members[2]);

        }
        /// <summary>
        /// Progress is a fraction of the current waiting time. For example, 0.5 with a 120-second
        /// wait forces the timer to 60 seconds.
        /// </summary>
        public override void SetProgressValue(float Progress)
        {
            mThiefSpawnerTimer.forceTime(Progress * mWaitingTime);
        }

        /// <summary>
        /// Input and the icon are turned off. The first waiting time is taken from the spawner only
        /// if a ThiefSpawnerFunctionnality is attached.
        /// </summary>
        public override void EnterState()
        {
            base.EnterState();

            mOwner.mHandleInput = false;
            mOwner.mShowIcon = false;

            // Initialize time for next thief
            if (BaseFunctionnality.GetThisFunctionnality<ThiefSpawnerFunctionnality>(mOwner.BuildingFunctionnality, out mThiefSpawner))
            {
                mWaitingTime = mThiefSpawner.ThiefRandomTimeInSeconds;
            }
        }
        public override void ExitState()
        {
            base.ExitState();
            mThiefSpawner = null;
        }

        /// <summary>
        /// Nothing happens before the level starts, while the building is inaccessible, or while a
        /// character holds the spawner lock (any ID other than -1).
        /// </summary>
        public override void UpdateState()
        {
            if (mThiefSpawner != null)
            {
                if ((!ResourceManager.Instance().IsLevelStarted()) || (!mOwner.IsAccessible()) || ((mThiefSpawner.SpawnerLockedByCharacterID != -1)))
                    return;

                // The timer is started here even when the next check returns early. However, it
                // only advances through Update, so a zero waiting time or a displayed scenario
                // freezes the count without losing it.
                if (!mThiefSpawnerTimer.IsTimerRunning())
                    mThiefSpawnerTimer.startTime();

                //No thief during scenario
                if ((mWaitingTime == 0) || (ScenarioManager.ScenarioDisplayed))
                    return;

                mThiefSpawnerTimer.Update();
                // The comparison is strict. With a 120-second wait the spawn attempt happens on
                // the first update after the timer passes 120.
                if (mThiefSpawnerTimer.getTime() > mWaitingTime)
                {
                    // The timer is reset before the spawn attempt, so a failed attempt simply
                    // starts the next round from zero with the new waiting time.
                    mThiefSpawnerTimer.resetTime();

                    // choose a new time before next thief for next round
                    mWaitingTime = mThiefSpawner.UpdateThiefWaitingTime();

                    // On a successful spawn the timer is stopped. The start check above resumes it
                    // on a later update that gets past the early-return checks.
                    if (mThiefSpawner.TryToSpawnThief())
                    {
                        mThiefSpawnerTimer.stopTime();
                    }
                }
            }
        }
    }

    //-----------------------------------------------------------------------------------------
    public class TreasureIdleState : BaseBuildingState
    {
        /// <summary>
        /// Found in EnterState and cleared in ExitState.
        /// </summary>
        Building.TreasureFunctionnality mTreasureFunctionnality;
        /// <summary>
        /// Set only when the functionality is found, so when it is missing the value from the
        /// previous entry is kept.
        /// </summary>
        private bool mHarvestAvailable;
        private bool mTreasureOpened;
        /// <summary>
        /// True while the closing animation plays. It stops UpdateState from switching state before
        /// TreasureClosed runs.
        /// </summary>
        private bool mTreasureClosing;

        /// <summary>
        /// Collection time copied from the functionality. It is read only when a harvest is
        /// available.
        /// </summary>
        float mTimeToHarvest;
        /// <summary>
        /// Saved and restored, so a reloaded treasure resumes its count. That restored time decides
        /// which branch EnterState takes.
        /// </summary>
        private Timer mHarvestTimer = new Timer();

        public TreasureIdleState(Building Owner)
            : base(Owner)
        {
            mBuildingStateID = BuildingStateID.Idle_Treasure;
            mBuildingStateFamilyID = BuildingStateFamilyID.Idle;
        }

        /// <summary>
        /// Format is base fields, '@', then the harvest timer.
        /// </summary>
        public override string Serialize()
        {
            System.Text.StringBuilder DataForSave = new System.Text.StringBuilder(256);
            DataForSave.Append(base.Serialize());
            DataForSave.Append('@');
            DataForSave.Append(mHarvestTimer.Serialize());


            return DataForSave.ToString();
        }

        /// <summary>
        /// Index 2 holds the timer written by Serialize.
        /// </summary>
        protected override void RestoreValues(string s)
        {
            base.RestoreValues(s);

            string[] members = s.Split('@');

            mHarvestTimer.Deserialize(members[2]);
        }

        /// <summary>
        /// Three outcomes. If nothing is harvestable outside the level editor, the building becomes
        /// Treasure_Uncovered with its depleted animation and sound. If time remains, it shows the
        /// opened animation. Otherwise it goes straight to Wait_TreasureHarvestAvailable. For
        /// example, TimeBeforeCollect 30 with a restored timer at 10 opens the chest, while a timer
        /// at 40 switches state at once.
        /// </summary>
        public override void EnterState()
        {
            base.EnterState();
            // Cleared on each entry so a closing left over from an earlier visit cannot block the
            // switch in UpdateState.
            mTreasureClosing = false;

            if (BaseFunctionnality.GetThisFunctionnality<TreasureFunctionnality>(mOwner.BuildingFunctionnality, out mTreasureFunctionnality))
            {
                mHarvestAvailable = mTreasureFunctionnality.IsCurrentlyHarvestable();

                if (mHarvestAvailable)
                {
                    mTimeToHarvest = mTreasureFunctionnality.TimeBeforeCollect;
                }
            }

            if (!mHarvestAvailable && !ConfigSwitcher.IsLevelEditor)
            {
                BuildingInfo buildingInfos = BuildingsInfoLoader.GetBuildingInfo(BuildingTypeID.Treasure_Uncovered);
                mOwner.ChangeBuildingInfos(buildingInfos);
                // The sprite is rebuilt from the new building info before the animation is played
                // on it.
                mOwner.InstanciateCurrentSprite(mOwner.mBuildingInfo);
                mOwner.mCurrentSprite.PlayAnimRandom("dead_bottom");
                AudioManager.PlaySFX("039_treasure_depleted");
            }
            else if ((mTimeToHarvest > 0) && (mHarvestTimer.getTime() <= mTimeToHarvest))
            {
                // Records that the chest is showing as open, so UpdateState will play the closing
                // animation before switching.
                mTreasureOpened = true;
                mOwner.mCurrentSprite.PlayAnimRandom("idleopened_bottom");

            }
            else
            {
                // The else branch also covers mTimeToHarvest at zero or below, because the timed
                // branch needs a positive time.
                mTreasureOpened = false;
                BuildingStateMachine.SwitchState(BuildingStateID.Wait_TreasureHarvestAvailable, mOwner, null);
            }
        }
        /// <summary>
        /// Only counts while the building is accessible and the level has started, and only when a
        /// harvest was available on entry.
        /// </summary>
        public override void UpdateState()
        {
            if ((!mOwner.IsAccessible()) || (!ResourceManager.Instance().IsLevelStarted()))
                return;

            if (mHarvestAvailable)
            {

                if (!mHarvestTimer.IsTimerRunning())
                    mHarvestTimer.startTime();


                mHarvestTimer.Update();
                // When time is up, an open chest first plays its closing animation and the switch
                // waits for TreasureClosed. A chest that is not open and not already closing
                // switches at once.
                if (mHarvestTimer.getTime() >= mTimeToHarvest)
                {
                    if (mTreasureOpened)
                    {
                        mTreasureOpened = false;
                        mTreasureClosing = true;
                        mOwner.mCurrentSprite.PlayAnim("closing_bottom", false);
                        mOwner.mCurrentSprite.SetAnimCompleteDelegate(TreasureClosed);
                        AudioManager.PlaySFX("038_treasure_close");
                    }
                    else if (!mTreasureClosing)
                    {
                        // The completion delegate is cleared before switching so TreasureClosed
                        // cannot fire later and switch a second time.
                        mOwner.mCurrentSprite.SetAnimCompleteDelegate(null);
                        BuildingStateMachine.SwitchState(BuildingStateID.Wait_TreasureHarvestAvailable, mOwner, null);
                    }
                }
            }

        }

        /// <summary>
        /// Drops the cached functionality. The harvest timer is not reset here.
        /// </summary>
        public override void ExitState()
        {
            base.ExitState();

            mTreasureFunctionnality = null;

        }

        /// <summary>
        /// Called when the closing animation completes. It unhooks itself and moves to
        /// Wait_TreasureHarvestAvailable.
        /// </summary>
        public void TreasureClosed()
        {
            mOwner.mCurrentSprite.SetAnimCompleteDelegate(null);
            BuildingStateMachine.SwitchState(BuildingStateID.Wait_TreasureHarvestAvailable, mOwner, null);
        }
    }

    //-----------------------------------------------------------------------------------------

    public class TEMPLATE_STATE : BaseBuildingState
    {
        /// <summary>
        /// A sample float field that is saved as the first field after the base data.
        /// </summary>
        float TEMPLATE_VARIABLE;

        private Timer TEMPLATE_TIMER = new Timer();

        public TEMPLATE_STATE(Building Owner)
            : base(Owner)
        {
        }

        /// <summary>
        /// Format is base fields, '@', the float as text, '@', then the timer.
        /// </summary>
        public override string Serialize()
        {
            System.Text.StringBuilder DataForSave = new System.Text.StringBuilder(256);
            DataForSave.Append(base.Serialize());
            DataForSave.Append('@');
            DataForSave.Append(TEMPLATE_VARIABLE.ToString());
            DataForSave.Append('@');
            DataForSave.Append(TEMPLATE_TIMER.Serialize());

            return DataForSave.ToString();
        }

        /// <summary>
        /// The indices follow the Serialize order: 2 holds the float and 3 holds the timer.
        /// </summary>
        protected override void RestoreValues(string s)
        {
            base.RestoreValues(s);

            string[] members = s.Split('@');

            // TypeConverter turns the saved text back into a float, and the result is boxed and
            // cast.
            TEMPLATE_VARIABLE = (float)TypeConverter.ConvertType(members[2], typeof(float));
            TEMPLATE_TIMER.Deserialize(members[3]);
        }

        public override void EnterState()
        {
            base.EnterState();
        }

        public override void ExitState()
        {
            base.ExitState();
        }

        /// <summary>
        /// The early return shows where per-frame logic goes. Nothing runs while the building is
        /// inaccessible.
        /// </summary>
        public override void UpdateState()
        {
            if (!mOwner.IsAccessible())
                return;

        }
    }

    //-----------------------------------------------------------------------------------------

    #region class TransitionData

    public class TransitionData
    {
        /// <summary>
        /// Number of '^' fields the base class writes: the type and the source state. Subclasses
        /// use it to work out where their own fields start.
        /// </summary>
        protected const int BASE_SERIALIZATION_FIELD_COUNT = 2;

        /// <summary>
        /// Written first when saving. Deserialize reads it back to choose which subclass to create.
        /// </summary>
        public TransitionDataType myType;
        /// <summary>
        /// Saved and restored, but never set in this document.
        /// </summary>
        public BuildingStateID myTransitionFrom;

        public TransitionData()
        {
            myType = TransitionDataType.Base;
        }

        /// <summary>
        /// Maps a saved type to a new, empty instance of the matching class. Base, or any value
        /// without a case, gives a plain TransitionData.
        /// </summary>
        public static TransitionData CreateTransitionDataByType(TransitionDataType DataType, BaseBuildingState TransitionDataOwner)
        {
            switch (DataType)
            {
                case TransitionDataType.Standard:
                    return new StandardTransitionData();

                case TransitionDataType.BigCavern:
                    return new BigCavernTransitionData();

                case TransitionDataType.Egg:
                    return new EggTransitionData();

                default:
                    return new TransitionData();
            }
        }

        /// <summary>
        /// Produces "Type^From". For example, a StandardTransitionData from Idle_Quarry with
        /// Demolish becomes "Standard^Idle_Quarry^Demolish^BuildSite^False^-1".
        /// </summary>
        public virtual string Serialize()
        {
            System.Text.StringBuilder DataForSave = new System.Text.StringBuilder(256);

            DataForSave.Append(myType.ToString());
            DataForSave.Append('^');
            DataForSave.Append(myTransitionFrom.ToString());

            return DataForSave.ToString();
        }

        /// <summary>
        /// Two steps. Index 0 picks the class, then the whole string goes to that class's
        /// RestoreValues so each level of the hierarchy can read its own indices. The result is
        /// then stored on the owning state.
        /// </summary>
        public static void Deserialize(string s, BaseBuildingState DataOwner)
        {
            string[] transitionDatas = s.Split('^');
            TransitionData transitionData = CreateTransitionDataByType((TransitionDataType)TypeConverter.ConvertType(transitionDatas[0], typeof(TransitionDataType)), DataOwner);
            transitionData.RestoreValues(s);
            DataOwner.SetTransitionData(transitionData);
        }

        /// <summary>
        /// Each override first calls the base RestoreValues, then splits the same string again and
        /// reads the indices after those already used.
        /// </summary>
        protected virtual void RestoreValues(string s)
        {
            string[] transitionDatas = s.Split('^');

            myTransitionFrom = (BuildingStateID)TypeConverter.ConvertType(transitionDatas[1], typeof(BuildingStateID));
        }
    }

    public class StandardTransitionData : TransitionData
    {
        /// <summary>
        /// The action that caused the transition. The next state is expected to carry it out.
        /// </summary>
        public Character.ActionType.CharacterAction myPendingAction;

        /// <summary>
        /// Tells the receiving state whether to force its timer to myTransitionTimerValue. The egg
        /// states use this to keep their progress across a harvest.
        /// </summary>
        public bool myTransitionTimerActive;
        /// <summary>
        /// Defaults to -1 and is only used when myTransitionTimerActive is true.
        /// </summary>
        public float myTransitionTimerValue = -1.0f;

        /// <summary>
        /// Building type named by the source state, such as the obstacle's own type or BuildSite
        /// for a demolish.
        /// </summary>
        public BuildingTypeID myPendingBuildingInfos;

        public StandardTransitionData()
        {
            myType = TransitionDataType.Standard;
        }

        /// <summary>
        /// Appends four fields after the base two, in the order action, building type, timer flag,
        /// timer value. RestoreValues reads them at indices 2 to 5.
        /// </summary>
        public override string Serialize()
        {
            System.Text.StringBuilder DataForSave = new System.Text.StringBuilder(256);

            DataForSave.Append(base.Serialize());
            DataForSave.Append('^');
            DataForSave.Append(myPendingAction.ToString());
            DataForSave.Append('^');
            DataForSave.Append(myPendingBuildingInfos.ToString());
            DataForSave.Append('^');
            DataForSave.Append(myTransitionTimerActive.ToString());
            DataForSave.Append('^');
            DataForSave.Append(myTransitionTimerValue.ToString());

            return DataForSave.ToString();
        }

        protected override void RestoreValues(string s)
        {
            base.RestoreValues(s);

            string[] transitionDatas = s.Split('^');

            // The indices 2 to 5 must match the append order in Serialize. Inserting a field there
            // would move every index after it, including the egg fields.
            myPendingAction = (Character.ActionType.CharacterAction)TypeConverter.ConvertType(transitionDatas[2], typeof(Character.ActionType.CharacterAction));
            myPendingBuildingInfos = (BuildingTypeID)TypeConverter.ConvertType(transitionDatas[3], typeof(BuildingTypeID));
            myTransitionTimerActive = (bool)TypeConverter.ConvertType(transitionDatas[4], typeof(bool));
            myTransitionTimerValue = (float)TypeConverter.ConvertType(transitionDatas[5], typeof(float));
        }
    }

    public class EggTransitionData : StandardTransitionData
    {
        /// <summary>
        /// Passed from one egg state to the next to keep the growth or mature timer from starting.
        /// </summary>
        public bool myTimerFreezed;
        /// <summary>
        /// When set, the timer runs even while frozen. In the mature state it also stops the timer
        /// once it reaches 4.0.
        /// </summary>
        public bool myTimerUnfreezedUntilMature;

        public EggTransitionData()
        {
            myType = TransitionDataType.Egg;
        }

        public override string Serialize()
        {
            System.Text.StringBuilder DataForSave = new System.Text.StringBuilder(256);

            DataForSave.Append(base.Serialize());
            DataForSave.Append('^');
            DataForSave.Append(myTimerFreezed.ToString());
            DataForSave.Append('^');
            DataForSave.Append(myTimerUnfreezedUntilMature.ToString());

            return DataForSave.ToString();
        }

        /// <summary>
        /// The egg fields come after the base two and the four Standard fields. The local count
        /// adds 2 to the base count, giving 4, so the reads use 2 + 4 + 0 = 6 and 2 + 4 + 1 = 7,
        /// which are the last two fields Serialize writes.
        /// </summary>
        protected override void RestoreValues(string s)
        {
            int baseSerializationFieldCount = BASE_SERIALIZATION_FIELD_COUNT + 2;
            base.RestoreValues(s);

            string[] transitionDatas = s.Split('^');
            myTimerFreezed = (bool)TypeConverter.ConvertType(transitionDatas[BASE_SERIALIZATION_FIELD_COUNT + baseSerializationFieldCount + 0], typeof(bool));
            myTimerUnfreezedUntilMature = (bool)TypeConverter.ConvertType(transitionDatas[BASE_SERIALIZATION_FIELD_COUNT + baseSerializationFieldCount + 1], typeof(bool));
        }
    }

    public class BigCavernTransitionData : TransitionData
    {
        public SpruceType mySprucingType;
        public CharacterType myTrainingCharacter;

        public BigCavernTransitionData()
        {
            myType = TransitionDataType.BigCavern;
        }

        /// <summary>
        /// Appends the sprucing type and the training character after the base "Type^From".
        /// </summary>
        public override string Serialize()
        {
            System.Text.StringBuilder DataForSave = new System.Text.StringBuilder(256);

            DataForSave.Append(base.Serialize());
            DataForSave.Append('^');
            DataForSave.Append(mySprucingType.ToString());
            DataForSave.Append('^');
            DataForSave.Append(myTrainingCharacter.ToString());
            return DataForSave.ToString();
        }

        /// <summary>
        /// Reads indices 2 and 3, matching the Serialize order.
        /// </summary>
        protected override void RestoreValues(string s)
        {
            base.RestoreValues(s);

            string[] transitionDatas = s.Split('^');

            mySprucingType = (SpruceType)TypeConverter.ConvertType(transitionDatas[2], typeof(SpruceType));
            myTrainingCharacter = (CharacterType)TypeConverter.ConvertType(transitionDatas[3], typeof(CharacterType));
        }
    }
    #endregion

    /// <summary>
    /// First egg phase. It counts growth time, raises the egg's visual level at each step, and
    /// hands over to the mature state.
    /// </summary>
    public class EggWaitGrowthState : BaseBuildingState
    {
        /// <summary>
        /// Growth seconds in this state. It is saved, and can be carried over by a harvest through
        /// the transition data.
        /// </summary>
        private Timer mGrowthTimer = new Timer();

        /// <summary>
        /// While set, and not overridden by mTimerunfreezedUntilMature, the growth timer is never
        /// started.
        /// </summary>
        bool mTimerFreezed = false;
        bool mTimerunfreezedUntilMature = false;

        float mGrowthDuration;
        float mOverallAgingDuration;
        /// <summary>
        /// Time treated as already elapsed before this state. It is added to the timer in the
        /// progress formulas.
        /// </summary>
        float mStartUpDuration;
        /// <summary>
        /// Duration of one growth level. Level n+1 is reached once the timer passes step × (n+1).
        /// </summary>
        float mStepDuration;

        /// <summary>
        /// Visual level, reloaded from the functionality on entry.
        /// </summary>
        int mCurrentEggLevel = 1;

        Building.EggFunctionnality mEggFunctionnnality;

        public EggWaitGrowthState(Building Owner)
            : base(Owner)
        {
            mBuildingStateID = BuildingStateID.Wait_Egg_Growth;
        }

        /// <summary>
        /// Format is base fields, '@', then the growth timer.
        /// </summary>
        public override string Serialize()
        {
            System.Text.StringBuilder DataForSave = new System.Text.StringBuilder(256);

            DataForSave.Append(base.Serialize());
            DataForSave.Append('@');
            DataForSave.Append(mGrowthTimer.Serialize());

            return DataForSave.ToString();
        }

        /// <summary>
        /// Index 2 holds the timer written by Serialize.
        /// </summary>
        protected override void RestoreValues(string s)
        {
            base.RestoreValues(s);

            string[] members = s.Split('@');

            mGrowthTimer.Deserialize(members[2]);
        }

        /// <summary>
        /// Overall aging fraction including the start-up time. For example, start-up 10, timer 20
        /// and overall 60 give 0.5. It returns -1 when no overall duration is known.
        /// </summary>
        public override float GetRentProgress()
        {
            if (mOverallAgingDuration > 0)
            {
                return Mathf.Clamp01((mStartUpDuration + mGrowthTimer.getTime()) / mOverallAgingDuration);
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Same formula as GetRentProgress.
        /// </summary>
        public override float GetProgress()
        {
            if (mOverallAgingDuration > 0)
            {
                return Mathf.Clamp01((mStartUpDuration + mGrowthTimer.getTime()) / mOverallAgingDuration);
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Lets the timer start despite the freeze. The two flags are set together so the start
        /// check in UpdateState passes.
        /// </summary>
        public void UnfreezeProgressUntilMature()
        {
            mTimerunfreezedUntilMature = true;
            mTimerFreezed = false;
        }

        /// <summary>
        /// Clears both flags, so the timer starts on the next update.
        /// </summary>
        public void UnfreezeEgg()
        {
            mTimerunfreezedUntilMature = false;
            mTimerFreezed = false;
        }

        /// <summary>
        /// Harvest_Egg goes to Wait_Priest and carries the current growth time with the timer flag
        /// set, so a return to this state can restore the progress. Other actions are ignored.
        /// </summary>
        public override void SetCharacterActionOnBuilding(Character.ActionType.CharacterAction Action)
        {
            switch (Action)
            {
                case Character.ActionType.CharacterAction.Harvest_Egg:
                    StandardTransitionData transitionData = new StandardTransitionData();
                    transitionData.myPendingAction = Action;

                    transitionData.myTransitionTimerActive = true;
                    transitionData.myTransitionTimerValue = mGrowthTimer.getTime();

                    BuildingStateMachine.SwitchState(BuildingStateID.Wait_Priest, mOwner, transitionData);
                    break;
            }
        }

        /// <summary>
        /// The sound plays before the base EnterState. All durations are read only when an
        /// EggFunctionnality is attached; otherwise they keep their previous values.
        /// </summary>
        public override void EnterState()
        {
            AudioManager.PlaySFX("043_egg_change_step");
            base.EnterState();

            if (BaseFunctionnality.GetThisFunctionnality<EggFunctionnality>(mOwner.BuildingFunctionnality, out mEggFunctionnnality))
            {
                mCurrentEggLevel = mEggFunctionnnality.EggGrowthLevel;
                mEggFunctionnnality.SetEggCurrentSprite(mBuildingStateID);
                mStartUpDuration = mEggFunctionnnality.GetStartUpDuration();
                mGrowthDuration = mEggFunctionnnality.GetGrowthDuration();
                mOverallAgingDuration = mEggFunctionnnality.GetEggAgingDuration();
                // Records this state as the last valid egg state.
                mEggFunctionnnality.LastValidEggState = this.BuildingStateID;
                mStepDuration = mEggFunctionnnality.GetGrowthStepDuration();
            }

            // EggTransitionData derives from StandardTransitionData, so it has to be tested first.
            // Otherwise the freeze flags from the growth-to-mature path would be skipped and the
            // Standard branch would run instead.
            if (mTransitionData is EggTransitionData)
            {
                EggTransitionData timerFreezeData = mTransitionData as EggTransitionData;
                mTimerFreezed = timerFreezeData.myTimerFreezed;
                mTimerunfreezedUntilMature = timerFreezeData.myTimerUnfreezedUntilMature;
            }
            else if (mTransitionData is StandardTransitionData)
            {
                StandardTransitionData standardData = mTransitionData as StandardTransitionData;
                // Restores the timer saved by a harvest. For example, a harvest at 35 seconds puts
                // the growth timer back at 35.
                if (standardData.myTransitionTimerActive)
                {
                    mGrowthTimer.forceTime(standardData.myTransitionTimerValue);
                }
            }
        }

        public override void ExitState()
        {
            base.ExitState();
        }

        /// <summary>
        /// Order each frame: start the timer if allowed, check for a level step, advance the timer,
        /// then check for maturity.
        /// </summary>
        public override void UpdateState()
        {
            if (!mOwner.IsAccessible())
                return;

            if (!mGrowthTimer.IsTimerRunning())
            {
                if ((!mTimerFreezed) || (mTimerunfreezedUntilMature))
                {
                    mGrowthTimer.startTime();
                }
            }

            // This uses the time from before this frame's Update, and at most one level is gained
            // per frame. With step 10 and level 1, level 2 is reached once the timer passes 20,
            // then level 3 once it passes 30.
            if (mGrowthTimer.getTime() > mStepDuration * (mCurrentEggLevel + 1))
            {
                GrowthOfOneLevel();
            }

            mGrowthTimer.Update();

            // When growth is done, the freeze flags are passed to the mature state through
            // EggTransitionData. Its timer flag stays false, so the mature timer is not forced.
            if (mGrowthTimer.getTime() >= mGrowthDuration)
            {
                EggTransitionData transitionData = new EggTransitionData();
                transitionData.myTimerFreezed = mTimerFreezed;
                transitionData.myTimerUnfreezedUntilMature = mTimerunfreezedUntilMature;

                BuildingStateMachine.SwitchState(BuildingStateID.Wait_Egg_Mature, mOwner, transitionData);
            }
        }

        /// <summary>
        /// Plays the step sound, raises the level and pushes it to the functionality.
        /// </summary>
        private void GrowthOfOneLevel()
        {
            AudioManager.PlaySFX("043_egg_change_step");
            mCurrentEggLevel++;
            mEggFunctionnnality.SetEggGrowthLevel(mCurrentEggLevel);
        }
    }

    /// <summary>
    /// Second egg phase. The mature timer runs until the mature duration is reached, then the egg
    /// rots.
    /// </summary>
    public class EggWaitMatureState : BaseBuildingState
    {
        private Timer mMatureTimer = new Timer();

        bool mTimerFreezed = false;
        bool mTimerunfreezedUntilMature = false;

        /// <summary>
        /// Read on entry. A value of zero or less makes both progress getters return -1.
        /// </summary>
        float mMatureDuration;

        Building.EggFunctionnality mEggFunctionnnality;

        public EggWaitMatureState(Building Owner)
            : base(Owner)
        {
            mBuildingStateID = BuildingStateID.Wait_Egg_Mature;
        }

        public override string Serialize()
        {
            System.Text.StringBuilder DataForSave = new System.Text.StringBuilder(256);

            DataForSave.Append(base.Serialize());
            DataForSave.Append('@');
            DataForSave.Append(mMatureTimer.Serialize());

            return DataForSave.ToString();
        }

        protected override void RestoreValues(string s)
        {
            base.RestoreValues(s);

            string[] members = s.Split('@');

            mMatureTimer.Deserialize(members[2]);
        }

        /// <summary>
        /// Fraction of the mature time elapsed, clamped to 0..1.
        /// </summary>
        public override float GetRentProgress()
        {
            if (mMatureDuration > 0)
            {
                return Mathf.Clamp01(mMatureTimer.getTime() / mMatureDuration);
            }
            else
            {
                return -1;
            }
        }

        public override float GetProgress()
        {
            if (mMatureDuration > 0)
            {
                return Mathf.Clamp01(mMatureTimer.getTime() / mMatureDuration);
            }
            else
            {
                return -1;
            }

        }
        /// <summary>
        /// Bar colour for this phase, used in place of the base colour.
        /// </summary>
        public override ProgressBar.BarColor GetProgressBarColor()
        {
            return ProgressBar.BarColor.EggMature;
        }

        public override ProgressBar.BarColor GetRentColor()
        {
            return ProgressBar.BarColor.EggLittleMature;
        }

        public void UnfreezeProgressUntilMature()
        {
            mTimerunfreezedUntilMature = true;
            mTimerFreezed = false;
        }

        public void UnfreezeEgg()
        {
            mTimerunfreezedUntilMature = false;
            mTimerFreezed = false;
        }

        /// <summary>
        /// Same as the growth state: the current mature time travels to Wait_Priest so it can be
        /// restored later.
        /// </summary>
        public override void SetCharacterActionOnBuilding(Character.ActionType.CharacterAction Action)
        {
            switch (Action)
            {
                case Character.ActionType.CharacterAction.Harvest_Egg:
                    StandardTransitionData transitionData = new StandardTransitionData();
                    transitionData.myPendingAction = Action;
                    transitionData.myTransitionTimerActive = true;
                    transitionData.myTransitionTimerValue = mMatureTimer.getTime();


                    BuildingStateMachine.SwitchState(BuildingStateID.Wait_Priest, mOwner, transitionData);
                    break;
            }
        }

        /// <summary>
        /// Reads the mature duration, marks this as the last valid egg state and sets the sprite,
        /// but only when the functionality is found.
        /// </summary>
        public override void EnterState()
        {
            AudioManager.PlaySFX("044_egg_mature");
            base.EnterState();

            if (BaseFunctionnality.GetThisFunctionnality<EggFunctionnality>(mOwner.BuildingFunctionnality, out mEggFunctionnnality))
            {
                mMatureDuration = mEggFunctionnnality.GetEggMatureDuration();
                mEggFunctionnnality.LastValidEggState = this.BuildingStateID;
                mEggFunctionnnality.SetEggCurrentSprite(mBuildingStateID);
            }

            // As in the growth state, the Egg subclass is checked before its Standard base.
            if (mTransitionData is EggTransitionData)
            {
                EggTransitionData timerFreezeData = mTransitionData as EggTransitionData;
                mTimerFreezed = timerFreezeData.myTimerFreezed;
                mTimerunfreezedUntilMature = timerFreezeData.myTimerUnfreezedUntilMature;
            }
            else if (mTransitionData is StandardTransitionData)
            {
                StandardTransitionData standardData = mTransitionData as StandardTransitionData;
                if (standardData.myTransitionTimerActive)
                {
                    mMatureTimer.forceTime(standardData.myTransitionTimerValue);
                }
            }
        }

        public override void ExitState()
        {
            base.ExitState();
        }

        /// <summary>
        /// The timer starts only when not frozen. With mTimerunfreezedUntilMature set, it is
        /// stopped once it reaches 4.0.
        /// </summary>
        public override void UpdateState()
        {
            if (!mMatureTimer.IsTimerRunning() && !mTimerFreezed)
            {
                mMatureTimer.startTime();
            }

            if (mTimerunfreezedUntilMature && (mMatureTimer.getTime() >= 4.0f))
            {
                mMatureTimer.stopTime();
            }

            mMatureTimer.Update();

            // Reaching the mature duration switches to Wait_Egg_Rotten without transition data,
            // and the return skips the rest of the update.
            if (mMatureTimer.getTime() >= mMatureDuration)
            {
                BuildingStateMachine.SwitchState(BuildingStateID.Wait_Egg_Rotten, mOwner);
                return;
            }
        }
    }

    /// <summary>
    /// Last egg phase. It plays the rot over three equal timed steps, then turns the building into
    /// a build site.
    /// </summary>
    public class EggWaitRottenState : BaseBuildingState
    {
        /// <summary>
        /// Visual step inside the rot. None is the default, so the first update always sets
        /// RottenEgg.
        /// </summary>
        private enum InternalRottenState
        {
            None,
            RottenEgg,
            NestOnly,
            EggToBuildingSite
        };

        private Timer mRottentTimer = new Timer();

        Building.EggWaitRottenState.InternalRottenState mCurrentInternalState;

        float mRottenDuration;

        Building.EggFunctionnality mEggFunctionnnality;

        /// <summary>
        /// Makes sure the FX is created once per entry into this state.
        /// </summary>
        bool mFxLaunched = false;
        /// <summary>
        /// Freed by CleanFX, either when its animation completes or during CleanSprites.
        /// </summary>
        Sprite mFXSprite;

        public EggWaitRottenState(Building Owner)
            : base(Owner)
        {
            mBuildingStateID = BuildingStateID.Wait_Egg_Rotten;
        }

        public override string Serialize()
        {
            System.Text.StringBuilder DataForSave = new System.Text.StringBuilder(256);

            DataForSave.Append(base.Serialize());
            DataForSave.Append('@');
            DataForSave.Append(mRottentTimer.Serialize());

            return DataForSave.ToString();
        }

        protected override void RestoreValues(string s)
        {
            base.RestoreValues(s);

            string[] members = s.Split('@');

            mRottentTimer.Deserialize(members[2]);
        }

        /// <summary>
        /// Plays the rot sound, then reads the rot duration and updates the egg's last state and
        /// sprite when the functionality exists.
        /// </summary>
        public override void EnterState()
        {
            AudioManager.PlaySFX("046_egg_rot");
            base.EnterState();

            if (BaseFunctionnality.GetThisFunctionnality<EggFunctionnality>(mOwner.BuildingFunctionnality, out mEggFunctionnnality))
            {
                mRottenDuration = mEggFunctionnnality.GetEggRottenDuration();
                mEggFunctionnnality.LastValidEggState = this.BuildingStateID;
                mEggFunctionnnality.SetEggCurrentSprite(mBuildingStateID);
            }

        }

        public override void ExitState()
        {
            base.ExitState();
        }

        /// <summary>
        /// Time is split by fractions of mRottenDuration. Below 0.333 is the rotten egg, below
        /// 0.666 is the nest alone, and below 1.0 the build site fades in. At the full duration the
        /// building becomes a build site.
        /// </summary>
        public override void UpdateState()
        {
            if (!mRottentTimer.IsTimerRunning())
            {
                mRottentTimer.startTime();
            }

            mRottentTimer.Update();

            if (mRottentTimer.getTime() < mRottenDuration * 0.333f)
            {
                if (mCurrentInternalState != EggWaitRottenState.InternalRottenState.RottenEgg)
                {
                    InitNewInternalState(EggWaitRottenState.InternalRottenState.RottenEgg);
                }

                // The FX starts once past 10% of the duration. With a 30-second rot, that is after
                // 3 seconds.
                if (!mFxLaunched && (mRottentTimer.getTime() > (mRottenDuration * 0.1f)))
                {
                    mFxLaunched = true;
                    mFXSprite = SpriteSet.InstanciateAnimatedSprite("kitten_disapear");
                    mFXSprite.SetCenterPosition(mOwner.mCurrentSprite.GetCenterPosition());
                    mFXSprite.PlayAnim("_default", false);
                    // Depth comes from the owner sprite's centre y and reference point offset,
                    // shifted by 2.
                    mFXSprite.SetZ(-mOwner.mCurrentSprite.GetCenterPosition().y + mOwner.mCurrentSprite.ReferencePointOffset.y - 2f);
                    mFXSprite.SetAnimCompleteDelegate(CleanFX);
                }

            }
            else if (mRottentTimer.getTime() < mRottenDuration * 0.666f)
            {
                // Each step's setup runs only once, when the step changes.
                if (mCurrentInternalState != EggWaitRottenState.InternalRottenState.NestOnly)
                {
                    InitNewInternalState(EggWaitRottenState.InternalRottenState.NestOnly);
                }
            }
            else if (mRottentTimer.getTime() < mRottenDuration)
            {
                if (mCurrentInternalState != EggWaitRottenState.InternalRottenState.EggToBuildingSite)
                {
                    InitNewInternalState(EggWaitRottenState.InternalRottenState.EggToBuildingSite);
                }

                // The blend counts from half the duration, so it is already partly up when this
                // step begins. With a 30-second rot it is (20 − 15) / 15 ≈ 0.33 at 20 seconds and
                // 0.8 at 27 seconds. The constructing sprite gets that alpha and the nest gets the
                // rest.
                float blend = Mathf.Clamp01((mRottentTimer.getTime() - (mRottenDuration * 0.5f)) / (mRottenDuration - (mRottenDuration * 0.5f)));
                mOwner.mConstructingSprite.SetColor(new Color(0f, 0f, 0f, blend));
                mOwner.mCurrentSprite.SetColor(new Color(0f, 0f, 0f, 1f - blend));

            }
            else
            {
                // Frees the FX and the constructing sprite, switches the building info to
                // BuildSite, and builds its sprite fully opaque on draw layer 0 before moving to
                // Idle_BuildSite.
                CleanSprites();
                BuildingInfo buildingInfos = BuildingsInfoLoader.GetBuildingInfo(BuildingTypeID.BuildSite);
                mOwner.ChangeBuildingInfos(buildingInfos);
                mOwner.InstanciateCurrentSprite(buildingInfos);
                mOwner.mCurrentSprite.SetColor(new Color(0f, 0f, 0f, 1f));
                mOwner.mCurrentSprite.SetDrawLayer(0);

                CleanSprites();

                BuildingStateMachine.SwitchState(BuildingStateID.Idle_BuildSite, mOwner);
            }
        }

        /// <summary>
        /// Sets up the sprites for the given step and records it, so UpdateState does not call this
        /// again until the step changes.
        /// </summary>
        private void InitNewInternalState(InternalRottenState NewState)
        {
            switch (NewState)
            {
                // Needs no setup, because the rotten egg sprite is already set on entry.
                case InternalRottenState.RottenEgg:

                    break;

                case InternalRottenState.NestOnly:
                    {
                        // Replaces the egg sprite with the nest sprite and positions it.
                        if (mOwner.mCurrentSprite != null)
                            mOwner.mCurrentSprite.FreeSprite();

                        mOwner.mCurrentSprite = SpriteSet.InstanciateSprite("nest", true);
                        mOwner.SetSpriteCenterPosition(ref mOwner.mCurrentSprite);
                    }
                    break;

                case InternalRottenState.EggToBuildingSite:
                    {
                        // The constructing sprite is created first so UpdateState can fade it in
                        // over the nest.
                        mOwner.InstantiateConstructingSprite(false, BuildingsInfoLoader.GetBuildingInfo(BuildingTypeID.BuildSite));
                        if (mOwner.mCurrentSprite != null)
                            mOwner.mCurrentSprite.FreeSprite();

                        mOwner.mCurrentSprite = SpriteSet.InstanciateSprite("nest", true);
                        mOwner.SetSpriteCenterPosition(ref mOwner.mCurrentSprite);
                    }
                    break;
            }

            mCurrentInternalState = NewState;
        }

        /// <summary>
        /// Also used as the FX animation's completion delegate. The null check makes a second call
        /// harmless.
        /// </summary>
        public void CleanFX()
        {
            if (mFXSprite != null)
            {
                mFXSprite.FreeSprite();
                mFXSprite = null;
            }
        }

        /// <summary>
        /// Frees the FX and the owner's constructing sprite, nulling each so they are not freed
        /// twice.
        /// </summary>
        public override void CleanSprites()
        {
            CleanFX();
            if (mOwner.mConstructingSprite != null)
            {
                mOwner.mConstructingSprite.FreeSprite();
                mOwner.mConstructingSprite = null;
            }
        }
    }

    public partial class EmbellishWaitBrokenState : BaseBuildingState
    {
        /// <summary>
        /// Embellishment functionality for this state. Nothing in this document assigns it.
        /// </summary>
        private EmbellishFunctionnality mEmbellishFunctionnality;

        public EmbellishWaitBrokenState(Building Owner)
            : base(Owner)
        {
            mBuildingStateID = BuildingStateID.Wait_EmbellishBroken;
            mBuildingStateFamilyID = BuildingStateFamilyID.Wait;
        }
    }
}
