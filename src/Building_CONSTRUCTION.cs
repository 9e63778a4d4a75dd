/*
 * Drives the timed phases of a building: finishing construction, demolishing, upgrading, digging
 * up a treasure, harvesting an egg, removing obstacles and activating a port. Each state advances
 * its own Timer in UpdateState and cross-fades by alpha, raising mConstructingSprite while
 * lowering mCurrentSprite. When the timer passes the action duration, the state swaps the building
 * info and switches to an Idle state. ExitState then applies and clears mOwner.Payload, moves the
 * constructing sprite into the current slot and fires audio, achievement and objective events.
 * Serialize appends '@'-separated fields after the base data, and RestoreValues reads them back
 * from index 2 onward.
 */
using System;
using System.Text;
using UnityEngine;

//-------------------------------------------------------------------------------------------
// Partial class to separate construction responsabilities from the other aspects of the
// building class.
//-------------------------------------------------------------------------------------------

public partial class Building
{
	public partial class DefaultConstructionState : BaseBuildingState
	{
		//--------------------------------------------------------------------------------------
		public override void UpdateState()
		{
			// Nothing happens at all while no target building info is set, so the timer does not
			// advance either.
			if (mBuildingInfo != null)
			{
				mBuildingTimer.Update();

				// The comparison is strict, so the switch fires on the first update where the
				// elapsed time is above the duration, not when it merely equals it.
				if (mBuildingTimer.getTime() > mActionDuration)
				{
					// Eggs skip the sprite cross-fade here and on the fading frames below, which
					// leaves their sprites as they are.
					if (!mBuildingInfo.IsEgg)
					{
						// Forces the final frame to fully show the constructing sprite and fully
						// hide the old one, so the last fading frame does not leave a partial
						// alpha behind.
						mOwner.mConstructingSprite.SetColor(new Color(0f, 0f, 0f, 1.0f));
						mOwner.mCurrentSprite.SetColor(new Color(0f, 0f, 0f, 0f));
					}

					// This must run before the market branch, because that branch reads
					// mOwner.mBuildingInfo and expects to find the new market info there.
					mOwner.ChangeBuildingInfos(mBuildingInfo);

					if (mBuildingInfo.buildingTypeID == BuildingTypeID.Market)
					{
						StandardTransitionData lTransitionData = new StandardTransitionData();
						lTransitionData.myTransitionTimerActive		= true;
						// Seeds the Idle state's transition timer at 90% of the deal time, so a
						// TimeBeforeDeal of 100 starts the timer at 90.
						lTransitionData.myTransitionTimerValue		= (mOwner.mBuildingInfo as MarketBuildingInfo).TimeBeforeDeal * 0.9f;

						BuildingStateMachine.SwitchState(BuildingStateFamilyID.Idle, mOwner, lTransitionData);
					}
					else
					{
						BuildingStateMachine.SwitchState(BuildingStateFamilyID.Idle, mOwner, null);
					}
				}
				else
				{
					if (!mBuildingInfo.IsEgg)
					{
						float lAlpha = 0f;
						// Fade progress in the range 0 to 1, for example 10 s into a 20 s build
						// gives 0.5.
						lAlpha = Mathf.Clamp01(mBuildingTimer.getTime() / mActionDuration);

						mOwner.mConstructingSprite.SetColor(new Color(0f, 0f, 0f, lAlpha));

						// The +0.25 keeps the old sprite fully opaque until a quarter of the way
						// through the build, and it only fades down to 0.25 at the end. At lAlpha
						// 0.5 this gives 0.75.
						mOwner.mCurrentSprite.SetColor(new Color(0f, 0f, 0f, Mathf.Clamp01(1f - lAlpha + 0.25f)));
					}
				}
			}
		}

		//--------------------------------------------------------------------------------------
		private void Exit()
		{
			// Sets the one-shot effect played over the building once the build finishes.
			mOwner.mEffectsSpriteAnimName = "particles";

			AudioManager.PlaySFX("033_construction_completed");
			AchievementManager.Instance().EventOnBuildingsBuilt();
			// Embellishments raise an extra achievement that is keyed by their building type.
			if (mBuildingInfo.IsEmbelish) AchievementManager.Instance().OnEmbelishBuilt(mBuildingInfo.buildingTypeID);

			// A smoker gets a fresh hidden "add_meat" effect sprite, drawn one Z step from the
			// constructing sprite. Any previous effect sprite is freed first.
			if (mBuildingInfo.buildingTypeID == BuildingTypeID.smoker)
			{
				if (mOwner.mEffectsSprite != null)
				{
					mOwner.mEffectsSprite.FreeSprite();
				}

				mOwner.mEffectsSprite = SpriteSet.InstanciateAnimatedSprite("add_meat", false);
				mOwner.mEffectsSprite.hidden = true;
				mOwner.mEffectsSpriteAnimName = "_default";
				mOwner.SetSpriteCenterPosition(ref mOwner.mEffectsSprite);
				mOwner.mEffectsSprite.SetZ(mOwner.mConstructingSprite.GetZ() - 1);
			}

			// The payload is applied once and then cleared, so a later exit cannot apply it a
			// second time.
			mOwner.Payload.Apply();
			mOwner.Payload = null;

			mOwner.SetBuildingUpgradeLevel();

			if (mOwner.mSmoke != null)
			{
				mOwner.mSmoke.PlayAnim("outro", false);
				// The smoke sprite is only released through OutroFinished once its "outro"
				// animation completes.
				mOwner.mSmoke.SetAnimCompleteDelegate(new Sprite.AnimCompleteDelegate(mOwner.OutroFinished));
			}

			// For non-eggs the old sprite is freed and the constructing sprite takes its place at
			// draw layer 0, fully opaque and visible. mConstructingSprite is then cleared so the
			// two fields never point at the same sprite.
			if (!mBuildingInfo.IsEgg) 
			{
				mOwner.mCurrentSprite.FreeSprite();
				mOwner.mCurrentSprite = mOwner.mConstructingSprite;
				mOwner.mCurrentSprite.SetDrawLayer(0);
				mOwner.SetSpriteCenterPosition(ref mOwner.mCurrentSprite);
				mOwner.mCurrentSprite.SetColor(new Color(0f, 0f, 0f, 1.0f));
				mOwner.mConstructingSprite = null;
				mOwner.mCurrentSprite.hidden = false;
			}
		}
	}

