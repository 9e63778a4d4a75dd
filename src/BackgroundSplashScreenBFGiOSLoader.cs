/*
 * When not on PC or Mac, instantiates a prefab loaded by resource path on Awake and renames the
 * copy.
 */
using UnityEngine;

public class BackgroundSplashScreenBFGiOSLoader : MonoBehaviour 
{
	private void Awake()
	{
		if (!PlatformConfig.IsPCMac)
		{
			GameObject gameObject = Instantiate(AssetLoader.Load<GameObject>("Prefabs/BackgroundSplashScreenLORVOZA")) as GameObject;
			gameObject.name = "BackgroundSplashScreenLORVOZA";
		}
	}
}
