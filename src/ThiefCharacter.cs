/*
 * Runs a thief character that steps out of a spawner building, walks to a target, steals gold as
 * its payload and runs back to a randomly chosen hideout. The player can grab it with the mouse,
 * and shaking it hard enough hands the loot back in fifths. Spawner buildings are locked and
 * unlocked by writing this character's ID into SpawnerLockedByCharacterID. ThiefDisapear drives a
 * fade with a tornado sprite and an alpha tween, and ThiefDisapearCompleted ends the run by
 * applying the payload and making the thief invisible. The nested state classes read and write the
 * outer class's private fields directly.
 */
using UnityEngine;

public class ThiefCharacter : Character
{	    
/*------------------------------------------Constantes-------------------------------------------*/
// Accelerometer values
	private const float ACCELEROMETER_UPDATE_INTERVAL = 1.0f / 60.0f;
	private const float LOWPASS_KERNEL_WIDTH_IN_SECONDS = 1.0f;
	private const float LOWPASS_FILTER_FACTOR = ACCELEROMETER_UPDATE_INTERVAL / LOWPASS_KERNEL_WIDTH_IN_SECONDS;
	
// Fade anim	
	private const float TIME_BEFORE_FADEOUT_ANIMATION = 2.5f;
	/// <summary>
	/// Passed as the distance argument to CharacterManager.IsPositionNearAnyCharacter in
	/// DoNearCharacterAction, and written as the product 100 * 100.
	/// </summary>
	private const int THIEF_IDLE_RADIUS = 100 * 100;
	/// <summary>
	/// Seconds a whistle break in CharacterStateThiefIdle lasts before the thief goes back to its
	/// previous state.
	/// </summary>
	private const int THIEF_IDLE_MINIMUM_TIME = 2;
	/// <summary>
	/// Minimum seconds between whistle breaks. CustomDispatchAction forces the timer to this value,
	/// so the first nearby-character check can fire at once.
	/// </summary>
	private const int THIEF_IDLE_MINIMUM_INTERVAL = 5;

/*-------------------------------------------Propriétés------------------------------------------*/	
	// the animationaction before the thief got caught	
	[SimpleAttribute]
	protected AnimationAction mBeforeCatchAnimationAction = AnimationAction.None;

	// the state"string" before the character got caught
	[SimpleAttribute]
	protected string mStateBeforeCatch = string.Empty;

	// the direction of the character before it got caught
	[SimpleAttribute]
	protected CharacterDirection mBeforeCatchDirection = CharacterDirection.Notdefined;
	
	// Collider	
	private BoxCollider mBoxCollider = null;

	// Shake value
	[SimpleAttribute]
	private bool mDragged = false;	
	/// <summary>
	/// Counts the shakes accepted during one drag. It is reset on release, while the thief sits
	/// grabbed but not dragged, and in the steal action's BeginDispatch. Reaching 5 beats the
	/// thief.
	/// </summary>
	[SimpleAttribute]
	private int mShakeCount = 0;

	// Fading variable
	private Sprite mTornadoSprite = null;	
	/// <summary>
	/// Keeps ThiefDisapear from starting the tornado and fade a second time. It is cleared in
	/// BeginDispatch, and CharacterStateThiefDisapear reads it before starting a delayed fade.
	/// </summary>
	[SimpleAttribute]
	private bool mThiefFadeoutAnimationTriggered = false;
	
	// Catch offset
	protected Vector2 mCatchOffset = Vector2.zero;

	// The x amount of F. people returned
	[SimpleAttribute]
	public int mAmountBack = 0;
	/// <summary>
	/// Position the thief held when it was grabbed. It snaps back here on release and while it
	/// waits in the caught state.
	/// </summary>
	[Vector2Attribute]	
	private Vector2 mOriginPosition = Vector2.zero;
	/// <summary>
	/// Position where the last shake was counted. Drag distance for the next shake is measured from
	/// here.
	/// </summary>
	[Vector2Attribute]	
	private Vector2 mReferencedPosition = Vector2.zero;
	/// <summary>
	/// Reference position before the last shake. The value (1025, 1025) means no shake has been
	/// counted yet; OnHitByRayCast resets it to that, and IsShakingOppositDirection tests for it.
	/// </summary>
	[Vector2Attribute]	
	private Vector2 mPreviousReferencedPosition = new Vector2(1025, 1025);
/*-----------------------------------------Fonctions fake----------------------------------------*/
	
	public ThiefCharacter()
	{
	}
	
	/// <summary>
	/// Loads the same configured thief speed into both mSpeed and mLoadedSpeed after the base
	/// start.
	/// </summary>
	public override void Start()
	{
		base.Start();
		mSpeed = GlobalConfig.GetOrCreate().GetIntValue( "THIEF_SPEED" );
		mLoadedSpeed = GlobalConfig.GetOrCreate().GetIntValue( "THIEF_SPEED" );
	}
/*------------------------------------Propriétés personalisée------------------------------------*/
	protected override void PlayAnim(AnimationAction Action, CharacterDirection Direction, bool Loop)
	{
		// Plays through the four-argument overload, then sets depth. Shake actions take the sprite
		// out of ZManager and fix its Z at -720. Every other action adds the sprite back to
		// ZManager, so ending a shake brings back managed depth.
		PlayAnim(Action, Direction, Loop, false);
		
		// Check whether it should be put under the container
		if(Action == AnimationAction.Thief_Shake || Action == AnimationAction.Thief_Shake_FullMouth)
		{
			ZManager.RemoveObject(mSprite.GetGameObject());
			mSprite.SetZ(-720);
			return;
		}
		
		ZManager.AddGameObject(mSprite.GetGameObject(), mSprite);
	}
	
