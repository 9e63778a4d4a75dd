// Stands in for the Big Fish Games SDK splash/more-games binding: logs only.
using UnityEngine;

public static class BFGSplashBinding
{
	public static void StartSplash()
	{
		Debug.Log("BFG: splash");
	}
}
