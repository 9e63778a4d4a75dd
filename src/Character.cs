/*
 * Abstract Unity component for a map character that is dispatched from one building to another
 * along a RouteEngine path, works there, and then heads home or celebrates. Behaviour per frame is
 * delegated to a swappable CharacterState object: UpdateState calls State.UpdateStateSpecific, and
 * states replace themselves through the protected State setter (running → waiting → in action →
 * back home). What happens on arrival is delegated to an ActionType object, which applies the
 * payload and credits the big cavern. Dispatch resets the per-trip fields and hands over to the
 * current state, and characters in one group are staggered by CHARACTER_DELAY using their index
 * and the group size. Before saving, PrepareSerialization copies runtime enums and sprite data
 * into the mSerialize* fields, and RestoreSerializedValues reads them back. Spruce-up swaps
 * animation helpers and cross-fades the old look out over half a second, and static counters cap
 * concurrent loop and build sounds at three.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Subclasses must provide the animation helper setup, skin and dance updates, cancel handling, the
/// end of a timed action, FreeCharacter, the movement animation and the character type. Several
/// members here (for example CustomDispatchAction, WaitAtDestination and GetMountsprite) are
/// overridable hooks whose defaults do nothing.
/// </summary>
public abstract class Character : MonoBehaviour
{
	/// <summary>
	/// Main animated sprite. CenterPosition, Position and the animation methods read and write
	/// through it, and most of them dereference it without a null check.
	/// </summary>
	protected Sprite mSprite;
	/// <summary>
	/// Animation currently played on mSprite. The sound logic in CharacterStateInAction and the
	/// spruce-up transfer both key off it.
	/// </summary>
	protected AnimationAction mCurrentAnimationAction;
	protected CharacterDirection mCurrentAnimationActionDirection = CharacterDirection.Notdefined;
	/// <summary>
	/// Updated each time a running state passes a control point. The last value is shifted into
	/// mPreviousDisplacementDirection, giving a two-step history that SetIdleAnimalPositionOffset
	/// uses to place the mount.
	/// </summary>
	protected CharacterDirection mLastDisplacementDirection = CharacterDirection.Notdefined;
	protected CharacterDirection mPreviousDisplacementDirection = CharacterDirection.Notdefined;
	/// <summary>
	/// Drives mSprite with animations for the current spruce type and is rebuilt by
	/// InitAnimationHelper.
	/// </summary>
	protected CharacterAnimationBindingHelper mAnimationHelper = new CharacterAnimationBindingHelper();
	/// <summary>
	/// Non-null only between SpruceUpCharacter and the end of the cross-fade. It plays the same
	/// actions on mPendingSprite using the previous spruce type's animations.
	/// </summary>
	protected CharacterAnimationBindingHelper mSpruceAnimationHelper;

	[SingleReference()]
	protected Building mSource;

	[SingleReference()]
	protected Building mDestination;

	[Simple()]
	protected int mCharacterID;

	[Vector2()]
	protected Vector2 mBottomRightVector;

	[Simple()]
	protected int mCharacterCount;

	[Simple()]
	protected float mActionTime;

	[Simple()]
	protected float mActionDuration;

	[Simple()]
	protected bool mDispatchToNewDestination;

	/// <summary>
	/// Stagger step in seconds. For a group of 3, IDs 0, 1 and 2 start running after 0, 0.25 and
	/// 0.5 s. While waiting they start work after 0.5, 0.25 and 0 s, because that phase uses count
	/// - ID - 1.
	/// </summary>
	private const float CHARACTER_DELAY = 0.25f;

	[SingleReference()]
	protected RouteEngine.Location mOriginLocation;

	[SingleReference()]
	protected RouteEngine.Location mDestinationLocation;

	/// <summary>
	/// Ordered control points of the current route. mNextControlPoint indexes the next point to
	/// reach and equals mPath.Count when the route is done.
	/// </summary>
	protected List<RouteEngine.Location> mPath;

	[Simple()]
	protected int mNextControlPoint;

	[Simple()]
	protected int mEaterID = -1;

	[Simple()]
	protected CharacterDirection mCurrentDirection = CharacterDirection.Bottom;

	[ComplexAttribute()]
	protected Timer mDelayTimer = new Timer();

	protected readonly Vector2 mOffset = new Vector2(0, 0);
	/// <summary>
	/// Reference-point offset of the animation currently on mSprite. The 9999 pair marks "no
	/// animation played yet", and PlayAnim skips its correction while the field holds it.
	/// </summary>
	protected Vector2 mSpecificAnimationOffset = new Vector2(9999, 9999);

	[Simple()]
	protected int mSpeed = 180;

	[Simple()]
	protected int mLoadedSpeed = 126;

	[Simple()]
	protected int mCelebrateSpeed = 54;

	[ComplexAttribute()]
	protected Timer mCharacterTimer = new Timer();

	[ComplexAttribute()]
	protected Timer mSpruceUpTimer = new Timer();

	protected AudioSource mLoopingBuildSFX = null;

	public static int mWalkSoundPlaying = 0;

	protected bool mIsSprucingCrossFadeActive = false;

	protected Sprite mIdleAnimalSprite;
	protected Sprite mSplashSprite;
	/// <summary>
	/// Sprite in the previous spruce look. It is drawn over mSprite and faded out during the
	/// cross-fade, then freed.
	/// </summary>
	protected Sprite mPendingSprite;
	protected Sprite mPendingIdleAnimalSprite;
	protected AudioSource mWalkingSound = null;
	protected AudioSource mRunningSound = null;

	[Vector2()]
	protected Vector2 mSerializeCenterPos = Vector2.zero;

	[Simple()]
	protected bool mSerializeIsAnimLooping = false;

	[Simple()]
	protected bool mSerializeSpriteHidden = false;

	[Simple()]
	protected string mSerializeAnimationActionPlayed = string.Empty;

	[Simple()]
	protected string mSerializeAnimationActionDirection = string.Empty;

	[Simple()]
	protected string mSerializeLastDisplacementDirection = string.Empty;

	[Simple()]
	protected string mSerializePreviousDisplacementDirection = string.Empty;

	[Simple()]
	protected bool mRandomAnim;

	[SingleReference(typeof(EmptyPayload))]
	public IPayload mPayload = EmptyPayload.Instance;

	abstract protected void InitAnimationHelper(SpruceType SpruceType, ref CharacterAnimationBindingHelper AnimationHelper);

	protected abstract void UpdateCharacterSkin();

	protected abstract void UpdateDance();

	public int GetCharacterID()
	{
		return mCharacterID;
	}

	public int EaterID
	{
		get
		{
			return mEaterID;
		}
	}

	public IPayload Payload
	{
		get
		{
			return mPayload;
		}

		set
		{
			// Replacing a payload that is charged but not delivered only logs a warning; the
			// replacement still happens. CancelAction therefore calls Revert before it assigns
			// null.
			if (mPayload != null && !mPayload.IsDelivered && mPayload.IsCharged)
			{
				Debug.LogWarning("Payload was dropped while not delivered!");
			}

			if (value == null)
			{
				mPayload = EmptyPayload.Instance;
			}
			else
			{
				mPayload = value;
			}
		}
	}

	public bool CarriesStuff
	{
		get
		{
			return Payload.IsCharged;
		}
	}

	/// <summary>
	/// Location to fall back to when a trip is cancelled. It scans backward from the point before
	/// mNextControlPoint down to index 1 and returns the first point RouteEngine still contains, or
	/// mOriginLocation. For example, with mNextControlPoint = 4 it tests points 3, 2 and 1 in that
	/// order.
	/// </summary>
	public RouteEngine.Location PrevLocation
	{
		get
		{
			for (int lIndex = mNextControlPoint - 1; lIndex > 0; lIndex--)
			{
				if (RouteEngine.RouteEngine.Contains(mPath[lIndex]))
				{
					return mPath[lIndex];
				}
			}
			return mOriginLocation;
		}
	}

	public virtual void Start()
	{

	}

	public Vector2 CenterPosition
	{
		get
		{
			return mSprite.GetCenterPosition() - mSpecificAnimationOffset;
		}

		protected set
		{
			mSprite.SetCenterPosition(value + mSpecificAnimationOffset);
		}
	}

	public Vector2 Position
	{
		get
		{
			return mSprite.GetPosition();
		}

		protected set
		{
			mSprite.SetPosition(value);
		}
	}
	/// <summary>
	/// What a dispatched character does at its destination. Type holds the CharacterAction code,
	/// which is the only thing saved, and Deserialize rebuilds a fresh subclass instance from it.
	/// </summary>
	public abstract class ActionType
	{
		/// <summary>
		/// These numeric values are what Serialize writes, so renumbering a member changes the
		/// meaning of saved data. Codes with no case in Deserialize, such as the group from 100
		/// onward, load back as CharacterAction_None after an error is logged.
		/// </summary>
		public enum CharacterAction
		{
			None = 0,
			Demolish = 1014 + 0,

			Build_Home_1 = 1001 + 0,
			Build_Home_2 = 1001 + 4,
			Build_Home_3 = 1001 + 8,
			Build_Home_4 = 10013,
			Build_BigCavern = 1013,
			Build_Quarry = 1014 + 1,
			Build_Market = 1014 + 2,
			Build_Pyramid = 1014 + 3,
			Build_Smoker = 1014 + 6,
			Build_Fountain = 1014 + 8,
			Build_Statue = 1014 + 9,
			Build_Obelisk = 1014 + 10,
			Build_Plant_Tree = 1014 + 11,
			Build_Incense_Offering = 1014 + 12,
			Build_Ra_Eye = 1014 + 13,

			Pay_Nomad = 3001,

			Demolish_Rock = 1030,

			Upgrade = 1031,

			Repair_Embellish = 1032,

			Dig_Treasure = 2001,

			EaterMode = 2002,

			Collect = 2003,
			Collect_Smoker = 2004,
			Harvest_Egg = 2005,
			PriestTrade_Level1 = 2006,

			PriestTrade_Level2 = 2007,
			PriestTrade_Level3 = 2008,

			WorkerTrade_Level1 = 2009,

			WorkerTrade_Level2 = 2010,
			WorkerTrade_Level3 = 2011,
			Thief_Steal = 2012,
			Repair_Bridge = 6001,

			Remove_Crocodile = 7001,
			Activate_Port = 8001,
			Exchange_Port = 8002,
			Build_Food_Egg = 9001,
			Build_Stone_Egg = 9002,
			Build_Fast_Egg = 9003,
			Build_Slow_Egg = 9004,
			/// <summary>
			/// Members after RunAround take implicit values 101, 102 and so on, in the order
			/// listed.
			/// </summary>
			RunAround = 100, SuperJump, Activate_WorkTent, Build, Build_Large, Upgrade_Level1, Upgrade_Level2, OpenCagePodium, Repair, WorkerTrade_Level1Shared, WorkerTrade_Level2Shared, WorkerTrade_Level3Shared, Decorate, Pickup_Payload, Inauguration, WorkerTrade
		}

		public abstract int Type
		{
			get;
		}

		public string Serialize()
		{
			return Type.ToString();
		}

		public static object Deserialize(string s)
		{
			// TypeConverter turns the saved text into the enum. Each case returns a new instance
			// of the matching nested action class from WorkerCharacter, PriestCharacter or
			// ThiefCharacter, and only the action code is restored.
			ActionType.CharacterAction lCharacterAction = (ActionType.CharacterAction)((int)TypeConverter.ConvertType(s, typeof(ActionType.CharacterAction)));

			switch (lCharacterAction)
			{
				case CharacterAction.Thief_Steal: return new ThiefCharacter.CharacterAction_Thief_Steal();
				case CharacterAction.Demolish: return new WorkerCharacter.CharacterAction_Demolish();
				case CharacterAction.EaterMode: return new WorkerCharacter.CharacterAction_EaterMode();
				case CharacterAction.Build_Home_1: return new WorkerCharacter.CharacterAction_Build_Home_1();
				case CharacterAction.Build_Home_2: return new WorkerCharacter.CharacterAction_Build_Home_2();
				case CharacterAction.Build_Home_3: return new WorkerCharacter.CharacterAction_Build_Home_3();
				case CharacterAction.Build_Home_4: return new WorkerCharacter.CharacterAction_Build_Home_4();
				case CharacterAction.Build_BigCavern: return new WorkerCharacter.CharacterAction_Build_BigCavern();
				case CharacterAction.Build_Quarry: return new WorkerCharacter.CharacterAction_Build_Quarry();
				case CharacterAction.Build_Market: return new WorkerCharacter.CharacterAction_Build_Market();
				case CharacterAction.Build_Pyramid: return new WorkerCharacter.CharacterAction_Build_Pyramid();
				case CharacterAction.Build_Smoker: return new WorkerCharacter.CharacterAction_Build_Smoker();
				case CharacterAction.Build_Fountain: return new WorkerCharacter.CharacterAction_Build_Fountain();
				case CharacterAction.Build_Statue: return new WorkerCharacter.CharacterAction_Build_Statue();
				case CharacterAction.Build_Obelisk: return new WorkerCharacter.CharacterAction_Build_Obelisk();
				case CharacterAction.Build_Plant_Tree: return new WorkerCharacter.CharacterAction_Plant_Tree();
				case CharacterAction.Build_Incense_Offering: return new WorkerCharacter.CharacterAction_Incense_Offering();
				case CharacterAction.Build_Ra_Eye: return new WorkerCharacter.CharacterAction_Build_Ra_Eye();
				case CharacterAction.Build_Food_Egg: return new WorkerCharacter.CharacterAction_Build_Food_Egg();
				case CharacterAction.Build_Stone_Egg: return new WorkerCharacter.CharacterAction_Build_Stone_Egg();
				case CharacterAction.Build_Fast_Egg: return new WorkerCharacter.CharacterAction_Build_Fast_Egg();
				case CharacterAction.Build_Slow_Egg: return new WorkerCharacter.CharacterAction_Build_Slow_Egg();
				case CharacterAction.Demolish_Rock: return new WorkerCharacter.CharacterAction_Demolish_Rock();
				case CharacterAction.Upgrade: return new WorkerCharacter.CharacterAction_Upgrade();
				case CharacterAction.Repair_Embellish: return new WorkerCharacter.CharacterAction_RepairEmbellish();
				case CharacterAction.WorkerTrade_Level1: return new WorkerCharacter.CharacterAction_WorkerTrade_Level1();
				case CharacterAction.WorkerTrade_Level2: return new WorkerCharacter.CharacterAction_WorkerTrade_Level2();
				case CharacterAction.WorkerTrade_Level3: return new WorkerCharacter.CharacterAction_WorkerTrade_Level3();
				case CharacterAction.Dig_Treasure: return new WorkerCharacter.CharacterAction_Dig_Treasure();
				case CharacterAction.Repair_Bridge: return new WorkerCharacter.CharacterAction_Repair_Bridge();
				case CharacterAction.Remove_Crocodile: return new WorkerCharacter.CharacterAction_Remove_Crocodile();
				case CharacterAction.Harvest_Egg: return new PriestCharacter.CharacterAction_HarvestEgg();
				case CharacterAction.Collect: return new PriestCharacter.CharacterAction_Collect();
				case CharacterAction.Pay_Nomad: return new PriestCharacter.CharacterAction_Pay_Nomad();
				case CharacterAction.Collect_Smoker: return new PriestCharacter.CharacterAction_Collect_Smoker();
				case CharacterAction.PriestTrade_Level1: return new PriestCharacter.CharacterAction_PriestTrade_Level1();
				case CharacterAction.PriestTrade_Level2: return new PriestCharacter.CharacterAction_PriestTrade_Level2();
				case CharacterAction.PriestTrade_Level3: return new PriestCharacter.CharacterAction_PriestTrade_Level3();
				case CharacterAction.Activate_Port: return new PriestCharacter.CharacterAction_Priest_ActivatePort();
				case CharacterAction.Exchange_Port: return new PriestCharacter.CharacterAction_Priest_ExchangePort();
				case CharacterAction.None: return new CharacterAction_None();
				default:
					Debug.LogError("Unknown Action Type : " + s);
					return new CharacterAction_None();
			}
		}

		/// <summary>
		/// Extra displacement applied to the final path point according to the direction of the
		/// last segment; CharacterStateRunning.AdjustPathPosition calls it. The default adds
		/// nothing.
		/// </summary>
		public virtual Vector2 GetPositionOffset(CharacterDirection dirAnim)
		{
			return Vector2.zero;
		}

		/// <summary>
		/// Default arrival handling: stop the animation, go invisible, hide both sprites, then
		/// settle the payload. Apply runs first. An IncomePayload then credits its Gold through
		/// AddGold and its Stones to the big cavern. Any other non-empty payload only logs an
		/// error. In both cases the payload is cleared.
		/// </summary>
		public virtual void EndOfPathReached(Character sender)
		{
			sender.StopAnimation();
			sender.State = new CharacterStateInvisible();
			sender.mSprite.hidden = true;

			if (sender.mPendingSprite != null)
			{
				sender.mPendingSprite.hidden = true;
			}

			if (sender.Payload is EmptyPayload)
			{
				return;
			}

			sender.Payload.Apply();

			IncomePayload lIncomePayload = sender.Payload as IncomePayload;
			if (lIncomePayload == null)
			{
				Debug.LogError(sender.Payload);
			}
			else
			{
				AddGold(Character.Getbigcavern(), lIncomePayload.Gold);
				Character.Getbigcavern().StoneChanged(lIncomePayload.Stones);
			}

			sender.Payload = null;
		}

		/// <summary>
		/// Overridable hook: by default the gold amount is passed to the building's FoodChanged
		/// with true.
		/// </summary>
		protected virtual void AddGold(Building bigcavern, int gold)
		{
			bigcavern.FoodChanged(gold, true);
		}

		public virtual void FreeCharacter(Character sender)
		{

		}

		public virtual void BeginDispatch(Character sender)
		{

		}

		/// <summary>
		/// Work time is the pending building's build time scaled by the manager's speedup factor.
		/// For example, 20 s with a factor of 0.5 gives mActionDuration = 10 s. It requires
		/// mDestination to have pending building info.
		/// </summary>
		public virtual void UpdateActionDuration(Character sender)
		{
			sender.mActionDuration = sender.mDestination.GetPendingBuildingInfo().TimeToBuildInSeconds * CharacterManager.Instance().GetCharacterTypeSpeedup();
		}

		/// <summary>
		/// Hook called by CharacterStateWaitingWorker at the moment the character switches to
		/// working.
		/// </summary>
		public virtual void UpdateWaitingCharacter(Character sender)
		{

		}

		/// <summary>
		/// Spawns the idle mount only when the subclass says this action needs one and the
		/// character is already working.
		/// </summary>
		public void AddAnimalIfNeeded(Character sender)
		{
			if (sender.IsStateNeedIdleAnimal((Character.ActionType.CharacterAction)sender.Action.Type) && sender.State is CharacterStateInAction)
			{
				sender.AddIdleAnimal();
			}
		}
	}

	public class CharacterAction_None : ActionType
	{
		public override int Type
		{
			get
			{
				return (int)ActionType.CharacterAction.None;
			}
		}
	}

	[SingleReference]
	protected CharacterState _State;

	[SingleReference]
	protected CharacterState _PreviousState;

	public CharacterState State
	{
		get
		{
			return _State;
		}

		protected set
		{
			_State = value;
		}
	}

	public CharacterState PreviousState
	{
		get
		{
			return _PreviousState;
		}

		set
		{
			_PreviousState = value;
		}
	}

	[SingleReference]
	protected ActionType Action;

	[Vector2()]
	protected Vector2 mAnimalIdlePositionOffset = Vector2.zero;

	/// <summary>
	/// A state is saved as its runtime type name, for example "Character+CharacterStateIdle" for a
	/// nested class. Loading keeps the part after the first '+', so the saved text must contain
	/// one. Only the type is saved, so fields inside a state restart at their defaults after
	/// loading.
	/// </summary>
	public abstract class CharacterState
	{
		public string Serialize()
		{
			return this.GetType().ToString();
		}

		public static object Deserialize(string s)
		{
			return GetStateClass(s);
		}

		public static object GetStateClass(string s)
		{
			string[] lPossibleStateClassNames = s.Split('+');

			switch (lPossibleStateClassNames[1])
			{
				case "CharacterStateUnavailable": return new CharacterStateUnavailable();
				case "CharacterStateInvisible": return new CharacterStateInvisible();
				case "CharacterStateIdle": return new CharacterStateIdle();
				case "CharacterStateCelebrate": return new CharacterStateCelebrate();
				case "CharacterStateWaitingWorker": return new CharacterStateWaitingWorker();
				case "CharacterStateInAction": return new CharacterStateInAction();
				case "CharacterStateRunning": return new CharacterStateRunning();
				case "CharacterStateRunning_Backhome": return new CharacterStateRunning_Backhome();
				case "CharacterDelayAction": return new CharacterDelayAction();
				case "CharacterStateSteal": return new ThiefCharacter.CharacterStateSteal();
				case "CharacterStateGetCaught": return new ThiefCharacter.CharacterStateGetCaught();
				case "CharacterStateStepOut": return new ThiefCharacter.CharacterStateStepOut();
				case "CharacterStateThiefIdle": return new ThiefCharacter.CharacterStateThiefIdle();
				case "CharacterStateThiefDisapear": return new ThiefCharacter.CharacterStateThiefDisapear();
				// Unlisted names, including CharacterStateRunning_Celebrate and the abstract
				// bases, load as CharacterStateInvisible after a warning.
				default: Debug.LogWarning("Unknown State : " + s); return new CharacterStateInvisible();
			}
		}

		/// <summary>
		/// Hook: CharacterStateInAction overrides it to release its slot in the shared build-sound
		/// count.
		/// </summary>
		public virtual void UpdateActionSound()
		{

		}

		public virtual void Restore(Character sender)
		{

		}

		/// <summary>
		/// Tells the destination's eater functionality to cancel its pending dispatch, if the
		/// destination has one. CharacterStateInAction overrides this, because by then the
		/// character is already at the building.
		/// </summary>
		public virtual void CancelEater(Character sender)
		{
			Building.EaterFunctionnality eaterFunc = null;
			if (Building.BaseFunctionnality.GetThisFunctionnality(sender.mDestination.BuildingFunctionnality, out eaterFunc))
			{
				eaterFunc.CancelEatingDispatch();
			}
		}

		/// <summary>
		/// The base behaviour stops both movement loops. States that stand still call it first, so
		/// the loops end as soon as the character stops running.
		/// </summary>
		public virtual void UpdateStateSpecific(Character sender)
		{
			sender.StopWalkingSound();
			sender.StopRunningSound();
		}

		/// <summary>
		/// FreeCharacter runs before the action's own arrival handling.
		/// </summary>
		public virtual void EndOfPathReached(Character sender)
		{
			sender.FreeCharacter();
			sender.Action.EndOfPathReached(sender);
		}

		/// <summary>
		/// Dispatch from an idle state: build the path from the source building to the destination
		/// and place the sprite on its first point. Then enter CharacterStateRunning unless the
		/// subclass's CustomDispatchAction took over.
		/// </summary>
		public virtual void Dispatch(Character sender, int sourceBuildingID)
		{

			if (sender.mSprite != null)
			{
				sender.mPath = sender.CalculatePathToDestination(Character.GetBuildingLocation(sourceBuildingID), Character.GetBuildingLocation(sender.mDestination));

				if (sender.mPath.Count != 0)
				{
					sender.CenterPosition = sender.mPath[0].Position + sender.mOffset;
				}
			}

			if (!sender.CustomDispatchAction(sourceBuildingID))
			{
				sender.State = new CharacterStateRunning();
			}

			// Only the first character of the group is shown immediately. The others stay hidden
			// until their stagger delay passes inside the running update, which unhides them.
			if (sender.mCharacterID == 0)
			{
				sender.mSprite.hidden = false;
				if (sender.mPendingSprite != null)
				{
					sender.mPendingSprite.hidden = false;
				}
			}
		}

		/// <summary>
		/// Returning true makes UpdateState skip collision and state updates for this frame. The
		/// character switches to celebrating, its build loop fades out, and the subclass starts
		/// dancing.
		/// </summary>
		public virtual bool LevelCompleted(Character sender)
		{
			sender.State = new CharacterStateCelebrate();

			if (sender.mLoopingBuildSFX != null)
			{
				AudioManager.FadeOutAndDestroyLoopingSFX(sender.mLoopingBuildSFX, .5f);
				sender.mLoopingBuildSFX = null;
			}

			sender.UpdateDance();
			return true;
		}
	}

	public class CharacterStateInactive : CharacterState
	{
		/// <summary>
		/// An inactive character walks out to celebrate at a house, the big cavern or (for priests)
		/// a smoker. Pass i accepts a building whose dispatched count is at most min(MaxCelebrate,
		/// i). Pass 0 therefore fills empty buildings first. For example, with MaxCelebrate 1, a
		/// building that already has 1 is skipped in pass 0 and accepted in pass 1. If every pass
		/// fails, the character celebrates in place. Returning false lets the new state update in
		/// the same frame.
		/// </summary>
		public override bool LevelCompleted(Character sender)
		{
			CharacterManager.Instance().CancelSpruceUp();

			for (int lIndex = 0; lIndex < 3; ++lIndex)
			{
				foreach (Building building in BuildingManager.Instance().GetBuildings())
				{
					if (!ShouldSpawnFromBuilding(building, sender))
					{
						continue;
					}

					if (building.GetDispatchedCharacter() > Math.Min(building.MaxCelebrate, lIndex))
					{
						continue;
					}

					sender.State = new CharacterStateRunning_Celebrate(sender, building);
					return false;
				}
			}

			sender.State = new CharacterStateCelebrate();
			return false;
		}

		private static bool ShouldSpawnFromBuilding(Building building, Character sender)
		{
			return (building.GetBuildingInfo().IsHouse ||
			building.GetBuildingInfo().buildingTypeID == BuildingTypeID.BigCavern ||
			(sender.GetCharacterType() == CharacterType.CharacterType_Priest && building.GetBuildingInfo().buildingTypeID == BuildingTypeID.smoker));
		}
	}

	public class CharacterStateUnavailable : CharacterStateInactive
	{

	}

	public class CharacterStateInvisible : CharacterStateInactive
	{

	}

	public class CharacterStateIdle : CharacterState
	{

	}

	public class CharacterStateCelebrate : CharacterState
	{
		public override bool LevelCompleted(Character sender)
		{
			return false;
		}
	}

	/// <summary>
	/// Entered when a running character reaches its destination. After (count - ID - 1) × 0.25 s on
	/// the delay timer the character starts working, so the last arrival begins first.
	/// </summary>
	public class CharacterStateWaitingWorker : CharacterState
	{
		public override void UpdateStateSpecific(Character sender)
		{
			base.UpdateStateSpecific(sender);
			if (sender.mDelayTimer.getTime() > CHARACTER_DELAY * (sender.mCharacterCount - sender.mCharacterID - 1))
			{
				sender.State = new CharacterStateInAction();

				Vector2 lCenterPosition = sender.CenterPosition;
				// The position is snapped to whole pixels before work starts.
				sender.CenterPosition = new Vector2(Mathf.RoundToInt(lCenterPosition.x), Mathf.RoundToInt(lCenterPosition.y));
				sender.Action.UpdateWaitingCharacter(sender);
			}
		}
	}

	public class CharacterStateInAction : CharacterState
	{
		/// <summary>
		/// True while this instance holds one of the shared WorkingCharacter slots. Only a holder
		/// actually plays build, bash, demolish or repair sounds.
		/// </summary>
		private bool mPlaySound = false;
		/// <summary>
		/// Shared count of working characters allowed to play build sounds, capped at 3. It is
		/// incremented when a slot is taken and decremented when the action finishes or
		/// UpdateActionSound is called.
		/// </summary>
		public static int WorkingCharacter = 0;

		private static readonly string[] mQuarrySounds = { "022_extraction_quarry" };
		private static readonly string[] mOpenTreasureSounds = { "040_worker_opening_treasure" };
		private static readonly string[] mBuildSounds = { "023_worker_build_v1", "024_worker_build_v2", "025_worker_build_v3" };
		private static readonly string[] mMountedBuildSounds = { "078_mount_build_v1", "078_mount_build_v2", "078_mount_build_v3" };
		private static readonly string mMount1BashAndDemolishSound = "079_mount_1_destroy";
		private static readonly string mMount2BashAndDemolishSound = "080_mount_2_destroy";
		private static readonly string mRepairEmbellishSound = "104_worker_repair";
		private static readonly string[] mBashSounds = { "026_worker_bash_v1", "027_worker_bash_v2", "028_worker_bash_v3" };
		private static readonly string[] mDemolishSounds = { "029_worker_demolish_v1", "030_worker_demolish_v2", "031_worker_demolish_v3" };

		/// <summary>
		/// mNextSound cycles through the current sound array. mSoundJustPlayed latches after a
		/// sound fires, so each loop of the animation plays it only once; a later frame clears the
		/// latch.
		/// </summary>
		private int mNextSound = 0;
		private bool mSoundJustPlayed = false;

		/// <summary>
		/// Does nothing here, overriding the base hook.
		/// </summary>
		public override void Restore(Character sender)
		{

		}

		public override void UpdateActionSound()
		{
			if (mPlaySound)
			{
				--WorkingCharacter;
			}
		}

		public override void CancelEater(Character sender)
		{
			sender.mDestination.StartAction(Building.BuildingAction.Cancel);
			BigBrother.Instance().RemoveCharacterToSuspectList(sender);
		}

		public override void UpdateStateSpecific(Character sender)
		{
			base.UpdateStateSpecific(sender);

			// Determine if we should play construction sound, set member bool play sound
			if (!mPlaySound)
			{
				if (sender.mCurrentAnimationAction == AnimationAction.Worker_Construct ||
					sender.mCurrentAnimationAction == AnimationAction.Worker_Repair ||
					sender.mCurrentAnimationAction == AnimationAction.Worker_RepairEmbellish ||
					sender.mCurrentAnimationAction == AnimationAction.Worker_RepairBridge ||
					sender.mCurrentAnimationAction == AnimationAction.Worker_Destroy ||
					sender.mCurrentAnimationAction == AnimationAction.Worker_RemoveRock ||
					sender.mCurrentAnimationAction == AnimationAction.Worker_Upgrade)
				{
					if (WorkingCharacter < 3)
					{
						++WorkingCharacter;
						mPlaySound = true;
					}
				}
			}

			// Work time only accumulates after ID × 0.25 s on the delay timer that was restarted
			// when the path ended. This mirrors the running stagger.
			if (sender.mDelayTimer.getTime() < CHARACTER_DELAY * sender.mCharacterID)
			{
				return;
			}

			sender.mActionTime += Time.deltaTime;

			// Eater mode has no timed end. The pose depends on whether the destination's eater
			// functionality reports it is in action, and the character stays here until a cancel
			// moves it on.
			if (sender.mEaterID != -1)
			{
				Building.EaterFunctionnality eaterFunc = null;
				if (Building.BaseFunctionnality.GetThisFunctionnality(sender.mDestination.BuildingFunctionnality, out eaterFunc))
				{
					if (eaterFunc.IsEaterInAction())
					{
						sender.PlayAnimRandom(AnimationAction.Worker_Construct, CharacterDirection.Top);
					}
					else
					{
						sender.PlayAnimRandom(AnimationAction.Generic_Idle, CharacterDirection.Bottom);
					}
				}
				else
				{
					sender.PlayAnimRandom(AnimationAction.Generic_Idle, CharacterDirection.Bottom);
				}
			}
			else if (sender.mActionTime >= sender.mActionDuration)
			{
				// On completion: release the sound slot, let the subclass finish the action, and
				// reset the route index. Fade the build loop, set the direction to Notdefined so
				// the next movement animation restarts, and restart the stagger timer for the next
				// phase.
				if (mPlaySound)
				{
					--WorkingCharacter;
				}
				sender.TimedActionFinished();
				sender.mNextControlPoint = 0;

				AudioManager.FadeOutAndDestroyLoopingSFX(sender.mLoopingBuildSFX, .5f);
				sender.mLoopingBuildSFX = null;

				sender.mCurrentDirection = CharacterDirection.Notdefined;
				sender.mDelayTimer.resetTime();
				sender.mDelayTimer.startTime();
			}

			PlayConstructionBashDestroySoundIfNeeded(sender);

			// The treasure-opening sound fires on frame 1 and is re-armed on frame 14.
			if (sender.mCurrentAnimationAction == AnimationAction.Worker_OpenTreasure)
			{
				if (sender.mSprite.CurrentFrame == 1 && !mSoundJustPlayed)
				{
					AudioManager.PlaySFX(mOpenTreasureSounds[mNextSound]);
					++mNextSound;
					if (mNextSound >= mOpenTreasureSounds.Length)
					{
						mNextSound = 0;
					}
					mSoundJustPlayed = true;
				}
				if (sender.mSprite.CurrentFrame == 14)
				{
					mSoundJustPlayed = false;
				}
			}

			// The quarry sound fires only while the latch is clear, and this branch never clears
			// it itself.
			if (sender.mCurrentAnimationAction == AnimationAction.Worker_DigQuarry && !mSoundJustPlayed)
			{
				AudioManager.PlaySFX(mQuarrySounds[mNextSound]);
				++mNextSound;
				if (mNextSound >= mQuarrySounds.Length)
				{
					mNextSound = 0;
				}
				mSoundJustPlayed = true;
			}

			// A treasure destination that is not in its dig state forces the idle pose every
			// frame.
			if (sender.mDestination.GetBuildingInfo().IsTreasure && sender.mDestination.CurrentState.BuildingStateID != Building.BuildingStateID.Upgrade_DigTreasure)
			{
				sender.PlayAnimRandom(AnimationAction.Generic_Idle, CharacterDirection.Bottom);
			}
		}

		/// <summary>
		/// Chooses the impact sound by spruce type (bridge repair always uses the default set) and
		/// by action type. It fires on frame 2 and re-arms on frame 1. mPlaySound gates only the
		/// playback; the cycling index still advances for characters without a slot.
		/// </summary>
		private void PlayConstructionBashDestroySoundIfNeeded(Character sender)
		{
			if (IsDoingConstructionOrDestroyWork(sender))
			{
				if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_None || sender.mCurrentAnimationAction == AnimationAction.Worker_RepairBridge)
				{
					// Initial default animation
					if (sender.mSprite.CurrentFrame == 2 && !mSoundJustPlayed)
					{
						if (sender.Action is WorkerCharacter.CharacterAction_Demolish)
						{
							if (mPlaySound)
							{
								AudioManager.PlaySFX(mDemolishSounds[mNextSound]);
							}
						}
						else if (sender.Action is WorkerCharacter.CharacterAction_Demolish_Rock)
						{
							if (mPlaySound)
							{
								AudioManager.PlaySFX(mBashSounds[mNextSound]);
							}
						}
						else if (sender.Action is WorkerCharacter.CharacterAction_RepairEmbellish)
						{
							if (mPlaySound)
							{
								AudioManager.PlaySFX(mRepairEmbellishSound);
							}
						}
						else
						{
							if (mPlaySound)
							{
								AudioManager.PlaySFX(mBuildSounds[mNextSound]);
							}
						}
						++mNextSound;
						if (mNextSound >= mBuildSounds.Length)
						{
							mNextSound = 0;
						}
						mSoundJustPlayed = true;
					}
					if (sender.mSprite.CurrentFrame == 1)
					{
						mSoundJustPlayed = false;
					}
				}
				else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet)
				{
					// 1st Spruce up animation
					if (sender.mSprite.CurrentFrame == 2 && !mSoundJustPlayed)
					{
						if (sender.Action is WorkerCharacter.CharacterAction_Demolish)
						{
							if (mPlaySound)
							{
								AudioManager.PlaySFX(mMount1BashAndDemolishSound);
							}
						}
						else if (sender.Action is WorkerCharacter.CharacterAction_Demolish_Rock)
						{
							if (mPlaySound)
							{
								AudioManager.PlaySFX(mBashSounds[mNextSound]);
							}
							++mNextSound;
							if (mNextSound >= mBuildSounds.Length)
							{
								mNextSound = 0;
							}
						}
						else if (sender.Action is WorkerCharacter.CharacterAction_RepairEmbellish)
						{
							if (mPlaySound)
							{
								AudioManager.PlaySFX(mRepairEmbellishSound);
							}
						}
						else
						{
							if (mPlaySound)
							{
								AudioManager.PlaySFX(mMountedBuildSounds[mNextSound]);
							}
							++mNextSound;
							if (mNextSound >= mMountedBuildSounds.Length)
							{
								mNextSound = 0;
							}
						}
						mSoundJustPlayed = true;
					}

					if (sender.mSprite.CurrentFrame == 1)
					{
						mSoundJustPlayed = false;
					}
				}
				else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet)
				{
					// 2nd Spruce up animation
					if (sender.mSprite.CurrentFrame == 2 && !mSoundJustPlayed)
					{
						if (sender.Action is WorkerCharacter.CharacterAction_Demolish)
						{
							if (mPlaySound)
							{
								AudioManager.PlaySFX(mMount2BashAndDemolishSound);
							}
						}
						else if (sender.Action is WorkerCharacter.CharacterAction_Demolish_Rock)
						{
							if (mPlaySound)
							{
								AudioManager.PlaySFX(mBashSounds[mNextSound]);
							}
							++mNextSound;
							if (mNextSound >= mBuildSounds.Length)
							{
								mNextSound = 0;
							}
						}
						else if (sender.Action is WorkerCharacter.CharacterAction_RepairEmbellish)
						{
							if (mPlaySound)
							{
								AudioManager.PlaySFX(mRepairEmbellishSound);
							}
						}
						else
						{
							if (mPlaySound)
							{
								AudioManager.PlaySFX(mMountedBuildSounds[mNextSound]);
							}
							++mNextSound;
							if (mNextSound >= mMountedBuildSounds.Length)
							{
								mNextSound = 0;
							}
						}
						mSoundJustPlayed = true;
					}

					if (sender.mSprite.CurrentFrame == 1)
					{
						mSoundJustPlayed = false;
					}
				}
			}
		}

		private bool IsDoingConstructionOrDestroyWork(Character sender)
		{
			return sender.mCurrentAnimationAction == AnimationAction.Worker_Construct ||
				sender.mCurrentAnimationAction == AnimationAction.Worker_Repair ||
				sender.mCurrentAnimationAction == AnimationAction.Worker_Destroy ||
				sender.mCurrentAnimationAction == AnimationAction.Worker_RemoveRock ||
				sender.mCurrentAnimationAction == AnimationAction.Worker_RepairEmbellish ||
				sender.mCurrentAnimationAction == AnimationAction.Worker_RepairBridge ||
				sender.mCurrentAnimationAction == AnimationAction.Worker_Upgrade;
		}
	}

	/// <summary>
	/// Shared movement loop. It picks a loop sound by load, ends the trip when the path is used up,
	/// waits out the stagger, unhides, reroutes if flagged, and skips every control point already
	/// reached. Then it either ends, steps toward the next point, or adjusts the final point.
	/// </summary>
	public abstract class CharacterStateRunningGeneric : CharacterState
	{
		public override void UpdateStateSpecific(Character sender)
		{
			if (sender.Payload.IsCharged)
			{
				sender.PlayWalkingSound();
			}
			else
			{
				sender.PlayRunningSound();
			}

			// This check runs before the stagger test, so an empty or finished path ends at once
			// unless the subclass wants to wait at the destination.
			if (sender.mNextControlPoint >= sender.mPath.Count && !sender.WaitAtDestination(sender.mDestination))
			{
				EndOfPathReached(sender);
				return;
			}

			if (!IsUpdateNeeded(sender))
				return;

			sender.mSprite.hidden = false;
			if (sender.mPendingSprite != null)
			{
				sender.mPendingSprite.hidden = false;
			}

			RouteEngine.Location lCurrentPosition = new RouteEngine.Location("CurPos", sender.CenterPosition - sender.mOffset);

			// A redispatch rebuilds the route from the closest road node to the new destination.
			// This object is then replaced by a fresh CharacterStateRunning, but the rest of this
			// frame still runs here.
			if (sender.mDispatchToNewDestination)
			{
				RouteEngine.Location lRoadNode = RouteEngine.RouteEngine.FindClosestNodeOnRoad(lCurrentPosition);
				sender.mPath = sender.CalculatePathToDestination(lRoadNode, GetBuildingLocation(sender.mDestination));
				sender.mNextControlPoint = 0;

				if (sender.InEaterMode())
				{
					sender.PositionEater();
				}

				sender.mDispatchToNewDestination = false;
				sender.State = new CharacterStateRunning();

				sender.AdjustDirection();
			}

			bool playAnim = false;
			// Consumes every control point within 0.1 (squared grid distance) of the current
			// position, shifting the displacement-direction history each time. Several points can
			// be passed in one frame.
			while (sender.mNextControlPoint < sender.mPath.Count && (lCurrentPosition.GridCoord - sender.mPath[sender.mNextControlPoint].GridCoord).SqrMagnitude() < .1f)
			{
				sender.mPreviousDisplacementDirection = sender.mLastDisplacementDirection;
				sender.mLastDisplacementDirection = sender.mCurrentAnimationActionDirection;
				playAnim = true;
				sender.mNextControlPoint++;
			}

			if (sender.mNextControlPoint >= sender.mPath.Count)
			{
				if (!sender.WaitAtDestination(sender.mDestination))
				{
					// State is read again here because a reroute earlier this frame may have
					// replaced it.
					sender.State.EndOfPathReached(sender);
				}
			}
			else if (!playAnim)
			{
				// Steps toward the next point only when none was passed this frame. On a frame
				// that passes a point, AdjustPathPosition runs instead and movement resumes on the
				// next frame.
				sender.PlayMovementAnimation(false);
			}
			else
			{
				AdjustPathPosition(sender);
			}

			sender.DoNearCharacterAction();
		}

		public virtual void AdjustPathPosition(Character sender)
		{

		}

		protected abstract bool IsUpdateNeeded(Character sender);
	}

	public class CharacterStateRunning : CharacterStateRunningGeneric
	{
		/// <summary>
		/// Arrival switches to waiting and restarts the delay timer, so CharacterStateWaitingWorker
		/// measures its reverse stagger from this moment.
		/// </summary>
		public override void EndOfPathReached(Character sender)
		{
			sender.State = new CharacterStateWaitingWorker();
			sender.mDelayTimer.resetTime();
			sender.mDelayTimer.startTime();
		}

		protected override bool IsUpdateNeeded(Character sender)
		{
			// Forward stagger: ID 2 begins moving 0.5 s after the timer restarts.
			return sender.mDelayTimer.getTime() >= CHARACTER_DELAY * sender.mCharacterID;
		}

		/// <summary>
		/// Runs only when the next point is the second-to-last. It replaces the final point with
		/// itself shifted by the action's offset for the direction of the final segment.
		/// </summary>
		public override void AdjustPathPosition(Character sender)
		{
			if (sender.mNextControlPoint != sender.mPath.Count - 2) { return; }

			Vector2 lNextPoint = sender.mPath[sender.mNextControlPoint + 1].Position;
			Vector2 dirvec;
			CharacterDirection dir = GetDirection(sender.mPath[sender.mNextControlPoint], sender.mPath[sender.mNextControlPoint + 1], out dirvec);
			sender.mPath[sender.mNextControlPoint + 1] = new RouteEngine.Location("FinalOffset", lNextPoint + sender.Action.GetPositionOffset(dir));
		}
	}

	/// <summary>
	/// Return trip, with the reverse stagger of count - ID - 1. It keeps the base arrival handling,
	/// which frees the character and applies the payload. A new dispatch only raises the reroute
	/// flag, so the running update recomputes the path from the road.
	/// </summary>
	public class CharacterStateRunning_Backhome : CharacterStateRunningGeneric
	{
		protected override bool IsUpdateNeeded(Character sender)
		{
			return sender.mDelayTimer.getTime() >= CHARACTER_DELAY * (sender.mCharacterCount - sender.mCharacterID - 1);
		}

		public override void Dispatch(Character sender, int sourceBuildingID)
		{
			sender.mDispatchToNewDestination = true;
		}
	}

	/// <summary>
	/// Walks a character to a spot beside a building for the end-of-level celebration. This state
	/// ignores stagger and moves at mCelebrateSpeed.
	/// </summary>
	public class CharacterStateRunning_Celebrate : CharacterStateRunningGeneric
	{
		private bool atDestination = false;

		public CharacterStateRunning_Celebrate(Character sender, Building b)
		{
			WorkerCharacter worker = sender as WorkerCharacter;
			PriestCharacter priest = sender as PriestCharacter;
			if (worker != null)
			{
				worker.InitAnimationHelper();
			}
			else if (priest != null)
			{
				priest.InitAnimationHelper();
			}
			// Spot selection alternates sides as the building's dispatched count grows. Counts 0,
			// 1, 2, 3 and 4 give sideways grid offsets of 0, -3, +3, -6 and +6, all one cell up
			// from the building.
			int iRow = (b.GetDispatchedCharacter() + 1) / 2;
			int sRow = (b.GetDispatchedCharacter() & 1) == 0 ? 3 : -3;

			b.SetDispatchedCelebratingCharacter(sender, 1);

			RouteEngine.Location buildingPos = b.Location;
			RouteEngine.Location endPos = new RouteEngine.Location(b.GetUniqueID() + "_celeb", Grid.ToScreenSpace(buildingPos.GridCoord + Vector2.up + iRow * sRow * Vector2.right));

			// The path is only the building location followed by the celebration spot, restarted
			// at index 0.
			sender.mPath = new List<RouteEngine.Location>();
			sender.mPath.Add(buildingPos);
			sender.mPath.Add(endPos);
			sender.mNextControlPoint = 0;

			sender.PlayMovementAnimation(false);
			// Without a sprite the path is still set, but no position is assigned.
			if (sender.mSprite == null)
			{
				return;
			}
			sender.CenterPosition = sender.mPath[0].Position + sender.mOffset;

			if (sender.mCharacterID == 0)
			{
				sender.mSprite.hidden = false;
				if (sender.mPendingSprite != null)
				{
					sender.mPendingSprite.hidden = false;
				}
			}
		}

		public override bool LevelCompleted(Character sender)
		{
			// Keeps UpdateState running the movement until the spot is reached.
			return atDestination;
		}

		public override void EndOfPathReached(Character sender)
		{
			atDestination = true;
			sender.State = new CharacterStateCelebrate();

			if (sender.mLoopingBuildSFX != null)
			{
				AudioManager.FadeOutAndDestroyLoopingSFX(sender.mLoopingBuildSFX, .5f);
				sender.mLoopingBuildSFX = null;
			}

			sender.UpdateDance();
		}

		protected override bool IsUpdateNeeded(Character sender)
		{
			return true;
		}
	}

	/// <summary>
	/// Resets the animation fields and their saved mirrors to None / Notdefined.
	/// </summary>
	public void ClearAnimationActions()
	{
		mCurrentAnimationAction = AnimationAction.None;
		mCurrentAnimationActionDirection = CharacterDirection.Notdefined;
		mSerializeAnimationActionDirection = CharacterDirection.Notdefined.ToString();
		mSerializeAnimationActionPlayed = AnimationAction.None.ToString();
	}

	/// <summary>
	/// Requires a "CharacterContainer" object in the scene. It instantiates the character prefab
	/// under it, adds the component matching the type, names it with the index, and runs
	/// InitCharacter.
	/// </summary>
	public static Character CreateCharacter(CharacterType type, int index)
	{
		GameObject lCharacterContainer = GameObject.Find("CharacterContainer");
		GameObject lCharacterObject = GameObject.Instantiate(AssetLoader.Load<GameObject>("Prefabs/Character")) as GameObject;
		lCharacterObject.transform.parent = lCharacterContainer.transform;

		Character character = null;

		switch (type)
		{
			case CharacterType.CharacterType_Worker:
				character = lCharacterObject.AddComponent<WorkerCharacter>();
				character.name = "Worker_" + index;
				break;

			case CharacterType.CharacterType_Priest:
				character = lCharacterObject.AddComponent<PriestCharacter>();
				character.name = "Priest" + index;
				break;

			case CharacterType.CharacterType_Thief:
				character = lCharacterObject.AddComponent<ThiefCharacter>();
				character.name = "Thief" + index;
				break;

			default:
				Debug.LogError("Unknown character type: " + type);
				break;
		}

		character.InitCharacter();

		return character;
	}

	/// <summary>
	/// mBottomRightVector is the screen-space step between grid cells (2,2) and (3,2);
	/// PositionEater uses its direction to spread eaters apart. The character starts hidden and
	/// Unavailable, with action None and its origin at the big cavern.
	/// </summary>
	void InitCharacter()
	{
		Vector2 lPos1 = Grid.Instance().GetScreenCenterPosition(2, 2);
		Vector2 lPos2 = Grid.Instance().GetScreenCenterPosition(3, 2);
		mBottomRightVector = lPos1 - lPos2;

		InitAnimationHelper();
		mAnimationHelper.SetDefaultAnimationAndDirection(AnimationAction.Generic_Idle, CharacterDirection.Bottom);
		mAnimationHelper.InitDefaultSprite(ref mSprite);
		if (mSprite != null)
		{
			mSprite.hidden = true;
		}
		State = new CharacterStateUnavailable();
		PreviousState = new CharacterStateUnavailable();
		Action = new CharacterAction_None();

		mOriginLocation = BuildingManager.GetBigCavernLocation();
	}

	protected void InitAnimationHelper()
	{
		InitAnimationHelper(CharacterManager.Instance().GetCurrentSpruceType(), ref mAnimationHelper);
	}

	/// <summary>
	/// Unavailable → Invisible. Calling it on any other state logs an error but still forces
	/// Invisible.
	/// </summary>
	public void Enable()
	{
		if (!(State is CharacterStateUnavailable))
		{
			Debug.LogError("Character is already enabled!");
		}
		State = new CharacterStateInvisible();
	}

	/// <summary>
	/// Claims an eater slot from the destination and moves the path end to that slot. It must run
	/// after Dispatch has built mPath, since PositionEater rewrites the last two points.
	/// </summary>
	public void SetEater()
	{
		Building.EaterFunctionnality eaterFunc = null;
		if (Building.BaseFunctionnality.GetThisFunctionnality(mDestination.BuildingFunctionnality, out eaterFunc))
		{
			mEaterID = eaterFunc.NewEaterDispatched();
			PositionEater();
		}
	}

	private void PositionEater()
	{
		// Slots alternate sides in 30-unit steps along mBottomRightVector. IDs 0 and 1 get 0; IDs
		// 2 and 3 get +30 and -30; IDs 4 and 5 get +60 and -60.
		int iRow = mEaterID / 2;
		int sRow = (mEaterID & 1) == 0 ? 1 : -1;

		float currentSpacing = ((float)iRow) * ((float)sRow) * 30.0f;

		if (mPath.Count >= 2)
		{
			mPath[mPath.Count - 2] = new RouteEngine.Location("Eater_A_" + mEaterID, mDestination.Location.Position + currentSpacing * mBottomRightVector.normalized);
		}

		if (mPath.Count >= 1)
		{
			mPath[mPath.Count - 1] = new RouteEngine.Location("Eater_B_" + mEaterID, mDestination.Location.Position + currentSpacing * mBottomRightVector.normalized);
		}
	}

	private void PositionEaterQuit()
	{
	}

	public bool InEaterMode()
	{
		return mEaterID != -1;
	}

	public Building GetDestination()
	{
		return mDestination;
	}

	public RouteEngine.Location GetDestinationLocation()
	{
		return mDestinationLocation;
	}

	public Building GetOrigin()
	{
		return mSource;
	}

	public RouteEngine.Location GetOriginLocation()
	{
		return mOriginLocation;
	}

	/// <summary>
	/// Order matters: the subclass cleanup runs first, then the character is removed from the
	/// suspect list. The payload is reverted before it is cleared so the setter warning is not
	/// triggered. The route home starts from PrevLocation, and AdjustDirection stops the character
	/// from doubling back to a point it has already passed.
	/// </summary>
	public void CancelAction()
	{
		CancelActionSpecific();
		BigBrother.Instance().RemoveCharacterToSuspectList(this);

		Payload.Revert();
		Payload = null;

		RouteEngine.Location lCancelLocation = PrevLocation;

		mPath = CalculatePathToDestination(lCancelLocation, GetBigCavernLocation());
		mNextControlPoint = 0;
		State = new CharacterStateRunning_Backhome();

		AudioManager.FadeOutAndDestroyLoopingSFX(mLoopingBuildSFX, .5f);
		mLoopingBuildSFX = null;

		AdjustDirection();
	}

	/// <summary>
	/// isEnRoute picks the start of the route home: the last valid passed point, or the destination
	/// building itself.
	/// </summary>
	public void CancelEaterAction(bool isEnRoute)
	{
		CancelActionSpecific();

		RouteEngine.Location lCancelLocation = null;

		if (isEnRoute)
		{
			lCancelLocation = PrevLocation;
			mPath = CalculatePathToDestination(lCancelLocation, GetBigCavernLocation());
		}
		else
		{
			lCancelLocation = mDestination.Location;
			mPath = CalculatePathToDestination(lCancelLocation, GetBigCavernLocation());

			PositionEaterQuit();
		}

		// State.CancelEater must run while the old state is still current, because eaters cancel
		// differently when working and when still travelling.
		State.CancelEater(this);
		mEaterID = -1;

		Payload.Revert();
		Payload = null;

		// Releases the working state's sound slot before that state is discarded.
		if (State is CharacterStateInAction)
		{
			State.UpdateActionSound();
		}

		mNextControlPoint = 0;
		State = new CharacterStateRunning_Backhome();

		AudioManager.FadeOutAndDestroyLoopingSFX(mLoopingBuildSFX, .5f);
		mLoopingBuildSFX = null;

		AdjustDirection();
	}

	protected abstract void CancelActionSpecific();

	/// <summary>
	/// Starts a walking loop only for the two spruce sets, so the default look never gets one here,
	/// and only while fewer than 3 loops are playing. Priests store their loop in mRunningSound,
	/// which limits them to one loop.
	/// </summary>
	protected void PlayWalkingSound()
	{
		if (GetCharacterType() == CharacterType.CharacterType_Worker
			&& mWalkingSound == null
			&& mWalkSoundPlaying < 3)
		{
			if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet)
			{
				mWalkingSound = AudioManager.PlayLoopingSFX("077_mount_walk");
				mWalkSoundPlaying++;
			}
			else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet)
			{
				mWalkingSound = AudioManager.PlayLoopingSFX("077_mount_walk");
				mWalkSoundPlaying++;
			}
		}
		if (GetCharacterType() == CharacterType.CharacterType_Priest
			&& mRunningSound == null
			&& mWalkSoundPlaying < 3)
		{
			if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet)
			{
				mRunningSound = AudioManager.PlayLoopingSFX("077_mount_walk");
				mWalkSoundPlaying++;
			}
			else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet)
			{
				mRunningSound = AudioManager.PlayLoopingSFX("084_ostrich_run");
				mWalkSoundPlaying++;
			}
		}
	}

	/// <summary>
	/// Starts a running loop under the same spruce and cap rules. Each character holds at most one
	/// running loop because of the null check.
	/// </summary>
	protected void PlayRunningSound()
	{
		if (GetCharacterType() == CharacterType.CharacterType_Worker
			&& mRunningSound == null
			&& mWalkSoundPlaying < 3)
		{
			if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet)
			{
				mRunningSound = AudioManager.PlayLoopingSFX("076_mount_run");
				mWalkSoundPlaying++;
			}
			else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet)
			{
				mRunningSound = AudioManager.PlayLoopingSFX("076_mount_run");
				mWalkSoundPlaying++;
			}
		}
		if (GetCharacterType() == CharacterType.CharacterType_Priest
			&& mRunningSound == null
			&& mWalkSoundPlaying < 3)
		{
			if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet)
			{
				mRunningSound = AudioManager.PlayLoopingSFX("076_mount_run");
				mWalkSoundPlaying++;
			}
			else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet)
			{
				mRunningSound = AudioManager.PlayLoopingSFX("084_ostrich_run");
				mWalkSoundPlaying++;
			}
		}
	}

	/// <summary>
	/// Releases the shared counter slot only if this character holds a loop, so repeated calls do
	/// nothing.
	/// </summary>
	protected void StopWalkingSound()
	{
		if (mWalkingSound != null)
		{
			mWalkSoundPlaying--;
			AudioManager.StopLoopingSFX(mWalkingSound);
			mWalkingSound = null;
		}
	}

	protected void StopRunningSound()
	{
		if (mRunningSound != null)
		{
			mWalkSoundPlaying--;
			AudioManager.StopLoopingSFX(mRunningSound);
			mRunningSound = null;
		}
	}

	/// <summary>
	/// Fixes mNextControlPoint after a new path is built mid-route. First it skips points that
	/// coincide with the current position. Then it finds the first later point in a different grid
	/// cell. If the directions to the next point and to that later point differ by more than 120°
	/// (dot &lt; -0.5), the next point lies behind the character and is skipped.
	/// </summary>
	protected void AdjustDirection()
	{
		RouteEngine.Location lPos = new RouteEngine.Location("CurrentPosition", CenterPosition - mOffset);

		// Find out if we are already close to a control point
		while (mNextControlPoint < mPath.Count)
		{
			if (lPos.Position == mPath[mNextControlPoint].Position)
			{
				++mNextControlPoint;
			}
			else
			{
				break;
			}
		}

		if (mNextControlPoint >= mPath.Count)
		{
			return;
		}

		// Find out if we are going backward from the control point
		int it = mNextControlPoint + 1;
		var c = mPath[mNextControlPoint];
		while (it < mPath.Count)
		{
			var p = mPath[it];
			if (c.GridCoord == p.GridCoord)
			{
				++it;
			}
			else
			{
				// We're in another segment, check for direction and exit

				Vector2 vNextTarget = c.GridCoord - lPos.GridCoord;
				Vector2 vTargetAfter = p.GridCoord - lPos.GridCoord;
				var dot = Vector2.Dot(vNextTarget.normalized, vTargetAfter.normalized);
				if (dot < -.5f)
				{
					// We are going away from the control point
					mNextControlPoint = it;
				}

				break;
			}
		}
	}

	/// <summary>
	/// Resets per-trip timing and route data, records the group index and size, and restarts the
	/// stagger timer. It resolves both buildings and lets the subclass prepare. The action hooks
	/// then set mActionDuration, and the current state decides what the dispatch means (a fresh
	/// route, or a reroute flag).
	/// </summary>
	public void Dispatch(ActionType action, int sourceBuildingID, int destinationBuildingID, int workerID, int workerCount)
	{
		mCurrentDirection = CharacterDirection.Notdefined;
		mActionTime = 0.0f;
		mActionDuration = 0.0f;
		mNextControlPoint = 0;

		Action = action;

		mEaterID = -1;

		mCharacterID = workerID;
		mCharacterCount = workerCount;

		mDelayTimer.resetTime();
		mDelayTimer.startTime();

		mSource = BuildingManager.Instance().GetBuildingByID(sourceBuildingID);
		mDestination = BuildingManager.Instance().GetBuildingByID(destinationBuildingID);

		// The subclass hook runs before the destination null check, so it must tolerate a missing
		// destination.
		BeginDispatch();

		if (mDestination == null)
		{
			Debug.LogError("Unknown building ID (" + destinationBuildingID + ") => DispatchCharacter");
			return;
		}

		Action.BeginDispatch(this);
		Action.UpdateActionDuration(this);

		State.Dispatch(this, sourceBuildingID);
	}

	protected virtual void BeginDispatch()
	{

	}

	protected virtual bool CustomDispatchAction(int sourceBuildingID)
	{
		return false;
	}

	/// <summary>
	/// Records the endpoints and lets the destination adjust its entry length for the current
	/// action before the route is computed. mDestination and Action must both be set.
	/// </summary>
	protected List<RouteEngine.Location> CalculatePathToDestination(RouteEngine.Location origin, RouteEngine.Location destination)
	{
		mOriginLocation = origin;
		mDestinationLocation = destination;
		mDestination.UpdateConnectionEntryLengthByAction((Character.ActionType.CharacterAction)Action.Type);
		return RouteEngine.RouteEngine.CalculatePath(origin, destination);
	}

	protected static RouteEngine.Location GetBuildingAvailableLocation(Building building)
	{
		return building.GetAvailableLocation();
	}

	protected static RouteEngine.Location GetBuildingAvailableLocation(int buildingID)
	{
		return GetBuildingAvailableLocation(BuildingManager.Instance().GetBuildingByID(buildingID));
	}

	protected static RouteEngine.Location GetBuildingLocation(Building building)
	{
		return building.GetLocation();
	}

	protected static RouteEngine.Location GetBuildingLocation(int buildingID)
	{
		return GetBuildingLocation(BuildingManager.Instance().GetBuildingByID(buildingID));
	}

	/// <summary>
	/// Returns the first "bigcavern" building, or null when none exists.
	/// </summary>
	private static Building Getbigcavern()
	{
		List<Building> lBigCavernBuildings = BuildingManager.Instance().GetBuildingsOfType("bigcavern", false);
		if (lBigCavernBuildings.Count == 0)
		{
			return null;
		}
		else
		{
			return lBigCavernBuildings[0];
		}
	}

	protected static RouteEngine.Location GetBigCavernLocation()
	{
		Building lBigCavern = Getbigcavern();
		if (lBigCavern == null)
		{
			return null;
		}
		else
		{
			return GetBuildingLocation(lBigCavern);
		}
	}

	public abstract CharacterType GetCharacterType();

	public ActionType.CharacterAction GetAction()
	{
		return (ActionType.CharacterAction)Action.Type;
	}

	/// <summary>
	/// Per-frame entry point. The order is: tick the delay timer, run the subclass hook, run the
	/// cross-fade, give the state a chance to handle level completion (which may end the frame),
	/// then update collision and state.
	/// </summary>
	public void UpdateState()
	{
		mDelayTimer.Update();
		BeginUpdateState();

		if (mIsSprucingCrossFadeActive)
		{
			UpdateSpruceUpCrossFade();
		}

		if (ObjectiveManager.LevelCompleted && State.LevelCompleted(this))
		{
			return;
		}

		UpdateCollisionBox();
		State.UpdateStateSpecific(this);
	}

	/// <summary>
	/// Half-second cross-fade. The main sprite and mount go from alpha 0.25 to 1 while the pending
	/// ones go from 1 to 0. At 0.25 s the main alpha is 0.25 + 0.75 × 0.5 = 0.625 and the pending
	/// alpha is 0.5. At 0.5 s the pending sprites are freed and the spruce helper is dropped.
	/// </summary>
	private void UpdateSpruceUpCrossFade()
	{
		if (!mSpruceUpTimer.IsTimerRunning())
		{
			mSpruceUpTimer.resetTime();
			mSpruceUpTimer.startTime();
		}

		mSpruceUpTimer.Update();

		if (mSpruceUpTimer.getTime() >= .5f)
		{
			if (mSpruceAnimationHelper != null)
			{
				mSpruceAnimationHelper.ResetHelper();
			}
			mSpruceAnimationHelper = null;
			mSpruceUpTimer.stopTime();

			mSprite.SetColor(new Color(0, 0, 0, 1.0f));

			if (mPendingSprite != null)
			{
				mPendingSprite.FreeSprite();
				mPendingSprite = null;
			}

			if (mIdleAnimalSprite != null)
			{
				mIdleAnimalSprite.SetColor(new Color(0, 0, 0, 1.0f));
			}

			if (mPendingIdleAnimalSprite != null)
			{
				mPendingIdleAnimalSprite.FreeSprite();
				mPendingIdleAnimalSprite = null;
			}

			mIsSprucingCrossFadeActive = false;
		}
		else
		{
			if (mSprite != null)
			{
				mSprite.SetColor(new Color(0, 0, 0, Mathf.Clamp01(.25f + .75f * mSpruceUpTimer.getTime() / .5f)));

			}

			if (mPendingSprite != null)
			{
				mPendingSprite.SetColor(new Color(0, 0, 0, 1.0f - Mathf.Clamp01(mSpruceUpTimer.getTime() / .5f)));
				// The pending sprite follows the character while it fades.
				mPendingSprite.SetCenterPosition(CenterPosition + mPendingSprite.ReferencePointOffset);
			}
			if (mIdleAnimalSprite != null)
			{
				mIdleAnimalSprite.SetColor(new Color(0, 0, 0, Mathf.Clamp01(.25f + .75f * mSpruceUpTimer.getTime() / .5f)));
			}

			if (mPendingIdleAnimalSprite != null)
			{
				mPendingIdleAnimalSprite.SetColor(new Color(0, 0, 0, 1.0f - Mathf.Clamp01(mSpruceUpTimer.getTime() / .5f)));
			}
		}
	}

	protected virtual void BeginUpdateState()
	{

	}

	protected abstract void TimedActionFinished();

	protected abstract void FreeCharacter();

	public virtual void Restore()
	{

	}

	protected abstract AnimationAction GetMovementAnimationAction();

	protected virtual void UpdateCollisionBox()
	{

	}

	protected virtual void DoNearCharacterAction()
	{

	}

	protected virtual bool WaitAtDestination(Building destination)
	{
		return false;
	}

	protected virtual void PlayAnim(AnimationAction Action, CharacterDirection Direction, bool Loop)
	{
		PlayAnim(Action, Direction, Loop, false);
	}
	protected void PlayAnimRandom(AnimationAction Action, CharacterDirection Direction)
	{
		PlayAnim(Action, Direction, true/*looping*/, true/*random*/);
	}

	/// <summary>
	/// Switches animation without moving the logical position. CenterPosition is captured under the
	/// old reference offset, the new animation is played, its offset is stored, and CenterPosition
	/// is written back. The sprite stays hidden during the swap, and the spruce helper mirrors the
	/// animation onto mPendingSprite.
	/// </summary>
	protected void PlayAnim(AnimationAction Action, CharacterDirection Direction, bool Loop, bool Random)
	{
		mSprite.hidden = true;
		Vector2 lCenterPos = new Vector2();
		if (mSpecificAnimationOffset != mSprite.ReferencePointOffset && !(State is CharacterStateInvisible) && mSpecificAnimationOffset != new Vector2(9999, 9999))
		{
			mSprite.SetCenterPosition(mSprite.GetCenterPosition() - (mSprite.ReferencePointOffset - mSpecificAnimationOffset));
		}

		mRandomAnim = Random;
		lCenterPos = CenterPosition;
		if (Action != mCurrentAnimationAction)
		{
			StopAnimation();	// Workers using same sprite => they may share animation state
		}

		mCurrentAnimationActionDirection = Direction;
		mCurrentAnimationAction = Action;
		mAnimationHelper.PlayAnimationOnSprite(Action, Direction, Loop, Random, ref mSprite);

		if (mSpruceAnimationHelper != null)
		{
			if (mPendingSprite != null)
			{
				mPendingSprite.hidden = true;
			}
			mSpruceAnimationHelper.PlayAnimationOnSprite(Action, Direction, Loop, Random, ref mPendingSprite);
			mPendingSprite.hidden = false;
		}
		mSpecificAnimationOffset = mSprite.ReferencePointOffset;

		CenterPosition = lCenterPos;
		mSprite.hidden = false;
	}

	protected void StopAnimation()
	{
		if (mSprite != null)
		{
			mSprite.StopAnim();
		}
	}

	/// <summary>
	/// Steps toward mPath[mNextControlPoint], which must exist. GetDirection returns a unit vector
	/// pointing away from the target, so subtracting it moves toward the target. The step is speed
	/// × smoothDeltaTime and is zero while paused: at 180 and 1/60 s it is 3 units. A step longer
	/// than the remaining distance snaps onto the point.
	/// </summary>
	protected void PlayMovementAnimation(bool forceUpdate)
	{
		int lSpeed = GetMovementSpeed();
		Vector2 velocity = Vector2.zero;
		CharacterDirection nextDirection = CharacterDirection.Notdefined;
		if (mNextControlPoint < mPath.Count)
		{
			nextDirection = GetDirection(CenterPosition - mOffset, mPath[mNextControlPoint].Position, out velocity);
		}

		Vector2 lCandidatePosition = CenterPosition - velocity * ((float)lSpeed) * Time.smoothDeltaTime * (Time.timeScale > 0f ? 1 : 0);

		// Avoid over stepping of the last destination
		if ((lCandidatePosition - CenterPosition).magnitude > (mPath[mNextControlPoint].Position - CenterPosition).magnitude)
		{
			CenterPosition = mPath[mNextControlPoint].Position;
		}
		else
		{
			CenterPosition = lCandidatePosition;
		}

		// The animation restarts only when the direction changes or forceUpdate is set.
		if (nextDirection != mCurrentDirection || forceUpdate)
		{
			mCurrentDirection = nextDirection;
			PlayAnim(GetMovementAnimationAction(), mCurrentDirection, true);
		}
	}

	/// <summary>
	/// Celebrating uses mCelebrateSpeed. A loaded character heading home uses mLoadedSpeed.
	/// Everything else uses mSpeed.
	/// </summary>
	protected int GetMovementSpeed()
	{
		if (State is CharacterStateRunning_Celebrate)
		{
			return mCelebrateSpeed;
		}
		else if (this.CarriesStuff && State is CharacterStateRunning_Backhome)
		{
			return mLoadedSpeed;
		}
		else
		{
			return mSpeed;
		}
	}

	protected static CharacterDirection GetDirection(RouteEngine.Location point1, RouteEngine.Location point2, out Vector2 dir)
	{
		return GetDirection(point1.Position, point2.Position, out dir);
	}

	/// <summary>
	/// Unshears both points onto grid axes and maps the sign pair of point1 - point2 to a facing.
	/// For example, (+,+) gives Left and (-,-) gives Right. If either component is zero the result
	/// is Notdefined. dir is the normalized screen-space vector from point2 to point1.
	/// </summary>
	protected static CharacterDirection GetDirection(Vector2 point1, Vector2 point2, out Vector2 dir)
	{
		Vector2 lPos1 = Grid.UnshearCoordinate(point1);
		Vector2 lPos2 = Grid.UnshearCoordinate(point2);
		Vector2 lDisplacement = lPos1 - lPos2;

		dir = point1 - point2;
		dir.Normalize();

		if (lDisplacement.x > 0.0f
			&& lDisplacement.y > 0.0f)
		{
			return CharacterDirection.Left;
		}
		else if (lDisplacement.x > 0.0f
			&& lDisplacement.y < 0.0f)
		{
			return CharacterDirection.Bottom;
		}
		else if (lDisplacement.x < 0.0f
			&& lDisplacement.y > 0.0f)
		{
			return CharacterDirection.Top;
		}
		else if (lDisplacement.x < 0.0f
			&& lDisplacement.y < 0.0f)
		{
			return CharacterDirection.Right;
		}

		return CharacterDirection.Notdefined;
	}

	/// <summary>
	/// The splash sprite is created on first use and placed at the destination, one Z step below
	/// it. The clip depends on the approach direction and, for Left and Right, on the spruce set. A
	/// completion callback stops and hides it.
	/// </summary>
	protected void PlaySplashSprite()
	{
		if (mSplashSprite == null)
		{
			mSplashSprite = SpriteSet.InstanciateAnimatedSprite("Splash");
		}

		mSplashSprite.hidden = false;

		Vector2 dir = Vector2.zero;
		Vector2 destPos = Grid.Instance().GetScreenCenterPosition(mDestination.GridPosX, mDestination.GridPosY);
		CharacterDirection lCurrentCharacterDirection = GetDirection(CenterPosition - mOffset, destPos, out dir);

		mSplashSprite.SetCenterPosition(mDestination.GetCenterPositionWithOffset2());
		switch (lCurrentCharacterDirection)
		{
			case CharacterDirection.Left:
				if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet)
				{
					mSplashSprite.PlayAnim("CamelSplashTopLeft", true);
				}
				else
				{
					mSplashSprite.PlayAnim("ElephantSplashTopLeft", true);
				}
				break;

			case CharacterDirection.Top:
				mSplashSprite.PlayAnim("SplashTopRight", true);
				break;

			case CharacterDirection.Right:
				if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet)
				{
					mSplashSprite.PlayAnim("CamelSplashBottomRight", true);
				}
				else
				{
					mSplashSprite.PlayAnim("ElephantSplashBottomRight", true);
				}
				break;

			case CharacterDirection.Bottom:
				mSplashSprite.PlayAnim("SplashBottomLeft", true);
				break;
		}

		mSplashSprite.SetZ(mDestination.GetZ() - 1.0f);

		mSplashSprite.SetAnimCompleteDelegate(new Sprite.AnimCompleteDelegate(SplashAnimComplete));
	}

	public void SplashAnimComplete()
	{
		mSplashSprite.StopAnim();
		mSplashSprite.hidden = true;
	}

	protected void RemoveAllIdleAnimals()
	{
		if (mIdleAnimalSprite != null)
		{
			mIdleAnimalSprite.FreeSprite();
			mIdleAnimalSprite = null;
		}
		if (mPendingIdleAnimalSprite != null)
		{
			mPendingIdleAnimalSprite.FreeSprite();
			mPendingIdleAnimalSprite = null;
		}
	}

	public bool IsSplashing()
	{
		return mCurrentAnimationAction == AnimationAction.Worker_Spit;
	}

	/// <summary>
	/// Short pause after an action. The character idles for WAIT_DELAY seconds and then heads home,
	/// or it runs to a new destination if it was redispatched meanwhile. Loading uses the
	/// parameterless constructor, so Init is deferred to the first update.
	/// </summary>
	public class CharacterDelayAction : CharacterState
	{
		private const float WAIT_DELAY = 1.0f;
		private Timer delayTimer = new Timer();

		public CharacterDelayAction(Character sender)
		{
			Init(sender);
		}
		public CharacterDelayAction() { }

		bool isInit = false;
		private void Init(Character sender)
		{
			delayTimer.resetTime();
			delayTimer.startTime();

			// Bridge repair keeps its current animation instead of switching to an idle pose.
			if (!(sender.Action is WorkerCharacter.CharacterAction_Repair_Bridge))
			{
				if (sender.Action is WorkerCharacter.CharacterAction_Build_Slow_Egg || sender.Action is WorkerCharacter.CharacterAction_Build_Stone_Egg
					|| sender.Action is WorkerCharacter.CharacterAction_Build_Food_Egg || sender.Action is WorkerCharacter.CharacterAction_Build_Fast_Egg
					|| sender.Action is WorkerCharacter.CharacterAction_Dig_Treasure || sender.Action is WorkerCharacter.CharacterAction_RepairEmbellish)
				{
					sender.PlayAnimRandom(AnimationAction.Worker_Idle_OnlyWorker, CharacterDirection.Bottom);
				}
				else
				{
					sender.PlayAnimRandom(AnimationAction.Generic_Idle, CharacterDirection.Bottom);
				}
			}
			isInit = true;
		}

		public override void UpdateStateSpecific(Character sender)
		{
			if (!isInit)
				Init(sender);

			base.UpdateStateSpecific(sender);
			delayTimer.Update();
			if (sender.mDispatchToNewDestination)
			{
				sender.RemoveAllIdleAnimals();
				sender.State = new CharacterStateRunning();
			}
			else
			{
				if (delayTimer.getTime() >= WAIT_DELAY)
				{
					sender.RemoveAllIdleAnimals();
					sender.State = new CharacterStateRunning_Backhome();
				}
			}
		}

		public override void Dispatch(Character sender, int sourceBuildingID)
		{
			sender.mDispatchToNewDestination = true;
		}
	}

	/// <summary>
	/// After loading, re-creates the mount only when the action needs one, no cross-fade is
	/// running, and the character is working.
	/// </summary>
	private void RestoreIdleAnimalIfNeeded()
	{
		if (IsStateNeedIdleAnimal((Character.ActionType.CharacterAction)Action.Type) && !mIsSprucingCrossFadeActive && State is CharacterStateInAction)
		{
			RestoreIdleAnimal(ref mIdleAnimalSprite);
			if (mIdleAnimalSprite != null)
			{
				mIdleAnimalSprite.hidden = false;
			}
		}
	}

	/// <summary>
	/// Must follow loading of the snapshot fields. The saved loop flag is passed as both loop and
	/// random. Animation progress is restored as mActionTime / mActionDuration clamped to [0, 1];
	/// for example, 3 s of 10 gives 0.3.
	/// </summary>
	public void RestoreSerializedValues()
	{
		CenterPosition = mSerializeCenterPos;
		mCurrentAnimationAction = (AnimationAction)((int)TypeConverter.ConvertType(mSerializeAnimationActionPlayed, typeof(AnimationAction)));
		mLastDisplacementDirection = (CharacterDirection)((int)TypeConverter.ConvertType(mSerializeLastDisplacementDirection, typeof(CharacterDirection)));
		mPreviousDisplacementDirection = (CharacterDirection)((int)TypeConverter.ConvertType(mSerializePreviousDisplacementDirection, typeof(CharacterDirection)));
		mCurrentAnimationActionDirection = (CharacterDirection)((int)TypeConverter.ConvertType(mSerializeAnimationActionDirection, typeof(CharacterDirection)));
		if (mCurrentAnimationAction != AnimationAction.None && !mSerializeSpriteHidden)
		{
			PlayAnim(mCurrentAnimationAction, mCurrentAnimationActionDirection, mSerializeIsAnimLooping, mSerializeIsAnimLooping);
			RestoreIdleAnimalIfNeeded();
			mSprite.SetAnimRatio(Mathf.Clamp01(mActionTime / mActionDuration));
		}
	}

	/// <summary>
	/// Sprite-dependent fields are captured only when a sprite exists; otherwise they keep their
	/// previous values.
	/// </summary>
	public void PrepareSerialization()
	{
		mSerializeAnimationActionPlayed = mCurrentAnimationAction.ToString();
		mSerializeAnimationActionDirection = mCurrentAnimationActionDirection.ToString();
		mSerializeLastDisplacementDirection = mLastDisplacementDirection.ToString();
		mSerializePreviousDisplacementDirection = mPreviousDisplacementDirection.ToString();

		if (mSprite != null)
		{
			mSerializeSpriteHidden = mSprite.hidden;
			mSerializeIsAnimLooping = mSprite.IsLooping;
			mSerializeCenterPos = CenterPosition;
		}
	}

	/// <summary>
	/// The main helper is rebuilt for the new spruce type, while a second helper built for the
	/// previous type drives mPendingSprite. The main sprite starts transparent and the pending one
	/// opaque, and UpdateSpruceUpCrossFade then blends them. A switch to the default look sets no
	/// pending sprite.
	/// </summary>
	public virtual void SpruceUpCharacter(SpruceType spruceToType)
	{
		// Save current Position
		Vector2 currentPos = CenterPosition;

		// Update character speed
		SetCurrentSpruceUpSpeed(spruceToType);

		// Set crossfade animation timer for this update
		mIsSprucingCrossFadeActive = true;

		// Re-Init Main Animation Helper
		InitAnimationHelper();

		// Initialize Spruce Up Animation Helper
		SpruceType lCurrentSpruceType = CharacterManager.Instance().GetPreviousSpruceType();
		if (spruceToType != SpruceType.SpruceType_None)
		{
			mSpruceAnimationHelper = new CharacterAnimationBindingHelper();
			InitAnimationHelper(lCurrentSpruceType, ref mSpruceAnimationHelper);
			mSpruceAnimationHelper.SetDefaultAnimationAndDirection(mAnimationHelper.DefaultAnimationAction, mAnimationHelper.DefaultAnimationDirection);
			mSpruceAnimationHelper.InitDefaultSprite(ref mPendingSprite);

			if (!(State is CharacterStateInvisible) && !(State is CharacterStateUnavailable))
			{
				// Transfer spruce up pending sprite from Main sprite
				if (mCurrentAnimationAction != AnimationAction.None && mCurrentAnimationActionDirection != CharacterDirection.Notdefined)
				{
					// The current animation's progress is carried over to both rebuilt sprites so
					// the two looks stay in step.
					float lCurrentAnimRatio = mSprite.GetAnimRatio();

					mSprite.FreeSprite();
					mAnimationHelper.PlayAnimationOnSprite(mCurrentAnimationAction, mCurrentAnimationActionDirection, true, false, ref mSprite);
					mSprite.SetAnimRatio(lCurrentAnimRatio);

					mSpruceAnimationHelper.PlayAnimationOnSprite(mCurrentAnimationAction, mCurrentAnimationActionDirection, true, true, ref mPendingSprite);
					mPendingSprite.SetAnimRatio(lCurrentAnimRatio);

					mSprite.SetCenterPosition(currentPos + mSprite.ReferencePointOffset);
					mPendingSprite.SetCenterPosition(currentPos + mPendingSprite.ReferencePointOffset);
					mSprite.hidden = false;
				}

				// ... and new animal 
				if (IsStateNeedIdleAnimal((Character.ActionType.CharacterAction)Action.Type) && State is CharacterStateInAction)
				{
					RemoveAllIdleAnimals();
					AddIdleAnimal(ref mIdleAnimalSprite);
					AddIdleAnimal(ref mPendingIdleAnimalSprite);
					if (mIdleAnimalSprite != null)
					{
						mIdleAnimalSprite.SetColor(new Color(0, 0, 0, 0));
					}

					if (mPendingIdleAnimalSprite != null)
					{
						mPendingIdleAnimalSprite.SetColor(new Color(0, 0, 0, 1.0f));
					}
				}

			}

			mPendingSprite.hidden = mSprite.hidden;
			mSprite.SetColor(new Color(0, 0, 0, 0));	// main Sprite will be faded in
			mPendingSprite.SetColor(new Color(0, 0, 0, 1.0f)); // spruce up Sprite will be faded out
		}
	}

	/// <summary>
	/// Reads speeds from GlobalConfig keys for workers and priests. Other character types and
	/// mCelebrateSpeed are left unchanged.
	/// </summary>
	public void SetCurrentSpruceUpSpeed(SpruceType SpruceType)
	{
		switch (SpruceType)
		{
			case SpruceType.SpruceType_None:
				if (GetCharacterType() == CharacterType.CharacterType_Worker)
				{
					mSpeed = GlobalConfig.GetOrCreate().GetIntValue("WORKER_SPEED");
					mLoadedSpeed = GlobalConfig.GetOrCreate().GetIntValue("WORKER_LOADED_SPEED");
				}
				else if (GetCharacterType() == CharacterType.CharacterType_Priest)
				{
					mSpeed = GlobalConfig.GetOrCreate().GetIntValue("PRIEST_SPEED");
					mLoadedSpeed = GlobalConfig.GetOrCreate().GetIntValue("PRIEST_LOADED_SPEED");
				}
				break;
			case SpruceType.SpruceType_FirstSet:
				if (GetCharacterType() == CharacterType.CharacterType_Worker)
				{
					mSpeed = GlobalConfig.GetOrCreate().GetIntValue("WORKERSET1_SPEED");
					mLoadedSpeed = GlobalConfig.GetOrCreate().GetIntValue("WORKERSET1_LOADED_SPEED");
				}
				else if (GetCharacterType() == CharacterType.CharacterType_Priest)
				{
					mSpeed = GlobalConfig.GetOrCreate().GetIntValue("PRIESTSET1_SPEED");
					mLoadedSpeed = GlobalConfig.GetOrCreate().GetIntValue("PRIESTSET1_LOADED_SPEED");
				}
				break;
			case SpruceType.SpruceType_SecondSet:
				if (GetCharacterType() == CharacterType.CharacterType_Worker)
				{
					mSpeed = GlobalConfig.GetOrCreate().GetIntValue("WORKERSET2_SPEED");
					mLoadedSpeed = GlobalConfig.GetOrCreate().GetIntValue("WORKERSET2_LOADED_SPEED");
				}
				else if (GetCharacterType() == CharacterType.CharacterType_Priest)
				{
					mSpeed = GlobalConfig.GetOrCreate().GetIntValue("PRIESTSET2_SPEED");
					mLoadedSpeed = GlobalConfig.GetOrCreate().GetIntValue("PRIESTSET2_LOADED_SPEED");
				}
				break;
			default:break;
		}
	}

	/// <summary>
	/// Places the mount 50 unsheared units from the character, on the side opposite its facing, for
	/// the two spruce sets only; the default look gets zero. When the last path segment is shorter
	/// than 50, the approach direction decides the side instead. If the destination has an entry
	/// offset for this action, the direction before the last one is used.
	/// </summary>
	protected virtual void SetIdleAnimalPositionOffset(SpruceType SpruceUpType)
	{
		float lTileToCrossLength = 9999;
		CharacterDirection lMostOfChacterTraveledLastDisplacement = mLastDisplacementDirection;
		if (mDestination.GetEntryOffsetLength((ActionType.CharacterAction)Action.Type) > 0)
		{
			lMostOfChacterTraveledLastDisplacement = mPreviousDisplacementDirection;
		}
		// With two points or fewer the length stays at 9999, so the long-segment branch applies.
		if (mPath != null && mPath.Count > 2)
		{
			lTileToCrossLength = Vector2.Distance(mPath[mPath.Count - 2].Position, mPath[mPath.Count - 1].Position);
		}

		mAnimalIdlePositionOffset = Vector2.zero;
		switch (SpruceUpType)
		{
			case SpruceType.SpruceType_FirstSet:
			case SpruceType.SpruceType_SecondSet:
				switch (mCurrentAnimationActionDirection)
				{
					case CharacterDirection.Bottom:
						if (lTileToCrossLength < 50)
						{
							if (lMostOfChacterTraveledLastDisplacement == CharacterDirection.Left)
							{
								mAnimalIdlePositionOffset = Grid.UnshearCoordinate(new Vector2(50, 0)) + Grid.UnshearCoordinate(new Vector2(0, -1)) * lTileToCrossLength;
							}
							else if (lMostOfChacterTraveledLastDisplacement == CharacterDirection.Right)
							{
								mAnimalIdlePositionOffset = Grid.UnshearCoordinate(new Vector2(-50, 0)) + Grid.UnshearCoordinate(new Vector2(0, -1)) * lTileToCrossLength;
							}
							else
							{
								mAnimalIdlePositionOffset = Grid.UnshearCoordinate(new Vector2(0, -50));
							}
						}
						else
						{
							mAnimalIdlePositionOffset = Grid.UnshearCoordinate(new Vector2(0, -50));
						}
						break;
					case CharacterDirection.Right:
						if (lTileToCrossLength < 50)
						{
							if (lMostOfChacterTraveledLastDisplacement == CharacterDirection.Bottom)
							{
								mAnimalIdlePositionOffset = Grid.UnshearCoordinate(new Vector2(0, -50)) + Grid.UnshearCoordinate(new Vector2(-1, 0)) * lTileToCrossLength;
							}
							else if (lMostOfChacterTraveledLastDisplacement == CharacterDirection.Top)
							{
								mAnimalIdlePositionOffset = Grid.UnshearCoordinate(new Vector2(0, -50)) + Grid.UnshearCoordinate(new Vector2(1, 0)) * lTileToCrossLength;
							}
							else
							{
								mAnimalIdlePositionOffset = Grid.UnshearCoordinate(new Vector2(-50, 0));
							}
						}
						else
						{
							mAnimalIdlePositionOffset = Grid.UnshearCoordinate(new Vector2(-50, 0));
						}
						break;
					case CharacterDirection.Left:
						if (lTileToCrossLength < 50)
						{
							if (lMostOfChacterTraveledLastDisplacement == CharacterDirection.Bottom)
							{
								mAnimalIdlePositionOffset = Grid.UnshearCoordinate(new Vector2(0, 50)) + Grid.UnshearCoordinate(new Vector2(-1, 0)) * lTileToCrossLength;
							}
							else if (lMostOfChacterTraveledLastDisplacement == CharacterDirection.Top)
							{
								mAnimalIdlePositionOffset = Grid.UnshearCoordinate(new Vector2(0, 50)) + Grid.UnshearCoordinate(new Vector2(1, 0)) * lTileToCrossLength;
							}
							else
							{
								mAnimalIdlePositionOffset = Grid.UnshearCoordinate(new Vector2(50, 0));
							}
						}
						else
						{
							mAnimalIdlePositionOffset = Grid.UnshearCoordinate(new Vector2(50, 0));
						}
						break;
					case CharacterDirection.Top:
						if (lTileToCrossLength < 50)
						{
							if (lMostOfChacterTraveledLastDisplacement == CharacterDirection.Left)
							{
								mAnimalIdlePositionOffset = Grid.UnshearCoordinate(new Vector2(50, 0)) + Grid.UnshearCoordinate(new Vector2(0, 1)) * lTileToCrossLength;
							}
							else if (lMostOfChacterTraveledLastDisplacement == CharacterDirection.Right)
							{
								mAnimalIdlePositionOffset = Grid.UnshearCoordinate(new Vector2(-50, 0)) + Grid.UnshearCoordinate(new Vector2(0, 1) * lTileToCrossLength);
							}
							else
							{
								mAnimalIdlePositionOffset = Grid.UnshearCoordinate(new Vector2(0, 50));
							}
						}
						else
						{
							mAnimalIdlePositionOffset = Grid.UnshearCoordinate(new Vector2(0, 50));
						}
						break;
				}
				break;
		}
	}
	/// <summary>
	/// A second mount for the pending look is added only during a cross-fade into a spruce set.
	/// This relies on the enum order putting the spruce sets after SpruceType_None.
	/// </summary>
	protected void AddIdleAnimal()
	{
		SpruceType lSpruceUpType = CharacterManager.Instance().GetCurrentSpruceType();

		AddIdleAnimal(ref mIdleAnimalSprite);

		if (mIsSprucingCrossFadeActive && lSpruceUpType >= SpruceType.SpruceType_FirstSet)
		{
			AddIdleAnimal(ref mPendingIdleAnimalSprite);
		}
	}

	protected virtual bool IsStateNeedIdleAnimal(ActionType.CharacterAction CharacterAction)
	{
		return false;
	}

	/// <summary>
	/// Frees any existing mount and fetches a new one; the base returns null, so nothing is added.
	/// Its position is the sprite's anchor-free center plus mAnimalIdlePositionOffset, which is
	/// recomputed first.
	/// </summary>
	protected void AddIdleAnimal(ref Sprite IdleAnimal)
	{
		if (IdleAnimal != null)
		{
			IdleAnimal.FreeSprite();
		}
		IdleAnimal = GetMountsprite();

		if (IdleAnimal != null)
		{
			SetIdleAnimalPositionOffset(CharacterManager.Instance().GetCurrentSpruceType());
			Vector2 lCurrentPos = mSprite.GetCenterPosition() - mSprite.ReferencePointOffset + mAnimalIdlePositionOffset;
			IdleAnimal.PlayAnimRandom("idletreasure_bottom");
			IdleAnimal.SetCenterPosition(lCurrentPos + mIdleAnimalSprite.ReferencePointOffset);
		}
	}

	/// <summary>
	/// Unlike AddIdleAnimal, this neither frees a previous sprite nor recomputes the offset; it
	/// reuses the saved mAnimalIdlePositionOffset.
	/// </summary>
	protected void RestoreIdleAnimal(ref Sprite IdleAnimal)
	{
		IdleAnimal = GetMountsprite();
		if (IdleAnimal != null)
		{
			IdleAnimal.PlayAnimRandom("idletreasure_bottom");
			IdleAnimal.SetCenterPosition(mSprite.GetCenterPosition() - mSprite.ReferencePointOffset + mAnimalIdlePositionOffset + mIdleAnimalSprite.ReferencePointOffset);
		}
	}

	protected virtual Sprite GetMountsprite()
	{
		return null;
	}

	/// <summary>
	/// Rebuilds mPath after loading. mDestination and Action must already be restored, because
	/// CalculatePathToDestination uses both.
	/// </summary>
	public void RestorePath(RouteEngine.Location orig, RouteEngine.Location dest)
	{
		mPath = CalculatePathToDestination(orig, dest);
	}
}
