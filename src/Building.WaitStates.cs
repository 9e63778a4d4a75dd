/*
 * Defines the "wait" states a Building can sit in between active phases. Each state turns an
 * incoming character action or building action into a StandardTransitionData and passes it to
 * BuildingStateMachine.SwitchState. The timed states (embellish needs-care, market trade, port
 * boat, port trade) advance a Timer in UpdateState and switch once a configured duration is
 * reached. They save that timer after the base state text, separated by '@', and can hand their
 * elapsed time forward in myTransitionTimerValue. A state receiving data with
 * myTransitionTimerActive set restores that value with forceTime on enter. WaitPriestState and
 * WaitWorkerState keep the transition data they were entered with and read it to report progress
 * and to route the next action.
 */
using System;




using System.Text;
using UnityEngine;





public partial class Building : MonoBehaviour
{
	public partial class EmbellishWaitBrokenState : BaseBuildingState
	{
		/// <summary>
		/// Only Demolish and Repair_Embellish lead anywhere, and both go to Wait_Worker. Any other
		/// action is ignored and the building stays broken.
		/// </summary>
		public override void SetCharacterActionOnBuilding(Character.ActionType.CharacterAction Action)
		{
			switch (Action)
			{
			case Character.ActionType.CharacterAction.Demolish:
			{
				StandardTransitionData transitionData = new StandardTransitionData();
				transitionData.myPendingAction = Action;
				// Demolish names Embelish_Site as the pending building type, so the worker's job
				// carries that target type along with the action.
				transitionData.myPendingBuildingInfos = BuildingTypeID.Embelish_Site;
				BuildingStateMachine.SwitchState(BuildingStateID.Wait_Worker, this.mOwner, transitionData);
				break;
			}
			case Character.ActionType.CharacterAction.Repair_Embellish:
			{
				StandardTransitionData transitionData = new StandardTransitionData();
				transitionData.myPendingAction = Action;
				// A broken embellishment passes positive infinity as its timer value, where the
				// needs-care state passes its real elapsed time for the same repair action.
				transitionData.myTransitionTimerValue = float.PositiveInfinity;
				BuildingStateMachine.SwitchState(BuildingStateID.Wait_Worker, this.mOwner, transitionData);
				break;
			}
			}
		}

		public override void EnterState()
		{
			base.EnterState();

			// The out parameter fills the field, and the sprites are only initialised when the
			// lookup reports success. UpdateState relies on the null check instead.
			if (BaseFunctionnality.GetThisFunctionnality(this.mOwner.BuildingFunctionnality, out this.mEmbellishFunctionnality))
			{
				this.mEmbellishFunctionnality.InitSpritesCorrespondingWithState(this.mBuildingStateID);
			}

			// Joy is recalculated on entry, so a building that has just broken affects the joy
			// total straight away rather than on some later refresh.
			ResourceManager.Instance().UpdateJoyAmount();
		}

		public override void UpdateState()
		{

			if (this.mEmbellishFunctionnality != null)
			{
				this.mEmbellishFunctionnality.UpdateSpritesCorrespondingWithState();
			}


			// Sprites are refreshed before the base update runs on each tick.
			base.UpdateState();
		}

		public override void ExitState()
		{
			base.ExitState();
		}
	}

	/// <summary>
	/// Counts how long an embellishment has gone without care. Once the count reaches
	/// EmbellishInfo.MalfunctionnalDurationInSecond, the building drops to Wait_EmbellishBroken. A
	/// repair requested before then sends the elapsed time on to Wait_Worker.
	/// </summary>
	public class EmbellishWaitNeedsCareState : BaseBuildingState
	{
		/// <summary>
		/// Time spent in this state, compared against mGettingWorseDuration. It is persisted by
		/// Serialize, so it survives save and load.
		/// </summary>
		private Timer mGettingWorseTimer = new Timer();
		/// <summary>
		/// Filled in EnterState from the owner's EmbellishInfo and used as the switch threshold in
		/// UpdateState.
		/// </summary>
		private float mGettingWorseDuration;

		private EmbellishFunctionnality mEmbellishFunctionnality;



		public EmbellishWaitNeedsCareState(Building Owner)
			: base(Owner)
		{
			this.mBuildingStateID = BuildingStateID.Wait_EmbellishNeedsCare;
			this.mBuildingStateFamilyID = BuildingStateFamilyID.Wait;
		}

		public override string Serialize()
		{
			StringBuilder lBuilder = new StringBuilder(256);

			lBuilder.Append(base.Serialize());

			lBuilder.Append('@');
			// The timer text is appended after the base text with one '@' separator, and
			// RestoreValues reads it back from that position.
			lBuilder.Append(mGettingWorseTimer.Serialize());
			return lBuilder.ToString();
		}

		protected override void RestoreValues(string s)
		{
			base.RestoreValues(s);

			string[] valuesInStrings = s.Split('@');
			// The timer is taken from index 2 of the '@' split. The base text must therefore split
			// into exactly two fields. One more '@' in the base part, or in the timer text, would
			// change what gets deserialized here.
			mGettingWorseTimer.Deserialize(valuesInStrings[2]);
		}