	//-------------------------------------------------------------------------------------------
	public class DefaultDestroyState : BaseBuildingState
	{
		//--------------------------------------------------------------------------------------
		public DefaultDestroyState(Building Owner)
		:	base(Owner)
		{
			// These IDs let the state machine find this state by its exact ID or by the Destroy
			// family.
			mBuildingStateID		= BuildingStateID.Destroy_Default;
			mBuildingStateFamilyID	= BuildingStateFamilyID.Destroy;
		}

		//--------------------------------------------------------------------------------------
		public override string Serialize()
		{
			StringBuilder lStringBuilder	= new StringBuilder(256);

			// The layout is base data, '@', the target info, '@', then the timer. RestoreValues
			// depends on this order.
			lStringBuilder.Append(base.Serialize());											lStringBuilder.Append('@');
			lStringBuilder.Append(mDestroyedBuildingInfo.Serialize());							lStringBuilder.Append('@');
			lStringBuilder.Append(mDestroyTimer.Serialize());

			return lStringBuilder.ToString();
		}


		//--------------------------------------------------------------------------------------
		protected override void RestoreValues(string s)
		{
			base.RestoreValues(s);
			
			// The base fields take indices 0 and 1 of the split, so the target info sits at index
			// 2 and the timer at index 3.
			string[] lData = s.Split('@');
			
			mDestroyedBuildingInfo	= BuildingInfo.Deserialize(lData[2]) as BuildingInfo;
			
			mDestroyTimer.Deserialize(lData[3]);
		}

		//--------------------------------------------------------------------------------------
		public override float GetProgress()
		{
			// Reports progress between 0 and 1 by dividing the timer by the duration that
			// EnterState computed.
			return Mathf.Clamp01(mDestroyTimer.getTime() / mActionDuration);
		}

		//--------------------------------------------------------------------------------------
		public override void EnterState()
		{
			base.EnterState();

			// The target info and the timer start only come from standard transition data.
			// Otherwise the values from RestoreValues stand.
			if (mTransitionData is StandardTransitionData)
			{
			    StandardTransitionData lTransitionData = mTransitionData as StandardTransitionData;
				mDestroyedBuildingInfo = BuildingsInfoLoader.GetBuildingInfo(lTransitionData.myPendingBuildingInfos);
				
				// A timer that is already running, such as one restored from saved data, keeps its
				// elapsed time instead of restarting.
				if (!mDestroyTimer.IsTimerRunning())
					mDestroyTimer.startTime();
			}

			// Nomads, treasures and obstacles keep showing their own icon and name while they are
			// demolished. All other buildings clear the overrides.
			if (mOwner.mBuildingInfo.IsNomad || mOwner.mBuildingInfo.IsTreasure || mOwner.mBuildingInfo.IsObstacle)
			{
				mOwner.mOverrideBuildingIcon			= mOwner.mBuildingInfo.IconName;
				mOwner.mOverrideBuildingDisplayName 	= mOwner.mBuildingInfo.DisplayName;
			}
			else
			{
				mOwner.mOverrideBuildingIcon			= string.Empty;
				mOwner.mOverrideBuildingDisplayName 	= string.Empty;
			}

			mOwner.BuildingFunctionnality.IsEnteringDemolishPhase();               

			// Creates the sprite of the building that will remain, which UpdateState fades in over
			// the current one.
			mOwner.InstantiateConstructingSprite(true, mDestroyedBuildingInfo);

            // The duration uses the build time of the building being demolished, not of the target
            // info, scaled by the character speed-up factor.
            mActionDuration = CharacterManager.Instance().GetCharacterTypeSpeedup() * mOwner.GetBuildingInfo().TimeToBuildInSeconds;
		}

		//--------------------------------------------------------------------------------------
		public override void ExitState()
		{
			base.ExitState();
			mOwner.mEffectsSpriteAnimName = string.Empty;

			// Reads mConstructingSprite further down, so it expects UpdateState to have left that
			// sprite in place.
			mOwner.Payload.Apply();
			mOwner.Payload = null;

			mOwner.StopSmoke();
			
			mOwner.mCurrentSprite.FreeSprite();
			// Once the old sprite is freed, the sprite of the building that remains becomes the
			// current one at draw layer 0, opaque and visible.
			mOwner.mCurrentSprite = mOwner.mConstructingSprite;
			mOwner.mCurrentSprite.SetDrawLayer(0);
			mOwner.SetSpriteCenterPosition(ref mOwner.mCurrentSprite);
			mOwner.mCurrentSprite.SetColor(new Color(0f, 0f, 0f, 1.0f));
			mOwner.mConstructingSprite = null;
			mOwner.mCurrentSprite.hidden = false;

			mOwner.SetBuildingUpgradeLevel();
			
			// Joy is recomputed after the building info has changed in UpdateState, so it reflects
			// the building that remains.
			ResourceManager.Instance().UpdateJoyAmount();

			mDestroyedBuildingInfo = null;
			
			AudioManager.PlaySFX("035_demolish_completed");
			AchievementManager.Instance().EventOnBuildingDestroyed(mOwner);
		}

