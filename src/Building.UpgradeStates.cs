/*
 * Runs three building states and holds the shared fields of their base class. The first waits out
 * a port's activation time and then hands off to boat waiting. The second repairs an embellishment
 * over a computed duration while crossfading its sprites, then returns to idle. The third takes
 * stone and gold from the player each tick until the upgrade cost is paid, then steps to the next
 * building info. Each state saves its timers by appending '@'-separated fields after the base
 * fields and reads them back from index BASE_SERIALIZATION_FIELD_COUNT onward. The state machine
 * calls EnterState, then UpdateState every frame, then ExitState when SwitchState moves to another
 * state.
 */
using System;
using System.Text;
using UnityEngine;

#region BuildingState
public partial class Building : MonoBehaviour
{
    #region PortActivatingState

    public partial class PortActivatingState : BaseBuildingState
    {
        /// <summary>
        /// The base restores its own leading fields first; the activation timer is the next field,
        /// at index BASE_SERIALIZATION_FIELD_COUNT (2), so for a string "a@b@t" the timer is read
        /// from "t".
        /// </summary>
        override protected void RestoreValues(string s)
        {
            base.RestoreValues(s);

            var data_Array = s.Split('@');
            mActivationTimer.Deserialize(data_Array[BASE_SERIALIZATION_FIELD_COUNT + 0]);
        }

        public override float GetProgress()
        {
            // A zero duration returns 0 instead of dividing by zero. Otherwise the ratio is
            // clamped, so 30 s elapsed of a 120 s activation gives 0.25, and any overrun past the
            // duration stays at 1.
            if (mActivatingDuration != 0.0f)
            {
                return Mathf.Clamp01(mActivationTimer.getTime() / mActivatingDuration);
            }
            return 0.0f;
        }

        public override void EnterState()
        {
            base.EnterState();
            // Only a PortBuildingInfo supplies the activation length; for any other info type the
            // duration keeps whatever value it already had.
            if (mOwner.mBuildingInfo is PortBuildingInfo)
            {
                mActivatingDuration = ((PortBuildingInfo)mOwner.mBuildingInfo).TimeToActivateInSeconds;
            }

            //For savegame purpose
            if (!mActivationTimer.IsTimerRunning())
                mActivationTimer.startTime();

            // When the building has a trading port functionality, the trader is shown fading in
            // and talking in a loop. The looping sound is stored on the functionality so ExitState
            // can fade it out.
            if (BaseFunctionnality.GetThisFunctionnality<TradingPortFunctionnality>(mOwner.BuildingFunctionnality, out mPortFunctionnality))
            {
                // The trader sprite is created only when missing, for example after a restore, and
                // starts at the fraction of activation already elapsed.
                if (mPortFunctionnality.TraderSprite == null)
                    mPortFunctionnality.InstanciateTradeSprite(Mathf.Clamp01(mActivationTimer.getTime() / mActivatingDuration));

                mPortFunctionnality.AlphaTweenTrader();
                mPortFunctionnality.TraderAudio = AudioManager.PlayLoopingSFX("070_trade_talk");
                mPortFunctionnality.TraderSprite.PlayAnim("talk_bottom", true);
            }
        }

        public override void ExitState()
        {
            base.ExitState();
            if (mPortFunctionnality != null)
                mPortFunctionnality.TraderSprite.PlayAnimRandom("idle_bottom");

            // Fades out the talk loop that EnterState stored, over 0.1 s.
            AudioManager.FadeOutAndDestroyLoopingSFX(mPortFunctionnality.TraderAudio, 0.1f);
        }

