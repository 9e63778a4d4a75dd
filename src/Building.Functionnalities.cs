/*
 * Runs a building's wait-for-worker state and the optional functionality components a building can
 * carry. WaitWorkerState reads the pending character action from StandardTransitionData when it is
 * entered, records which BuildingAction it is waiting for, and prepares a placeholder sprite or
 * resumes a saved timer. StartAction then hands the same transition data to BuildingStateMachine
 * to reach the next state. BaseFunctionnality is the common base for the components, with virtual
 * hooks and a '$'-separated Serialize/Deserialize pair. The components cover smoker gold banking,
 * eater resource consumption and egg growth sprites, and they all read and change fields of the
 * owning Building.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Linq;

public partial class Building : MonoBehaviour
{

	public partial class WaitWorkerState : BaseBuildingState
	{
		/// <summary>
		/// Picks the next state from the incoming action and passes mTransitionData along. Before
		/// switching it saves the continuous timer's elapsed time into the data, so a state entered
		/// with that data can resume the timer the way EnterDemolish and EnterUpgrade do.
		/// </summary>
		public override void StartAction(BuildingAction BuildingAction)
		{
			StandardTransitionData standardData = mTransitionData as StandardTransitionData;
			if (standardData != null)
			{
				// A Demolish action resets the building animation before the timer is saved and
				// the state changes.
				if (BuildingAction == Building.BuildingAction.Demolish)
				{
					mOwner.ResetBuildingAnimation();
				}
				if (standardData.myTransitionTimerActive)
				{
					standardData.myTransitionTimerValue = mContinuousTimer.getTime();
				}
			}

			switch (BuildingAction)
			{
			case Building.BuildingAction.Dig:
				BuildingStateMachine.SwitchState(BuildingStateID.DigStone, mOwner, mTransitionData);
				break;
			case Building.BuildingAction.Build:
				// Build only reaches the construction family when the pending action is one that
				// IsConstructionAction lists. Otherwise it logs a warning and the building stays
				// in this state.
				if (standardData != null)
				{
					if (IsConstructionAction(standardData.myPendingAction))
					{
						BuildingStateMachine.SwitchState(BuildingStateFamilyID.Construction, mOwner, mTransitionData);
					}
					else
					{
						Debug.LogWarning("this CharacterAction [" + standardData.myPendingAction + "] is unrecognized in StartAction of DefaultWaitWorkerState... It is intended?");
					}
				}
				else
				{
					Debug.LogWarning("Transition data is need for Build Action in DefaultWaitWorkerState!");
				}
				break;
			// Cancel rebuilds the normal sprite from the building type only when the pending
			// action is a construction or worker trade. It then returns to the state recorded in
			// myTransitionFrom.
			case Building.BuildingAction.Cancel:
				if (standardData != null
					&& (IsConstructionAction(standardData.myPendingAction) || IsWorkerTradeAction(standardData.myPendingAction)))
				{
					mOwner.mCurrentSprite.FreeSprite();
					mOwner.mCurrentSprite = SpriteSet.InstanciateSprite(mOwner.mBuildingInfo.buildingType);
					mOwner.SetSpriteCenterPosition(ref mOwner.mCurrentSprite);
				}
				BuildingStateMachine.SwitchState(mTransitionData.myTransitionFrom, mOwner, mTransitionData);
				break;
			case Building.BuildingAction.RepairEmbellish:
				BuildingStateMachine.SwitchState(BuildingStateID.Repair_Embellish, mOwner, mTransitionData);
				break;
			case Building.BuildingAction.Upgrade:
				// Upgrade with no StandardTransitionData does nothing, and the building remains
				// waiting.
				if (standardData != null)
				{
					if (standardData.myTransitionTimerActive)
					{
						standardData.myTransitionTimerValue = mContinuousTimer.getTime();
					}
					switch (standardData.myPendingAction)
					{
					// A pending Repair_Bridge goes to the Destroy family and Dig_Treasure goes to
					// its own upgrade state. Every other pending action goes to the Upgrade
					// family.
					case Character.ActionType.CharacterAction.Repair_Bridge:
						BuildingStateMachine.SwitchState(BuildingStateFamilyID.Destroy, mOwner, standardData);
						break;
					case Character.ActionType.CharacterAction.Dig_Treasure:
						BuildingStateMachine.SwitchState(BuildingStateID.Upgrade_DigTreasure, mOwner, standardData);
						break;
					default:
						BuildingStateMachine.SwitchState(BuildingStateFamilyID.Upgrade, mOwner, standardData);
						break;
					}
				}
				break;
			case Building.BuildingAction.Demolish:
				BuildingStateMachine.SwitchState(BuildingStateFamilyID.Destroy, mOwner, mTransitionData);
				break;
			}
		}

		/// <summary>
		/// Caches the embellish component for UpdateState. Without StandardTransitionData it
		/// returns early, which leaves mWaitingAction and the sprite as they were.
		/// </summary>
		public override void EnterState()
		{
			base.EnterState();
			BaseFunctionnality.GetThisFunctionnality<EmbellishFunctionnality>(mOwner.BuildingFunctionnality, out mEmbellishFunc);

			StandardTransitionData standardData = mTransitionData as StandardTransitionData;
			if (standardData == null)
				return;

			// BuildingTypeID.None means no target building. In that case mPendingBuildingInfos
			// keeps the null set by ExitState, and UpdateState will not run the timer.
			if (standardData.myPendingBuildingInfos != BuildingTypeID.None)
			{
				mPendingBuildingInfos = BuildingsInfoLoader.GetBuildingInfo(standardData.myPendingBuildingInfos);
			}

			// Construction actions are handled first and return, so the switch below only ever
			// sees non-construction actions.
			if (IsConstructionAction(standardData.myPendingAction))
			{
				mWaitingAction = Building.BuildingAction.Build;
				EnterConstruction();
				return;
			}

			switch (standardData.myPendingAction)
			{
			case Character.ActionType.CharacterAction.Repair_Embellish:
				{
					mWaitingAction = Building.BuildingAction.RepairEmbellish;
					EmbellishFunctionnality embellishFunc = null;
					if (BaseFunctionnality.GetThisFunctionnality<EmbellishFunctionnality>(mOwner.BuildingFunctionnality, out embellishFunc))
					{
						// Sets the embellish sprites to match the state the building came from.
						embellishFunc.InitSpritesCorrespondingWithState(mTransitionData.myTransitionFrom);
					}
				}
				break;
			case Character.ActionType.CharacterAction.Upgrade:
				mWaitingAction = Building.BuildingAction.Upgrade;
				EnterUpgrade();
				break;
			// Dig_Treasure waits for Upgrade but does not call EnterUpgrade, so no saved timer
			// value is restored here.
			case Character.ActionType.CharacterAction.Dig_Treasure:
				mWaitingAction = Building.BuildingAction.Upgrade;
				break;
			case Character.ActionType.CharacterAction.Demolish:
			case Character.ActionType.CharacterAction.Demolish_Rock:
			case Character.ActionType.CharacterAction.Repair_Bridge:
			case Character.ActionType.CharacterAction.Remove_Crocodile:
				mWaitingAction = Building.BuildingAction.Demolish;
				EnterDemolish();
				break;
			// Worker trades wait for Dig, which StartAction turns into the DigStone state.
			case Character.ActionType.CharacterAction.WorkerTrade_Level1:
			case Character.ActionType.CharacterAction.WorkerTrade_Level2:
			case Character.ActionType.CharacterAction.WorkerTrade_Level3:
				mWaitingAction = Building.BuildingAction.Dig;
				break;
			default:
				Debug.LogWarning("this CharacterAction [" + standardData.myPendingAction + "] is unrecognized in EnterState of DefaultWaitWorkerState... It is intended?");
				break;
			}
		}

		public override void ExitState()
		{
			base.ExitState();
			// Clearing this stops a later entry from running UpdateState's timer against a target
			// building from an earlier wait.
			mPendingBuildingInfos = null;
		}

		/// <summary>
		/// Resumes the demolish timer at the elapsed time that StartAction saved, but only when the
		/// transition data marks the timer as active.
		/// </summary>
		private void EnterDemolish()
		{
			StandardTransitionData standardData = mTransitionData as StandardTransitionData;
			if (standardData != null && standardData.myTransitionTimerActive)
			{
				mContinuousTimer.startTime();
				mContinuousTimer.forceTime(standardData.myTransitionTimerValue);
			}
		}

		/// <summary>
		/// Swaps the current sprite for a placeholder that depends on the target: an embellish
		/// site, a nest for eggs, or a generic construction site. Nothing changes when no target
		/// info was loaded. The sprite is centred and put on draw layer 0.
		/// </summary>
		private void EnterConstruction()
		{
			if (mPendingBuildingInfos == null)
				return;

			mOwner.mCurrentSprite.FreeSprite();
			if (mPendingBuildingInfos.IsEmbelish)
			{
				mOwner.mCurrentSprite = SpriteSet.InstanciateSprite("embelish_site_pending", true);
			}
			else if (mPendingBuildingInfos.IsEgg)
			{
				mOwner.mCurrentSprite = SpriteSet.InstanciateSprite("nest");
			}
			else
			{
				mOwner.mCurrentSprite = SpriteSet.InstanciateSprite("construction_pending", true);
			}
			mOwner.SetSpriteCenterPosition(ref mOwner.mCurrentSprite);
			mOwner.mCurrentSprite.SetDrawLayer(0);
		}

		private void EnterUpgrade()
		{
			// Unlike EnterState, this loads the target info without first checking for
			// BuildingTypeID.None.
			StandardTransitionData standardData = mTransitionData as StandardTransitionData;
			if (standardData == null)
				return;

			mPendingBuildingInfos = BuildingsInfoLoader.GetBuildingInfo(standardData.myPendingBuildingInfos);
			// Restarts the timer at the saved value so progress carries over between states.
			if (standardData.myTransitionTimerActive)
			{
				mContinuousTimer.startTime();
				mContinuousTimer.forceTime(standardData.myTransitionTimerValue);
			}
		}

		/// <summary>
		/// Embellish sprites are refreshed on every update. The timer only advances when a target
		/// building is known and the timer is running.
		/// </summary>
		public override void UpdateState()
		{
			if (mEmbellishFunc != null)
			{
				mEmbellishFunc.UpdateSpritesCorrespondingWithState();
			}

			if (mPendingBuildingInfos == null || !mContinuousTimer.IsTimerRunning())
				return;

			if (mOwner.mBuildingInfo.IsHouse)
			{
				// House timers speed up with joy. The ratio is clamped to 0..1, and the timer
				// scale becomes ratio * mRentModifier + 1. For example, joy 50 with max 100 and
				// modifier 0.5 gives a ratio of 0.5 and a scale of 1.25.
				float joyRatio = Mathf.Clamp((float)ResourceManager.Instance().GetJoy() / (float)mOwner.mRentModifierMaxJoy, 0f, 1f);
				mContinuousTimer.ChangeScaleFactor(joyRatio * mOwner.mRentModifier + 1f);
			}
			mContinuousTimer.Update();
			// Caps a house timer at its collection interval and stops it. For example, 61 s
			// against a 60 s interval is forced back to 60 s and held there.
			if (mOwner.mBuildingInfo.IsHouse && mContinuousTimer.getTime() > mOwner.mBuildingInfo.TimeBetweenCollectionInSeconds)
			{
				mContinuousTimer.forceTime(mOwner.mBuildingInfo.TimeBetweenCollectionInSeconds);
				mContinuousTimer.stopTime();
			}
		}

		/// <summary>
		/// Lists every action that counts as construction; any other action returns false. A new
		/// build action must be added here, or StartAction's Build case will only log a warning for
		/// it.
		/// </summary>
		private static bool IsConstructionAction(Character.ActionType.CharacterAction Action)
		{
			switch (Action)
			{
			case Character.ActionType.CharacterAction.Build_Home_1:
			case Character.ActionType.CharacterAction.Build_Home_2:
			case Character.ActionType.CharacterAction.Build_Home_3:
			case Character.ActionType.CharacterAction.Build_Home_4:
			case Character.ActionType.CharacterAction.Build_BigCavern:
			case Character.ActionType.CharacterAction.Build_Quarry:
			case Character.ActionType.CharacterAction.Build_Market:
			case Character.ActionType.CharacterAction.Build_Pyramid:
			case Character.ActionType.CharacterAction.Build_Smoker:
			case Character.ActionType.CharacterAction.Build_Fountain:
			case Character.ActionType.CharacterAction.Build_Statue:
			case Character.ActionType.CharacterAction.Build_Obelisk:
			case Character.ActionType.CharacterAction.Build_Plant_Tree:
			case Character.ActionType.CharacterAction.Build_Incense_Offering:
			case Character.ActionType.CharacterAction.Build_Ra_Eye:
			case Character.ActionType.CharacterAction.Build_Food_Egg:
			case Character.ActionType.CharacterAction.Build_Stone_Egg:
			case Character.ActionType.CharacterAction.Build_Fast_Egg:
			case Character.ActionType.CharacterAction.Build_Slow_Egg:
				return true;
			default:
				return false;
			}
		}

		/// <summary>
		/// True for any of the three worker-trade levels.
		/// </summary>
		private static bool IsWorkerTradeAction(Character.ActionType.CharacterAction Action)
		{
			return Action == Character.ActionType.CharacterAction.WorkerTrade_Level1
				|| Action == Character.ActionType.CharacterAction.WorkerTrade_Level2
				|| Action == Character.ActionType.CharacterAction.WorkerTrade_Level3;
		}
	}

	/// <summary>
	/// Holds the gold stored in a smoker, kept between zero and the building's MaximumGoldKept, and
	/// shown as the icon text. Each method that casts the building info needs it to be a
	/// SmokerBuildingInfo, or the cast throws.
	/// </summary>
	public class BankingFunctionnality : BaseFunctionnality
	{
		int mCurrentSmokerGoldTotal = 0;

		public BankingFunctionnality(Building Owner)
			:base(Owner) {}

		public int CurrentSmokerGoldTotal{
			get { return mCurrentSmokerGoldTotal; }
			set { mCurrentSmokerGoldTotal = value; }
		}

		/// <summary>
		/// Removes the gold icon before demolition.
		/// </summary>
		public override void IsEnteringDemolishPhase()
		{
			base.IsEnteringDemolishPhase();
			mOwner.RemoveIcon();
		}

		/// <summary>
		/// Writes the total followed by '$'; for example, 120 becomes "120$". Deserialize splits on
		/// '$' and reads only the first field.
		/// </summary>
		public override string Serialize()
		{
			StringBuilder buffer = new StringBuilder(256);
			buffer.Append(mCurrentSmokerGoldTotal.ToString()); buffer.Append('$');
			return buffer.ToString();
		}

		public override void Deserialize(string s)
		{
			string[] DecomposedValues = s.Split('$');
			mCurrentSmokerGoldTotal = (int)TypeConverter.ConvertType(DecomposedValues[0], typeof(int));
		}

		/// <summary>
		/// Adds gold only while the building is accessible and clamps to the cap. For example, a
		/// total of 90 plus 20 with a cap of 100 stays at 100. The icon text is refreshed, and the
		/// effect animation starts unless it is already playing.
		/// </summary>
		public void AddGoldToSmoker(int goldToAdd)
		{
			if (mOwner.IsAccessible())
			{
				mCurrentSmokerGoldTotal += goldToAdd;
				if (mCurrentSmokerGoldTotal > ((SmokerBuildingInfo)mOwner.GetBuildingInfo()).MaximumGoldKept)
				{
					mCurrentSmokerGoldTotal = ((SmokerBuildingInfo)mOwner.GetBuildingInfo()).MaximumGoldKept;
				}
				UpdateSmokerContentText();
				if (!mOwner.mEffectsSprite.IsAnimPlaying("_default"))
				{
					mOwner.mEffectsSprite.hidden = false;
					mOwner.mEffectsSprite.PlayAnim("_default", false);
					// Places the effect at a fixed offset from the building centre, just off the
					// building sprite's Z. EffectsFinished is set to run when the animation ends.
					mOwner.SetSpriteCenterPosition(ref mOwner.mEffectsSprite, new Vector2(40, -100));
					mOwner.mEffectsSprite.SetZ(mOwner.mCurrentSprite.GetZ() - 1f);
					mOwner.mEffectsSprite.SetAnimCompleteDelegate(new Sprite.AnimCompleteDelegate(mOwner.EffectsFinished));
				}
			}
		}

		/// <summary>
		/// Empties the smoker in one go without updating the icon text, unlike
		/// CollectGoldFromSmoker.
		/// </summary>
		public int CollectAllGoldFromSmoker()
		{
			int goldCollected = mCurrentSmokerGoldTotal;
			mCurrentSmokerGoldTotal = 0;
			return goldCollected;
		}

		/// <summary>
		/// Takes at most MaximumGoldPerCollect and never more than is stored. For example, 30
		/// stored with a limit of 50 yields 30 and leaves 0.
		/// </summary>
		public int CollectGoldFromSmoker()
		{
			int goldCollected = ((SmokerBuildingInfo)mOwner.GetBuildingInfo()).MaximumGoldPerCollect;
			if (mCurrentSmokerGoldTotal < goldCollected)
			{
				goldCollected = mCurrentSmokerGoldTotal;
			}
			mCurrentSmokerGoldTotal -= goldCollected;
			UpdateSmokerContentText();

			return goldCollected;
		}

		public void UpdateSmokerContentText(){
			mOwner.SetIconText(mCurrentSmokerGoldTotal.ToString());
		}

		/// <summary>
		/// Fill fraction of the smoker; it stays within 0..1 as long as the stored total respects
		/// the cap.
		/// </summary>
		public float GetSmokerProgress()
		{
			return (float)mCurrentSmokerGoldTotal / (float)((SmokerBuildingInfo)mOwner.mBuildingInfo).MaximumGoldKept;
		}
	}

	public class BaseFunctionnality
	{
		protected Building mOwner;

		public BaseFunctionnality(Building Owner) { mOwner = Owner; }

		/// <summary>
		/// A type test on the component. A mismatch or a null input returns false and sets the out
		/// value to null.
		/// </summary>
		public static bool GetThisFunctionnality<T>(BaseFunctionnality FunctionnalityToTest, out T FunctionnalityClass) where T : BaseFunctionnality
		{
			if (FunctionnalityToTest is T)
			{
				FunctionnalityClass = (T)FunctionnalityToTest;
				return true;
			}
			FunctionnalityClass = null;
			return false;
		}
		/// <summary>
		/// The default Serialize returns "empty", and the default Deserialize ignores its input.
		/// Components with no saved state rely on these.
		/// </summary>
		public virtual string Serialize()
		{ return "empty"; }
		public virtual void Deserialize(string s) { }

		/// <summary>
		/// The typed field accessors below only warn and return 0, 0f or an empty string unless a
		/// subclass overrides them for the field names it supports.
		/// </summary>
		public virtual int GetIntInstanceField(string FieldName)
		{
			Debug.LogWarning("No override for this function [GetInstanceField] in child called! FieldName : " + FieldName);
			return 0;
		}
		public virtual void SetIntInstanceField(string FieldName, int Value)
		{
			Debug.LogWarning("No override for this function [SetInstanceField] in child called! FieldName : " + FieldName);
		}

		//------------------------------------------------
		// Virtual Overridable Functions By Children
		public virtual float GetFloatInstanceField(string FieldName)
		{
			Debug.LogWarning("No override for this function [GetInstanceField] in child called! FieldName : " + FieldName);
			return 0.0f;
		}
		public virtual void SetFloatInstanceField(string FieldName, float Value)
		{
			Debug.LogWarning("No override for this function [SetInstanceField] in child called! FieldName : " + FieldName);
		}
		public virtual string GetStringInstanceField(string FieldName)
		{
			Debug.LogWarning("No override for this function [GetInstanceField] in child called! FieldName : " + FieldName);
			return string.Empty;
		}
		public virtual void SetStringInstanceField(string FieldName, string Value)
		{
			Debug.LogWarning("No override for this function [SetInstanceField] in child called! FieldName : " + FieldName);
		}
		public virtual void SetInstanceValues(Dictionary<string, Node> Element) { }
		public virtual void InitFunctionnality()
		{
		}

		/// <summary>
		/// This function is called right before a building enter the demolish phases, we can do some garbage collecting in it
		/// </summary>
		public virtual void IsEnteringDemolishPhase()
		{ }
		public virtual void UpdateFunctionnality() { }
		public virtual void OnScenarioCommand(ScenarioManager.ScenarioCommand command) { }
		public virtual void TransitionCompleted() { }
		public virtual void CleanSprites() { }

		/// <summary>
		/// A BigCavern uses the closest route node below its offset centre. Any other building
		/// searches from its own position for the closest available node, passing the big cavern
		/// location and 1f.
		/// </summary>
		public virtual RouteEngine.Location GetAvailableLocation()
		{
			if (mOwner.mBuildingInfo.buildingTypeID == BuildingTypeID.BigCavern)
			{
				return RouteEngine.RouteEngine.FindClosestNode(mOwner.GetCenterPositionWithOffset2(), RouteEngine.Direction.Bottom);
			}
			return RouteEngine.RouteEngine.FindClosestAvailableNode(mOwner.mLocation.Position, BuildingManager.GetBigCavernLocation(), 1f);
		}
		/// <summary>
		/// A BigCavern gets its first-state sprite; every other building uses the sprite named by
		/// its building type.
		/// </summary>
		public virtual Sprite GetBuildingInfoDefaultSprite(BuildingInfo Info)
		{
			if (Info.buildingTypeID == BuildingTypeID.BigCavern)
			{
				return SpriteSet.InstanciateSprite(SpriteSheet.buildings.bigcavern_state1, true);
			}
			return SpriteSet.InstanciateSprite(Info.buildingType, true);
		}
	}

	/// <summary>
	/// Tracks characters sent to a building to consume stone and gold. The amount taken per tick
	/// depends on the current spruce type and on how many eaters are working.
	/// </summary>
	public class EaterFunctionnality : BaseFunctionnality
	{
		/// <summary>
		/// IDs given to dispatched eaters. Freed IDs are reused, smallest first, by
		/// NewEaterDispatched.
		/// </summary>
		List<int> mEaterCharactersID = new List<int>();
		public bool mIsInEaterTransition = false;
		int mTotalEatenGold = 0;
		int mTotalEatedStone = 0;
		/// <summary>
		/// The default tick length is replaced from GlobalConfig in InitFunctionnality.
		/// </summary>
		float mTickTime = 2;
		AudioSource mLoopingBuildSFX = null;
		/// <summary>
		/// The dispatched count rises in NewEaterDispatched and falls in CancelEatingDispatch and
		/// RemoveEater.
		/// </summary>
		int mEaterDispatchedCount = 0;
		SpecialBuildingFeedback mSpecialBuildingFeedback;
		/// <summary>
		/// The working count rises in AddEater and falls only in RemoveEater. It multiplies every
		/// per-tick cost.
		/// </summary>
		int mEaterWorkingCount = 0;
		/// <summary>
		/// These per-eater amounts are defaults until InitFunctionnality reads them from
		/// GlobalConfig.
		/// </summary>
		int mWorkerEatedStone = 50;
		int mFirstSetEatedStone = 75;
		int mSecondSetEatedStone = 100;
		int mWorkerEatenGold = 50;
		int mFirstStepEatenGold = 75;
		int mSecondSetEatenGold = 100;

		public EaterFunctionnality(Building Owner)
			:base(Owner) {}

		public bool IsInEaterTransition{
			get { return mIsInEaterTransition; }
			set { mIsInEaterTransition = value; }
		}

		public int TotalEatenGold{
			get { return mTotalEatenGold; }
			set { mTotalEatenGold = value; }
		}

		public int TotalEatedStone{
			get { return mTotalEatedStone; }
			set { mTotalEatedStone = value; }
		}

		public AudioSource LoopingBuildSFX{
			get { return mLoopingBuildSFX; }
			set { mLoopingBuildSFX = value; }
		}

		public int EaterDispatchedCount{
			get { return mEaterDispatchedCount; }
			set { mEaterDispatchedCount = value; }
		}

		public SpecialBuildingFeedback SpecialBuildingFeedback{
			get { return mSpecialBuildingFeedback; }
			private set { mSpecialBuildingFeedback = value; }
		}

		public List<int> EaterCharactersID{
			get { return mEaterCharactersID; }
		}

		public float TickTime{
			get { return mTickTime; }
			private set { mTickTime = value; }
		}

		/// <summary>
		/// Saves five '$'-separated fields in a fixed order that Deserialize reads back by index 0
		/// to 4. The eater ID list and the tick time are not saved.
		/// </summary>
		public override string Serialize()
		{

			StringBuilder buffer = new StringBuilder(256);

			buffer.Append(mIsInEaterTransition.ToString()); buffer.Append('$');
			buffer.Append(mEaterDispatchedCount.ToString()); buffer.Append('$');
			buffer.Append(mEaterWorkingCount.ToString()); buffer.Append('$');
			buffer.Append(mTotalEatedStone.ToString()); buffer.Append('$');
			buffer.Append(mTotalEatenGold.ToString()); 
			return buffer.ToString();
		}

		public override void Deserialize(string s)
		{
			string[] DecomposedValues = s.Split('$');
			mIsInEaterTransition = (bool)TypeConverter.ConvertType(DecomposedValues[0], typeof(bool));
			mEaterDispatchedCount = (int)TypeConverter.ConvertType(DecomposedValues[1], typeof(int));
			mEaterWorkingCount = (int)TypeConverter.ConvertType(DecomposedValues[2], typeof(int));
			mTotalEatedStone = (int)TypeConverter.ConvertType(DecomposedValues[3], typeof(int));
			mTotalEatenGold = (int)TypeConverter.ConvertType(DecomposedValues[4], typeof(int));
		}

		/// <summary>
		/// mSpecialBuildingFeedback is only created here, so SetDispatchedCharacter on a special
		/// building needs this to have run first. The first-set and second-set amounts come from
		/// the config keys named below.
		/// </summary>
		public override void InitFunctionnality()
		{
			mSpecialBuildingFeedback = new SpecialBuildingFeedback();
			GlobalConfig GConfig = GlobalConfig.GetOrCreate();

			mTickTime = GConfig.GetFloatValue("TICK_TIME");
			mWorkerEatedStone = GConfig.GetIntValue("WORKER_EATED_STONE");
			mFirstSetEatedStone = GConfig.GetIntValue("CAMEL_EATED_STONE"); 
			mSecondSetEatedStone = GConfig.GetIntValue("ELEPHANT_EATED_STONE"); 
			mWorkerEatenGold = GConfig.GetIntValue("WORKER_EATEN_GOLD"); 
			mFirstStepEatenGold = GConfig.GetIntValue("CAMEL_EATEN_GOLD"); 
			mSecondSetEatenGold = GConfig.GetIntValue("ELEPHANT_EATEN_GOLD"); 
		}

		/// <summary>
		/// Runs on every update while the level is completed. It removes this building's eaters,
		/// returns the building to Idle with no transition data, and fades out the looping sound
		/// over 0.5 s.
		/// </summary>
		public override void UpdateFunctionnality()
		{
			if (ObjectiveManager.LevelCompleted)
			{
				CharacterManager.Instance().RemoveAllEaterCharacter(mOwner.mUniqueID);
				BuildingStateMachine.SwitchState(BuildingStateFamilyID.Idle, mOwner, null);
				if (mLoopingBuildSFX){
					AudioManager.FadeOutAndDestroyLoopingSFX(mLoopingBuildSFX, 0.5f);
				}
				mLoopingBuildSFX = null;
			}
		}
		public override void TransitionCompleted()
		{
			mIsInEaterTransition = false;
		}

		/// <summary>
		/// Only Simple commands are handled, and unknown actions are ignored. "stopeatermechanic"
		/// also removes the eaters while the building is in UpgradeEaterState. "reduceeatertick"
		/// sets the tick to 2 s, and "restoreeatertick" reloads it from config.
		/// </summary>
		public override void OnScenarioCommand(ScenarioManager.ScenarioCommand command)
		{
			ScenarioManager.ScenarioCommand.Simple BasicCommand = command as ScenarioManager.ScenarioCommand.Simple;
			if (BasicCommand == null)
				return;

			switch (BasicCommand.Action)
			{
			case "stopeatermechanic":
				mOwner.mScenario_EaterPaused = false;
				if (mOwner.CurrentState is UpgradeEaterState)
				{
					CharacterManager.Instance().RemoveAllEaterCharacter(mOwner.mUniqueID);
				}
				break;
			case "pauseeater":
				mOwner.mScenario_EaterPaused = true;
				break;
			case "restarteater":
				mOwner.mScenario_EaterPaused = false;
				break;
			case "reduceeatertick":
				mTickTime = 2f;
				break;
			case "restoreeatertick":
				GlobalConfig GConfig = GlobalConfig.GetOrCreate();
				mTickTime = GConfig.GetFloatValue("TICK_TIME");
				break;
			}

		}
		public void CancelEatingDispatch()
		{
			mEaterDispatchedCount--;
		}
		/// <summary>
		/// Counts a new dispatch and returns the smallest positive ID not in use. For example, IDs
		/// {1,2,4} give 3, and an empty list gives 1. The ID is added to the list before it is
		/// returned.
		/// </summary>
		public int NewEaterDispatched()
		{
			mEaterDispatchedCount++;
			int cId = -1;
			int id = 1;
			for (; ; )
			{
				bool valid = false;
				foreach (int i in mEaterCharactersID)
				{
					if (i == id)
					{
						valid = true;
						break;
					}
				}
				if (!valid)
				{
					cId = id;
					break;
				}
				id++;
			}
			mEaterCharactersID.Add(cId);
			return cId;
		}
		/// <summary>
		/// Adds the variation to the owner's dispatched count. A negative variation frees the
		/// character's eater ID. A smoker loses its icon unless the character is a thief or a
		/// priest. A special building hides its feedback once the count reaches zero or below.
		/// </summary>
		public void SetDispatchedCharacter(Character c, int variation)
		{
			mOwner.mDispatchedCharacter += variation;

			if (variation < 0)
			{
				mEaterCharactersID.Remove(c.EaterID);
			}

			if (mOwner.mBuildingInfo.buildingTypeID == BuildingTypeID.smoker && !(c is ThiefCharacter) && !(c is PriestCharacter))
			{
				mOwner.RemoveIcon();
			}

			if (mOwner.mBuildingInfo.IsSpecial && mOwner.mDispatchedCharacter <= 0)
			{
				mSpecialBuildingFeedback.ShowFeedback(false);
			}
		}
		public void AddEater()
		{
			mEaterWorkingCount++;
		}
		public int GetEaterCharacterCount()
		{
			return mEaterDispatchedCount;
		}
		/// <summary>
		/// Reports whether the eating can proceed this tick; it consumes nothing itself. Each cost
		/// is clipped to what the building still needs. For example, a StoneCost of 500 with 450
		/// eaten and a per-tick cost of 100 gives 50. It returns false when paused, when stone or
		/// gold is short, when the required spruce set is missing, or when no eater is dispatched.
		/// </summary>
		public bool IsEaterInAction()
		{
			if (mOwner.mScenario_EaterPaused)
			{
				return false;
			}
			int stoneCost = GetEatedStone();
			if (stoneCost + mTotalEatedStone > mOwner.mBuildingInfo.StoneCost)
			{
				stoneCost = mOwner.mBuildingInfo.StoneCost - mTotalEatedStone;
			}
			int goldCost = GetEatenGold();
			if (goldCost + mTotalEatenGold > mOwner.mBuildingInfo.GoldCost)
			{
				goldCost = mOwner.mBuildingInfo.GoldCost - mTotalEatenGold;
			}

			if (ResourceManager.Instance().GetStone() < stoneCost
				|| ResourceManager.Instance().GetGold() < goldCost
				|| (mOwner.mBuildingInfo.NeedFirstSet && CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_None)
				|| (mOwner.mBuildingInfo.NeedSecondSet
					&& (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_None || CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet))
				|| mEaterDispatchedCount == 0)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Per-eater stone for the current spruce type multiplied by the working count; an unknown
		/// spruce type gives 0. For example, 75 per eater with 2 working gives 150.
		/// </summary>
		public int GetEatedStone()
		{
			int EatedStone = 0;
			if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_None)
			{
				EatedStone = mWorkerEatedStone;
			}
			else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet)
			{
				EatedStone = mFirstSetEatedStone;
			}
			else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet)
			{
				EatedStone = mSecondSetEatedStone;
			}
			return EatedStone * mEaterWorkingCount;
		}

		/// <summary>
		/// Works the same way as GetEatedStone, but uses the gold amounts.
		/// </summary>
		public int GetEatenGold()
		{
			int GoldwillAdd = 0;

			if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_None)
			{
				GoldwillAdd = mWorkerEatenGold;
			}
			else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet)
			{
				GoldwillAdd = mFirstStepEatenGold;
			}
			else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet)
			{
				GoldwillAdd = mSecondSetEatenGold;
			}
			
			return GoldwillAdd * mEaterWorkingCount;
		}

		/// <summary>
		/// Decrements both counts. The looping build sound stops and is released when no eater is
		/// left working.
		/// </summary>
		public void RemoveEater()
		{
			mEaterDispatchedCount--;
			mEaterWorkingCount--;

			if (mEaterWorkingCount == 0)
			{
				AudioManager.StopLoopingSFX(mLoopingBuildSFX);
				mLoopingBuildSFX = null;
			}
		}
	}
	public partial class EggFunctionnality : BaseFunctionnality
	{
		/// <summary>
		/// mLastValidEggState stands in for HarvestEgg and Wait_Priest when the sprite is chosen.
		/// The growth level selects the growing sprite frame.
		/// </summary>
		EggType mEggType = EggType.None;
		BuildingStateID mLastValidEggState = BuildingStateID.Idle_Egg_StartUp;
		int mEggGrowthLevel = 0;
		int mHarvestValue = 0;
		ResourceType mHarvestType = ResourceType.None;

		public EggFunctionnality(Building Owner)
			:base(Owner) {}

		public EggType EggType{
			get { return mEggType; }
			set { mEggType = value; }
		}

		public BuildingStateID LastValidEggState{
			get { return mLastValidEggState; }
			set { mLastValidEggState = value; }
		}

		public int EggGrowthLevel{
			get { return mEggGrowthLevel; }
		}

		/// <summary>
		/// Saves five '$'-separated fields, with enums written by ToString. Deserialize reads them
		/// back in the same order.
		/// </summary>
		public override string Serialize()
		{
			StringBuilder buffer = new StringBuilder(256);
			buffer.Append(mEggType.ToString()); buffer.Append('$');
			buffer.Append(mLastValidEggState.ToString()); buffer.Append('$');
			buffer.Append(mEggGrowthLevel.ToString()); buffer.Append('$');
			buffer.Append(mHarvestValue.ToString()); buffer.Append('$');
			buffer.Append(mHarvestType.ToString());
			return buffer.ToString();
		}

		public override void Deserialize(string s)
		{
			string[] DecomposedValues = s.Split('$');
			mEggType = (EggType)(int)TypeConverter.ConvertType(DecomposedValues[0], typeof(EggType));
			mLastValidEggState = (BuildingStateID)(int)TypeConverter.ConvertType(DecomposedValues[1], typeof(BuildingStateID));
			mEggGrowthLevel = (int)TypeConverter.ConvertType(DecomposedValues[2], typeof(int));
			mHarvestValue = (int)TypeConverter.ConvertType(DecomposedValues[3], typeof(int));
			mHarvestType = (ResourceType)(int)TypeConverter.ConvertType(DecomposedValues[4], typeof(ResourceType));
		}

		/// <summary>
		/// Changing the level refreshes the sprite straight away, using the building's current
		/// state.
		/// </summary>
		public void SetEggGrowthLevel(int Level)
		{
			mEggGrowthLevel = Level;
			SetEggCurrentSprite(mOwner.CurrentState.BuildingStateID);
		}

		/// <summary>
		/// Frees the current sprite and builds the one for the given state. HarvestEgg and
		/// Wait_Priest fall back to the last valid egg state. A growing egg uses "_state" plus
		/// level + 1, so level 2 gives "_state3". Mature, rotten and start-up eggs use states 11,
		/// 12 and 0. Any other state only logs a warning.
		/// </summary>
		public void SetEggCurrentSprite(BuildingStateID EggStateID)
		{
			if (mOwner.mCurrentSprite != null)
			{
				mOwner.mCurrentSprite.FreeSprite();
			}
			if (EggStateID == BuildingStateID.HarvestEgg || EggStateID == BuildingStateID.Wait_Priest)
			{
				EggStateID = mLastValidEggState;
			}

			switch (EggStateID)
			{
			case BuildingStateID.Wait_Egg_Growth:
				mOwner.mCurrentSprite = SpriteSet.InstanciateSprite(mOwner.GetBuildingInfo().buildingType + "_state" + (mEggGrowthLevel + 1), true);
				break;
			case BuildingStateID.Wait_Egg_Mature:
				mOwner.mCurrentSprite = SpriteSet.InstanciateSprite(mOwner.GetBuildingInfo().buildingType + "_state11", true);
				break;
			case BuildingStateID.Wait_Egg_Rotten:
				mOwner.mCurrentSprite = SpriteSet.InstanciateSprite(mOwner.GetBuildingInfo().buildingType + "_state12", true);
				break;
			case BuildingStateID.Idle_Egg_StartUp:
				mOwner.mCurrentSprite = SpriteSet.InstanciateSprite(mOwner.GetBuildingInfo().buildingType + "_state0");
				break;
			default:
				Debug.LogWarning("EggFunctionnality : this EggStateID[" + EggStateID + "] is not supported!");
				break;
			}
			mOwner.SetSpriteCenterPosition(ref mOwner.mCurrentSprite);
			mOwner.mCurrentSprite.SetDrawLayer(0);
		}

		/// <summary>
		/// Total aging time for this egg type: its growth duration plus its start-up duration.
		/// </summary>
		public float GetEggAgingDuration()
		{
			return BuildingsInfoLoader.EggInfos.GetGrowthDuration(mEggType) + BuildingsInfoLoader.EggInfos.GetStartUpDuration(mEggType);
		}

		public float GetStartUpDuration()
		{
			return BuildingsInfoLoader.EggInfos.GetStartUpDuration(mEggType);
		}
	}
}