		public override void SetCharacterActionOnBuilding(Character.ActionType.CharacterAction Action)
		{
			switch (Action)
			{
			case Character.ActionType.CharacterAction.Demolish:
			{
				StandardTransitionData transitionData = new StandardTransitionData();
				transitionData.myPendingAction = Action;
				transitionData.myPendingBuildingInfos = BuildingTypeID.Embelish_Site;
				BuildingStateMachine.SwitchState(BuildingStateID.Wait_Worker, this.mOwner, transitionData);
				break;
			}
			case Character.ActionType.CharacterAction.Repair_Embellish:
			{
				StandardTransitionData transitionData = new StandardTransitionData();
				transitionData.myPendingAction = Action;
				// Unlike the broken state, this passes the real elapsed time, so the worker state
				// receives how far the decline had progressed.
				transitionData.myTransitionTimerValue = mGettingWorseTimer.getTime();
				BuildingStateMachine.SwitchState(BuildingStateID.Wait_Worker, this.mOwner, transitionData);
				break;
			}
			}
		}

		public override void EnterState()
		{
			base.EnterState();
			// Requires the owner's mBuildingInfo to be an EmbellishInfo; the 'as' cast result is
			// dereferenced directly.
			this.mGettingWorseDuration = (this.mOwner.mBuildingInfo as EmbellishInfo).MalfunctionnalDurationInSecond;


			AudioManager.PlaySFX("064_embellish_malfunction");

			if (BaseFunctionnality.GetThisFunctionnality(this.mOwner.BuildingFunctionnality, out this.mEmbellishFunctionnality))
			{
				this.mEmbellishFunctionnality.InitSpritesCorrespondingWithState(this.mBuildingStateID);
			}

			ResourceManager.Instance().UpdateJoyAmount();
		}

		public override void ExitState()
		{
			// This plays on every exit, whether the timer ran out or a repair or demolish action
			// took the building to Wait_Worker.
			AudioManager.PlaySFX("065_embellish_break");

			base.ExitState();
		}

		public override void UpdateState()
		{
			// The timer is started lazily on the first update, and only when it is not already
			// running, so an existing running count is not restarted.
			if (!this.mGettingWorseTimer.IsTimerRunning())
			{
				this.mGettingWorseTimer.startTime();
			}
			this.mGettingWorseTimer.Update();

			if (this.mEmbellishFunctionnality != null)
			{
				this.mEmbellishFunctionnality.UpdateSpritesCorrespondingWithState();
			}

			// With a duration of 30, the first update at which getTime() reaches 30 switches to
			// the broken state. No transition data is passed, so the broken state starts with
			// nothing carried over.
			if (this.mGettingWorseTimer.getTime() >= this.mGettingWorseDuration)
			{
				BuildingStateMachine.SwitchState(BuildingStateID.Wait_EmbellishBroken, this.mOwner, null);
			}
		}
	}

	/// <summary>
	/// Behaves exactly like WaitPriestState and differs only in its state ID. WaitRentState sends a
	/// Collect action here.
	/// </summary>
	public class HouseWaitPriestState : WaitPriestState
	{
		public HouseWaitPriestState(Building Owner)
			: base(Owner)
		{
			this.mBuildingStateID = BuildingStateID.Wait_HousePriest;
			this.mBuildingStateFamilyID = BuildingStateFamilyID.Wait;
		}
	}

	/// <summary>
	/// Counts up to MarketBuildingInfo.TimeBeforeDeal. When the count is reached, it marks a trade
	/// available and then re-enters itself. Priest trades and demolition hand off the elapsed time,
	/// so a returning transition can resume the count.
	/// </summary>
	public class MarketWaitTradeAvailableState : BaseBuildingState
	{
		private Timer mTradeAvailableTimer = new Timer();

		private float mTradeAvailableDuration;

		private TradingMarketFunctionnality mMarketFunctionnality;

		public MarketWaitTradeAvailableState(Building Owner)
			: base(Owner)
		{
			this.mBuildingStateID = BuildingStateID.Wait_MarketTradeAvailable;
		}

		public override string Serialize()
		{
			StringBuilder lBuilder = new StringBuilder(256);

			lBuilder.Append(base.Serialize());

			lBuilder.Append('@');
			lBuilder.Append(mTradeAvailableTimer.Serialize());
			return lBuilder.ToString();
		}

		protected override void RestoreValues(string s)
		{
			base.RestoreValues(s);

			string[] valuesInStrings = s.Split('@');
			mTradeAvailableTimer.Deserialize(valuesInStrings[2]);
		}

		/// <summary>
		/// Returns elapsed divided by duration, clamped to 0..1. For example, 45 of 90 gives 0.5,
		/// and 120 of 90 gives 1. A duration of zero (never configured) returns 0 instead of
		/// dividing.
		/// </summary>
		public override float GetTradeAvailableProgress()
		{
			if (this.mTradeAvailableDuration != 0f)
			{
				return Mathf.Clamp01(this.mTradeAvailableTimer.getTime() / this.mTradeAvailableDuration);
			}

			return 0;
		}