        public override void UpdateState()
        {
            mActivationTimer.Update();

            // The comparison is strict, so completion happens on the first update where elapsed
            // time passes the duration.
            if (mActivationTimer.getTime() > mActivatingDuration )
            {
                AudioManager.PlaySFX("072_port_activation_completed");

                var transition = new StandardTransitionData();
                transition.myTransitionTimerActive = true;
                // The boat-wait timer is the offer interval minus the ship's travel time. For
                // example, offers 300 s apart with a 60 s trip give a 240 s wait.
                var timeSpan = ((PortBuildingInfo)mOwner.mBuildingInfo).TimeBetweenOffersInSeconds - TradingPortFunctionnality.TIME_FOR_SHIP_TO_ARRIVE;
                transition.myTransitionTimerValue = timeSpan;
                BuildingStateMachine.SwitchState(BuildingStateID.WaitBoat_Port, mOwner, transition);

                // The objective event is raised after the switch to boat waiting has been
                // requested.
                ObjectiveEventManager.Instance().OnEventPortActivated();
            }
        }
    }
    #endregion
	
	#region RepairEmbellish Class
    /// <summary>
    /// Repairs an embellishment: the repair length depends on how long the building had been in its
    /// failed state, and completion returns the building to the idle family.
    /// </summary>
    public class RepairEmbellishState : BaseBuildingState
    {
        /// <summary>
        /// Set in EnterState from the transition data; it is not saved, so EnterState must run
        /// again after a restore.
        /// </summary>
        float mRepairDuration;
        EmbellishFunctionnality mEmbellishFunctionnality;
        Timer mRepairTimer = new Timer();

        public RepairEmbellishState(Building Owner)
            : base(Owner)
        {
            mBuildingStateID = BuildingStateID.Repair_Embellish;
        }

        /// <summary>
        /// Writes the base fields, then '@', then the repair timer; RestoreValues reads the timer
        /// back from index BASE_SERIALIZATION_FIELD_COUNT, so both must keep this order.
        /// </summary>
        public override string Serialize()
        {
            StringBuilder s = new StringBuilder(256);
            s.Append(base.Serialize());
            s.Append('@');
            s.Append(mRepairTimer.Serialize());

            return s.ToString();
        }

        override protected void RestoreValues(string s)
        {
            base.RestoreValues(s);

            var data_Array = s.Split('@');
            mRepairTimer.Deserialize(data_Array[BASE_SERIALIZATION_FIELD_COUNT + 0]);
        }

        /// <summary>
        /// Plain ratio of elapsed time to duration, for example 15 s of 60 s gives 0.25.
        /// </summary>
        public override float GetProgress()
        {
            return mRepairTimer.getTime() / mRepairDuration;
        }

        public override void EnterState()
        {
            base.EnterState();
            // The incoming timer value picks the repair cost. A value below
            // MalfunctionnalDurationInSecond uses the malfunction cost, otherwise the broken cost,
            // and both are scaled by the character speedup. For example, 10 < 30 with a cost of 20
            // and a speedup of 0.5 gives 10 s. With other transition data the duration is left
            // unchanged.
            if (mTransitionData is StandardTransitionData)
            {
                var t = (StandardTransitionData)mTransitionData;
                if (t.myTransitionTimerValue < ((EmbellishInfo)mOwner.mBuildingInfo).MalfunctionnalDurationInSecond)
                {
                    mRepairDuration = ((EmbellishInfo)mOwner.mBuildingInfo).MalfunctionnalFullRepairCostInSecond * CharacterManager.Instance().GetCharacterTypeSpeedup();
                }
                else
                {
                    mRepairDuration = ((EmbellishInfo)mOwner.mBuildingInfo).BrokenFullRepairCostInSecond * CharacterManager.Instance().GetCharacterTypeSpeedup();
                }
            }


            if (BaseFunctionnality.GetThisFunctionnality<EmbellishFunctionnality>(mOwner.BuildingFunctionnality, out mEmbellishFunctionnality))
            {
                mEmbellishFunctionnality.InitSpritesCorrespondingWithState(mBuildingStateID);
            }
            // Smoke starts here and is stopped by Exit when the state is left.
            mOwner.StartSmoke(mOwner.GetCenterPositionWithOffset2());            
        }

        /// <summary>
        /// Plays the repair-complete sound, then the shared completion steps in Exit.
        /// </summary>
        public override void ExitState()
        {
            base.ExitState();
            AudioManager.PlaySFX("066_embellish_repair_completed");
            Exit();
        }

