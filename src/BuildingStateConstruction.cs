/*
 * Holds two timed states. DefaultCollectingState plays the rent sound on entry, runs a timer
 * against the building's TimeToCollectInSeconds, and returns to the Idle family once that time is
 * exceeded, reporting rent progress as full throughout. DefaultConstructionState reads the target
 * building from StandardTransitionData and times the build. For anything but eggs, it scales the
 * time by the character speedup and shows a transparent preview with smoke. It exposes the target
 * as the pending building info, which the Building description and icon accessors prefer. Both
 * states persist their timers after the base fields, and the construction state saves the target
 * info before its timer.
 */
using System; 

public partial class Building
{
    public class DefaultCollectingState : BaseBuildingState
    {
        #region MemberVariables
        private Timer mCollectTimer = new Timer();
        #endregion MemberVariables

        #region ListenerPattern
        public override string Serialize()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(256);
            sb.Append(base.Serialize());
            sb.Append('@');
            sb.Append(mCollectTimer.Serialize());
            return sb.ToString();
        }
        protected override void RestoreValues(string s)
        {
            base.RestoreValues(s);
            string[] values = s.Split('@');
            mCollectTimer.Deserialize(values[2]);
        }
        #endregion ListenerPattern
        public DefaultCollectingState(Building Owner)
            : base(Owner)
        {
            mBuildingStateID = BuildingStateID.Collect_Default ;
            mBuildingStateFamilyID = BuildingStateFamilyID.Collect;
        }
        #region Interface

        /// <summary>
        /// Rent is always reported as complete while collecting.
        /// </summary>
        public override float GetRentProgress()
        {
            return 1.0f;
        }
        
		/// <summary>
		/// Elapsed time over the building's collect time, clamped to 0..1: 30 of 120 seconds gives
		/// 0.25.
		/// </summary>
		public override float GetProgress()
		{
		    return  UnityEngine.Mathf.Clamp01(mCollectTimer.getTime() / mOwner.mBuildingInfo.TimeToCollectInSeconds); 
		}
        #endregion Interface

        public override void EnterState()
        {
            AudioManager.PlaySFX("017_collector_take_rent");
            base.EnterState();
            if (mCollectTimer.IsTimerRunning() == false)
            {
                mCollectTimer.startTime();
            }
        }

        public override void UpdateState()
        {
            //is there a transition
            mCollectTimer.Update();
            // Strictly greater, so the switch happens on the first update after the collect time
            // is exceeded.
            if (mCollectTimer.getTime() > mOwner.mBuildingInfo.TimeToCollectInSeconds)
            {
                BuildingStateMachine.SwitchState(BuildingStateFamilyID.Idle, mOwner, default(TransitionData));
            } 
        }

    }

    public partial class DefaultConstructionState : BaseBuildingState
    {
        #region MemberVariables
        /// <summary>
        /// The building being built, not the owner's current info; it is null until EnterState or
        /// RestoreValues fills it.
        /// </summary>
        private BuildingInfo mBuildingInfo;
        private float mActionDuration = 0f;
        private Timer mBuildingTimer = new Timer();
        #endregion MemberVariables

        #region ListenerPattern
        public override string Serialize()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(256);

            sb.Append(base.Serialize());
            sb.Append('@');
            // The field order is base, target info, then timer, so RestoreValues reads indexes 2
            // and 3.
            sb.Append(mBuildingInfo.Serialize());
            sb.Append('@');
            sb.Append(mBuildingTimer.Serialize());

            return sb.ToString();
        }
        protected override void RestoreValues(string s)
        {

            base.RestoreValues(s);

            //get all values we are storing: created here . modified here/outside
            string[] values = s.Split('@');

            mBuildingInfo = (BuildingInfo)BuildingInfo.Deserialize(values[2]);
            mBuildingTimer.Deserialize(values[3]);
        }
        #endregion ListenerPattern
        public DefaultConstructionState(Building Owner)
            : base(Owner)
        {
            mBuildingStateID = BuildingStateID.Construction_Default;
            mBuildingStateFamilyID = BuildingStateFamilyID.Construction;
        } 

        #region Interface
        public override BuildingInfo GetPendingBuildingInfo()
        {
            return mBuildingInfo;
        }

        public override float GetProgress()
        {
            // Reports 0 until a target is known; otherwise it reports elapsed time over the scaled
            // duration.
            if (mBuildingInfo != null)
            {
                return UnityEngine.Mathf.Clamp01(mBuildingTimer.getTime() / mActionDuration);
            }
            return 0;
        }
        #endregion Interface
          
        public override void EnterState()
        {
            base.EnterState();

            // Only StandardTransitionData carries the target; with any other data, the state keeps
            // whatever target it already had.
            if (mTransitionData is StandardTransitionData)
            {
                StandardTransitionData tempTransitionData = mTransitionData as StandardTransitionData;
                mBuildingInfo = BuildingsInfoLoader.GetBuildingInfo(tempTransitionData.myPendingBuildingInfos);

                // timer
                mActionDuration = mBuildingInfo.TimeToBuildInSeconds;
                if (mBuildingTimer.IsTimerRunning() == false)
                {
                    mBuildingTimer.startTime();
                }

                // Sprite
                if ( false == mBuildingInfo.IsEgg)
                {
                    // Eggs keep the unscaled build time and get no preview or smoke. For other
                    // buildings, 100 seconds with a 0.5 speedup becomes 50.
                    mActionDuration *= CharacterManager.Instance().GetCharacterTypeSpeedup();
                    mOwner.InstantiateConstructingSprite(true, mBuildingInfo);
                }

            }
        }
        /// <summary>
        /// Replaces the owner's current sprite with a placeholder that matches the target: an
        /// embellishment site, a nest for eggs, and a construction site otherwise. The placeholder
        /// is then re-centred.
        /// </summary>
        public override void OverrideSprite()
        {
            Building.RemoveSprite(mOwner.mCurrentSprite);
            mOwner.mCurrentSprite = null;


            if (mBuildingInfo.IsEmbelish)
            {
                mOwner.mCurrentSprite = SpriteSet.InstanciateSprite("embelish_site_pending",true);
            }
            else if (mBuildingInfo.IsEgg)
            {
                mOwner.mCurrentSprite = SpriteSet.InstanciateSprite("nest");
            }
            else
                mOwner.mCurrentSprite = SpriteSet.InstanciateSprite("construction_pending",true); 
            
           

            mOwner.SetSpriteCenterPosition(ref mOwner.mCurrentSprite);
        }

        public override void ExitState()
        {
            base.ExitState(); 
            this.Exit();
        }
    }

   
}
