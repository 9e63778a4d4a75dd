using UnityEngine;

public enum EggType
{
	FoodEgg, //The egg brings food
	StoneEgg, //The egg brings stone
	FastUnknownEgg, //The egg brings a random resource with faster ticks
	SlowUnknownEgg, //The egg brings a random resource with slower ticks
	/// <summary>
	/// EggTypeCount counts the real egg kinds; None sits after it so it is not counted.
	/// </summary>
	EggTypeCount,
	None
}
