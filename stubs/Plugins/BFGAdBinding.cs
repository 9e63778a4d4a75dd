// Stands in for the Big Fish Games SDK ad banner binding: logs only.
using UnityEngine;

public static class BFGAdBinding
{
	public static void Start()
	{
		Debug.Log("BFG: ads start");
	}

	public static void Stop()
	{
		Debug.Log("BFG: ads stop");
	}
}
