/*
 * Temporary theft state that interrupts whatever the building was doing. On entry its length comes
 * from the thief hideout's TimeToStealInSeconds, and the timer starts unless it is already
 * running. Once the timer reaches that length, the state machine returns to the state recorded in
 * myTransitionFrom. While the theft runs, sprucing and training requests jump straight to their
 * states, and a smoker accepts a collect or demolish order by moving to a waiting state. The timer
 * is saved after the base fields.
 */
using System; 

public partial class Building
{
    public class BurglaryState : BaseBuildingState
    {
        #region MemberVariables
        private float mBurglaryDuration;
        private Timer mBurglaryTimer = new Timer();
        #endregion MemberVariables

        #region ListenerPattern
        public override string Serialize()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(256);
            sb.Append(base.Serialize());
            sb.Append('@');
            sb.Append(mBurglaryTimer.Serialize());
            return sb.ToString();
        }
        protected override void RestoreValues(string s)
        {
            base.RestoreValues(s);

            //get all values we are storing: created here . modified here/outside
            string[] values = s.Split('@');
            // Index 2 holds the timer, after the two fields written by the base.
            mBurglaryTimer.Deserialize(values[2]);

        }
        #endregion ListenerPattern
        public BurglaryState(Building Owner)
            : base(Owner)
        {
            mBuildingStateID = BuildingStateID.Burglary;
        }
        #region Interface
        /// <summary>
        /// Theft progress as elapsed time over duration, clamped to 0..1; it reports 0 before a
        /// duration is known.
        /// </summary>
        public override float GetProgress()
        {
            if (mBurglaryDuration != 0)
            {
                return UnityEngine.Mathf.Clamp01(mBurglaryTimer.getTime() / mBurglaryDuration);
            }
            return 0;
        }

        #endregion Interface

        /// <summary>
        /// None is ignored. Any other type switches to SpruceUp and passes the type in a
        /// BigCavernTransitionData.
        /// </summary>
        public void StartSpruceUpDuringStealing(SpruceType SpruceType)
        {
            if (SpruceType != SpruceType.None)
            {
                BigCavernTransitionData tempData = new BigCavernTransitionData();
                tempData.mySprucingType = SpruceType;
                BuildingStateMachine.SwitchState(BuildingStateID.SpruceUp, mOwner, tempData);
            }
        }
        /// <summary>
        /// Same pattern for training: None does nothing, and any other type moves to Training with
        /// that character type.
        /// </summary>
        public void StartTrainingDuringStealing( CharacterType CharacterType)
        {
            if (CharacterType != CharacterType.None)
            {
                BigCavernTransitionData tempData = new BigCavernTransitionData();
                tempData.myTrainingCharacter = CharacterType;
                BuildingStateMachine.SwitchState(BuildingStateID.Training, mOwner, tempData);
            }
        }

        /// <summary>
        /// Only smokers react here. A smoker collect order waits for a priest, and a demolish order
        /// waits for a worker with BuildSite as the building to produce. Every other action, and
        /// every action on other buildings, is ignored.
        /// </summary>
        public override void SetCharacterActionOnBuilding(Character.ActionType.CharacterAction Action)
        {
            if (mOwner.mBuildingInfo.buildingTypeID == BuildingTypeID.smoker)
            {
                if (Action == Character.ActionType.CharacterAction.Collect_Smoker)
                {
                    StandardTransitionData tempData = new StandardTransitionData();
                    tempData.myPendingAction = Action;

                    BuildingStateMachine.SwitchState(BuildingStateID.Wait_Priest, mOwner, tempData);
                }
                else if (Action == Character.ActionType.CharacterAction.Demolish)
                {
                    StandardTransitionData tempData = new StandardTransitionData();
                    tempData.myPendingAction = Action;
                    tempData.myPendingBuildingInfos = BuildingTypeID.BuildSite;
                    BuildingStateMachine.SwitchState(BuildingStateID.Wait_Worker, mOwner, tempData);
                }
            }
        }
        public override void EnterState()
        {
            base.EnterState();
            // The duration is read from the thief hideout's info, cast to ThiefBuildingInfo, not
            // from this building's own info.
            mBurglaryDuration = (BuildingsInfoLoader.GetBuildingInfo(BuildingTypeID.Thief_Hideout_Monolith) as ThiefBuildingInfo).TimeToStealInSeconds;

            if (mBurglaryTimer.IsTimerRunning() == false)
            {
                mBurglaryTimer.startTime();
            } 
        }
        public override void UpdateState()
        {
            mBurglaryTimer.Update();

            // Wait duration timer before returning to the state from which we come
            if (mBurglaryTimer.getTime() >= mBurglaryDuration)
            {
                // The default transition data is passed, so the resumed state receives no data
                // from the theft.
                BuildingStateMachine.SwitchState(mTransitionData.myTransitionFrom, mOwner, default(TransitionData)); 
            }
        }
    }
}