		//--------------------------------------------------------------------------------------
		public override void UpdateState()
		{
			// The same cross-fade as in construction. On completion the building info becomes the
			// target, and the owner's sprites are cleaned before the switch to Idle.
			mDestroyTimer.Update();

			if (mDestroyTimer.getTime() > mActionDuration)
			{
				mOwner.mConstructingSprite.SetColor(new Color(0f, 0f, 0f, 1f));
				mOwner.mCurrentSprite.SetColor(new Color(0f, 0f, 0f, 0f));
				mOwner.BuildingFunctionnality.CleanSprites();
				
				mOwner.ChangeBuildingInfos(mDestroyedBuildingInfo);
				BuildingStateMachine.SwitchState(BuildingStateFamilyID.Idle, mOwner, null);
			}
			else
			{
				// lAlpha runs from 0 to 1. The old sprite stays opaque until 0.25, then fades down
				// to 0.25.
				float lAlpha = 0f;
				lAlpha = Mathf.Clamp01( mDestroyTimer.getTime() / mActionDuration);
				
				mOwner.mConstructingSprite.SetColor(new Color(0f, 0f, 0f, lAlpha));
				mOwner.mCurrentSprite.SetColor(new Color(0f, 0f, 0f, Mathf.Clamp01(1f - lAlpha + 0.25f)));
			}		
		}


		//--------------------------------------------------------------------------------------
		private BuildingInfo mDestroyedBuildingInfo	= null;
		/// <summary>
		/// Computed in EnterState and not serialized.
		/// </summary>
		private float mActionDuration 				= 0f;
		/// <summary>
		/// This timer is serialized, so demolition progress persists across a save and a reload.
		/// </summary>
		private Timer mDestroyTimer 				= new Timer();
	}

	//-------------------------------------------------------------------------------------------
	public class DefaultUpgradeState : BaseBuildingState
	{
		//--------------------------------------------------------------------------------------
		public DefaultUpgradeState(Building Owner)
		:	base(Owner)
		{
			// The Upgrade family groups this state with DigTreasureUpgradeState.
			mBuildingStateID		= BuildingStateID.Upgrade_Default;
			mBuildingStateFamilyID	= BuildingStateFamilyID.Upgrade;
		}

		//--------------------------------------------------------------------------------------
		public override string Serialize()
		{
			StringBuilder lStringBuilder	= new StringBuilder(256);

			// The layout matches DefaultDestroyState: base data, the next info, then the upgrade
			// timer.
			lStringBuilder.Append(base.Serialize());							lStringBuilder.Append('@');
			lStringBuilder.Append(mNextBuildingInfo.Serialize());				lStringBuilder.Append('@');
			lStringBuilder.Append(mUpgradeTimer.Serialize());

			return lStringBuilder.ToString();
		}

		//--------------------------------------------------------------------------------------
		protected override void RestoreValues(string s)
		{
			base.RestoreValues(s);
			
			// The next info is read at index 2 and the timer at index 3, just after the two base
			// fields.
			string[] lData = s.Split('@');
			
			mNextBuildingInfo		= BuildingInfo.Deserialize(lData[2]) as BuildingInfo;

			mUpgradeTimer.Deserialize(lData[3]);
		}

		//--------------------------------------------------------------------------------------
		public override BuildingInfo GetPendingBuildingInfo()
		{
			// Returns the info the building is upgrading into, or null once Exit has cleared it.
			return mNextBuildingInfo;
		}

		//--------------------------------------------------------------------------------------
		public override float GetProgress()
		{
			// Reports 0 while no next info is set, either before EnterState or after Exit.
			if (mNextBuildingInfo != null)
			{
				return Mathf.Clamp01(mUpgradeTimer.getTime() / mActionDuration);
			}

			return 0;
		}

		//--------------------------------------------------------------------------------------
		public override float GetRentProgress()
		{
			// Rent progress only exists for houses while the rent timer runs. Otherwise -1 is
			// returned.
			if (mContinuousTimer.IsTimerRunning()
			&&	mOwner.mBuildingInfo.IsHouse)
			{
				return Mathf.Clamp01(mContinuousTimer.getTime() / mOwner.mBuildingInfo.TimeBetweenCollectionInSeconds);
			}

			return -1;
		}

		//--------------------------------------------------------------------------------------
		public override void EnterState()
		{
			base.EnterState();
				
			if (mTransitionData is StandardTransitionData)
			{
			    StandardTransitionData lTransitionData = mTransitionData as StandardTransitionData;
				// The duration uses the build time of the upgrade target, unlike demolition, which
				// uses the current building's build time.
				mNextBuildingInfo = BuildingsInfoLoader.GetBuildingInfo(lTransitionData.myPendingBuildingInfos);

				mActionDuration = CharacterManager.Instance().GetCharacterTypeSpeedup() * mNextBuildingInfo.TimeToBuildInSeconds;

				// When the previous state passed a running rent timer, it resumes at the carried
				// value, so rent keeps accruing during the upgrade.
				if (lTransitionData.myTransitionTimerActive)
				{
					mContinuousTimer.startTime();
					mContinuousTimer.forceTime(lTransitionData.myTransitionTimerValue);
				}

				// Starts the upgrade timer only if it is not already running, so a restored timer
				// keeps its progress.
				if (!mUpgradeTimer.IsTimerRunning())
					mUpgradeTimer.startTime();
			}

			mOwner.InstantiateConstructingSprite(true, mNextBuildingInfo);
		}

		//--------------------------------------------------------------------------------------
		public override void ExitState()
		{
			base.ExitState();

			Exit();
		}

