/*
 * Reads an orientation code from a native function on the iPhone player and maps it to
 * DeviceOrientation; other platforms always get Unknown.
 */
using UnityEngine;
using System.Runtime.InteropServices; // for DLLImport
using System.Security; // for SecurityCritical

public class OrientationBinding
{
	
	#region External functions
	
	/// <summary>
	/// The __Internal name binds to a function linked into the player itself, so the call is made
	/// only after the platform check.
	/// </summary>
	[DllImport ("__Internal")]
	private static extern int _Orientation();
	
	#endregion
	
	#region Properties
	
	public static DeviceOrientation applicationOrientation
	{
		[SecurityCritical]
		get
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// Codes 0 to 3 map to fixed orientations; any other code falls through to Unknown.
				switch (_Orientation())
				{
					case 0:
						return DeviceOrientation.Portrait;
						
					case 1:
						return DeviceOrientation.PortraitUpsideDown;
						
					case 2:
						return DeviceOrientation.LandscapeRight;
						
					case 3:
						return DeviceOrientation.LandscapeLeft;
				}
			}
			return DeviceOrientation.Unknown;
		}
	}
	
	#endregion
}
