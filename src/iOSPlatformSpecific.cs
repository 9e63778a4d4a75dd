/*
 * On Awake, destroys its GameObject unless platformRatio equals PlatformConfig.Ratio; if it
 * matches, removes only itself.
 */
using UnityEngine;

public class iOSPlatformSpecific : MonoBehaviour
{
	public PlatformConfig.PlatformRatio platformRatio;
	private void Awake()
	{
		if (platformRatio == PlatformConfig.Ratio)
		{
			Destroy(this);
		}
		else
		{
			Destroy(this.gameObject);
		}
	}
}