		//--------------------------------------------------------------------------------------
		public override void UpdateState()
		{
			if (mContinuousTimer.IsTimerRunning())
			{
				if (mOwner.mBuildingInfo.IsHouse)
				{
					// Joy speeds up house rent. The factor is 1 plus the joy ratio, capped at 1,
					// times mRentModifier. Joy 50 of a max of 100 with a modifier of 0.5 gives
					// 1.25.
					float lSpeedFactor = (float)Mathf.Clamp(ResourceManager.Instance().GetJoy() / (float)mOwner.mRentModifierMaxJoy, 0f, 1f) * mOwner.mRentModifier + 1f;
					mContinuousTimer.ChangeScaleFactor(lSpeedFactor);
				}

				mContinuousTimer.Update();

				if (mOwner.mBuildingInfo.IsHouse
				&&	mContinuousTimer.getTime() > mOwner.mBuildingInfo.TimeBetweenCollectionInSeconds)
				{
					// Wraps the rent timer by one period and keeps the overflow. With a period of
					// 60, a time of 62 becomes 2.
					mContinuousTimer.forceTime(mContinuousTimer.getTime() - mOwner.mBuildingInfo.TimeBetweenCollectionInSeconds);
				}
			}

			mUpgradeTimer.Update();

			if (mUpgradeTimer.getTime() > mActionDuration)
			{
				mOwner.mConstructingSprite.SetColor(new Color(0f, 0f, 0f, 1f));
				mOwner.mCurrentSprite.SetColor(new Color(0f, 0f, 0f, 0f));

				// The building info swaps to the upgraded one before Idle is entered.
				mOwner.ChangeBuildingInfos(mNextBuildingInfo);

				if (mTransitionData is StandardTransitionData)
				{
					StandardTransitionData lTransitionData = mTransitionData as StandardTransitionData;
					
					if (lTransitionData.myTransitionTimerActive)
					{
						// Writes the current rent time back into the transition data, which is
						// passed on to Idle so the rent cycle continues there.
						lTransitionData.myTransitionTimerValue	= mContinuousTimer.getTime();
					}
				}

				BuildingStateMachine.SwitchState(BuildingStateFamilyID.Idle, mOwner, mTransitionData);
			}
			else
			{
				// The same cross-fade as construction, with the old sprite held opaque until a
				// quarter of the way through.
				float lAlpha = 0f;
				lAlpha = Mathf.Clamp01(mUpgradeTimer.getTime() / mActionDuration);
				mOwner.mConstructingSprite.SetColor(new Color(0f, 0f, 0f, lAlpha));
				mOwner.mCurrentSprite.SetColor(new Color(0f, 0f, 0f, Mathf.Clamp01(1f - lAlpha + 0.25f)));
			}
		}

		//--------------------------------------------------------------------------------------
		private void Exit()
		{
			// Plays the upgrade effect and sound, then applies and clears the payload and
			// refreshes the upgrade level.
			mOwner.mEffectsSpriteAnimName = "upgrade";
			AudioManager.PlaySFX("036_upgrade_completed");
			AchievementManager.Instance().EventOnBuildingsBuilt();

			mOwner.Payload.Apply();
			mOwner.Payload = null;

			mOwner.SetBuildingUpgradeLevel();

			if (mOwner.mSmoke != null)
			{
				mOwner.mSmoke.PlayAnim("outro", false);
				mOwner.mSmoke.SetAnimCompleteDelegate(new Sprite.AnimCompleteDelegate(mOwner.OutroFinished));
			}

			// The upgraded sprite replaces the old one. mNextBuildingInfo is cleared, so
			// GetProgress and GetPendingBuildingInfo report nothing afterwards.
			mOwner.mCurrentSprite.FreeSprite();
			mOwner.mCurrentSprite = mOwner.mConstructingSprite;
			mOwner.mCurrentSprite.SetDrawLayer(0);
			mOwner.SetSpriteCenterPosition(ref mOwner.mCurrentSprite);
			mOwner.mCurrentSprite.SetColor(new Color(0f, 0f, 0f, 1f));
			mOwner.mConstructingSprite = null;
			mOwner.mCurrentSprite.hidden = false;
			mNextBuildingInfo = null;
		}
	
		//--------------------------------------------------------------------------------------
		private BuildingInfo mNextBuildingInfo			= null;
		private float mActionDuration 					= 0f;
		private Timer mContinuousTimer 					= new Timer();
		private Timer mUpgradeTimer 					= new Timer();
	}

	//-------------------------------------------------------------------------------------------
	public class DigTreasureUpgradeState : BaseBuildingState
	{
		//--------------------------------------------------------------------------------------
		public DigTreasureUpgradeState(Building Owner)
		:	base(Owner)
		{
			// Shares the Upgrade family with DefaultUpgradeState but is picked by its own ID.
			mBuildingStateID		= BuildingStateID.Upgrade_DigTreasure;
			mBuildingStateFamilyID	= BuildingStateFamilyID.Upgrade;
		}

		//--------------------------------------------------------------------------------------
		public override string Serialize()
		{
			StringBuilder lStringBuilder	= new StringBuilder(256);

			// Only the digging timer is stored after the base data, so RestoreValues reads it at
			// index 2.
			lStringBuilder.Append(base.Serialize());												lStringBuilder.Append('@');
			lStringBuilder.Append(mDiggingTimer.Serialize());

			return lStringBuilder.ToString();
		}

		//--------------------------------------------------------------------------------------
		protected override void RestoreValues(string s)
		{
			base.RestoreValues(s);
			
			string[] lData = s.Split('@');
			
			mDiggingTimer.Deserialize(lData[2]);
		}

		//--------------------------------------------------------------------------------------
		public override float GetProgress()
		{
			// Guards against dividing by zero before EnterState has set the duration.
			if (mActionDuration != 0f)
			{
				return Mathf.Clamp01(mDiggingTimer.getTime() / mActionDuration);
			}

			return 0;
		}

		//--------------------------------------------------------------------------------------
		public override void EnterState()
		{
			base.EnterState();

			// Get the treasure functionnality
			BaseFunctionnality.GetThisFunctionnality<TreasureFunctionnality>(mOwner.BuildingFunctionnality, out mTreasureFunctionnality);

			// Dig time is the building's build time scaled by the character speed-up factor.
			mActionDuration = mOwner.GetBuildingInfo().TimeToBuildInSeconds * CharacterManager.Instance().GetCharacterTypeSpeedup();

			// A timer that is already running, for example one restored from saved data, is not
			// restarted.
			if (!mDiggingTimer.IsTimerRunning())
				mDiggingTimer.startTime();

			// The closed chest loops its idle animation until the dig finishes.
			mOwner.mCurrentSprite.PlayAnim("idleclosed_bottom", true);
		}
		
