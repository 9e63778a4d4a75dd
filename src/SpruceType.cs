using UnityEngine;

public enum SpruceType
{
	/// <summary>
	/// SpruceType_None is zero, the default for an unset value.
	/// </summary>
	SpruceType_None,
	
	SpruceType_FirstSet,
	SpruceType_SecondSet,
}