		/// <summary>
		/// The three priest trade levels share one path to Wait_Priest, and Demolish goes to
		/// Wait_Worker with BuildSite as the pending type. Both set myTransitionTimerActive with
		/// the elapsed time, so the market's progress travels with the data. All other actions are
		/// ignored.
		/// </summary>
		public override void SetCharacterActionOnBuilding(Character.ActionType.CharacterAction Action)
		{
			switch (Action)
			{
			case Character.ActionType.CharacterAction.PriestTrade_Level1:
			case Character.ActionType.CharacterAction.PriestTrade_Level2:
			case Character.ActionType.CharacterAction.PriestTrade_Level3:
			{
				StandardTransitionData transitionData = new StandardTransitionData();
				transitionData.myTransitionTimerActive = true;
				// WaitPriestState divides this carried value by TimeBeforeDeal to report progress.
				// If that state cancels, it passes the same data back, and EnterState here
				// restores the count.
				transitionData.myTransitionTimerValue = this.mTradeAvailableTimer.getTime();
				transitionData.myPendingAction = Action;
				BuildingStateMachine.SwitchState(BuildingStateID.Wait_Priest, this.mOwner, transitionData);
				break;
			}
			case Character.ActionType.CharacterAction.Demolish:
			{
				StandardTransitionData transitionData = new StandardTransitionData();
				transitionData.myPendingAction = Action;
				transitionData.myTransitionTimerActive = true;
				transitionData.myTransitionTimerValue = this.mTradeAvailableTimer.getTime();
				transitionData.myPendingBuildingInfos = BuildingTypeID.BuildSite;
				BuildingStateMachine.SwitchState(Building.BuildingStateID.Wait_Worker, this.mOwner, transitionData);
				break;
			}
			}
		}

		public override void EnterState()
		{
			base.EnterState();

			// The result is not checked. A null functionality simply skips the sprite and duration
			// setup below.
			Building.BaseFunctionnality.GetThisFunctionnality(this.mOwner.BuildingFunctionnality, out this.mMarketFunctionnality);

			if (this.mMarketFunctionnality != null)
			{
				// The trader sprite is created only when none exists, so repeated entries
				// (including the self-switch in UpdateState) do not create it again.
				if (this.mMarketFunctionnality.TraderSprite == null)
				{
					this.mMarketFunctionnality.InstanciateTradeSprite(1);
				}

				if (this.mOwner.mBuildingInfo is MarketBuildingInfo)
				{
					// The duration is set only when the functionality was found and the info is a
					// MarketBuildingInfo. Otherwise it keeps its previous value, which starts at
					// 0.
					this.mTradeAvailableDuration = (this.mOwner.mBuildingInfo as MarketBuildingInfo).TimeBeforeDeal;
				}
			}


			// The order matters: the timer is started first, and then any carried value overrides
			// its time. Example: cancelling a priest trade requested at 40 s returns here with
			// myTransitionTimerValue 40, and the count resumes from 40 instead of 0.
			if (!this.mTradeAvailableTimer.IsTimerRunning())
			{
				this.mTradeAvailableTimer.startTime();
			}
			if (this.mTransitionData is StandardTransitionData)
			{
				StandardTransitionData lData = this.mTransitionData as StandardTransitionData;

				if (lData.myTransitionTimerActive)
				{
					this.mTradeAvailableTimer.forceTime(lData.myTransitionTimerValue);
				}
			}
		}

		public override void UpdateState()
		{
			this.mTradeAvailableTimer.Update();

			// Reaching the duration marks the trade available and updates its value, when the
			// functionality exists. Switching to this state's own ID with null data exits and
			// re-enters it, so no carried time is forced on that entry.
			if (this.mTradeAvailableTimer.getTime() >= this.mTradeAvailableDuration)
			{
				if (this.mMarketFunctionnality != null)
				{
					this.mMarketFunctionnality.TradeAvailable();
					this.mMarketFunctionnality.UpdateTradeValue();
				}
				BuildingStateMachine.SwitchState(this.mBuildingStateID, this.mOwner, null);
			}
		}
	}

	/// <summary>
	/// Waits for a trading boat over one offer period of TimeBetweenOffersInSeconds. Near the end
	/// of the period it starts the ship, and at the end it opens a trade and moves to
	/// Wait_PortTradeAvailable.
	/// </summary>
	public class PortWaitBoatState : BaseBuildingState
	{
		private Timer mBoatTimer = new Timer();
		/// <summary>
		/// Full offer period: the point at which the trade opens.
		/// </summary>
		private float mBoatReadyToTradeDuration;
		/// <summary>
		/// The offer period minus TradingPortFunctionnality.TIME_FOR_SHIP_TO_ARRIVE: the point from
		/// which the ship is started.
		/// </summary>
		private float mBoatArrivingDuration;

		private TradingPortFunctionnality mPortFunctionnality;

		public PortWaitBoatState(Building Owner)
			: base(Owner)
		{
			this.mBuildingStateID = BuildingStateID.WaitBoat_Port;
		}

		public override string Serialize()
		{
			StringBuilder lBuilder = new StringBuilder(256);

			lBuilder.Append(base.Serialize());

			lBuilder.Append('@');
			lBuilder.Append(mBoatTimer.Serialize());
			return lBuilder.ToString();
		}

		protected override void RestoreValues(string s)
		{
			base.RestoreValues(s);

			string[] valuesInStrings = s.Split('@');
			mBoatTimer.Deserialize(valuesInStrings[2]);
		}

		public override float GetTradeAvailableProgress()
		{
			if (this.mBoatReadyToTradeDuration != 0f)
			{
				return Mathf.Clamp01(this.mBoatTimer.getTime() / this.mBoatReadyToTradeDuration);
			}

			return 0;
		}