		//--------------------------------------------------------------------------------------
		public override void ExitState()
		{
			base.ExitState();

			if (mTreasureFunctionnality != null)
			{
				// The treasure's food and stone rewards are applied through their own payload.
				// Food is read back from that payload's Gold value.
				IncomePayload lTreasurePayload	= new IncomePayload(mTreasureFunctionnality.TreasureFood, mTreasureFunctionnality.TreasureStone);
				lTreasurePayload.Apply();
				mOwner.FoodChanged(lTreasurePayload.Gold, false);
				mOwner.StoneChanged(lTreasurePayload.Stones);

				AchievementManager.Instance().EventOnTreasureOpened(mOwner);

				string lFinalText = string.Empty;
				// The message names food when the treasure holds any. Otherwise it names stone,
				// with "%%" in the localized text replaced by the amount.
				if (mTreasureFunctionnality.TreasureFood > 0)
				{
					lFinalText = LocalizationManager.GetInstance().GetLocalizedText("TREASURE_GOLD").str;
					lFinalText = lFinalText.Replace("%%", mTreasureFunctionnality.TreasureFood.ToString());

					AudioManager.PlaySFX("018_money_gained");
				}
				else
				{
					lFinalText = LocalizationManager.GetInstance().GetLocalizedText("TREASURE_STONE").str;
					lFinalText = lFinalText.Replace("%%", mTreasureFunctionnality.TreasureStone.ToString());

					AudioManager.PlaySFX("019_stone_gained");
				}
				
				// The owner's own payload is applied and cleared separately from the treasure
				// payload above.
				mOwner.Payload.Apply();
				mOwner.Payload = null;

				mOwner.mOverrideBuildingInfoText = lFinalText;
				
				// Moves the treasure to its next harvest and drops the reference, so a second exit
				// skips this whole block.
				mTreasureFunctionnality.NextHarvest();
				mTreasureFunctionnality = null;

				ObjectiveEventManager.Instance().OnEventTreasurePlantFound();
			}
		}

		//--------------------------------------------------------------------------------------
		public override void UpdateState()
		{
			mDiggingTimer.Update();

			// From this point every update requests the "opening_bottom" animation. The sound only
			// plays while that animation is not already playing.
			if (mDiggingTimer.getTime() >= mActionDuration)
			{
				if (!mOwner.mCurrentSprite.IsAnimPlaying("opening_bottom"))
				{
					AudioManager.PlaySFX("037_treasure_open");
				}

				mOwner.mCurrentSprite.PlayAnim("opening_bottom", false);
				// TreasureOpened runs when the opening animation completes, and it ends the state.
				mOwner.mCurrentSprite.SetAnimCompleteDelegate(new Sprite.AnimCompleteDelegate(this.TreasureOpened));
			}
		}

		//--------------------------------------------------------------------------------------
		public void TreasureOpened()
		{
			// The delegate is cleared first so that later animations on this sprite do not call
			// back into this state.
			mOwner.mCurrentSprite.SetAnimCompleteDelegate(null);
			BuildingStateMachine.SwitchState(BuildingStateFamilyID.Idle, mOwner, null);
		}

		//--------------------------------------------------------------------------------------
		float mActionDuration										= 0f;
		private Timer mDiggingTimer 								= new Timer();

		private TreasureFunctionnality mTreasureFunctionnality		= null;
	}

	//-------------------------------------------------------------------------------------------
	public class EggHarvestState : BaseBuildingState
	{
		//--------------------------------------------------------------------------------------
		public EggHarvestState(Building Owner)
		:	base(Owner)
		{
			// Only the state ID is set here. No family ID is assigned in this constructor.
			mBuildingStateID		= BuildingStateID.HarvestEgg;
		}

		//--------------------------------------------------------------------------------------
		public override string Serialize()
		{
			StringBuilder lStringBuilder	= new StringBuilder(256);

			lStringBuilder.Append(base.Serialize());												lStringBuilder.Append('@');
			// Only the harvest timer follows the base data, and it is read back at index 2.
			lStringBuilder.Append(mHarvestTimer.Serialize());

			return lStringBuilder.ToString();
		}

		//--------------------------------------------------------------------------------------
		protected override void RestoreValues(string s)
		{
			base.RestoreValues(s);
			
			string[] lData = s.Split('@');
			
			mHarvestTimer.Deserialize(lData[2]);
		}

		//--------------------------------------------------------------------------------------
		public override float GetProgress()
		{
			// Returns -1 rather than dividing while the duration is not positive.
			if (mHarvestDuration > 0)
			{
				return Mathf.Clamp01(mHarvestTimer.getTime() / mHarvestDuration);
			}

			return -1;
		}

		//--------------------------------------------------------------------------------------
		public override void EnterState()
		{
			base.EnterState();

			// Get the egg functionnality
			BaseFunctionnality.GetThisFunctionnality<EggFunctionnality>(mOwner.BuildingFunctionnality, out mEggFunctionnnality);

			// Harvest time is the collect time scaled by the character speed-up factor.
			mHarvestDuration = mOwner.GetBuildingInfo().TimeToCollectInSeconds * CharacterManager.Instance().GetCharacterTypeSpeedup();

			// Smoke starts 10 units below the owner's offset centre and is stopped in ExitState.
			mOwner.StartSmoke(mOwner.GetCenterPositionWithOffset2() - new Vector2(0, 10));
		}