        public override void UpdateState()
        {
            if (mEmbellishFunctionnality != null)
            {
                mEmbellishFunctionnality.UpdateSpritesCorrespondingWithState();
            }

            // The timer starts on the first update rather than in EnterState, so a timer restored
            // as running keeps its elapsed time.
            if (!mRepairTimer.IsTimerRunning())
            {
                mRepairTimer.startTime();
            }         

            mRepairTimer.Update();

            // On completion the constructing sprite becomes fully opaque and the current sprite
            // fully transparent before the switch to idle.
            if (mRepairTimer.getTime() > mRepairDuration)
            {
                if (mOwner.mConstructingSprite != null)
                {
                    mOwner.mConstructingSprite.SetColor(new Color(0.0f, 0.0f, 0.0f, 1.0f));
                    mOwner.mCurrentSprite.SetColor(new Color(0.0f, 0.0f, 0.0f, 0.0f));
                }                
                BuildingStateMachine.SwitchState(BuildingStateFamilyID.Idle, mOwner, null);
            }
            else
            {
                if (mOwner.mConstructingSprite != null)
                {
                    // Crossfade: the constructing sprite's alpha rises with progress a, while the
                    // current sprite's alpha is 1 - a + 0.25, clamped. It stays fully opaque until
                    // a passes 0.25 (a = 0.5 gives 0.75) and ends at 0.25.
                    float a = 0.0f;
                    a = Mathf.Clamp01(mRepairTimer.getTime() / mRepairDuration);

                    mOwner.mConstructingSprite.SetColor(new Color(0.0f, 0.0f, 0.0f, a));
                    mOwner.mCurrentSprite.SetColor(new Color(0.0f, 0.0f, 0.0f, Mathf.Clamp01((1.0f - a) + 0.25f)));
                }
            }
        }

        private void Exit()
        {            
            // Selects the particle animation for the building's effects sprite and runs the
            // construction-complete side effects: sound, achievement count, clearing the payload
            // and stopping the smoke.
            mOwner.mEffectsSpriteAnimName = "particles";

            AudioManager.PlaySFX("033_construction_completed");
            AchievementManager.Instance().EventOnBuildingsBuilt();
            mOwner.Payload = null;
            mOwner.StopSmoke();
        }
    }
    #endregion

    #region UpgradeEater Class
    /// <summary>
    /// Upgrades an eater-type building by taking resources over time. Each full tick takes stone
    /// and gold up to the current step's cost. When both costs are covered, the building moves to
    /// the next BuildingTypeID, either finishing or trimming its workers.
    /// </summary>
    public class UpgradeEaterState : BaseBuildingState
    {
        /// <summary>
        /// Stone weighs five times as much as gold when progress is computed.
        /// </summary>
        const float GoldStoneProgressRatio = 5.0f;

        /// <summary>
        /// The last upgrade in the chain; progress is measured against its costs, not only the
        /// current step's.
        /// </summary>
        BuildingInfo mFinalEaterBuildingInfo;
        EaterFunctionnality mEaterFunctionnality;
        Timer mEaterTimer = new Timer();
        /// <summary>
        /// Saved and restored as the second extra field after the base fields.
        /// </summary>
        Timer mEaterTransitionTimer = new Timer();

        public UpgradeEaterState(Building Owner)
            : base(Owner)
        {
            mBuildingStateID = BuildingStateID.Upgrade_Eater;
            mBuildingStateFamilyID = BuildingStateFamilyID.Upgrade;
        }

         /// <summary>
         /// Field order is base, eater timer, transition timer; RestoreValues reads them at offsets
         /// +0 and +1 after the base fields.
         /// </summary>
         public override string Serialize()
        {
            StringBuilder s = new StringBuilder(256);
            s.Append(base.Serialize());
            s.Append('@');
            s.Append(mEaterTimer.Serialize());
            s.Append('@');
            s.Append(mEaterTransitionTimer.Serialize());

            return s.ToString();
        }

