using System;
using UnityEngine;

public class GraphicUtils
{
    /**
	 * Returns true if the current renderer backend is Direct3D-like, false otherwise.
	 * @return
	 */
	public static bool IsDirect3D {
		get {
            bool yes = true;
			// Device version strings that begin with "Direct" count as Direct3D.
			return SystemInfo.graphicsDeviceVersion.StartsWith("Direct") == (yes);
		}
	}
}