		//--------------------------------------------------------------------------------------
		public override void ExitState()
		{
			base.ExitState();

			ResourceType lType	= ResourceType.None;
			int lValue			= 0;

			// Fetches the resource type and amount the egg produced.
			mEggFunctionnnality.GetCurrentHarvest(out lType, out lValue);

			// If we haven't gotten enough intelligence for producing something interresting
			if (mEggFunctionnnality.LastValidEggState == BuildingStateID.Idle_Egg_StartUp)
			{
				// This check stands alone, not as part of the chain below, so an empty egg still
				// runs the resource branch that follows.
				AudioManager.PlaySFX("045_egg_empty");
				ResourceAddedFeedback.CreateFeedback(mOwner.GetCenterPositionWithOffset2(), "icon_egg_nothing", string.Empty);
			}
			// The two spruce types dress up the characters instead of paying out resources.
			if (lType == ResourceType.SpruceFirstSet)
			{
				// Make characters look better !
				SpruceUp(SpruceType.SpruceType_FirstSet);
			}
			else if (lType == ResourceType.SpruceSecondSet)
			{
				SpruceUp(SpruceType.SpruceType_SecondSet);
			}
			else
			{
				// Food pays food. Every other type, including None, pays the amount as stone.
				if (lType == ResourceType.Food)
				{
					mOwner.FoodChanged(lValue, false);
					mOwner.Payload = new IncomePayload( lValue, 0 );
				}
				else
				{
					mOwner.StoneChanged(lValue);
					mOwner.Payload = new IncomePayload( 0, lValue );
				}

				mOwner.Payload.Apply();
				mOwner.Payload = null;
			}

			// Free the nest sprite
			if (mOwner.mConstructingSprite != null)
			{
				// Frees the nest sprite that UpdateState left in the constructing slot.
				mOwner.mConstructingSprite.FreeSprite();
				mOwner.mConstructingSprite = null;
			}

			// Replace the egg with a buildsite
			BuildingInfo lBuildSite = BuildingsInfoLoader.GetBuildingInfo(BuildingTypeID.BuildSite);
			// The egg is replaced by a build site, both in building info and in current sprite.
			mOwner.ChangeBuildingInfos(lBuildSite);
			
			mOwner.InstanciateCurrentSprite(lBuildSite);

			mOwner.StopSmoke();

			// Raises one objective event per known egg type. Other types raise none.
			switch (mEggFunctionnnality.EggType)
			{
			    case EggType.FoodEgg:
			        ObjectiveEventManager.Instance().OnEventFoodEggProduced();
			        break;
			    case EggType.FastUnknownEgg:
			        ObjectiveEventManager.Instance().OnEventFastEggProduced();
			        break;
			    case EggType.SlowUnknownEgg:
			        ObjectiveEventManager.Instance().OnEventSlowEggProduced();
			        break;
			    case EggType.StoneEgg:
			        ObjectiveEventManager.Instance().OnEventStoneEggProduced();
			        break;
			}
		}

		//--------------------------------------------------------------------------------------
		public override void UpdateState()
		{
			// The harvest timer starts on the first update rather than in EnterState.
			if (!mHarvestTimer.IsTimerRunning())
				mHarvestTimer.startTime();

			mHarvestTimer.Update();

			// Phases by elapsed time t for a duration d: harvesting until d-1, nest fade-in until
			// d-0.5, build-site fade-in until d, then the switch. When d is under 1 s, the
			// harvesting phase is skipped.
			if (mHarvestTimer.getTime() < (mHarvestDuration - 1f))
			{
				if (mCurrentInternalState != HarvestingInternalState.Harvesting)
				{
					InitNewInternalState(HarvestingInternalState.Harvesting);
				}
			}
			else if (mHarvestTimer.getTime() < (mHarvestDuration - 0.5f))
			{
				if (mCurrentInternalState != HarvestingInternalState.FadeToNest)
				{
					InitNewInternalState(HarvestingInternalState.FadeToNest);
				}

				float lAlpha = 0f;
				// Maps [d-1, d-0.5) to an alpha of 0 to 1. For d = 10, t = 9.25 gives 0.5, so the
				// nest is half shown and the egg half faded.
				lAlpha = Mathf.Clamp01( (mHarvestTimer.getTime() - (mHarvestDuration - 1f)) / 0.5f);

				mOwner.mConstructingSprite.SetColor(new Color(0f, 0f, 0f, lAlpha));
				mOwner.mCurrentSprite.SetColor(new Color(0f, 0f, 0f, 1f - lAlpha));
			}
			else if (mHarvestTimer.getTime() < mHarvestDuration)
			{
				if (mCurrentInternalState != HarvestingInternalState.FadeToBuildingSite)
				{
					InitNewInternalState(HarvestingInternalState.FadeToBuildingSite);
				}

				float lAlpha = 0f;
				// Maps [d-0.5, d) to 0 to 1, fading the build site in over the nest, which is now
				// the current sprite.
				lAlpha = Mathf.Clamp01( (mHarvestTimer.getTime() - (mHarvestDuration - 0.5f)) / 0.5f);

				mOwner.mConstructingSprite.SetColor(new Color(0f, 0f, 0f, lAlpha));
				mOwner.mCurrentSprite.SetColor(new Color(0f, 0f, 0f, 1f - lAlpha));
			}
			else if (mHarvestTimer.getTime() > mHarvestDuration)
			{
				// Only a time strictly past d switches state, so a frame landing exactly on d does
				// nothing.
				BuildingStateMachine.SwitchState(BuildingStateID.Idle_BuildSite, mOwner, null);
			}
		}

		//--------------------------------------------------------------------------------------
		private enum HarvestingInternalState
		{
			/// <summary>
			/// The default before the first update. Any phase then counts as new and runs its
			/// setup.
			/// </summary>
			None,
			Harvesting,
			FadeToNest,
			FadeToBuildingSite
		}

		//--------------------------------------------------------------------------------------
		private HarvestingInternalState mCurrentInternalState 	= HarvestingInternalState.None;
		/// <summary>
		/// Set in EnterState and not serialized.
		/// </summary>
		float mHarvestDuration									= 0f;
		private Timer mHarvestTimer 							= new Timer();

		/// <summary>
		/// Found in EnterState. ExitState reads from it without a null check.
		/// </summary>
		private EggFunctionnality mEggFunctionnnality			= null;

