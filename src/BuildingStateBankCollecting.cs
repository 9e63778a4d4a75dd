/*
 * Timed bank collection state. On entry it starts the collecting timer unless the timer is already
 * running, and it takes the duration from the building's TimeToCollectInSeconds. Each update
 * advances the timer and switches to the Idle family once the timer reaches that duration. Leaving
 * plays the withdrawal sound. The timer is saved after the base fields, separated by '@'.
 */
using System;

public partial class Building
{
    public class BankCollecting : BaseBuildingState
    {
        #region MemberVariables
        private float mActionDuration = 0f;
        private Timer mCollectingTimer = new Timer();
        #endregion MemberVariables

        #region ListenerPattern
        public override string Serialize()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(256);
            sb.Append(base.Serialize());
            sb.Append('@');
            sb.Append(mCollectingTimer.Serialize());
            return sb.ToString();
        }
        protected override void RestoreValues(string s)
        {
            base.RestoreValues(s);
            string[] values = s.Split('@');
            // The timer sits at index 2 because the base text fills the first two '@'-separated
            // fields.
            mCollectingTimer.Deserialize(values[2]);
        }
        #endregion ListenerPattern

        #region Interface
        /// <summary>
        /// Elapsed time over duration, clamped to 0..1; for example, 15 of 60 seconds gives 0.25.
        /// Before EnterState sets a duration, it reports 0.
        /// </summary>
        public override float GetProgress()
        {
            if (mActionDuration != 0)
            {
                return UnityEngine.Mathf.Clamp01(mCollectingTimer.getTime() / mActionDuration);
            }
            return 0;

        }
        #endregion Interface
        public BankCollecting(Building Owner)
            : base(Owner)
        {
            mBuildingStateID = BuildingStateID.Collect_Bank;
            mBuildingStateFamilyID = BuildingStateFamilyID.Collect;
        }

        public override void EnterState()
        {
            base.EnterState();
            if (mCollectingTimer.IsTimerRunning() == false)
            {
                mCollectingTimer.startTime();
            }
            mActionDuration = mOwner.mBuildingInfo.TimeToCollectInSeconds;

        }

        public override void ExitState()
        {
            base.ExitState();
            AudioManager.PlaySFX("068_temple_withdraw_completed");
        }

        public override void UpdateState()
        {
            mCollectingTimer.Update();
            if (mCollectingTimer.getTime() >= mActionDuration)
            {
                BuildingStateMachine.SwitchState(BuildingStateFamilyID.Idle, mOwner, default(TransitionData));
            }
        }

    }

}