	/// <summary>
	/// Ignores the spruce type. It creates four hidden animated sprites and binds each thief action
	/// to one of them by clip name and a numeric argument. Walk, freeze and shake each share one
	/// sprite between the empty-mouth and full-mouth clips.
	/// </summary>
	protected override void InitAnimationHelper(SpruceType SpruceType, ref CharacterAnimationBindingHelper AnimationHelper )
	{
		AnimationHelper.ResetHelper();
		
		Sprite mSprite1 = null;
		mSprite1 = SpriteSet.InstanciateAnimatedSprite("sabertoothed_kittens_1", true);
		mSprite1.hidden = true;
		
		Sprite mSprite2 = null;
		mSprite2 = SpriteSet.InstanciateAnimatedSprite("sabertoothed_kittens_2", true);
		mSprite2.hidden = true;
		
		Sprite mSprite3 = null;
		mSprite3 = SpriteSet.InstanciateAnimatedSprite("sabertoothed_kittens_3", true);
		mSprite3.hidden = true;
		
		Sprite mSprite4 = null;
		mSprite4 = SpriteSet.InstanciateAnimatedSprite("sabertoothed_kittens_4", true);
		mSprite4.hidden = true;

		AnimationHelper.AddAnimationAction(AnimationAction.Thief_Walk, "walk", mSprite3, 15);
		AnimationHelper.AddAnimationAction(AnimationAction.Thief_Walk_FullMouth, "walkfullmouth", mSprite3, 15);
		AnimationHelper.AddAnimationAction(AnimationAction.Thief_NoLuck, "dejected", mSprite1, 8);
		AnimationHelper.AddAnimationAction(AnimationAction.Thief_Caught, "freeze", mSprite4, 8);
		AnimationHelper.AddAnimationAction(AnimationAction.Thief_Caught_FullMouth, "freezefullmouth", mSprite4, 8);
		AnimationHelper.AddAnimationAction(AnimationAction.Thief_Shake, "shake", mSprite2, 8);
		AnimationHelper.AddAnimationAction(AnimationAction.Thief_Shake_FullMouth, "shakefullmouth", mSprite2, 8);
		AnimationHelper.AddAnimationAction(AnimationAction.Thief_Whistle, AnimationGroup.Thief_Idle_Whistle, "whistle", mSprite2, 8);
		AnimationHelper.AddAnimationAction(AnimationAction.Thief_Whistle_FullMouth, "whistlefullmouth", mSprite2, 8);

		// Generic_Idle joins the same group that Thief_Whistle was registered under.
		AnimationHelper.AddAnimationToGroup(AnimationAction.Generic_Idle, AnimationGroup.Thief_Idle_Whistle);
	}
	
	public override CharacterType GetCharacterType()
	{
		return CharacterType.CharacterType_Thief;
	}
	
	/// <summary>
	/// Clears the fade guard so a reused thief can fade again. It records this character's ID as
	/// the holder of the source spawner's lock; TimedActionFinished and ThiefDisapear clear the
	/// lock only while it still holds this ID. Finally it registers for scenario lock callbacks.
	/// </summary>
	protected override void BeginDispatch()
	{
		mThiefFadeoutAnimationTriggered = false;
		
		// Lock the thief spawner
		Building.ThiefSpawnerFunctionnality thiefSpawner = null;
		if(Building.BaseFunctionnality.GetThisFunctionnality(mSource.BuildingFunctionnality, out thiefSpawner))
			thiefSpawner.SpawnerLockedByCharacterID = mCharacterID;	

		ScenarioManager.RegisterLock(OnScenarioLock);
	}

	public void OnScenarioLock( ScenarioManager.ScenarioUnlocked unlock )
	{
		// A scenario unlock of None makes the thief vanish wherever it is.
		if( unlock is ScenarioManager.ScenarioUnlocked.None )
		{
			ThiefDisapear();
		}
	}
	