		//--------------------------------------------------------------------------------------
		private void InitNewInternalState(HarvestingInternalState NewState)
		{
			// Runs the one-time setup of each phase. UpdateState calls it only when the phase
			// changes.
			switch (NewState)
			{
				case HarvestingInternalState.Harvesting:
				{
					break;
				}

				case HarvestingInternalState.FadeToNest:
				{
					if (mOwner.mConstructingSprite != null)
					{
						// A fresh transparent nest on draw layer 1 becomes the constructing sprite
						// so it can fade in over the egg.
						mOwner.mConstructingSprite.FreeSprite();
					}

					mOwner.mConstructingSprite = SpriteSet.InstanciateSprite("nest", true);
					mOwner.mConstructingSprite.SetDrawLayer(1);
					mOwner.mConstructingSprite.SetColor(new Color(0f, 0f, 0f, 0f));
					mOwner.SetSpriteCenterPosition(ref mOwner.mConstructingSprite);
					break;
				}

				case HarvestingInternalState.FadeToBuildingSite:
				{
					// The build site becomes the constructing sprite. The current sprite is
					// replaced by a new opaque nest on layer 0, so the build site fades in over a
					// nest.
					mOwner.InstantiateConstructingSprite(false, BuildingsInfoLoader.GetBuildingInfo(BuildingTypeID.BuildSite));

					// Load the nest sprite
					if (mOwner.mCurrentSprite != null)
					{
						mOwner.mCurrentSprite.FreeSprite();
					}

					mOwner.mCurrentSprite = SpriteSet.InstanciateSprite("nest", true);
					mOwner.SetSpriteCenterPosition(ref mOwner.mCurrentSprite);
					mOwner.mCurrentSprite.SetDrawLayer(0);
					mOwner.mCurrentSprite.SetColor(new Color(0f, 0f, 0f, 1f));
					break;
				}
			}

			// Recording the phase stops the setup from running again on the next frame.
			mCurrentInternalState = NewState;
		}

		//--------------------------------------------------------------------------------------
		private void SpruceUp(SpruceType Type)
		{
			// All characters are spruced up. The big cavern then moves to the stage that matches
			// the set.
			CharacterManager.Instance().SpruceAllCharacters(Type);

			Building lBigCavern = BuildingManager.GetBigCavern();

			if (Type == SpruceType.SpruceType_SecondSet)
			{
				// The second set moves the cavern to state 3 over 0.5 s, sends a scenario trigger
				// and shows the triceratops feedback icon.
				lBigCavern.StartTransition("bigcavern_state3", 0.5f);
				ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.BuildingActionDone(lBigCavern));

				AudioManager.PlaySFX("082_mount_2_completed");

				ResourceAddedFeedback.CreateFeedback(mOwner.GetCenterPositionWithOffset2(), "top_icon_triceratops", string.Empty);
			}
			else if (Type == SpruceType.SpruceType_FirstSet)
			{
				// The first set moves the cavern to state 2 in the same way, with the brown
				// mammoth icon.
				lBigCavern.StartTransition("bigcavern_state2", 0.5f);
				ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.BuildingActionDone(lBigCavern));

				AudioManager.PlaySFX("075_mount_1_completed");

