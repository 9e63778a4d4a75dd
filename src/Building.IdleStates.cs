/*
 * Defines the idle states of a building's state machine, one nested class per kind of building or
 * obstacle. Each state reacts to a character action by filling a transition data object and asking
 * BuildingStateMachine to switch to a waiting state such as Wait_Worker or Wait_Priest. Timed
 * states start a Timer in EnterState or UpdateState, advance it each UpdateState, and switch to a
 * follow-up state once it reaches a duration read from the building info or a functionality
 * object. Timer values move between states through StandardTransitionData and are saved as
 * '@'-separated fields after the base state's data.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;

// Handles the behaviour and characteristics of a 'building' on the field
public partial class Building : MonoBehaviour
{

	#region BankIdleState

	public partial class BankIdleState : BaseBuildingState {

		/// <summary>
		/// this action can be performed on this building while idling (usually characters actions on a building)
		/// </summary>
		/// <param name="Action">the action we want to do on the building (if it's one supported by this type of building)</param>
		public override void SetCharacterActionOnBuilding(Character.ActionType.CharacterAction Action){
			// Actions other than the two handled cases fall through the switch, so the bank stays
			// idle without a warning.
			switch( Action ){
			
			// Collecting from the bank hands control to the priest-waiting state, which receives
			// the requested action through myPendingAction.
			case Character.ActionType.CharacterAction.Collect_Smoker:
				StandardTransitionData TransData = new StandardTransitionData();
				TransData.myPendingAction = Action;
				BuildingStateMachine.SwitchState( BuildingStateID.Wait_Priest, mOwner, TransData );
				break;
			
			case Character.ActionType.CharacterAction.Demolish:
				StandardTransitionData StandardTransDataDemolish = new StandardTransitionData();
				StandardTransDataDemolish.myPendingAction = Action;
				// Demolishing targets a BuildSite, so the worker turns the bank back into an empty
				// site.
				StandardTransDataDemolish.myPendingBuildingInfos = BuildingTypeID.BuildSite;
				BuildingStateMachine.SwitchState( BuildingStateID.Wait_Worker, mOwner, StandardTransDataDemolish );
				break;
						
			}
		}
		
		public override void EnterState(){
			base.EnterState();
			BankingFunctionnality BankFunc = null;
			// The banking functionality supplies the total shown on the icon, so the count is
			// refreshed each time the bank re-enters idle.
			BaseFunctionnality.GetThisFunctionnality<BankingFunctionnality>( mOwner.BuildingFunctionnality, out BankFunc );
			// Update the displayed steak amount on top of Smoker
			mOwner.SetIconInfo( "icon_count_steak", BankFunc.CurrentSmokerGoldTotal.ToString(), Vector2.zero, new Vector3(0.22f, 0.22f, 0.22f), new Color(255, 255, 255) );
		}
		
	}
	
	#endregion BankIdleState

	#region BigCavernIdleState

	/// <summary>
	/// Idle state of the big cavern; apart from Burglary it waits for explicit StartSpruceUp or
	/// StartTraining calls instead of character actions.
	/// </summary>
	public class BigCavernIdleState : BaseBuildingState {
		public BigCavernIdleState( Building Owner ) : base( Owner )
		{
			mBuildingStateID = BuildingStateID.Idle_BigCavern;
			mBuildingStateFamilyID = BuildingStateFamilyID.Idle;
		}

		/// <summary>
		/// Adds no fields of its own, so the saved string is the base state's data and
		/// RestoreValues only forwards it.
		/// </summary>
		public override string Serialize ()
		{
			StringBuilder sb = new StringBuilder(256);
			sb.Append( base.Serialize() );
			return sb.ToString();
		}
		
		override protected void RestoreValues (string s)
		{
			base.RestoreValues(s);
		}
		/// <summary>
		/// Only Burglary leads anywhere and it carries no transition data; every other action is
		/// ignored.
		/// </summary>
		public override void StartAction( BuildingAction BuildingAction ){
			switch( BuildingAction ){

				case BuildingAction.Burglary:
					BuildingStateMachine.SwitchState( BuildingStateID.Burglary, mOwner, null );
					break;
				default:
					break;
			}
		}
		
		public void StartSpruceUp( SpruceType SpruceType)
		{
			// SpruceType.Default means no choice was made, so the call does nothing and the cavern
			// stays idle.
			if(SpruceType != SpruceType.Default)
			{
				BigCavernTransitionData TransData = new BigCavernTransitionData();
				TransData.mySprucingType = SpruceType;
				BuildingStateMachine.SwitchState( BuildingStateID.SpruceUp, mOwner, TransData );
			}
		}
		
		public void StartTraining( CharacterType CharacterType)
		{
			// CharacterType.Default is treated as no choice and leaves the cavern idle; any other
			// type is passed to the Training state.
			if(CharacterType != CharacterType.Default)
			{
				BigCavernTransitionData TransData = new BigCavernTransitionData();
				TransData.myTrainingCharacter = CharacterType;
				BuildingStateMachine.SwitchState( BuildingStateID.Training, mOwner, TransData );
			}
		}
	}
	#endregion BigCavernIdleState
	#region BridgeRepairedIdleState

	/// <summary>
	/// Idle state of a repaired bridge: it removes the obstacle part, adds a separate front sprite
	/// so characters can pass between the two layers, and stops taking input.
	/// </summary>
	public class BridgeRepairedIdleState : ObstacleRemovedIdleState 
	{
		/// <summary>
		/// Owned by this state: created in EnterState, re-sorted in UpdateState and removed in
		/// CleanSprites.
		/// </summary>
		private Sprite mBridgeFrontPartSprite;
		
		public BridgeRepairedIdleState( Building Owner ) : base( Owner ) 
		{
			mBuildingStateID = BuildingStateID.Idle_BridgeRepaired;
			mBuildingStateFamilyID = BuildingStateFamilyID.Idle;
		}
		/// <summary>
		/// Writes the base data followed by a separator with no field after it; RestoreValues reads
		/// nothing beyond the base data.
		/// </summary>
		public override string Serialize ()
		{
			StringBuilder sb = new StringBuilder(256);
			sb.Append( base.Serialize() );
			sb.Append( '@' );
			return sb.ToString();
		}
		
		override protected void RestoreValues (string s)
		{
			base.RestoreValues (s);
		}
			
		public override void CleanSprites()
		{
			// The null check and reset let CleanSprites be called more than once without removing
			// the same sprite twice.
			if(mBridgeFrontPartSprite != null)
			{
				RemoveSprite(mBridgeFrontPartSprite);
				mBridgeFrontPartSprite = null;
			}
		}
		
		public override void EnterState(){
			EnterStateBaseFunction();

			ObstacleFunctionnality LocalObstacleFunctionnality = null;
			// The obstacle is destroyed only if the building has that functionality; a bridge
			// without one still gets its front sprite.
			if(BaseFunctionnality.GetThisFunctionnality<ObstacleFunctionnality>( mOwner.BuildingFunctionnality, out LocalObstacleFunctionnality) == true) {
				LocalObstacleFunctionnality.DestroyObstacle(true, false);
			}
					
			mBridgeFrontPartSprite = SpriteSet.InstanciateSprite(SpriteSheet.buildings.bridge_front, false);
			mBridgeFrontPartSprite.SetDrawLayer(2);
			// The vertical offset is the main sprite height minus the front part's height, so the
			// front part's bottom edge lines up with the bridge's bottom edge; for a 200-high
			// bridge and a 60-high front part the offset is 140.
			mOwner.SetSpritePosition(ref mBridgeFrontPartSprite, new Vector2(0, mOwner.mCurrentSprite.height - mBridgeFrontPartSprite.height)); // Set at bottom left corner
				
			// A repaired bridge takes no further input, and unselecting it keeps the selection
			// from pointing at a building that can no longer be clicked.
			mOwner.mHandleInput = false;
			
			// Remove the Building from selection if it is selected
			if(mOwner.mSelected == true)
			{
				mOwner.UnSelect();
			}
		}
		
		public override void UpdateState()
		{
			// Sort Z
			mOwner.mCurrentSprite.SetZ( -mOwner.mCurrentSprite.GetCenterPosition().y + 5);
			// The main sprite's Z follows its vertical center plus 5, and the front part keeps a
			// fixed 25 offset from it, so the two stay in the same order relative to each other
			// while characters sort between them.
			mBridgeFrontPartSprite.SetZ( mOwner.mCurrentSprite.GetZ() - 25);
		}
		
	}

	#endregion BridgeRepairedIdleState

	#region BuildingSiteIdleState

	/// <summary>
	/// Idle state of an empty building site, which waits for one of the build actions.
	/// </summary>
	public class BuildingSiteIdleState : BaseBuildingState
	{
		private BuildingInfo mUnderConstructionBuildingInfo;

		public BuildingSiteIdleState( Building Owner ) : base( Owner ){
			mBuildingStateID = BuildingStateID.Idle_BuildSite;
			mBuildingStateFamilyID = BuildingStateFamilyID.Idle;
		}

		/// <summary>
		/// Serialize this building's state
		/// </summary>
		public override string Serialize(){
			StringBuilder sb = new StringBuilder(256);
			sb.Append(base.Serialize());
			return sb.ToString();
		}
		
		/// <summary>
		/// Restore building values from a string
		/// </summary>
		/// <param name="s">Values to restore, in order of serialize</param>
		override protected void RestoreValues(string s){
			base.RestoreValues(s);
		}
		
		/// <summary>
		/// Returns the building info of the building current in construction
		/// </summary>
		/// <returns>The pending building info.</returns>
		public override BuildingInfo GetPendingBuildingInfo(){
			return mUnderConstructionBuildingInfo;
		}
		
		/// <summary>
		/// this action can be performed on this building while idling (usually characters actions on a building)
		/// </summary>
		/// <param name="Action">the action we want to do on the building (if it's one supported by this type of building)</param>
		public override void SetCharacterActionOnBuilding(Character.ActionType.CharacterAction Action){
			// Every listed Build_ action uses the same transition into Wait_Worker; only the
			// building type it carries differs.
			switch( Action ){
			
			case Character.ActionType.CharacterAction.Build_Home_1:
			case Character.ActionType.CharacterAction.Build_Home_2:
			case Character.ActionType.CharacterAction.Build_Home_3:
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
			case Character.ActionType.CharacterAction.Build_Home_4:
				StandardTransitionData TransData = new StandardTransitionData();
				TransData.myPendingAction = Action;
				// The action's numeric value is cast straight to a BuildingTypeID, so each Build_
				// action must share its value with the building type it produces.
				TransData.myPendingBuildingInfos = (BuildingTypeID)Action;
				BuildingStateMachine.SwitchState( BuildingStateID.Wait_Worker, mOwner, TransData );
				
				break;
				
			default:
				// Unsupported actions only log a warning and leave the site idle.
				Debug.LogWarning("BuildingSiteIdleState: this action [" + Action.ToString() + "] is not reconized!");
				break;
				
			}
		}
		
		public override void ExitState() {
			base.ExitState();
			// Clears the reference so the state holds no building info after it is left.
			mUnderConstructionBuildingInfo = null; // release that thing from memory
		}
	}

	#endregion BuildingSiteIdleState

	#region CrocrodileObstacleIdleState

	/// <summary>
	/// Idle state of the crocodile obstacle: it claps when a character is close, otherwise plays an
	/// alternate idle animation after a random wait, and waits for Remove_Crocodile.
	/// </summary>
	public class CrocrodileObstacleIdleState : ObstacleIdleState {
		/// <summary>
		/// Bounds for the random wait between alternate animations, passed to
		/// UnityEngine.Random.Range, which for floats can return either bound.
		/// </summary>
		private const float ALTERNATE_IDLE_MIN_WAITING_DURATION = 5;
		private const float ALTERNATE_IDLE_MAX_WAITING_DURATION = 35;
		private float mAlternateAnimWaitingTime = 0f;
		private Timer mAltenateAnimTimer = new Timer();

	public CrocrodileObstacleIdleState( Building Owner ) : base( Owner ){
			mBuildingStateID = BuildingStateID.Idle_CrocodileObstacle;
			mBuildingStateFamilyID = BuildingStateFamilyID.Idle;
		}

		public override void SetCharacterActionOnBuilding(Character.ActionType.CharacterAction Action){
			switch(Action){
			case Character.ActionType.CharacterAction.Remove_Crocodile:
				StandardTransitionData StandardTransData = new StandardTransitionData();
				StandardTransData.myPendingAction = Action;
				// The pending building type is the crocodile's own type, so the worker state knows
				// which obstacle it is removing.
				StandardTransData.myPendingBuildingInfos = mOwner.GetBuildingInfo().buildingTypeID;
				BuildingStateMachine.SwitchState( BuildingStateID.Wait_Worker, mOwner, StandardTransData );
				break;
				
			default:
				Debug.LogWarning("ObstacleIdleState doesn't support this action : " + Action.ToString());
				break;
			}
		}

		public override void BuildingActionWhenSelected(){
			// The check keeps repeated clicks from restarting the animation and sound while the
			// click animation is still playing.
			if( mOwner.mCurrentSprite.CurrentAnimPlayed != "idle_click_bottom" ) {
				// Play croco anim
				mOwner.mCurrentSprite.PlayAnim( "idle_click_bottom", false );
				mOwner.mCurrentSprite.SetAnimCompleteDelegate( new Sprite.AnimCompleteDelegate(CrocoAnimComplete) );
					
				AudioManager.PlaySFX("085_croc_select");
			}
		}

		public override void EnterState(){
			// Starts on a random idle animation and a fresh random wait before the first alternate
			// animation.
			EnterStateBaseFunction();
			mOwner.mCurrentSprite.PlayAnimRandom( "idle_bottom" );
			ResetWaitingDuration();
			mAltenateAnimTimer.startTime();
		}

		public override void UpdateState(){
			// The point tested is the sprite position shifted right by the sprite width, with a
			// radius of 1000; the clap is not restarted while it is already playing.
			if(CharacterManager.Instance().IsPositionNearAnyCharacter(mOwner.mCurrentSprite.GetPosition() + new Vector2(mOwner.mCurrentSprite.width, 0f), 1000f)
                && mOwner.mCurrentSprite.CurrentAnimPlayed != "clap_bottom") {
				AudioManager.PlaySFX( "086_croc_clap" );
				Vector2 oldReferencePointOffset = mOwner.mCurrentSprite.ReferencePointOffset;
				mOwner.mCurrentSprite.PlayAnim( "clap_bottom", false );
				// After the animation changes, the reference point offset may change too, so the
				// center is moved by the difference to keep the sprite where it was; an offset
				// going from (0,10) to (0,14) moves the center by (0,4).
				mOwner.mCurrentSprite.SetCenterPosition( mOwner.mCurrentSprite.GetCenterPosition() + (mOwner.mCurrentSprite.ReferencePointOffset - oldReferencePointOffset) );
				mOwner.mCurrentSprite.SetAnimCompleteDelegate( new Sprite.AnimCompleteDelegate(CrocoAnimComplete) );
			
			} else { // No character nearby 
				// Handle LittleAnimation
				mAltenateAnimTimer.Update();	
				// Reached only while no character is near; the wait is re-rolled before the
				// animation starts so the next alternate animation needs another full wait.
				if(mAltenateAnimTimer.getTime() >= mAlternateAnimWaitingTime) {
					// Reset timer
					ResetWaitingDuration();

					// Play anim
					Vector2 oldReferencePointOffset = mOwner.mCurrentSprite.ReferencePointOffset;
					mOwner.mCurrentSprite.PlayAnim("idle_alt1_bottom", false);
					mOwner.mCurrentSprite.SetCenterPosition( mOwner.mCurrentSprite.GetCenterPosition() + (mOwner.mCurrentSprite.ReferencePointOffset - oldReferencePointOffset) );
					mOwner.mCurrentSprite.SetAnimCompleteDelegate( new Sprite.AnimCompleteDelegate(CrocoAnimComplete) );
				}
			}
		}

		/// <summary>
		/// Called when the clap, click or alternate animation ends: it returns to a random idle
		/// animation, applies the same offset correction, and clears the delegate so looping idle
		/// animations do not call it again.
		/// </summary>
		public void CrocoAnimComplete(){
			// Switch to random idle anim
			Vector2 oldReferencePointOffset = mOwner.mCurrentSprite.ReferencePointOffset;
			mOwner.mCurrentSprite.PlayAnimRandom( "idle_bottom" );
			mOwner.mCurrentSprite.SetCenterPosition( mOwner.mCurrentSprite.GetCenterPosition() + (mOwner.mCurrentSprite.ReferencePointOffset - oldReferencePointOffset) );
			mOwner.mCurrentSprite.SetAnimCompleteDelegate( null );
		}
		
		private void ResetWaitingDuration() {
			// Picks a new wait between 5 and 35 and restarts the timer from zero, for example a
			// roll of 12.3 means the next alternate animation plays once the timer reaches 12.3.
			mAlternateAnimWaitingTime = UnityEngine.Random.Range( ALTERNATE_IDLE_MIN_WAITING_DURATION, ALTERNATE_IDLE_MAX_WAITING_DURATION );
			mAltenateAnimTimer.resetTime ();
		}
	}

	#endregion CrocrodileObstacleIdleState

	#region DefaultIdleState

	/// <summary>
	/// building Idle state, after construction and prior to any action being chosen
	/// </summary>
	public class DefaultIdleState : BaseBuildingState {

		/// <summary>
		/// Sets only the IDs; every behaviour comes from BaseBuildingState, and HouseIdleState
		/// builds on this state.
		/// </summary>
		public DefaultIdleState( Building Owner ) : base( Owner ){
			mBuildingStateID = BuildingStateID.Idle_Default;
			mBuildingStateFamilyID = BuildingStateFamilyID.Idle;
		}
	}

	#endregion DefaultIdleState

	#region EaterIdleState

	
	/// <summary>
	/// Idle state of an eater building, which reports how much of its final upgrade cost it has
	/// already eaten.
	/// </summary>
	public class EaterIdleState : BaseBuildingState {
		BuildingInfo mFinalEaterBuildingInfo;
		private EaterFunctionnality mEaterFunctionnality;
		public EaterIdleState( Building Owner ) : base( Owner )
		{
			mBuildingStateID = BuildingStateID.Idle_Eater;
			mBuildingStateFamilyID = BuildingStateFamilyID.Idle;
		}
		
		public override float GetProgress()
		{
			// Returns -1 when the functionality is missing or nothing has been eaten yet.
			if(mEaterFunctionnality != null)
			{
				int EaterValue = (mFinalEaterBuildingInfo.GoldCost + mFinalEaterBuildingInfo.StoneCost);
				int EatedValue = (mEaterFunctionnality.GetEatedStone() + mEaterFunctionnality.GetEatenGold());

				// Progress is the eaten stone and gold over the final upgrade's gold plus stone
				// cost, clamped to 0..1; a cost of 100 gold and 50 stone with 30 gold and 15 stone
				// eaten gives 45 / 150 = 0.3.
				float progressValue = Mathf.Clamp01((float)EatedValue / EaterValue);
				if(progressValue > 0f)
				{
					return progressValue;
				}
				else
				{
					return -1f;
				}
			}
			else
			{
				return -1f;
			}
		}
		
		public override void SetCharacterActionOnBuilding(Character.ActionType.CharacterAction Action){
			
			// EaterMode switches to the eater upgrade state with no transition data; other actions
			// are ignored.
			switch( Action ){
			case Character.ActionType.CharacterAction.EaterMode:
				BuildingStateMachine.SwitchState( BuildingStateID.Upgrade_Eater, mOwner, null );
				break;
			}
		}
		
		public override void EnterState() {
			base.EnterState ();
			// GetProgress depends on both fields set here, so it returns -1 until this state has
			// been entered.
			BaseFunctionnality.GetThisFunctionnality<EaterFunctionnality>( mOwner.BuildingFunctionnality, out mEaterFunctionnality );
			mFinalEaterBuildingInfo = mOwner.mBuildingInfo.FinalSpecialBuildingUpgrade;
		}
		
		public override void ExitState() {
			// Both references are cleared before the base exit so nothing from this state outlives
			// it.
			mFinalEaterBuildingInfo = null;// release that thing from memory
			mEaterFunctionnality = null;
			base.ExitState ();
			
		}
	}

	#endregion EaterIdleState

	#region EggIdleStartUpState

	/// <summary>
	/// First idle stage of an egg: a start-up timer runs, unless frozen, until the start-up
	/// duration and then hands over to Wait_Egg_Growth.
	/// </summary>
	public class EggIdleStartUpState : BaseBuildingState {
		
		/// <summary>
		/// While frozen the timer is not restarted in UpdateState, unless
		/// mTimerunfreezedUntilMature is set, which overrides the freeze.
		/// </summary>
		private bool mTimerFreezed = false;
		private bool mTimerunfreezedUntilMature = false;
		
		private float mStartUpDuration;
		private float mOverallAgingDuration;
		private Timer mStartUpTimer = new Timer();
		private EggFunctionnality mEggFunctionnnality;

		public EggIdleStartUpState ( Building Owner ) : base( Owner ) {
			mBuildingStateID = BuildingStateID.Idle_Egg_StartUp;
			mBuildingStateFamilyID = BuildingStateFamilyID.Idle;
		}

		//== Save/load methods ======================================================
		public override string Serialize ()	{
			StringBuilder sb = new StringBuilder (256);
			sb.Append (base.Serialize());
			sb.Append('@');
			// The start-up timer is saved after the base data, so RestoreValues reads it back as
			// the third '@'-separated field.
			sb.Append (mStartUpTimer.Serialize());
			return sb.ToString();
		}

		override protected void RestoreValues (string s) {
			base.RestoreValues(s);
			string[] values = s.Split(new char[] {'@'});
			// Index 2 assumes the base state's data fills the first two '@'-separated fields.
			mStartUpTimer.Deserialize(values [2]);
		}
		
		public override float GetRentProgress ()
		{
			if(mOverallAgingDuration > 0) {
				// The ratio uses the whole aging duration, not the start-up duration, so the bar
				// shows progress through the egg's full life; 30 of 120 gives 0.25, and a duration
				// of zero gives -1.
				return Mathf.Clamp01(mStartUpTimer.getTime() / mOverallAgingDuration);
			}
			return -1f;
		}
		
		public override float GetProgress() {
			if(mOverallAgingDuration > 0) {
				return Mathf.Clamp01(mStartUpTimer.getTime() / mOverallAgingDuration);
			}
			return -1f;
		}
		
		/// <summary>
		/// Stops the timer at once and marks it frozen so UpdateState will not start it again.
		/// </summary>
		public override void FreezeProgress() {
			mTimerFreezed = true;
			mStartUpTimer.stopTime();
		}
		
		/// <summary>
		/// Lets the timer run again and marks it as running until maturity; both flags are passed
		/// on to the growth state.
		/// </summary>
		public void UnfreezeProgressUntilMature() {
			mTimerunfreezedUntilMature = true;
			mTimerFreezed = false;
		}

		public void UnfreezeEgg() {
			// Clears both flags, so the next UpdateState on an accessible egg restarts the timer.
			mTimerunfreezedUntilMature = false;
			mTimerFreezed = false;
		}

		public override void SetCharacterActionOnBuilding(Character.ActionType.CharacterAction Action) {
			switch (Action){
			case Character.ActionType.CharacterAction.Harvest_Egg:
				StandardTransitionData TransData = new StandardTransitionData();
				TransData.myTransitionTimerActive = true;
				// The elapsed start-up time travels with the harvest action so a later state can
				// resume it.
				TransData.myTransitionTimerValue = mStartUpTimer.getTime();
				TransData.myPendingAction = Action;
				BuildingStateMachine.SwitchState( BuildingStateID.Wait_Priest, mOwner, TransData );
				break;
			default:
				break;
			}
		}
		
		public override void EnterState() {
			base.EnterState();
			// Both durations come from the egg functionality; without it they stay at their
			// previous values, and mOverallAgingDuration starting at zero makes the progress
			// methods return -1.
			if( BaseFunctionnality.GetThisFunctionnality<EggFunctionnality>( mOwner.BuildingFunctionnality, out mEggFunctionnnality ) ) {
				mStartUpDuration = mEggFunctionnnality.GetStartUpDuration();
				mOverallAgingDuration = mEggFunctionnnality.GetEggAgingDuration();
				// Records this state as the last valid egg state and sets the matching sprite.
				mEggFunctionnnality.LastValidEggState = this.BuildingStateID;
				mEggFunctionnnality.SetEggCurrentSprite( mBuildingStateID );
			}
			
			// Setup Timer
			if(this.mTransitionData is StandardTransitionData) {
				// Resumes the start-up timer from the value carried by the previous state instead
				// of starting over.
				StandardTransitionData LocalStdTransData = (this.mTransitionData as StandardTransitionData);
				if(LocalStdTransData.myTransitionTimerActive == true) {
					mStartUpTimer.forceTime(LocalStdTransData.myTransitionTimerValue);
				}
			}
		}
		public override void ExitState(){
			base.ExitState();
		}
		
		public override void UpdateState() {
			// Nothing advances while the building is not accessible.
			if(mOwner.IsAccessible() == false)
				return;
				
			// The timer is restarted only when it is stopped and either not frozen or unfrozen
			// until maturity.
			if(mStartUpTimer.IsTimerRunning() == false) {
				if((mTimerFreezed == false) || (mTimerunfreezedUntilMature == true))
				mStartUpTimer.startTime();
			}
				mStartUpTimer.Update();
				// Once the start-up duration is reached the egg moves to the growth wait, carrying
				// both freeze flags so that state can honour them.
				if(mStartUpTimer.getTime() >= mStartUpDuration) {
					EggTransitionData TransData = new EggTransitionData();

					TransData.myTimerFreezed = mTimerFreezed;
					TransData.myTimerUnfreezedUntilMature = mTimerunfreezedUntilMature;
					
					BuildingStateMachine.SwitchState( BuildingStateID.Wait_Egg_Growth, mOwner, TransData );

				}
			}
	}
	
	#endregion EggIdleStartUpState

	#region EmbellishIdleState
	
	/// <summary>
	/// Idle state of an embellishment, which stays functional for a set time and then asks for
	/// care.
	/// </summary>
	public class EmbellishIdleState : BaseBuildingState {
		
		/// <summary>
		/// Taken from EmbellishInfo in EnterState; the timer counts up to it in UpdateState.
		/// </summary>
		private float mFunctionnalDuration = 0f;
		private EmbellishFunctionnality mEmbellishFunctionnality;
		private Timer mFunctionnalTimer = new Timer();

		public EmbellishIdleState ( Building Owner ) : base( Owner ) {
			mBuildingStateID = BuildingStateID.Idle_Embellishment;
			mBuildingStateFamilyID = BuildingStateFamilyID.Idle;
		}

		//== Save/load methods ======================================================
		public override string Serialize ()	{
			StringBuilder sb = new StringBuilder (256);
			sb.Append (base.Serialize());
			return sb.ToString();
		}

		override protected void RestoreValues (string s) {
			base.RestoreValues(s);
		}
		public override void SetCharacterActionOnBuilding(Character.ActionType.CharacterAction Action) {
			switch (Action){
			case Character.ActionType.CharacterAction.Demolish:
				StandardTransitionData TransData = new StandardTransitionData();
				TransData.myPendingAction = Action;
				TransData.myPendingBuildingInfos = BuildingTypeID.Embelish_Site;
				BuildingStateMachine.SwitchState( BuildingStateID.Wait_Worker, mOwner, TransData );
				break;
			default:
				break;
			}
		}
		
		//== States methods ======================================================
		public override void EnterState() {
			base.EnterState();
			// The cast requires the owner's building info to be an EmbellishInfo.
			mFunctionnalDuration = ((EmbellishInfo)mOwner.mBuildingInfo).FullyFunctionnalDurationInSecond;
			mOwner.InstanciateCurrentSprite( mOwner.mBuildingInfo );
			mOwner.SetSpriteCenterPosition( ref mOwner.mCurrentSprite );
			
			// The listed types play their looping default animation; Statue, and any type not
			// listed, keeps its sprite still.
			switch( mOwner.mBuildingInfo.buildingTypeID ){
			case BuildingTypeID.EmbelishMin:
			case BuildingTypeID.Crystal:
			case BuildingTypeID.MusicalHorn:
			case BuildingTypeID.EmbelishMax:
				mOwner.mCurrentSprite.PlayAnim( "_default", true );
				break;
			case BuildingTypeID.Statue:
				break;
			}
			
			// Lets the functionality set its extra sprites to match the idle state.
			if( BaseFunctionnality.GetThisFunctionnality<EmbellishFunctionnality>( mOwner.BuildingFunctionnality, out mEmbellishFunctionnality ) ) {
				mEmbellishFunctionnality.InitSpritesCorrespondingWithState( mBuildingStateID );	
			}
			
			// Entering this state updates the joy total, since embellishments affect it.
			ResourceManager.Instance().UpdateJoyAmount();
		}
		public override void ExitState(){
			base.ExitState();
			// The complete delegate is cleared only when a sprite exists, so no animation callback
			// can reach this state after it is left.
			if(mOwner.mCurrentSprite != null)
				mOwner.mCurrentSprite.SetAnimCompleteDelegate( null );

		}

		public override void UpdateState() {
			if(mOwner.IsAccessible() == false)
				return;
				
			// The timer starts on the first accessible update and pauses while the building is not
			// accessible.
			if(mFunctionnalTimer.IsTimerRunning() == false) {
				mFunctionnalTimer.startTime();
			}
				mFunctionnalTimer.Update();
				// When the functional time has passed, the embellishment switches to
				// Wait_EmbellishNeedsCare with no transition data.
				if(mFunctionnalTimer.getTime() >= mFunctionnalDuration) {
					BuildingStateMachine.SwitchState( BuildingStateID.Wait_EmbellishNeedsCare, mOwner, null );
				}
			}
	}
	
	#endregion EmbellishIdleState

	#region HouseIdleState

	/// <summary>
	/// building Idle state, after construction and prior to any action being chosen
	/// </summary>
	public class HouseIdleState : DefaultIdleState {
		
		/// <summary>
		/// Counts time toward the next rent; its value is saved, carried through upgrade and
		/// demolish, and scaled by joy in UpdateState.
		/// </summary>
		private Timer mRentTimer = new Timer();
		/// <summary>
		/// Set false while the building is inaccessible or rent is locked, so the first update
		/// after that can restore the progress bars and restart the timer.
		/// </summary>
		private bool mIsAccessible;
		
		public HouseIdleState( Building Owner ) : base( Owner ) {
			mBuildingStateID = BuildingStateID.Idle_House;
			mBuildingStateFamilyID = BuildingStateFamilyID.Idle;
		}

		//== Save/load methods ======================================================
		public override string Serialize ()	{
			StringBuilder sb = new StringBuilder (256);
			sb.Append (base.Serialize ());
			sb.Append ('@');
			// The rent timer is saved as the third '@'-separated field, after the base data.
			sb.Append (mRentTimer.Serialize ());
			return sb.ToString();
		}
		override protected void RestoreValues (string s) {
			base.RestoreValues (s);
			string[] values = s.Split(new char[] {'@'});
			mRentTimer.Deserialize(values [2]);
		}
		
		//== rent states methods (GUI feedback purpose) ======================================================
		public override float GetProgress() {
			// Rent progress is elapsed time over the collection interval, clamped to 0..1; 30 of
			// 120 seconds gives 0.25.
			return Mathf.Clamp01(mRentTimer.getTime() / mOwner.mBuildingInfo.TimeBetweenCollectionInSeconds);
		}
		
		public override float GetRentProgress() {
			return Mathf.Clamp01(mRentTimer.getTime() / mOwner.mBuildingInfo.TimeBetweenCollectionInSeconds);
		}
		
		/// <summary>
		/// Forces the rent timer to the given time and stops it; UpdateState restarts it only on
		/// the switch from locked or inaccessible back to usable, and EnterState only when it is
		/// not running.
		/// </summary>
		public override void SetRentProgress(float Value) {
			mRentTimer.forceTime(Value);
			mRentTimer.stopTime();
		}
		
		//== Generic Character's Action ======================================================
		/// <summary>
		/// this action can be performed on this building while idling (usually characters actions on a building)
		/// </summary>
		/// <param name="Action">the action we want to do on the building (if it's one supported by this type of building)</param>
		public override void SetCharacterActionOnBuilding(Character.ActionType.CharacterAction Action){
			// The base handling runs first, then the house-specific actions below.
			base.SetCharacterActionOnBuilding(Action);
			switch( Action ){
			
			case Character.ActionType.CharacterAction.Upgrade:
				StandardTransitionData StandardTransData = new StandardTransitionData();
				StandardTransData.myPendingAction = Action;
				StandardTransData.myTransitionTimerActive = true;
				StandardTransData.myTransitionTimerValue = mRentTimer.getTime();
				// The upgrade target is the next BuildingTypeID value, so each house level must be
				// followed directly by its upgrade in the enum; the elapsed rent time is carried
				// along.
				StandardTransData.myPendingBuildingInfos = (BuildingTypeID)((int)mOwner.mBuildingInfo.buildingTypeID + 1);
				BuildingStateMachine.SwitchState( BuildingStateID.Wait_Worker, mOwner, StandardTransData );
				
				break;
			
			// Demolishing also carries the rent time and targets a BuildSite.
			case Character.ActionType.CharacterAction.Demolish:
				StandardTransitionData StandardTransDataDemolish = new StandardTransitionData();
				StandardTransDataDemolish.myPendingAction = Action;
				StandardTransDataDemolish.myTransitionTimerActive = true;
				StandardTransDataDemolish.myTransitionTimerValue = mRentTimer.getTime();
				StandardTransDataDemolish.myPendingBuildingInfos = BuildingTypeID.BuildSite;
				BuildingStateMachine.SwitchState( BuildingStateID.Wait_Worker, mOwner, StandardTransDataDemolish );
				break;
						
			}
		}
		
		//== States methods ======================================================
		public override void EnterState() {
			base.EnterState ();
			
			if( mTransitionData is StandardTransitionData ) {
				// Resumes the rent timer from a previous state when the transition data says its
				// timer value is valid.
				StandardTransitionData LocalStdTransData = (mTransitionData as StandardTransitionData);
				if(LocalStdTransData.myTransitionTimerActive == true) {
					mRentTimer.forceTime(LocalStdTransData.myTransitionTimerValue);
				}
			}
			
			if(mOwner.IsAccessible() == true) {
				mIsAccessible = true;
				// The timer starts only when the building is accessible, no rent lock is set and
				// it is not already running.
				if( (mOwner.mScenario_RentLocked == false) && (mOwner.mScenario_RentLockedAt85 == false) && !mRentTimer.IsTimerRunning() ){
					mRentTimer.startTime();	
				}
			}
		}
		
		public override void UpdateState() {
			
			// Either scenario lock marks the house as not accessible, so unlocking later goes
			// through the restart path below.
			if(mOwner.mScenario_RentLockedAt85 == true || mOwner.mScenario_RentLocked == true)
				mIsAccessible = false;
			
			if(mOwner.IsAccessible() == true && mOwner.mScenario_RentLocked == false && mOwner.mScenario_RentLockedAt85 == false) {
				// On the first usable update after being locked or inaccessible, the progress bars
				// are shown again and the timer restarted if it stopped.
				if(mIsAccessible == false) {
					mIsAccessible = true;
					mOwner.SetProgressBars(true, false);
					if(mRentTimer.IsTimerRunning() == false) {
						mRentTimer.startTime();
					}
				}
				
				// Joy speeds rent up: the joy ratio is clamped to 0..1, multiplied by the rent
				// modifier, and 1 is added; with joy 50, max joy 100 and modifier 1 the factor is
				// 1.5.
				float TimerScaleFactor = (Mathf.Clamp((float)ResourceManager.Instance().GetJoy() / (float)mOwner.mRentModifierMaxJoy, 0f, 1f) * mOwner.mRentModifier) + 1f;
				mRentTimer.ChangeScaleFactor(TimerScaleFactor);
				mRentTimer.Update();
				// The comparison is strictly greater, so rent becomes due only once the timer
				// passes the collection interval.
				if(mRentTimer.getTime() > mOwner.mBuildingInfo.TimeBetweenCollectionInSeconds) {
					BuildingStateMachine.SwitchState( BuildingStateID.Wait_Rent, mOwner, null );
				}
			}
		}
	}

	#endregion HouseIdleState

	#region MarketIdleState

	/// <summary>
	/// Idle state of a trading market: a timer runs until a deal is ready, then the market
	/// functionality is told and the building waits for the trade.
	/// </summary>
	public class MarketIdleState : BaseBuildingState {

		/// <summary>
		/// Read from MarketBuildingInfo.TimeBeforeDeal in EnterState; zero makes
		/// GetTradeAvailableProgress return 0.
		/// </summary>
		private float mWaitingForTradeDuration = 0f;
		private Timer mTradeTimer = new Timer();
		/// <summary>
		/// Remembers whether the market was accessible, so the first update after it becomes
		/// accessible can jump the timer ahead; it is saved with the timer.
		/// </summary>
		private bool mIsAccessible;
		
		private TradingMarketFunctionnality mMarketFunctionnality;
		
		public MarketIdleState( Building Owner ) : base( Owner ) {
			mBuildingStateID = BuildingStateID.Idle_Market;
			mBuildingStateFamilyID = BuildingStateFamilyID.Idle;
		}
		//== Save/load methods ======================================================
		public override string Serialize ()	{
			StringBuilder sb = new StringBuilder (256);
			sb.Append (base.Serialize ());
			sb.Append ('@');
			sb.Append (mTradeTimer.Serialize());
			sb.Append ('@');
			// The trade timer and accessibility flag are the third and fourth '@'-separated fields
			// after the base data.
			sb.Append (mIsAccessible.ToString());
			return sb.ToString();
		}
		override protected void RestoreValues (string s) {
			base.RestoreValues (s);
			string[] values = s.Split(new char[] {'@'});
			mTradeTimer.Deserialize(values [2]);
			// The text written by bool.ToString is converted back to a bool.
			mIsAccessible = (bool) TypeConverter.ConvertType (values [3], typeof (bool));
		}

		public override float GetTradeAvailableProgress()
		{
			// Guards the division; with a 60-second wait and 15 seconds elapsed the result is
			// 0.25.
			if(mWaitingForTradeDuration != 0f) {
				return Mathf.Clamp01(mTradeTimer.getTime() / mWaitingForTradeDuration);
			}
			return 0f;
		}
		public override void SetCharacterActionOnBuilding(Character.ActionType.CharacterAction Action)
		{
			switch( Action ){
			// Demolish is the only action handled; the trade timer value is carried to the worker
			// state.
			case Character.ActionType.CharacterAction.Demolish:
				StandardTransitionData StandardTransDataDemolish = new StandardTransitionData();
				StandardTransDataDemolish.myPendingAction = Action;
				
				// Save the remaining "production time"
				StandardTransDataDemolish.myTransitionTimerActive = true;
				StandardTransDataDemolish.myTransitionTimerValue = mTradeTimer.getTime();
				
				StandardTransDataDemolish.myPendingBuildingInfos = BuildingTypeID.BuildSite;
				BuildingStateMachine.SwitchState( BuildingStateID.Wait_Worker, mOwner, StandardTransDataDemolish );
				break;
						
			}
		}

		public override void EnterState() {
			base.EnterState ();
			BaseFunctionnality.GetThisFunctionnality<TradingMarketFunctionnality>( mOwner.BuildingFunctionnality, out mMarketFunctionnality );

			// The cast requires the owner's building info to be a MarketBuildingInfo.
			mWaitingForTradeDuration = ((MarketBuildingInfo) mOwner.mBuildingInfo).TimeBeforeDeal;

			if( mTransitionData is StandardTransitionData ) {
				StandardTransitionData LocalStdTransData = (mTransitionData as StandardTransitionData);
				if(LocalStdTransData.myTransitionTimerActive == true) {
					mTradeTimer.forceTime(LocalStdTransData.myTransitionTimerValue);
				}
			}
			
			// Records whether the market could be reached on entry, so UpdateState can spot it
			// becoming accessible.
			mIsAccessible = mOwner.IsAccessible();
		}
		
		public override void ExitState() {
			base.ExitState ();
			mMarketFunctionnality = null; // release that thing from memory
			
		}

		public override void UpdateState() {
			// While inaccessible the timer neither starts nor advances.
			if(mOwner.IsAccessible() == false)
				return;
				
			if(mTradeTimer.IsTimerRunning() == false) {
				mTradeTimer.startTime();
			}
			
			if(mIsAccessible == false) {
				mIsAccessible = true;
				// A market that becomes accessible again jumps to 90% of the wait; with a
				// 100-second wait the timer is set to 90 and the deal is ready 10 seconds later.
				mTradeTimer.forceTime(mWaitingForTradeDuration * 0.9f);
			}
			
			mTradeTimer.Update();
			// When the wait is over the functionality marks the trade available and updates its
			// value before the state switches to Wait_MarketTradeAvailable.
			if(mTradeTimer.getTime() >= mWaitingForTradeDuration) {
				mMarketFunctionnality.TradeAvailable();
				mMarketFunctionnality.UpdateTradeValue();
				BuildingStateMachine.SwitchState( BuildingStateID.Wait_MarketTradeAvailable, mOwner, null );
			}
		}
	}

	#endregion MarketIdleState

	#region NomadObstacleIdleState

	/// <summary>
	/// Idle state of the nomad obstacle: it plays an alternate animation with a sound after a
	/// random wait and waits for Pay_Nomad.
	/// </summary>
	public class NomadObstacleIdleState : ObstacleIdleState {
		/// <summary>
		/// The random wait between alternate animations lies between 15 and 60.
		/// </summary>
		private const float ALTERNATE_IDLE_MIN_WAITING_DURATION = 15;
		private const float ALTERNATE_IDLE_MAX_WAITING_DURATION = 60;
		private float mAlternateAnimWaitingTime = 0f;
		private Timer mAltenateAnimTimer = new Timer();

		public NomadObstacleIdleState( Building Owner ) : base( Owner ){
			mBuildingStateID = BuildingStateID.Idle_NomadObstacle;
			mBuildingStateFamilyID = BuildingStateFamilyID.Idle;
		}

		public override void SetCharacterActionOnBuilding(Character.ActionType.CharacterAction Action){
			switch(Action){
			// Paying the nomad is handed to the priest-waiting state; other actions only log a
			// warning.
			case Character.ActionType.CharacterAction.Pay_Nomad:
				StandardTransitionData StandardTransData = new StandardTransitionData();
				StandardTransData.myPendingAction = Action;
				BuildingStateMachine.SwitchState( BuildingStateID.Wait_Priest, mOwner, StandardTransData );
				break;
				
			default:
				Debug.LogWarning("NomadObstacleIdleState doesn't support this action : " + Action.ToString());
				break;
			}
		}

		public override void BuildingActionWhenSelected()
		{

			// Selecting the nomad only plays a sound and changes no state.
			AudioManager.PlaySFX("049_plant_select");
		}

		public override void EnterState(){
			EnterStateBaseFunction();
			mOwner.mCurrentSprite.PlayAnimRandom( "idle_bottom" );
			// The timer starts before the first wait is rolled, and ResetWaitingDuration then
			// restarts it from zero.
			mAltenateAnimTimer.startTime();
			ResetWaitingDuration();
		}

		public override void UpdateState()
		{
			// Unlike the crocodile, the timer here advances regardless of nearby characters.
			mAltenateAnimTimer.Update();
			if(mAltenateAnimTimer.getTime() >= mAlternateAnimWaitingTime) {
				// Mandatory else updatestate is repeated during the animation
				ResetWaitingDuration();

				// Play orch anim
				AudioManager.PlaySFX("050_plant_clap");
				// Plays the alternate animation once and registers NomadAnimComplete to go back to
				// idle when it ends.
				mOwner.mCurrentSprite.PlayAnim("idle-alt1_bottom", false);
				mOwner.mCurrentSprite.SetAnimCompleteDelegate(NomadAnimComplete);
			}
		}
		
		/// <summary>
		/// Resets waiting duration time taht will define the plant noise frequency
		/// </summary>
		private void ResetWaitingDuration() {
			mAlternateAnimWaitingTime = UnityEngine.Random.Range( ALTERNATE_IDLE_MIN_WAITING_DURATION, ALTERNATE_IDLE_MAX_WAITING_DURATION );
			mAltenateAnimTimer.resetTime ();
		}

		/// <summary>
		/// Returns to a random idle animation and clears the delegate so it is not called again by
		/// the looping idle animation.
		/// </summary>
		public void NomadAnimComplete(){
			// Switch to random idle anim
			mOwner.mCurrentSprite.PlayAnimRandom( "idle_bottom" );
			mOwner.mCurrentSprite.SetAnimCompleteDelegate( null );
		} 
	}

	#endregion NomadObstacleIdleState

	#region ObstacleIdleState

	public partial class ObstacleIdleState : BaseBuildingState {

		/// <summary>
		/// Base idle state for obstacles; the crocodile and nomad states derive from it and set
		/// their own state IDs.
		/// </summary>
		public ObstacleIdleState( Building Owner ) : base( Owner ){
			mBuildingStateID = BuildingStateID.Idle_Obstacle;
			mBuildingStateFamilyID = BuildingStateFamilyID.Idle;
		}

		/// <summary>
		/// Adds no fields, so saving and restoring only pass through the base state's data.
		/// </summary>
		public override string Serialize (){
			StringBuilder sb = new StringBuilder(256);
			sb.Append (base.Serialize());
			return sb.ToString();
		}
		
		override protected void RestoreValues (string s){
			base.RestoreValues(s);
		}
	}

	#endregion ObstacleIdleState
}