	/// <summary>
	/// Handles only the steal action. It places the thief 20 units beside the building's fixed
	/// center, on the dominant sheared axis toward the first path step. For example, a sheared
	/// direction of (0.8, -0.6) has |x| &gt; |y| and x &gt; 0, so the offset is the unsheared (20,
	/// 0). It needs mPath to hold at least two nodes.
	/// </summary>
	protected override bool CustomDispatchAction(int sourceBuildingID) 
	{			
		if(Action is CharacterAction_Thief_Steal)
		{
			RouteEngine.Location location = Character.GetBuildingLocation(sourceBuildingID);
			
			AddBoxCollider();		
			PlayAnim(AnimationAction.Thief_Whistle, CharacterDirection.Bottom, false);
			
			// Setup the fix positon near the center building
			Building building = BuildingManager.Instance().GetBuildingByID(sourceBuildingID);
			
			CenterPosition = building.BuildingFixCenterPosition;
			
			Vector2 stepDirection = (mPath[1].Position - CenterPosition);
			Vector2 offsetFixPos = Vector2.zero;
			
			stepDirection = Grid.ShearCoordinate(stepDirection).normalized;
			
			if(Mathf.Abs(stepDirection.x) > Mathf.Abs(stepDirection.y))
			{
				if(stepDirection.x < 0)
					offsetFixPos = Grid.UnshearCoordinate(new Vector2(-20, 0));
				else
					offsetFixPos = Grid.UnshearCoordinate(new Vector2(20, 0));
			}
			else
			{
				if(stepDirection.y < 0)
					offsetFixPos = Grid.UnshearCoordinate(new Vector2(0, -20));
				else
					offsetFixPos = Grid.UnshearCoordinate(new Vector2(0, 20));
			}
			
			CenterPosition = CenterPosition + offsetFixPos;
			
			// When the current animation completes, StepOutComplete moves the thief from step-out
			// to running.
			mSprite.SetAnimCompleteDelegate(StepOutComplete);
			
			// Init the idle stuff
			mCharacterTimer.forceTime(THIEF_IDLE_MINIMUM_INTERVAL);
			mCharacterTimer.startTime();
			
			State = new CharacterStateStepOut();
			return true;
		}
		
		return false;	
	}
	
	/// <summary>
	/// Builds a collider 1.5 times the sprite size. It moves the GameObject to the origin so the
	/// collider center can hold CenterPosition directly, with y negated, which matches the sign
	/// flip in GetMouseToScreenPosition. Z stays at 1 until UpdateCollisionBox copies the sprite's
	/// Z.
	/// </summary>
	private void AddBoxCollider()
	{
		mBoxCollider = gameObject.AddComponent<BoxCollider>();
		mBoxCollider.size = new Vector3(mSprite.width * 1.5f, mSprite.height * 1.5f, 1.0f);
		gameObject.transform.position = Vector3.zero;
		mBoxCollider.center = new Vector3(CenterPosition.x, -CenterPosition.y, 1.0f);
	}
	
	protected override void CancelActionSpecific()
	{
	}
	
	protected override void UpdateCharacterSkin()
	{
	}

	protected override void UpdateDance()
	{		
		ThiefDisapear();
	}
	
	/// <summary>
	/// Keeps the collider on the thief every update. The null checks matter because the collider
	/// exists only after AddBoxCollider.
	/// </summary>
	protected override void UpdateCollisionBox()
	{
		if(mSprite != null && mBoxCollider != null)
			mBoxCollider.center = new Vector3(CenterPosition.x, -CenterPosition.y, mSprite.GetZ());
	}
	
	/// <summary>
	/// Runs when the timed steal ends. It destroys the income payload, frees the original spawner
	/// lock, picks and locks a random hideout, and paths back from the target. A MaximumGoldStolen
	/// of 0 means no cap. With a cap of 50, a total of 120 gives 50 and a total of 30 gives 30.
	/// Smoker targets take from the smoker's total; other targets take from global gold.
	/// </summary>
	protected override void TimedActionFinished()
	{
		if(Action is CharacterAction_Thief_Steal)
		{
			Building.ThiefSpawnerFunctionnality originalspawner = null;
			Building.ThiefSpawnerFunctionnality nextspawner = null;
			if(Building.BaseFunctionnality.GetThisFunctionnality(mSource.BuildingFunctionnality, out originalspawner))
			{
				Payload.Destroy();
				
				mSprite.hidden = false;				
				int MaximumGoldStolen = originalspawner.MaximumGoldStolen;				
				
				// Free the thief spawner
				if(originalspawner.SpawnerLockedByCharacterID == mCharacterID)
					originalspawner.SpawnerLockedByCharacterID = -1;
									
				// Setup the character data
				mSource = BuildingManager.Instance().GetRandomThiefHideout(mSource);
				
				// And lock the new one
				Building.BaseFunctionnality.GetThisFunctionnality(mSource.BuildingFunctionnality, out nextspawner);				
				// This assumes the chosen hideout has a thief spawner functionality.
				nextspawner.SpawnerLockedByCharacterID = mCharacterID;

				mPath = CalculatePathToDestination(mDestinationLocation, mSource.GetLocation());
				// Replaces the path start with the thief's current position minus mOffset, so it
				// runs from where it stands.
				mPath[0] = new RouteEngine.Location("CurrentPos", (CenterPosition - mOffset));	

				// Smoker's case
				if(mDestination.GetBuildingInfo().buildingTypeID == BuildingTypeID.smoker)
				{						
					Building.BankingFunctionnality smokerBanking = null;
					if(Building.BaseFunctionnality.GetThisFunctionnality(mDestination.BuildingFunctionnality, out smokerBanking ))
					{
						if(MaximumGoldStolen != 0 && smokerBanking.CurrentSmokerGoldTotal > MaximumGoldStolen )
							Payload = new SmokerExpensePayload(mDestination, MaximumGoldStolen, 0);
						else
							Payload = new SmokerExpensePayload(mDestination, smokerBanking.CurrentSmokerGoldTotal, 0);
					}
				}
				else
				{
					if(MaximumGoldStolen != 0 && ResourceManager.Instance().GetGold() > MaximumGoldStolen)
						Payload = new ExpensePayload(MaximumGoldStolen, 0, EggType.None);						
					else
						Payload = new ExpensePayload(ResourceManager.Instance().GetGold(), 0, EggType.None);					
				}
				
				// An uncharged payload means nothing was taken. The thief shows no-luck, and
				// CharacterStateThiefDisapear starts the fade once mDelayTimer passes
				// TIME_BEFORE_FADEOUT_ANIMATION.
				if(!Payload.IsCharged)
				{
					mDelayTimer.resetTime();
					mDelayTimer.startTime();
					State = new CharacterStateThiefDisapear();
					PlayAnim(AnimationAction.Thief_NoLuck, CharacterDirection.Bottom, false);
					AudioManager.PlaySFX("058_thief_empty");
				}
				else
				{
					ExpensePayload expensePayload = Payload as ExpensePayload;
					AudioManager.PlaySFX("056_thief_stole");
					// The feedback above the target shows the stolen gold as a negative count.
					ResourceAddedFeedback.CreateFeedback(mDestination.GetCenterPositionWithOffset2(), "icon_count_stolen_steak", "-" + expensePayload.Gold);
					
					if(mDestination.GetBuildingInfo().buildingTypeID == BuildingTypeID.smoker)
					{
						Building.BankingFunctionnality smokerBanking = null;
						if(Building.BaseFunctionnality.GetThisFunctionnality(mDestination.BuildingFunctionnality, out smokerBanking ))
						{
							smokerBanking.UpdateSmokerContentText();
						}
					}
			
					State = new CharacterStateRunning_Backhome();
				}
			}
		}
		else
		{
			// Any other action sends the thief straight back to the big cavern location.
			mPath = CalculatePathToDestination(mDestinationLocation, Character.GetBigCavernLocation());
			mPath[0] = new RouteEngine.Location("CurrentPos", (CenterPosition - mOffset));
			State = new CharacterStateRunning_Backhome();
		}
	}
	