        override protected void RestoreValues(string s)
        {
            base.RestoreValues(s);

            var data_Array = s.Split('@');
            
            mEaterTimer.Deserialize(data_Array[BASE_SERIALIZATION_FIELD_COUNT + 0]);
			mEaterTransitionTimer.Deserialize(data_Array[BASE_SERIALIZATION_FIELD_COUNT + 1]);
        }

        /// <summary>
        /// Adds the part of the current tick already elapsed to the totals, capped at the current
        /// step's cost, and weights stone by 5. For example, a tick of 2 s with 1 s elapsed
        /// projects half the per-tick amounts. With totals of 25 stone and 12 gold against a final
        /// cost of 100 stone and 50 gold, progress is (125 + 12) / 550 ≈ 0.25.
        /// </summary>
        public override float GetProgress()
        {
            if(mEaterFunctionnality != null)
            {
                float eaterPogress = mEaterTimer.getTime() / mEaterFunctionnality.TickTime;

                float eatedStone = mEaterFunctionnality.GetEatedStone() * eaterPogress;
                float eatenGold = mEaterFunctionnality.GetEatenGold() * eaterPogress;

                if( mOwner.mBuildingInfo.StoneCost <= (mEaterFunctionnality.TotalEatedStone + eatedStone) ) 
                {
                    eatedStone = mOwner.mBuildingInfo.StoneCost - mEaterFunctionnality.TotalEatedStone;
                }

                if( mOwner.mBuildingInfo.GoldCost <= (mEaterFunctionnality.TotalEatenGold + eatenGold) )
                {
                    eatenGold = mOwner.mBuildingInfo.GoldCost - mEaterFunctionnality.TotalEatenGold;
                }

                return ((mEaterFunctionnality.TotalEatedStone + eatedStone) * GoldStoneProgressRatio + mEaterFunctionnality.TotalEatenGold + eatenGold) / (mFinalEaterBuildingInfo.StoneCost * GoldStoneProgressRatio + mFinalEaterBuildingInfo.GoldCost);
            }
            return 0.0f;
        }

        /// <summary>
        /// Eat adds an eater and Cancel removes one; other actions are ignored. Both use the
        /// functionality found in EnterState.
        /// </summary>
        public override void StartAction(BuildingAction BuildingAction)
        {
            switch (BuildingAction)
            {
                case BuildingAction.Eat:
                    mEaterFunctionnality.AddEater();                    
                    break;
                case BuildingAction.Cancel:
                    mEaterFunctionnality.RemoveEater();
                    break;
            }
        }

        public override void EnterState()
        {
            base.EnterState();
            // The out value may stay null when the building has no eater functionality;
            // UpdateState and GetProgress check for that.
            BaseFunctionnality.GetThisFunctionnality<EaterFunctionnality>(mOwner.BuildingFunctionnality, out mEaterFunctionnality);   
            mFinalEaterBuildingInfo = mOwner.mBuildingInfo.FinalSpecialBuildingUpgrade;
        }
        
        public override void ExitState()
        {            
            base.ExitState();
            mFinalEaterBuildingInfo = null;
            mEaterFunctionnality = null;
        }

