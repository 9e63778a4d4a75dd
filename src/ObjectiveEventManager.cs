/// <summary>
/// Counts the level's gameplay events that objectives ask for. ObjectiveManager resets it with each
/// level. The counters are saved with the level (SceneSerializer).
/// </summary>
public class ObjectiveEventManager
{
	/// <summary>
	/// Numbered in the order Objective.GetFirstRequiredEventType tests them; BridgeRepaired is 0,
	/// which that method also returns when an objective needs no event.
	/// </summary>
	public enum ObjectiveEvent
	{
		/// <summary>
		/// EventHiddenTreasureFound and EventSaberToothFed have no member here, so GetEventCount
		/// cannot report them; only the members listed map to a counter.
		/// </summary>
		BridgeRepaired,
		RockDemolished,
		CarnivorousPlantFed,
		FoodEggProduced,
		FastEggProduced,
		SlowEggProduced,
		StoneEggProduced,
		TreasurePlantFound,
		SaberToothCleared,
		PortActivated,
		MarketDeal,
		PortDeal,
		CrocodileCleared,
		AnyEggProduced,
		XGoldFromMarket,
		XGoldFromTemple
	}

	/// <summary>
	/// Built lazily by Instance() and set back to null by Reset(), which drops every counter at
	/// once.
	/// </summary>
	static ObjectiveEventManager mInstance;

	/// <summary>
	/// Each counter starts at zero in a fresh instance; the event counters go up by one per On
	/// call, and the two gold totals by the amount passed.
	/// </summary>
	[Simple] public int EventBridgeRepaired;
	[Simple] public int EventRockDemolished;
	[Simple] public int EventCarnivorousPlantFed;
	[Simple] public int EventFoodEggProduced;
	[Simple] public int EventFastEggProduced;
	[Simple] public int EventSlowEggProduced;
	[Simple] public int EventStoneEggProduced;
	[Simple] public int EventTreasurePlantFound;
	[Simple] public int EventHiddenTreasureFound;
	[Simple] public int EventSaberToothCleared;
	[Simple] public int EventSaberToothFed;
	[Simple] public int EventPortActivated;
	[Simple] public int EventMarketDeal;
	[Simple] public int EventPortDeal;
	[Simple] public int EventCrocodileCleared;
	[Simple] public int EventAnyEggProduced;
	[Simple] public int EventXGoldFromMarket;
	[Simple] public int EventXGoldFromTemple;

	/// <summary>
	/// A reference kept from before Reset() still points at the dropped instance, so callers should
	/// fetch Instance() each time rather than store it.
	/// </summary>
	public static ObjectiveEventManager Instance()
	{
		if (mInstance == null)
		{
			mInstance = new ObjectiveEventManager();
		}
		return mInstance;
	}

	/// <summary>
	/// Drops the counters; the next Instance() starts from zero.
	/// </summary>
	public static void Reset()
	{
		mInstance = null;
	}

	/// <summary>
	/// Maps each enum member to its field; a value outside the enum, such as a cast integer, falls
	/// to the default and reads as zero. For example, after one food egg and two stone eggs,
	/// AnyEggProduced gives 3.
	/// </summary>
	public int GetEventCount(ObjectiveEvent objectiveEvent)
	{
		switch (objectiveEvent)
		{
		case ObjectiveEvent.BridgeRepaired: return EventBridgeRepaired;
		case ObjectiveEvent.RockDemolished: return EventRockDemolished;
		case ObjectiveEvent.CarnivorousPlantFed: return EventCarnivorousPlantFed;
		case ObjectiveEvent.FoodEggProduced: return EventFoodEggProduced;
		case ObjectiveEvent.FastEggProduced: return EventFastEggProduced;
		case ObjectiveEvent.SlowEggProduced: return EventSlowEggProduced;
		case ObjectiveEvent.StoneEggProduced: return EventStoneEggProduced;
		case ObjectiveEvent.TreasurePlantFound: return EventTreasurePlantFound;
		case ObjectiveEvent.SaberToothCleared: return EventSaberToothCleared;
		case ObjectiveEvent.PortActivated: return EventPortActivated;
		case ObjectiveEvent.MarketDeal: return EventMarketDeal;
		case ObjectiveEvent.PortDeal: return EventPortDeal;
		case ObjectiveEvent.CrocodileCleared: return EventCrocodileCleared;
		case ObjectiveEvent.AnyEggProduced: return EventAnyEggProduced;
		case ObjectiveEvent.XGoldFromMarket: return EventXGoldFromMarket;
		case ObjectiveEvent.XGoldFromTemple: return EventXGoldFromTemple;
		default: return 0;
		}
	}

	public void OnEventBridgeRepaired()
	{
		EventBridgeRepaired++;
	}

	public void OnEventRockDemolished()
	{
		EventRockDemolished++;
	}

	public void OnEventCarnivorousPlantFed()
	{
		EventCarnivorousPlantFed++;
	}

	/// <summary>
	/// Every typed egg also counts toward AnyEggProduced, so that total is the sum of the four
	/// typed egg counters when only these methods change them.
	/// </summary>
	public void OnEventFoodEggProduced()
	{
		EventFoodEggProduced++;
		EventAnyEggProduced++;
	}

	public void OnEventFastEggProduced()
	{
		EventFastEggProduced++;
		EventAnyEggProduced++;
	}

	public void OnEventSlowEggProduced()
	{
		EventSlowEggProduced++;
		EventAnyEggProduced++;
	}

	public void OnEventStoneEggProduced()
	{
		EventStoneEggProduced++;
		EventAnyEggProduced++;
	}

	public void OnEventTreasurePlantFound()
	{
		EventTreasurePlantFound++;
	}

	public void OnEventSaberToothCleared()
	{
		EventSaberToothCleared++;
	}

	public void OnEventPortActivated()
	{
		EventPortActivated++;
	}

	/// <summary>
	/// Counts calls, one per deal, while OnEventXGoldFromMarket sums gold amounts in its own field.
	/// </summary>
	public void OnEventMarketDeal()
	{
		EventMarketDeal++;
	}

	public void OnEventPortDeal()
	{
		EventPortDeal++;
	}

	public void OnEventCrocodileCleared()
	{
		EventCrocodileCleared++;
	}

	/// <summary>
	/// Adds the amount rather than one: deals worth 50 and 30 gold leave 80. A negative amount is
	/// added as given and lowers the total.
	/// </summary>
	public void OnEventXGoldFromMarket(int gold)
	{
		EventXGoldFromMarket += gold;
	}

	public void OnEventXGoldFromTemple(int gold)
	{
		EventXGoldFromTemple += gold;
	}
}