	/// <summary>
	/// Destroys the collider before handing off to the action; the steal action's FreeCharacter
	/// calls ThiefDisapear.
	/// </summary>
	protected override void FreeCharacter()
	{
		Destroy(mBoxCollider);
		Action.FreeCharacter(this);
	}

	/// <summary>
	/// Starts a whistle break when the interval has passed and another character is near. It saves
	/// State into PreviousState so CharacterStateThiefIdle can return to it, and resets the timer
	/// so the break counts from zero.
	/// </summary>
	protected override void  DoNearCharacterAction()
	{
		mCharacterTimer.Update();
		
		// if Thief is running and has got the chance to whistle again
		if(mCharacterTimer.getTime() >= THIEF_IDLE_MINIMUM_INTERVAL && 
		   CharacterManager.Instance().IsPositionNearAnyCharacter( CenterPosition, THIEF_IDLE_RADIUS ) && 
		   !(State is CharacterStateIdle))
		{			
			mCharacterTimer.resetTime();
			mCharacterTimer.startTime();
			PreviousState = State;
			State = new CharacterStateThiefIdle();
			PlayWhistlingSound();
			if(!mPayload.IsCharged)
				PlayAnimRandom(AnimationAction.Thief_Whistle, CharacterDirection.Bottom);
			else
				PlayAnimRandom(AnimationAction.Thief_Whistle_FullMouth, CharacterDirection.Bottom);			
		}
	}
	
	private void PlayWhistlingSound()
	{
		// Random.Range with integer arguments excludes the upper bound, so only 0 or 1 comes back,
		// each equally likely.
		switch(Random.Range(0,2))
		{
		case 0:
			AudioManager.PlaySFX("053_thief_idle_v1");
			break;
		case 1:
			AudioManager.PlaySFX("054_thief_idle_v2");
			break;
		}
	}
	