		public override void EnterState()
		{
			base.EnterState();

			Building.BaseFunctionnality.GetThisFunctionnality(this.mOwner.BuildingFunctionnality, out this.mPortFunctionnality);

			// Requires a PortBuildingInfo, since both casts are dereferenced without a check.
			// Example: with a 120 s period and a ship constant of 20, the ship starts at 100 s and
			// the trade opens at 120 s.
			this.mBoatArrivingDuration = (this.mOwner.mBuildingInfo as PortBuildingInfo).TimeBetweenOffersInSeconds - TradingPortFunctionnality.TIME_FOR_SHIP_TO_ARRIVE;
			this.mBoatReadyToTradeDuration = (this.mOwner.mBuildingInfo as PortBuildingInfo).TimeBetweenOffersInSeconds;

			if (!this.mBoatTimer.IsTimerRunning())
			{
				this.mBoatTimer.startTime();
			}
			// As in the market state, a carried active timer value overrides the freshly started
			// timer, so a count that was handed over resumes where it left off.
			if (this.mTransitionData is StandardTransitionData)
			{
				StandardTransitionData lData = this.mTransitionData as StandardTransitionData;

				if (lData.myTransitionTimerActive)
				{
					this.mBoatTimer.forceTime(lData.myTransitionTimerValue);
				}
			}
		}

		public override void ExitState()
		{
			base.ExitState();

			// The reference is dropped on exit and looked up again by the next EnterState.
			this.mPortFunctionnality = null;

		}

		/// <summary>
		/// The timer always advances, but every visual step and both thresholds depend on the port
		/// functionality. Without it, the count runs and the state never switches.
		/// </summary>
		public override void UpdateState()
		{
			this.mBoatTimer.Update();

			if (this.mPortFunctionnality != null)
			{
				if (this.mPortFunctionnality.ShipSprite != null)
				{
					this.mPortFunctionnality.ShipSprite.Transform();
				}

				// The ready check comes first. If one update jumps past both thresholds, the trade
				// opens directly and StartShip is never called in this state.
				if (this.mBoatTimer.getTime() >= this.mBoatReadyToTradeDuration)
				{
					// The ship flag is cleared before the trade is renewed, so the arrival check
					// can start the ship again in the next cycle.
					this.mPortFunctionnality.IsShipStarted = false;
					this.mPortFunctionnality.TradeAvailable();
					this.mPortFunctionnality.RenewPortTrade();


					BuildingStateMachine.SwitchState(BuildingStateID.Wait_PortTradeAvailable, this.mOwner, null);
				}
				else if (this.mBoatTimer.getTime() >= this.mBoatArrivingDuration)
				{
					// IsShipStarted keeps StartShip to one call per cycle. Without it, the ship
					// would be restarted on every tick between the two thresholds.
					if (!this.mPortFunctionnality.IsShipStarted)
					{
						this.mPortFunctionnality.StartShip();
					}
				}
			}


		}
	}

	/// <summary>
	/// Runs while a port trade offer is open, over the same TimeBetweenOffersInSeconds period. At
	/// the end of the period it renews the trade and re-enters itself. An Exchange_Port action goes
	/// to Wait_Priest and carries the elapsed time, as in the market state.
	/// </summary>
	public class PortWaitTradeAvailableState : BaseBuildingState
	{
		private Timer mTradeAvailableTimer = new Timer();
		private float mTradeAvailableDuration;
		/// <summary>
		/// Computed with the same formula as PortWaitBoatState's arrival point: the period minus
		/// TIME_FOR_SHIP_TO_ARRIVE.
		/// </summary>
		private float mBoatDepartureDuration;

		private TradingPortFunctionnality mPortFunctionnality;

		public PortWaitTradeAvailableState(Building Owner)
			: base(Owner)
		{
			this.mBuildingStateID = BuildingStateID.Wait_PortTradeAvailable;
		}

		public override string Serialize()
		{
			StringBuilder lBuilder = new StringBuilder(256);

			lBuilder.Append(base.Serialize());

			lBuilder.Append('@');
			lBuilder.Append(this.mTradeAvailableTimer.Serialize());
			return lBuilder.ToString();
		}

		protected override void RestoreValues(string s)
		{
			base.RestoreValues(s);

			string[] valuesInStrings = s.Split('@');
			// The timer is read from index 2, matching the single '@' that Serialize appends after
			// the base text.
			this.mTradeAvailableTimer.Deserialize(valuesInStrings[2]);

		}

		public override float GetTradeAvailableProgress()
		{
			if (this.mTradeAvailableDuration != 0f)
			{
				return Mathf.Clamp01(this.mTradeAvailableTimer.getTime() / this.mTradeAvailableDuration);
			}

			return 0;
		}

		public override void SetCharacterActionOnBuilding(Character.ActionType.CharacterAction Action)
		{
			switch (Action)
			{
			case Character.ActionType.CharacterAction.Exchange_Port:
			{
				StandardTransitionData transitionData = new StandardTransitionData();
				transitionData.myTransitionTimerActive = true;
				// The elapsed offer time goes along with the action, so WaitPriestState can show
				// Exchange_Port progress. A cancel brings the time back to be forced on re-entry.
				transitionData.myTransitionTimerValue = this.mTradeAvailableTimer.getTime();
				transitionData.myPendingAction = Action;
				BuildingStateMachine.SwitchState(BuildingStateID.Wait_Priest, this.mOwner, transitionData);
				break;
			}
			}
		}

