// Stands in for the publisher SDK's ("LORVOZA") dashboard binding: logs only.
using UnityEngine;

public static class LORVOZADashboardBinding
{
	public static void Init()
	{
		Debug.Log("LORVOZA: dashboard init");
	}
}