	/// <summary>
	/// Returning true keeps the thief waiting while the destination is in any non-Idle state
	/// family, whistling with or without a full mouth.
	/// </summary>
	protected override bool WaitAtDestination(Building destination)
	{
		if(destination.CurrentState.BuildingStateFamilyID != Building.BuildingStateFamilyID.Idle)
		{
			if(!Payload.IsCharged)
				PlayAnimRandom(AnimationAction.Thief_Whistle, CharacterDirection.Bottom);
			else
				PlayAnimRandom(AnimationAction.Thief_Whistle_FullMouth, CharacterDirection.Bottom);			
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// A charged payload means the thief carries loot, so it walks with the full-mouth clip.
	/// </summary>
	protected override AnimationAction GetMovementAnimationAction()
	{
		if(!Payload.IsCharged)
			return AnimationAction.Thief_Walk;
		else
			return AnimationAction.Thief_Walk_FullMouth;
	}

	/// <summary>
	/// Grabs the thief unless it is invisible, in an action or vanishing. The timer restart and
	/// freeze sound happen only on a fresh catch. Catch offset minus mouse plus mouse equals the
	/// current center, so the grab causes no jump; CharacterStateGetCaught then eases that offset
	/// to zero.
	/// </summary>
	private void OnHitByRayCast()
	{	
		if(!(State is CharacterStateInvisible) &&
		   !(State is CharacterStateInAction) &&
		   !(State is CharacterStateThiefDisapear))
		{
			if(!(State is CharacterStateGetCaught))
			{
				mCharacterTimer.resetTime();
				mCharacterTimer.startTime();
				
				AudioManager.PlaySFX("051_thief_freeze");
			}
			
			// The state is stored by its type name because CharacterStateGetCaught rebuilds it
			// through CharacterState.GetStateClass. Skipping this while already caught keeps the
			// pre-catch state instead of the caught one.
			string newState = State.GetType().ToString();
			if(!newState.Contains("CharacterStateGetCaught"))
			{
				mStateBeforeCatch = newState;
			
				mBeforeCatchDirection = mCurrentAnimationActionDirection;
				mBeforeCatchAnimationAction = mCurrentAnimationAction;
			}
			
			State = new CharacterStateGetCaught();
			
			if(!mPayload.IsCharged)
				PlayAnim(AnimationAction.Thief_Caught, CharacterDirection.Bottom, true);
			else
				PlayAnim(AnimationAction.Thief_Caught_FullMouth, CharacterDirection.Bottom, true);
			
			mOriginPosition = CenterPosition;
			mReferencedPosition = mOriginPosition;
			
			mPreviousReferencedPosition = new Vector2(1025, 1025);
			
			mCatchOffset = CenterPosition - GetMouseToScreenPosition();
			CenterPosition = GetMouseToScreenPosition() + mCatchOffset;
			
			mDragged = true;
		}
	}
	
	/// <summary>
	/// Removes itself as the completion delegate so later animations do not call it again. It
	/// advances only if the thief is still stepping out.
	/// </summary>
	private void StepOutComplete()
	{
		mSprite.SetAnimCompleteDelegate(null);
		
		if(State is CharacterStateStepOut)
			State = new CharacterStateRunning();	
	}
	
	/// <summary>
	/// Releases the source and destination spawner locks only where this character holds them. It
	/// switches to the vanish state unless the thief is celebrating. On the first call only, it
	/// plays a tornado sprite one Z step in front, offset by (0, 5) plus its reference offset, and
	/// tweens the thief's alpha to 0 over 0.4 seconds. The tornado's completion ends the run.
	/// </summary>
	private void ThiefDisapear()
	{		
		// Check for setup the spawner
		Building.ThiefSpawnerFunctionnality currentSpawner = null;
		Building.ThiefSpawnerFunctionnality nextSpawner = null;
		if(Building.BaseFunctionnality.GetThisFunctionnality(mSource.BuildingFunctionnality, out currentSpawner) &&
		   currentSpawner.SpawnerLockedByCharacterID == mCharacterID)
			currentSpawner.SpawnerLockedByCharacterID = -1;
		if(Building.BaseFunctionnality.GetThisFunctionnality(mDestination.BuildingFunctionnality, out nextSpawner) &&
		   nextSpawner.SpawnerLockedByCharacterID == mCharacterID)
			nextSpawner.SpawnerLockedByCharacterID = -1;
		
		// Check for fading animation and change state
		if(!(State is CharacterStateCelebrate))
			State = new CharacterStateThiefDisapear();			
			
		if(!mThiefFadeoutAnimationTriggered)
		{
			mThiefFadeoutAnimationTriggered = true;
			mTornadoSprite = SpriteSet.InstanciateAnimatedSprite("kitten_disapear");
			mTornadoSprite.SetCenterPosition(CenterPosition + (new Vector2(0, 5) + mTornadoSprite.ReferencePointOffset));
			mTornadoSprite.SetZ(mSprite.GetZ() - 1);
			mTornadoSprite.hidden = false;
			mTornadoSprite.PlayAnim("_default", false);
			mTornadoSprite.SetAnimCompleteDelegate(ThiefDisapearCompleted);
			
			if(!mPayload.IsCharged)
				PlayAnim(AnimationAction.Thief_Whistle, CharacterDirection.Bottom, true);
			else
				PlayAnim(AnimationAction.Thief_Whistle_FullMouth, CharacterDirection.Bottom, true);
			
			// Adds the tween only when the sprite has none, so it is never stacked.
			if(mSprite.GetGameObject().GetComponent<UnityTween>() == null)
			{
				UnityTween tween = mSprite.GetGameObject().AddComponent<UnityTween>();
				
				tween.spriteAlphas = new TweenSpriteAlphaObject[1];
				TweenSpriteAlphaObject spriteAlpha = new TweenSpriteAlphaObject(mSprite);
				spriteAlpha.delay = 0.0f;
				spriteAlpha.ease = Ease.Linear;
				spriteAlpha.totalTime = 0.4f;
				spriteAlpha.tweenValue = 0.0f;
				tween.spriteAlphas[0] = spriteAlpha;
				tween.loopArray = false;
			}
		}
	}
	
	/// <summary>
	/// Finishes the vanish. It frees the tornado, applies the payload if it was not yet delivered,
	/// removes the tween, stops and hides the sprite, and shows the gold handed back before zeroing
	/// mAmountBack.
	/// </summary>
	private void ThiefDisapearCompleted()
	{
		Destroy(mBoxCollider);		
		
		if(mTornadoSprite != null)
		{
			mTornadoSprite.hidden = true;
			mTornadoSprite.FreeSprite();
			mTornadoSprite = null;
		}
		
		if(!Payload.IsDelivered)
			Payload.Apply();
		
		Destroy(mSprite.GetGameObject().GetComponent<UnityTween>());
		
		mSprite.SetColor(new Color(0, 0, 0, 1));
		
		StopAnimation();
		mSprite.hidden = true;
		
		if(mAmountBack > 0)
		{		
			ResourceAddedFeedback.CreateFeedback(CenterPosition, "icon_count_steak", "+" + mAmountBack);
		}
		
		mAmountBack = 0;
		
		State = new CharacterStateInvisible();
	}
	
	/// <summary>
	/// Converts the mouse position to world coordinates at the near clip plane, then negates y to
	/// match the game's position convention used for CenterPosition.
	/// </summary>
	private static Vector2 GetMouseToScreenPosition()
	{
		Camera camera = Camera.mainCamera;
		Vector2 ptScreen = (Vector2)(camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, camera.nearClipPlane)));
		return new Vector2(ptScreen.x, -ptScreen.y);
	}
	
