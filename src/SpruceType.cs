/*
 * Spruce set kinds, with several zero-valued aliases.
 */
using UnityEngine;

public enum SpruceType
{
	SpruceType_None,
	
	SpruceType_FirstSet,
	SpruceType_SecondSet,
	/// <summary>
	/// All four aliases equal SpruceType_None, value zero.
	/// </summary>
	SpruceType_Caveman = SpruceType_None, SpruceType_Normal = SpruceType_None, SpruceType_UnSpruced = SpruceType_None, SpruceType_Stone = SpruceType_None,
	/// <summary>
	/// None is -1, distinct from SpruceType_None.
	/// </summary>
	Default = -1, None = Default
}