		public override void EnterState()
		{
			base.EnterState();

			Building.BaseFunctionnality.GetThisFunctionnality(this.mOwner.BuildingFunctionnality, out this.mPortFunctionnality);

			if (this.mPortFunctionnality != null)
			{
				if (this.mPortFunctionnality.TraderSprite == null)
				{
					// The trade sprite is created only if absent, because this state re-enters
					// itself at the end of each period.
					this.mPortFunctionnality.InstanciateTradeSprite(1);
				}

				if (this.mOwner.mBuildingInfo is PortBuildingInfo)
				{
					this.mTradeAvailableDuration = (this.mOwner.mBuildingInfo as PortBuildingInfo).TimeBetweenOffersInSeconds;
					// The durations are set only when the functionality and a PortBuildingInfo are
					// present. Otherwise they keep their previous values.
					this.mBoatDepartureDuration = (this.mOwner.mBuildingInfo as PortBuildingInfo).TimeBetweenOffersInSeconds - TradingPortFunctionnality.TIME_FOR_SHIP_TO_ARRIVE;
				}
			}


			if (!this.mTradeAvailableTimer.IsTimerRunning())
			{
				this.mTradeAvailableTimer.startTime();
			}
			if (mTransitionData is StandardTransitionData)
			{
				StandardTransitionData lData = this.mTransitionData as StandardTransitionData;

				if (lData.myTransitionTimerActive)
				{
					this.mTradeAvailableTimer.forceTime(lData.myTransitionTimerValue);
				}
			}
		}

		public override void ExitState()
		{
			base.ExitState();

			this.mPortFunctionnality = null;

		}

		public override void UpdateState()
		{
			if (this.mPortFunctionnality.ShipSprite != null)
			{
				// The ship sprite is advanced on every tick before the timer, so it keeps moving
				// while an offer is open.
				this.mPortFunctionnality.ShipSprite.Transform();
			}

			this.mTradeAvailableTimer.Update();

			// At the end of the period the ship flag is cleared and the trade renewed. Switching
			// to this state's own ID with null data then starts the next period through
			// EnterState.
			if (this.mTradeAvailableTimer.getTime() >= this.mTradeAvailableDuration)
			{
				if (this.mPortFunctionnality != null)
				{
					this.mPortFunctionnality.IsShipStarted = false;
					this.mPortFunctionnality.TradeAvailable();
					this.mPortFunctionnality.RenewPortTrade();
				}
				BuildingStateMachine.SwitchState(this.mBuildingStateID, this.mOwner, null);
			}
			else if (this.mTradeAvailableTimer.getTime() >= this.mBoatDepartureDuration)
			{
				if (this.mPortFunctionnality != null)
				{
					if (!this.mPortFunctionnality.IsShipStarted)
					{
						this.mPortFunctionnality.StartShip();

					}
				}

			}
		}
	}

	/// <summary>
	/// An idle treasure site that responds only to Dig_Treasure. That action sends a worker request
	/// to Wait_Worker, and every other action is ignored.
	/// </summary>
	public class TreasureWaitHarvestAvailableState : BaseBuildingState
	{
		public TreasureWaitHarvestAvailableState(Building Owner)
			: base(Owner)
		{
			this.mBuildingStateID = BuildingStateID.Wait_TreasureHarvestAvailable;
			this.mBuildingStateFamilyID = BuildingStateFamilyID.Wait;
		}

		public override void EnterState()
		{
			base.EnterState();

			// A randomised closed-idle animation is chosen on every entry.
			this.mOwner.mCurrentSprite.PlayAnimRandom("idleclosed_bottom");
		}

		public override void ExitState()
		{
			base.ExitState();
		}

		public override void SetCharacterActionOnBuilding(Character.ActionType.CharacterAction Action)
		{
			if (Action == Character.ActionType.CharacterAction.Dig_Treasure)
			{
				StandardTransitionData transitionData = new StandardTransitionData();
				transitionData.myPendingAction = Action;
				BuildingStateMachine.SwitchState(Building.BuildingStateID.Wait_Worker, this.mOwner, transitionData);
			}
		}
	}

	/// <summary>
	/// Holds a building while a character comes to finish a pending action. The
	/// StandardTransitionData it was entered with carries that action, and the action decides what
	/// progress is reported and where StartAction goes next. Markets, ports and, through
	/// HouseWaitPriestState, rent collection all pass through here.
	/// </summary>
	public class WaitPriestState : BaseBuildingState
	{
		public WaitPriestState(Building Owner)
			: base(Owner)
		{
			this.mBuildingStateID = BuildingStateID.Wait_Priest;
			this.mBuildingStateFamilyID = BuildingStateFamilyID.Wait;
			this.mIrrelevantTransitionState = true;
		}

		/// <summary>
		/// Only the base text is written. The pending action lives in the transition data rather
		/// than in a field of this class.
		/// </summary>
		public override string Serialize()
		{
			StringBuilder lBuilder = new StringBuilder(256);

			lBuilder.Append(base.Serialize());

			return lBuilder.ToString();
		}

		protected override void RestoreValues(string s)
		{
			base.RestoreValues(s);
		}