	/// <summary>
	/// Measures the angle between two vectors from the reference point: one back to the previous
	/// reference, one to the current position. Under 60 degrees counts as reversing. With a
	/// previous reference of (0,0), a reference of (50,0) and a center of (10,5), the angle is
	/// about 7 degrees, so it returns true. A center of (90,0) gives 180 degrees, so it returns
	/// false.
	/// </summary>
	private bool IsShakingOppositDirection()
	{
		if(mPreviousReferencedPosition == new Vector2(1025, 1025))	// First Shake
			return true;
		
		Vector2 dirA = mPreviousReferencedPosition - mReferencedPosition;
		Vector2 dirB = CenterPosition - mReferencedPosition;

		float dot = Vector2.Dot(dirA.normalized, dirB.normalized);
		float acos = Mathf.Acos(dot);
		
		float deg = Mathf.Rad2Deg * acos;
		if(deg < 60.0f)
			return true;

		return false;
	}

	public override void SpruceUpCharacter( SpruceType spruceToType )
	{
		// nothing
	}
	
	/// <summary>
	/// Re-adds the collider unless the thief is inactive and reattaches the completion delegate for
	/// the current state. Then it lets the state restore itself.
	/// </summary>
	public override void Restore()
	{
		if(!(State is CharacterStateInactive))
		{
			AddBoxCollider();
		}
		
		if(State is CharacterStateStepOut)
		{
			mSprite.SetAnimCompleteDelegate(StepOutComplete);
		}
		
		if(State is CharacterStateThiefDisapear)
		{
			mSprite.SetAnimCompleteDelegate(ThiefDisapearCompleted);
		}

		State.Restore(this);
	}
	
/*------------------------------------Classe CharacterStateSteal------------------------------------*/
	public class CharacterStateSteal : CharacterState
	{
	}
	
/*------------------------------------Classe CharacterStateGetCaught------------------------------------*/
	public class CharacterStateGetCaught : CharacterState
	{
		/// <summary>
		/// Clamps with the 4:3 bounds.
		/// </summary>
		private static void ClampThiefPosOutofGUI(ThiefCharacter sender)
		{
			// Clamp position out of screen freedom...
			ClampOutofGUI4_3(sender);
		}
		
		/// <summary>
		/// Clamps the top-left Position so the whole sprite stays inside the play area. For an
		/// 80-wide sprite, maxX is 944, so an x of 1000 becomes 944, and y stays between 100 and
		/// 658 minus the height.
		/// </summary>
		private static void ClampOutofGUI4_3(ThiefCharacter sender)
		{
			float x = sender.Position.x;
			float y = sender.Position.y;
			
			float minX = 0.0f;
			float maxX = 1024.0f - sender.mSprite.width;
			float minY = 100.0f; 
			float maxY = 658.0f - sender.mSprite.height;			
			
			x = Mathf.Clamp(x, minX, maxX);
			y = Mathf.Clamp(y, minY, maxY);
			
			sender.Position = new Vector2(x, y);
		}

		private static void ClampOutofGUI3_2(ThiefCharacter sender)
		{
			float x = sender.Position.x;
			float y = sender.Position.y;
			
			float minX = 0.0f;
			float maxX = 960.0f - sender.mSprite.width;
			float minY = 100.0f; 
			float maxY = 530.0f - sender.mSprite.height;			
			
			x = Mathf.Clamp(x, minX, maxX);
			y = Mathf.Clamp(y, minY, maxY);
			
			sender.Position = new Vector2(x, y);
		}
		
		public override void Restore(Character sender)
		{
		}
		