        public override void UpdateState()
        {
            // Shows the progress bar and chip whenever they are hidden.
            if(!mOwner.mProgressBar.IsVisible())
            {
                SetProgressBarAndChip();
            }
    
            if(mEaterFunctionnality != null)
            { 
                // The timer is updated every frame but only runs while eaters are working. When
                // they stop it is stopped, not reset, so a partly elapsed tick resumes later.
                mEaterTimer.Update();
                if(mEaterFunctionnality.IsEaterInAction())
                {
                    if (!mEaterTimer.IsTimerRunning()) mEaterTimer.startTime();
                    mEaterFunctionnality.SpecialBuildingFeedback.ShowFeedback(false);
                }
                else
                {
                    // While idle, the build loop sound is faded out and cleared, and a hint for
                    // the missing requirement is shown.
                    mEaterFunctionnality.SpecialBuildingFeedback.Update();
                    if (mEaterTimer.IsTimerRunning()) mEaterTimer.stopTime();
                    AudioManager.FadeOutAndDestroyLoopingSFX(mEaterFunctionnality.LoopingBuildSFX, 0.5f);
                    mEaterFunctionnality.LoopingBuildSFX = null;
                    CheckAndDisplayResourceFeedback(mOwner);
                }

                // Each full tick takes the per-tick amounts, capped so the totals never pass the
                // current cost. For example, cost 100, total 95 and 10 per tick takes only 5. Gold
                // is taken through ChangeFoodRessource.
                if( mEaterTimer.getTime() >= mEaterFunctionnality.TickTime )
                {
                    int eatedStone = mEaterFunctionnality.GetEatedStone();
                    if(eatedStone + mEaterFunctionnality.TotalEatedStone > mOwner.mBuildingInfo.StoneCost)
                    {
                        eatedStone = mOwner.mBuildingInfo.StoneCost - mEaterFunctionnality.TotalEatedStone;
                    }
                    ResourceManager.Instance().ChangeStoneRessource( -eatedStone );
                    mEaterFunctionnality.TotalEatedStone += eatedStone;
                    if(eatedStone != 0)
                    {
                        ResourceAddedFeedback.CreateFeedback(mOwner.GetCenterPositionWithOffset2(), "icon_count_rock", "-" + eatedStone);
                    }
                    

                    int eatenGold = mEaterFunctionnality.GetEatenGold();
                    if(eatenGold + mEaterFunctionnality.TotalEatenGold > mOwner.mBuildingInfo.GoldCost)
                    {
                        eatenGold = mOwner.mBuildingInfo.GoldCost - mEaterFunctionnality.TotalEatenGold;
                    }
                    ResourceManager.Instance().ChangeFoodRessource( -eatenGold );
                    mEaterFunctionnality.TotalEatenGold += eatenGold;
                    if(eatenGold != 0)
                    {
                        ResourceAddedFeedback.CreateFeedback(mOwner.GetCenterPositionWithOffset2(), "icon_count_steak", "-" + eatenGold);
                    }
                    

                    // The next tick starts from zero; any time past TickTime is dropped.
                    mEaterTimer.resetTime();
                    mEaterTimer.startTime();
                }

                float eaterPogress = mEaterTimer.getTime() / mEaterFunctionnality.TickTime;

                float projectedStone = mEaterFunctionnality.GetEatedStone() * eaterPogress;
                float projectedGold = mEaterFunctionnality.GetEatenGold() * eaterPogress;

                if( mOwner.mBuildingInfo.StoneCost == 0 ) 
                {
                    projectedStone = 0.0f;
                }

                if( mOwner.mBuildingInfo.GoldCost == 0)
                {
                    projectedGold = 0.0f;
                }

                // The step is complete once both totals, plus this tick's projection, reach the
                // costs. The remaining whole amounts are taken before mBuildingInfo is replaced,
                // because the replacement changes the costs.
                if( mOwner.mBuildingInfo.StoneCost <= (mEaterFunctionnality.TotalEatedStone + projectedStone) && mOwner.mBuildingInfo.GoldCost <= (mEaterFunctionnality.TotalEatenGold + projectedGold) )
                {
                    int stoneRemain = (mOwner.mBuildingInfo.StoneCost - mEaterFunctionnality.TotalEatedStone);
                    int goldRemain = (mOwner.mBuildingInfo.GoldCost - mEaterFunctionnality.TotalEatenGold);

                    // The next upgrade step is the next BuildingTypeID value, so the enum must
                    // list each chain in order.
                    int buildingTypeID = (int)mOwner.mBuildingInfo.buildingTypeID + 1;
                    mOwner.mBuildingInfo = BuildingsInfoLoader.GetBuildingInfo((BuildingTypeID)buildingTypeID);
                    mEaterFunctionnality.IsInEaterTransition = true;
                    mOwner.StartTransition(mOwner.mBuildingInfo.buildingType, mOwner.mTransitionTimeEffect);

                    // When the new info needs no workers, the remainder is paid and the totals are
                    // set to the new info's costs. The completion effect plays, all eater
                    // characters leave, the loop sound stops and the state goes idle.
                    if(mOwner.mBuildingInfo.WorkersCost == 0)
                    {                        
                        ResourceManager.Instance().ChangeStoneRessource( -stoneRemain );
                        mEaterFunctionnality.TotalEatedStone = mOwner.mBuildingInfo.StoneCost;
                        ResourceManager.Instance().ChangeFoodRessource( -goldRemain );
                        mEaterFunctionnality.TotalEatenGold = mOwner.mBuildingInfo.GoldCost;

                        if(stoneRemain != 0)
                        {
                            ResourceAddedFeedback.CreateFeedback(mOwner.GetCenterPositionWithOffset2(), "icon_count_rock", "-" + stoneRemain);
                        }
                        if(goldRemain != 0)
                        {
                            ResourceAddedFeedback.CreateFeedback(mOwner.GetCenterPositionWithOffset2(), "icon_count_steak", "-" + goldRemain);
                        }

                        if (mOwner.mEffectsSprite != null)
                        {
                            mOwner.mEffectsSprite.FreeSprite();
                        }

                        mOwner.mEffectsSprite = SpriteSet.InstanciateAnimatedSprite("construction_complete");
                        mOwner.SetSpriteCenterPosition(ref mOwner.mEffectsSprite);
                        // Puts the effect one Z unit below the building sprite and sizes it to
                        // match.
                        mOwner.mEffectsSprite.SetZ(mOwner.mCurrentSprite.GetZ() - 1.0f);                        
                        mOwner.mEffectsSprite.PlayAnim("particles", false);
                        mOwner.mEffectsSprite.SetSizeXY(mOwner.mCurrentSprite.width, mOwner.mCurrentSprite.height);
                        mOwner.mEffectsSprite.hidden = false;
                        // EffectsFinished on the owner is called when the particle animation ends.
                        mOwner.mEffectsSprite.SetAnimCompleteDelegate(new Sprite.AnimCompleteDelegate(mOwner.EffectsFinished));

                        CharacterManager.Instance().RemoveAllEaterCharacter(mOwner.mUniqueID);                        
                                                                       
                        AudioManager.FadeOutAndDestroyLoopingSFX(mEaterFunctionnality.LoopingBuildSFX, 0.5f);
                        mEaterFunctionnality.LoopingBuildSFX = null;
                        // Finishing a special building plays its own sound and refreshes the menu
                        // info.
                        if (mOwner.mBuildingInfo.IsSpecialFinished)
                        {
                            AudioManager.PlaySFX("034_special_building_completed");
                            mOwner.UpdateMenuInfo();
                        }
                        BuildingStateMachine.SwitchState(BuildingStateFamilyID.Idle, mOwner, null);
                    }
                    else
                    {
                        // Otherwise the state carries on with the new info. Eaters beyond the new
                        // worker count are dropped from the end of the ID list and from the
                        // characters. For example, 5 dispatched and 3 needed removes 2, starting
                        // at index 3.
                        if (mOwner.mBuildingInfo.WorkersCost < mEaterFunctionnality.EaterDispatchedCount)
                        {
                            int nb = mEaterFunctionnality.EaterDispatchedCount - mOwner.mBuildingInfo.WorkersCost;
                            mEaterFunctionnality.EaterCharactersID.RemoveRange(mOwner.mBuildingInfo.WorkersCost, nb);
                            CharacterManager.Instance().RemoveEaterCharacters(nb, mOwner.mUniqueID);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Shows the feedback and computes the next tick's amounts, capped as in UpdateState. It
        /// then plays one hint, in priority order: second set, first set, stone, gold.
        /// </summary>
        private void CheckAndDisplayResourceFeedback(Building mOwner)
        {
            if(mEaterFunctionnality!= null)
            {
                mEaterFunctionnality.SpecialBuildingFeedback.ShowFeedback(true);
                int eatedStone = mEaterFunctionnality.GetEatedStone();
                if(eatedStone + mEaterFunctionnality.TotalEatedStone > mOwner.mBuildingInfo.StoneCost)
                {
                    eatedStone = mOwner.mBuildingInfo.StoneCost - mEaterFunctionnality.TotalEatedStone;
                }
                int eatenGold = mEaterFunctionnality.GetEatenGold();
                if (eatenGold + mEaterFunctionnality.TotalEatenGold > mOwner.mBuildingInfo.GoldCost)
                {
                    eatenGold = mOwner.mBuildingInfo.GoldCost - mEaterFunctionnality.TotalEatenGold;
                }

                // Any spruce type other than the second set counts as missing it; the first set is
                // only missing when no set is equipped.
                if(mOwner.mBuildingInfo.NeedSecondSet && CharacterManager.Instance().GetCurrentSpruceType() != SpruceType.SpruceType_SecondSet )
                {
                    mEaterFunctionnality.SpecialBuildingFeedback.PlayFeedback(mOwner.mProgressBar.transform.position, ResourceType.SpruceSecondSet);
                }
                else if(mOwner.mBuildingInfo.NeedFirstSet && CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_None)
                {
                    mEaterFunctionnality.SpecialBuildingFeedback.PlayFeedback(mOwner.mProgressBar.transform.position, ResourceType.SpruceFirstSet);
                }
                else if(ResourceManager.Instance().GetStone() < eatedStone)
                {
                    mEaterFunctionnality.SpecialBuildingFeedback.PlayFeedback(mOwner.mProgressBar.transform.position, ResourceType.Stone);
                }
                else if(ResourceManager.Instance().GetGold() < eatenGold)
                {
                    mEaterFunctionnality.SpecialBuildingFeedback.PlayFeedback(mOwner.mProgressBar.transform.position, ResourceType.Food);
                }                
            }
        }


       
    }
    #endregion

	#region BaseBuildingState
	public partial class BaseBuildingState
    {
        /// <summary>
        /// Number of '@'-separated fields written by the base state; subclasses read their own
        /// fields from this index onward.
        /// </summary>
        protected const int BASE_SERIALIZATION_FIELD_COUNT = 2;

        /// <summary>
        /// Save the state ID, modify it with the specific value in the constructor each subclass
        /// </summary>
        protected BuildingStateID   mBuildingStateID;        
		
        /// <summary>
        /// A state can't be in the same state family with others
        /// </summary>
        protected bool              mIrrelevantTransitionState;

        /// <summary>
        /// Assigned once by the constructor; every state reads the building's info, sprites and
        /// functionality through it.
        /// </summary>
        protected Building          mOwner = null;
        public Building.BuildingStateID BuildingStateID { get { return mBuildingStateID; } private set { mBuildingStateID = value; } }

        /// <summary>
        /// Starts as a plain instance and is replaced through SetTransitionData;
        /// RepairEmbellishState only reads it when it is a StandardTransitionData.
        /// </summary>
        protected TransitionData    mTransitionData = new TransitionData();
        /// <summary>
        /// Defaults to Orphan; a subclass such as UpgradeEaterState sets its own family in its
        /// constructor.
        /// </summary>
        protected BuildingStateFamilyID mBuildingStateFamilyID = BuildingStateFamilyID.Orphan;
        public Building.BuildingStateFamilyID BuildingStateFamilyID { get { return mBuildingStateFamilyID; } private set { mBuildingStateFamilyID = value; } }

        
        public bool IrrelevantTransitionState { get { return mIrrelevantTransitionState; } }
        public Building.TransitionData TransitionData { get { return mTransitionData; } }
        public void SetTransitionData(TransitionData TransitionData) { mTransitionData = TransitionData; }

        
        public BaseBuildingState( Building Owner )
        {
            mOwner = Owner;
        }       
    }
    #endregion
}
#endregion
