// Stands in for the Big Fish Games SDK rating prompt binding: logs only.
using UnityEngine;

public static class BFGRatingBinding
{
	public static void RateNowButton()
	{
		Debug.Log("BFG: rate now");
	}
}