		/// <summary>
		/// When dragged, it follows the mouse and counts shakes. When not dragged, it holds still
		/// at the origin until TimeToGetBackMoneyInSeconds passes.
		/// </summary>
		public override void UpdateStateSpecific(Character sender)
		{
			ThiefCharacter sen = sender as ThiefCharacter;
			
			if(sen.mDragged)
			{
				// On release, the thief snaps back to its origin and the timer restarts. Only an
				// empty-mouthed thief goes back to the freeze clip here.
				if(Input.GetMouseButtonUp(0))
				{
					sen.mShakeCount = 0;
					sen.mDragged = false;
					
					sen.CenterPosition = sen.mOriginPosition;
					
					if(!sen.mPayload.IsCharged)
					{
						sen.mCharacterTimer.resetTime();
						sen.mCharacterTimer.startTime();
						sen.PlayAnim(AnimationAction.Thief_Caught, CharacterDirection.Bottom, true);
					}
					else
					{	
						sen.mCharacterTimer.resetTime();
						sen.mCharacterTimer.startTime();
					}
				}
				else
				{
					// Eases the grab offset to zero. At 60 frames per second, dt * 10 is about
					// 0.17, so the offset loses about a sixth each frame.
					sen.mCatchOffset = Vector2.Lerp(sen.mCatchOffset, Vector2.zero, Mathf.Clamp01(Time.deltaTime * 10));
					
					sen.CenterPosition = ThiefCharacter.GetMouseToScreenPosition() + sen.mCatchOffset;					
					ClampThiefPosOutofGUI(sen);

					if(sen.mShakeCount < 5)
					{
						// Squared distance from the last reference point. Over 100 (10 units)
						// plays the shake clip. A shake counts at 40000 (200 units), or at 1225
						// (35 units) when the move reverses.
						float deltaMagnitude2 = (sen.mReferencedPosition - sen.CenterPosition).sqrMagnitude;

						if(deltaMagnitude2 > 100)
						{
							if(!sen.mPayload.IsCharged)
								sen.PlayAnim(AnimationAction.Thief_Shake, CharacterDirection.Bottom, true);
							else
								sen.PlayAnim(AnimationAction.Thief_Shake_FullMouth, CharacterDirection.Bottom, true);
						}

						if(deltaMagnitude2 >= 40000 || ((deltaMagnitude2 >= 1225) && sen.IsShakingOppositDirection()))
						{			
							if(sen.mShakeCount == 0)
								AudioManager.PlaySFX("052_thief_shake");
							sen.mShakeCount++;
							sen.mPreviousReferencedPosition = sen.mReferencedPosition;
							sen.mReferencedPosition = sen.CenterPosition;
							
							IncomePayload ip = sender.Payload as IncomePayload;
							ExpensePayload ep = sender.Payload as ExpensePayload;
							// Gold still held is the payload gold minus what has been returned.
							// Shakes 1 to 4 return a fifth of that, rounded down, and shake 5
							// returns all of it. For 103 gold the returns are 20, 16, 13, 10 and
							// then 44, which totals 103.
							int gold = ip == null ? ep.Gold - sen.mAmountBack : ip.Gold - sen.mAmountBack;
							
							if(gold > 0)
							{
								AudioManager.PlaySFX("055_thief_loot");
								ResourceAddedFeedback.CreateFeedback(sen.CenterPosition, "top_icon_steak", string.Empty);
																
								IncomePayload backincome = null;
								
								if(sen.mShakeCount == 5)
									backincome = new IncomePayload(gold, 0);
								else
									backincome = new IncomePayload(gold / 5, 0);
								
								sen.mAmountBack += backincome.Gold;
																
								if(ip != null)
									AchievementManager.Instance().EventOnThiefMoneyTaken(gold/5);
								
								backincome.Apply();
							}
						}
					}
					else
					{
						// This runs on the next update after the fifth shake, if the button is
						// still down. Releasing first resets the count instead.
						sen.Payload.Destroy();
						sen.CenterPosition = ThiefCharacter.GetMouseToScreenPosition() + sen.mCatchOffset;
						sen.ThiefDisapear();
						
						AchievementManager.Instance().EventOnThiefBeaten();
						ObjectiveEventManager.Instance().OnEventSaberToothCleared();
					}
				}
			}
			else
			{
				// Holds the thief at its origin with the freeze clip and keeps the shake count at
				// zero. When the timer reaches the building's limit, a charged thief vanishes with
				// its loot, and an empty one goes back to its saved state, animation and
				// direction.
				sen.CenterPosition = sen.mOriginPosition;

				if(!sen.mPayload.IsCharged)
					sen.PlayAnim(AnimationAction.Thief_Caught, CharacterDirection.Bottom, true);
				else
					sen.PlayAnim(AnimationAction.Thief_Caught_FullMouth, CharacterDirection.Bottom, true);
				
				sen.mShakeCount = 0;
				
				sen.mCharacterTimer.Update();
				if(sen.mCharacterTimer.getTime() >= ((ThiefBuildingInfo)sen.mSource.GetBuildingInfo()).TimeToGetBackMoneyInSeconds)
				{
					if(sen.mPayload.IsCharged)
					{
						sen.mDelayTimer.resetTime();
						sen.mDelayTimer.startTime();
						
						sen.ThiefDisapear();
						return;
					}
					else
					{
		                sen.State = (CharacterState)CharacterState.GetStateClass(sen.mStateBeforeCatch);
						sen.PlayAnim(sen.mBeforeCatchAnimationAction, sen.mBeforeCatchDirection, true);					
						sen.mCatchOffset = Vector2.zero;	
					}
				}
			}
		}
	}
	
/*------------------------------------Classe CharacterStateStepOut------------------------------------*/
	public class CharacterStateStepOut : CharacterState
	{
		/// <summary>
		/// Does nothing per frame. StepOutComplete performs the exit from this state.
		/// </summary>
		public override void UpdateStateSpecific(Character sender)
		{
			ThiefCharacter thisCharacter = sender as ThiefCharacter;
		}
	}
	
/*------------------------------------Classe CharacterStateThiefIdle ------------------------------------*/
	public class CharacterStateThiefIdle : CharacterState
	{
		/// <summary>
		/// After the idle minimum, it goes back to PreviousState and resumes movement. The timer
		/// restart makes the next whistle check wait the full interval.
		/// </summary>
		public override void UpdateStateSpecific(Character sender)
		{
			ThiefCharacter character = sender as ThiefCharacter;
			
			character.mCharacterTimer.Update();
			if(character.mCharacterTimer.getTime() >= THIEF_IDLE_MINIMUM_TIME)
			{
				character.State = character.PreviousState;
				character.PlayMovementAnimation( true );
				
				character.mCharacterTimer.resetTime();
				character.mCharacterTimer.startTime();
			}
		}
		