				ResourceAddedFeedback.CreateFeedback(mOwner.GetCenterPositionWithOffset2(), "top_icon_brown_mamoth", string.Empty);
			}
		}	
	}

	//-------------------------------------------------------------------------------------------
	/// <summary>
	/// Tombstone demolishing state
	/// </summary>
	public class EmbellishDestroyState : DefaultDestroyState
	{
		//--------------------------------------------------------------------------------------
		public EmbellishDestroyState(Building Owner)
		:	base(Owner)
		{
			// Overwrites the Destroy_Default ID that the base constructor sets, so the state
			// machine can tell this state apart.
			mBuildingStateID		= BuildingStateID.Destroy_Embellish;
			mBuildingStateFamilyID	= BuildingStateFamilyID.Destroy;
		}

		//--------------------------------------------------------------------------------------
		public override void EnterState()
		{
			base.EnterState();

			// The embellish sprites are set up only when the building has that functionality.
			// Otherwise the field stays null and UpdateState skips them.
			if (BaseFunctionnality.GetThisFunctionnality<EmbellishFunctionnality>(mOwner.BuildingFunctionnality, out mEmbellishFunctionnality))
			{
				mEmbellishFunctionnality.InitSpritesCorrespondingWithState(mBuildingStateID);
			}
		}

		//--------------------------------------------------------------------------------------
		public override void UpdateState()
		{
			if (mEmbellishFunctionnality != null)
			{
				// Sprites are refreshed before base.UpdateState, because the base call may finish
				// the demolition and switch state.
				mEmbellishFunctionnality.UpdateSpritesCorrespondingWithState();
			}

			base.UpdateState();
		}

		//--------------------------------------------------------------------------------------
		private EmbellishFunctionnality mEmbellishFunctionnality	= null;
	}

	//-------------------------------------------------------------------------------------------
	/// <summary>
	/// Nomad destroying state
	/// </summary>
	public class NomadDestroyState : ObstacleDestroyState
	{
		//--------------------------------------------------------------------------------------
		public NomadDestroyState(Building Owner)
		:	base(Owner)
		{
			// Runs after ObstacleDestroyState's constructor and replaces its Destroy_Obstacle ID.
			mBuildingStateID		= BuildingStateID.Destroy_Nomad;
			mBuildingStateFamilyID	= BuildingStateFamilyID.Destroy;
		}

		//--------------------------------------------------------------------------------------
		public override void EnterState()
		{
			base.EnterState();

			// Keeps the looping sound so ExitState can fade it out.
			mTraderAudio	= AudioManager.PlayLoopingSFX("047_plant_feed");
		}

		//--------------------------------------------------------------------------------------
		public override void ExitState()
		{
			base.ExitState();

			// The loop fades over 0.1 s, then the completion sound plays.
			AudioManager.FadeOutAndDestroyLoopingSFX(mTraderAudio, 0.1f);
			AudioManager.PlaySFX("048_plant_feed_done");

			mTraderAudio	= null;

			ObjectiveEventManager.Instance().OnEventCarnivorousPlantFed();
			AchievementManager.Instance().EventOnNomadPayed(mOwner);
		}

		//--------------------------------------------------------------------------------------
		private AudioSource mTraderAudio	= null;
	}

	//-------------------------------------------------------------------------------------------
	/// <summary>
	/// Rock destroying state
	/// </summary>
	public class ObstacleDestroyState : BaseBuildingState
	{
		//--------------------------------------------------------------------------------------
		public ObstacleDestroyState(Building Owner)
		:	base(Owner)
		{
			// Also the base of NomadDestroyState, which reuses its timer, duration and fade.
			mBuildingStateID		= BuildingStateID.Destroy_Obstacle;
			mBuildingStateFamilyID	= BuildingStateFamilyID.Destroy;
		}

		//--------------------------------------------------------------------------------------
		public override string Serialize()
		{
			StringBuilder lStringBuilder	= new StringBuilder(256);

			// Only the destroy timer follows the base data, and it is read back at index 2.
			lStringBuilder.Append(base.Serialize());											lStringBuilder.Append('@');
			lStringBuilder.Append(mDestroyTimer.Serialize());

			return lStringBuilder.ToString();
		}

		//--------------------------------------------------------------------------------------
		protected override void RestoreValues(string s)
		{
			base.RestoreValues(s);
			
			string[] lData = s.Split('@');
			
			mDestroyTimer.Deserialize(lData[2]);
		}

		//--------------------------------------------------------------------------------------
		public override float GetProgress()
		{
			// Divides by the duration that EnterState computed.
			return Mathf.Clamp01(mDestroyTimer.getTime() / mActionDuration);
		}

		//--------------------------------------------------------------------------------------
		public override void EnterState()
		{
			base.EnterState();

			if (!mDestroyTimer.IsTimerRunning())
				mDestroyTimer.startTime();

			// The first argument is the obstacle's rock flag, and the sprite is built from the
			// obstacle's own info.
			mOwner.InstantiateConstructingSprite(mOwner.mBuildingInfo.IsRockObstacle, mOwner.mBuildingInfo);

			// The current sprite is hidden and the constructing copy shown opaque, so the fade in
			// UpdateState acts on that copy.
			mOwner.mCurrentSprite.hidden = true;
			mOwner.mConstructingSprite.SetColor(new Color(0f, 0f, 0f, 1f));

			mActionDuration = mOwner.GetBuildingInfo().TimeToBuildInSeconds;
			// Nomads use their raw build time, while all other obstacles are scaled by the
			// character speed-up factor.
			if (!mOwner.mBuildingInfo.IsNomad)
			{
				mActionDuration *= CharacterManager.Instance().GetCharacterTypeSpeedup();
			}
		}

		//--------------------------------------------------------------------------------------
		public override void ExitState()
		{
			base.ExitState();

			// A selected obstacle is unselected before it goes away.
			if (mOwner.IsSelected())
			{
				mOwner.UnSelect();
			}

			mOwner.Payload.Apply();
			mOwner.Payload = null;

			// The trigger is sent before the current sprite is freed, because it reads that
			// sprite's name.
			ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.ObstacleRemoved(mOwner.mCurrentSprite.Name));
			ObjectiveEventManager.Instance().OnEventRockDemolished();
			AchievementManager.Instance().EventOnRockDestroyed();

			mOwner.StopSmoke();
			
			mOwner.mCurrentSprite.FreeSprite();
			// The constructing sprite takes the current slot at layer 0 but stays hidden and
			// transparent, so the removed obstacle leaves nothing visible.
			mOwner.mCurrentSprite = mOwner.mConstructingSprite;
			mOwner.mCurrentSprite.SetDrawLayer(0);
			mOwner.mConstructingSprite = null;
			mOwner.mCurrentSprite.hidden = true;
			mOwner.mCurrentSprite.SetColor(new Color(0f, 0f, 0f, 0f));
		}

		//--------------------------------------------------------------------------------------
		public override void UpdateState()
		{
			mDestroyTimer.Update();

			if (mDestroyTimer.getTime() > mActionDuration)
			{
				// The building info is not changed here. The obstacle is only marked destroyed in
				// its functionality before Idle.
				mOwner.mConstructingSprite.SetColor(new Color(0f, 0f, 0f, 0f));
				
				ObstacleFunctionnality lObstacleFunctionnality	= null;
				if (BaseFunctionnality.GetThisFunctionnality(mOwner.BuildingFunctionnality, out lObstacleFunctionnality))
				{
					lObstacleFunctionnality.mIsObstacleDestroyed	= true;
				}

				BuildingStateMachine.SwitchState(BuildingStateFamilyID.Idle, mOwner, null);
			}
			else
			{
				// We should start removing this rock if the remaining time is below 1 seconds
				float lDelay 		= 1f;
				// Nomads fade over their last 0.2 s instead of the full second.
				if (mOwner.mBuildingInfo.IsNomad)
				{
					lDelay = 0.2f;
				}

				// Alpha is the remaining time over the delay. With a delay of 1 and 0.4 s left,
				// alpha is 0.4.
				float lRemainingTime	= mActionDuration - mDestroyTimer.getTime();
				if (lRemainingTime < lDelay)
				{
					float lAlpha = 0f;
					lAlpha	= Mathf.Clamp01(lRemainingTime / lDelay);
					
					mOwner.mConstructingSprite.SetColor(new Color(0f, 0f, 0f, lAlpha));
				}
			}
		}

		//--------------------------------------------------------------------------------------
		protected float mActionDuration 			= 0f;
		protected Timer mDestroyTimer 				= new Timer();
	}

	//-------------------------------------------------------------------------------------------
	public partial class PortActivatingState : BaseBuildingState
	{
		//--------------------------------------------------------------------------------------
		public PortActivatingState(Building Owner)
		:	base(Owner)
		{
			// Only the state ID is set here. No family ID is assigned in this constructor.
			mBuildingStateID		= BuildingStateID.Activate_Port;
		}

		//--------------------------------------------------------------------------------------
		public override string Serialize()
		{
			StringBuilder lStringBuilder	= new StringBuilder(256);

			lStringBuilder.Append(base.Serialize());												lStringBuilder.Append('@');
			// Only the activation timer follows the base data.
			lStringBuilder.Append(mActivationTimer.Serialize());

			return lStringBuilder.ToString();
		}

		//--------------------------------------------------------------------------------------
		float mActivatingDuration									= 0f;
		private Timer mActivationTimer 								= new Timer();

		/// <summary>
		/// The port functionality this state works with. Its value is only assigned outside this
		/// file.
		/// </summary>
		private TradingPortFunctionnality mPortFunctionnality		= null;
	}
}