		/// <summary>
		/// Returns 1 when the pending action is Collect, meaning the rent is shown as full, and
		/// returns -1 in every other case.
		/// </summary>
		public override float GetRentProgress()
		{
			if (this.mTransitionData is StandardTransitionData)
			{
				StandardTransitionData lData = this.mTransitionData as StandardTransitionData;
				if (lData.myPendingAction == Character.ActionType.CharacterAction.Collect)
				{
					return 1;
				}
			}
			return -1;
		}

		/// <summary>
		/// The progress is frozen at the value carried in, because nothing here updates
		/// myTransitionTimerValue. Example: Exchange_Port carrying 30 with a 120 s offer period
		/// reports 0.25. The priest trade levels divide by the market's TimeBeforeDeal instead.
		/// Other actions, or data of another type, give -1.
		/// </summary>
		public override float GetTradeAvailableProgress()
		{
			if (this.mTransitionData is StandardTransitionData)
			{
				StandardTransitionData lData = this.mTransitionData as StandardTransitionData;

				if (lData.myPendingAction == Character.ActionType.CharacterAction.Exchange_Port)
				{
					// This branch requires the owner's info to be a PortBuildingInfo, since the
					// cast result is dereferenced directly.
					return Mathf.Clamp01(lData.myTransitionTimerValue / (this.mOwner.mBuildingInfo as PortBuildingInfo).TimeBetweenOffersInSeconds);
				}

				if (lData.myPendingAction == Character.ActionType.CharacterAction.PriestTrade_Level1 ||
				    lData.myPendingAction == Character.ActionType.CharacterAction.PriestTrade_Level2 ||
				    lData.myPendingAction == Character.ActionType.CharacterAction.PriestTrade_Level3)
				{
					return Mathf.Clamp01(lData.myTransitionTimerValue / (this.mOwner.mBuildingInfo as MarketBuildingInfo).TimeBeforeDeal);
				}
			}
			return -1;
		}

		public override float GetProgress()
		{
			return 0;
		}