		public override void Restore(Character sender)
		{
		}
	}
	
/*------------------------------------Classe CharacterStateThiefDisapear------------------------------------*/
	public class CharacterStateThiefDisapear : CharacterState
	{
		/// <summary>
		/// Transforms the sprite every frame and starts the fade once the delay passes, unless it
		/// has already started.
		/// </summary>
		public override void UpdateStateSpecific(Character sender)
		{
			ThiefCharacter thisCharacter = sender as ThiefCharacter;
			thisCharacter.mSprite.Transform();
			
			
			if(!thisCharacter.mThiefFadeoutAnimationTriggered && thisCharacter.mDelayTimer.getTime() > TIME_BEFORE_FADEOUT_ANIMATION)
				thisCharacter.ThiefDisapear();
		}
	}	
/*------------------------------------Classe abstraite ThiefActionType------------------------------------*/
	public abstract class ThiefActionType : ActionType
	{
	}

/*------------------------------------Classe CharacterAction_Thief_Steal------------------------------------*/
	public class CharacterAction_Thief_Steal : ThiefActionType
	{
		public override int Type
		{
			get { return 2012; }
		}
		
		public override void EndOfPathReached(Character sender)
		{
			AudioManager.PlaySFX("057_thief_happy");
		}
		
		public override void FreeCharacter(Character sender)
		{
			ThiefCharacter thief = sender as ThiefCharacter;
			thief.ThiefDisapear();
		}
		
		/// <summary>
		/// Sets the payload to an income of the spawner's GoldPossesed and clears the shake and
		/// returned counters for a new run.
		/// </summary>
		public override void BeginDispatch(Character sender)
		{
			ThiefCharacter thief = sender as ThiefCharacter;
			
			Building.ThiefSpawnerFunctionnality thiefSpawner = null;
			if(Building.BaseFunctionnality.GetThisFunctionnality(thief.mSource.BuildingFunctionnality, out thiefSpawner))
			{
				thief.Payload = new IncomePayload(thiefSpawner.GoldPossesed, 0);
				thief.mShakeCount = 0;
				thief.mAmountBack = 0;
			}
		}
		
		/// <summary>
		/// The steal duration comes from the source building's info.
		/// </summary>
		public override void UpdateActionDuration(Character sender)
		{
			ThiefCharacter thief = sender as ThiefCharacter;
			thief.mActionDuration = ((ThiefBuildingInfo)thief.mSource.GetBuildingInfo()).TimeToStealInSeconds;
		}
		
		/// <summary>
		/// Only when mCharacterID is 0 does it act on the target. A big cavern or smoker target
		/// starts a Burglary and leaves the suspect list; any other target gives the no-luck
		/// vanish. The sprite is hidden in every case.
		/// </summary>
		public override void UpdateWaitingCharacter(Character sender)
		{
			ThiefCharacter thief = sender as ThiefCharacter;
			
			if(thief.mCharacterID == 0)
			{
				if(thief.mDestination.GetBuildingInfo().buildingTypeID == BuildingTypeID.BigCavern ||
				   thief.mDestination.GetBuildingInfo().buildingTypeID == BuildingTypeID.smoker)
				{
					thief.mDestination.StartAction(Building.BuildingAction.Burglary);
					BigBrother.Instance().RemoveCharacterToSuspectList(sender);
				}
				else
				{
					thief.mDelayTimer.resetTime();
					thief.mDelayTimer.startTime();
					thief.State = new CharacterStateThiefDisapear();
					thief.PlayAnim(AnimationAction.Thief_NoLuck, CharacterDirection.Bottom, false);
				}
			}
			
			thief.mSprite.hidden = true;
		}
	}
}
