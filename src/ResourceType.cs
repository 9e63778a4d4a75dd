/// <summary>
/// Resource kinds, with None first so it is the default value zero.
/// </summary>
public enum ResourceType {
	None,
	Worker,
	Priest,
	Food,
	Stone,
	SpruceFirstSet,
	SpruceSecondSet,
	FoodEgg,
	StoneEgg,
	SlowEgg,
	FastEgg
}