		/// <summary>
		/// Each building action succeeds only when the carried pending action matches it. Any other
		/// combination does nothing, and the building keeps waiting.
		/// </summary>
		public override void StartAction(BuildingAction BuildingAction)
		{
			switch (BuildingAction)
			{
			case BuildingAction.Cancel:


				if (this.mTransitionData is StandardTransitionData)
				{
					StandardTransitionData lData = this.mTransitionData as StandardTransitionData;

					// Cancel returns to myTransitionFrom with the same data. A timed state that
					// set myTransitionTimerActive therefore resumes its count from the carried
					// value.
					BuildingStateMachine.SwitchState(lData.myTransitionFrom, this.mOwner, lData);
				}


				break;
			case BuildingAction.Collect:
				if (this.mTransitionData is StandardTransitionData)
				{
					StandardTransitionData lData = this.mTransitionData as StandardTransitionData;
					// The current building type is stamped into the data before Collect or
					// Destroy, so the next state receives it.
					lData.myPendingBuildingInfos = this.mOwner.mBuildingInfo.buildingTypeID;
					switch (lData.myPendingAction)
					{
					case Character.ActionType.CharacterAction.Collect:
					case Character.ActionType.CharacterAction.Collect_Smoker:
						// Only Collect and Collect_Smoker lead to the Collect family.
						BuildingStateMachine.SwitchState(BuildingStateFamilyID.Collect, this.mOwner, lData);
						break;
					}
				}
				break;
			case BuildingAction.Demolish:
				if (this.mTransitionData is StandardTransitionData)
				{
					StandardTransitionData lData = this.mTransitionData as StandardTransitionData;
					lData.myPendingBuildingInfos = this.mOwner.mBuildingInfo.buildingTypeID;

					switch (lData.myPendingAction)
					{
					case Character.ActionType.CharacterAction.Pay_Nomad:
						// Demolish here leads to the Destroy family only for a pending Pay_Nomad
						// action.
						BuildingStateMachine.SwitchState(BuildingStateFamilyID.Destroy, this.mOwner, lData);
						break;
					}
				}
				break;
			case BuildingAction.ActivatePort:
				// Passed on without checking the pending action, unlike the other cases.
				BuildingStateMachine.SwitchState(BuildingStateID.Activate_Port, mOwner, mTransitionData);
				break;
			case BuildingAction.Trade:
				// The Trade and Harvest cases expect the transition data to be a
				// StandardTransitionData, because the cast result is used without a check.
				StandardTransitionData lDat = this.mTransitionData as StandardTransitionData;
				switch (lDat.myPendingAction)
				{
				case Character.ActionType.CharacterAction.Exchange_Port:
					// Port exchanges and all three priest trade levels go to the Trade family with
					// the unchanged data.
					BuildingStateMachine.SwitchState(BuildingStateFamilyID.Trade, this.mOwner, this.mTransitionData);
					break;
				case Character.ActionType.CharacterAction.PriestTrade_Level1:
				case Character.ActionType.CharacterAction.PriestTrade_Level2:
				case Character.ActionType.CharacterAction.PriestTrade_Level3:
					BuildingStateMachine.SwitchState(BuildingStateFamilyID.Trade, this.mOwner, this.mTransitionData);
					break;
				}
				break;
			case BuildingAction.Harvest:

				StandardTransitionData LDat = this.mTransitionData as StandardTransitionData;
				switch (LDat.myPendingAction)
				{

				case Character.ActionType.CharacterAction.Harvest_Egg:

					// Only Harvest_Egg is routed, to the HarvestEgg state.
					BuildingStateMachine.SwitchState(BuildingStateID.HarvestEgg, this.mOwner, this.mTransitionData);

					break;
				default:
					break;
				}
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// Upgrade and Demolish both send a worker request to Wait_Worker. For houses, the timer
		/// value is set to the full TimeBetweenCollectionInSeconds, which is the same value
		/// WaitRentState sends for a house whose rent is ready.
		/// </summary>
		public override void SetCharacterActionOnBuilding(Character.ActionType.CharacterAction Action)
		{
			switch (Action)
			{
			case Character.ActionType.CharacterAction.Upgrade:
			{
				StandardTransitionData transitionData = new StandardTransitionData();
				transitionData.myPendingAction = Action;
				if (this.mOwner.mBuildingInfo.IsHouse)
				{
					transitionData.myTransitionTimerActive = true;
					transitionData.myTransitionTimerValue = this.mOwner.mBuildingInfo.TimeBetweenCollectionInSeconds;
					// The upgrade target is the next value after the current building type in the
					// BuildingTypeID enum. This is set only for houses, so other building types
					// send the action without a target type.
					transitionData.myPendingBuildingInfos = (this.mOwner.mBuildingInfo.buildingTypeID + 1);
				}

				BuildingStateMachine.SwitchState(Building.BuildingStateID.Wait_Worker, this.mOwner, transitionData);
				break;
			}
			case Character.ActionType.CharacterAction.Demolish:
			{
				StandardTransitionData transitionData = new StandardTransitionData();
				transitionData.myPendingAction = Action;
				if (this.mOwner.mBuildingInfo.IsHouse)
				{
					transitionData.myTransitionTimerActive = true;
					transitionData.myTransitionTimerValue = this.mOwner.mBuildingInfo.TimeBetweenCollectionInSeconds;
				}

				// Unlike the upgrade target, BuildSite is set for every building type, house or
				// not.
				transitionData.myPendingBuildingInfos = BuildingTypeID.BuildSite;
				BuildingStateMachine.SwitchState(BuildingStateID.Wait_Worker, this.mOwner, transitionData);
				break;
			}
			}

		}

		/// <summary>
		/// While a port exchange is waiting, no port state is running, so the ship sprite is
		/// advanced here instead. The functionality is looked up again on every tick.
		/// </summary>
		public override void UpdateState()
		{
			if (this.mTransitionData is StandardTransitionData)
			{
				StandardTransitionData lData = this.mTransitionData as StandardTransitionData;
				if (lData.myPendingAction == Character.ActionType.CharacterAction.Exchange_Port)
				{
					TradingPortFunctionnality lPortFunc = null;
					if (BaseFunctionnality.GetThisFunctionnality(this.mOwner.BuildingFunctionnality, out lPortFunc))
					{
						if (lPortFunc.ShipSprite != null)
						{
							lPortFunc.ShipSprite.Transform();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// The rent-ready state of a house. It always reports full rent, shows the gold icon, and turns
	/// Collect, Upgrade and Demolish into the matching waiting states.
	/// </summary>
	public class WaitRentState : BaseBuildingState
	{
		public WaitRentState(Building Owner)
			: base(Owner)
		{
			this.mBuildingStateID = BuildingStateID.Wait_Rent;
			this.mBuildingStateFamilyID = BuildingStateFamilyID.Wait;
		}

		public override string Serialize()
		{
			StringBuilder lBuilder = new StringBuilder(256);

			lBuilder.Append(base.Serialize());

			return lBuilder.ToString();
		}

		protected override void RestoreValues(string s)
		{
			base.RestoreValues(s);
		}

		public override float GetRentProgress()
		{
			return 1;
		}

		public override void SetCharacterActionOnBuilding(Character.ActionType.CharacterAction Action)
		{
			switch (Action)
			{
			case Character.ActionType.CharacterAction.Collect:
			{
				StandardTransitionData transitionData = new StandardTransitionData();
				transitionData.myPendingAction = Action;

				// Collect goes to Wait_HousePriest, whose WaitPriestState logic reports a rent
				// progress of 1 for Collect and routes the Collect action to the Collect family.
				BuildingStateMachine.SwitchState(Building.BuildingStateID.Wait_HousePriest, this.mOwner, transitionData);
				break;
			}
			case Character.ActionType.CharacterAction.Upgrade:
			{
				StandardTransitionData transitionData = new StandardTransitionData();
				transitionData.myPendingAction = Action;
				transitionData.myTransitionTimerActive = true;
				// Upgrade and Demolish carry the full collection time with the timer flag set, so
				// the collection count travels with the worker request.
				transitionData.myTransitionTimerValue = this.mOwner.mBuildingInfo.TimeBetweenCollectionInSeconds;
				// The pending type is the next BuildingTypeID value, the same rule WaitPriestState
				// uses for house upgrades.
				transitionData.myPendingBuildingInfos = (this.mOwner.mBuildingInfo.buildingTypeID + 1);
				BuildingStateMachine.SwitchState(Building.BuildingStateID.Wait_Worker, this.mOwner, transitionData);
				break;
			}
			case Character.ActionType.CharacterAction.Demolish:
			{
				StandardTransitionData transitionData = new StandardTransitionData();
				transitionData.myPendingAction = Action;
				transitionData.myTransitionTimerActive = true;
				transitionData.myTransitionTimerValue = this.mOwner.mBuildingInfo.TimeBetweenCollectionInSeconds;
				transitionData.myPendingBuildingInfos = BuildingTypeID.BuildSite;
				BuildingStateMachine.SwitchState(BuildingStateID.Wait_Worker, this.mOwner, transitionData);
				break;
			}
			}
		}

		/// <summary>
		/// Only Cancel is handled, and only when the entry data is a StandardTransitionData. The
		/// data is changed in place to show a full collection time and then sent to the Idle
		/// family.
		/// </summary>
		public override void StartAction(BuildingAction BuildingAction)
		{
			if (this.mTransitionData is StandardTransitionData)
			{
				StandardTransitionData lData = this.mTransitionData as StandardTransitionData;
				switch (BuildingAction)
				{
				case BuildingAction.Cancel:
					lData.myTransitionTimerActive = true;
					lData.myTransitionTimerValue = this.mOwner.mBuildingInfo.TimeBetweenCollectionInSeconds;
					BuildingStateMachine.SwitchState(BuildingStateFamilyID.Idle, this.mOwner, this.mTransitionData);
					break;
				}

			}
		}

		public override void EnterState()
		{
			base.EnterState();

			// The icon shows the gold that collecting will give, taken from CollectedGold.
			this.mOwner.SetIcon("icon_rent", this.mOwner.mBuildingInfo.CollectedGold.ToString(), Vector2.zero);

			AudioManager.PlaySFX("015_rent_ready");

			// Without the scenario flag, entry ends after the icon and sound, and no tutorial
			// animation is shown.
			if (this.mOwner.mScenario_DisplayClickAnimOnRent == false)
			{
				return;
			}

			// A Vector3 converted implicitly to Vector2 keeps x and y only. This places the
			// animation 100 units below the centre position with offset.
			Vector2 lVector = new Vector3(0, -100);



			//display anim



			var lAnimTuto = GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>();



			// GameObject.Find looks the animation object up by name on every entry, so a scene
			// without a "TutorialAnimation" object would fail here. The returned flag is stored on
			// the owner.
			this.mOwner.mScenario_IsTutorialAnim = lAnimTuto.DisplayTutorialAnimation(this.mOwner.GetCenterPositionWithOffset2() + lVector, this.mOwner.mScenario_AnimTypeOnRent);
		}

		public override void ExitState()
		{
			base.ExitState();

			// The rent icon added in EnterState is removed on every exit, whatever state comes
			// next.
			this.mOwner.RemoveIcon();
		}
	}

	public partial class WaitWorkerState : BaseBuildingState
	{
		/// <summary>
		/// Drives the rent and trade progress bars while the building waits for a worker.
		/// </summary>
		private Timer mContinuousTimer = new Timer();
		/// <summary>
		/// Exposed through GetPendingBuildingInfo only while the waiting action is Build.
		/// </summary>
		private BuildingInfo mPendingBuildingInfos;
		private BuildingAction mWaitingAction;
		private EmbellishFunctionnality mEmbellishFunc;

		public WaitWorkerState(Building Owner)
			: base(Owner)
		{
			this.mBuildingStateID = BuildingStateID.Wait_Worker;
			this.mBuildingStateFamilyID = BuildingStateFamilyID.Wait;
			this.mIrrelevantTransitionState = true;
		}

		public override string Serialize()
		{
			StringBuilder lBuilder = new StringBuilder(256);

			lBuilder.Append(base.Serialize());

			return lBuilder.ToString();
		}

		protected override void RestoreValues(string s)
		{
			base.RestoreValues(s);
		}

		/// <summary>
		/// Returns the pending target only for a Build wait. For upgrades, demolitions or repairs
		/// it returns null.
		/// </summary>
		public override BuildingInfo GetPendingBuildingInfo()
		{
			if (this.mWaitingAction == BuildingAction.Build)
			{
				return this.mPendingBuildingInfos;
			}
			return null;
		}

		public override float GetProgress()
		{
			return 0;
		}

		/// <summary>
		/// For a house, elapsed time is divided by the collection period and clamped. For example,
		/// 30 of 60 gives 0.5. Non-house buildings get -1.
		/// </summary>
		public override float GetRentProgress()
		{
			if (this.mOwner.mBuildingInfo.IsHouse)
			{
				return Mathf.Clamp01(this.mContinuousTimer.getTime() / this.mOwner.mBuildingInfo.TimeBetweenCollectionInSeconds);
			}
			return -1;
		}

		/// <summary>
		/// Only a Market reports trade progress, measured against TimeBeforeDeal, and every other
		/// building type gets -1. The cast relies on a Market's info being a MarketBuildingInfo.
		/// </summary>
		public override float GetTradeAvailableProgress()
		{
			if (this.mOwner.mBuildingInfo.buildingTypeID == BuildingTypeID.Market)
			{
				return Mathf.Clamp01(this.mContinuousTimer.getTime() / (this.mOwner.mBuildingInfo as MarketBuildingInfo).TimeBeforeDeal);
			}
			return -1;
		}
	}
}
