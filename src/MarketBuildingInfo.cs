/*
 * Holds market tuning: deal timing, a stone cap, three tiers of bad, best and max trade ratios,
 * three fixed trades, and DealsOrder. DealsOrder is a random ordering of the three deals, built in
 * the constructor and rebuilt on each ShuffleDeals call.
 */
using System;
using UnityEngine;

public class MarketBuildingInfo : BuildingInfo
{
	// Time before replacing the deals
	public float TimeBeforeDeal;
	public int StoneCap;

	// Deal 1
	// Percentage is between 0 and 1, 0 = 0% and 1 = 100%
	public float TradeBadStonePercentage1;
	public float TradeBadStonePercentage2;
	public float TradeBadStonePercentage3;

	public float TradeBadGoldMultiplier1;
	public float TradeBadGoldMultiplier2;
	public float TradeBadGoldMultiplier3;

	public float TradeBestStonePercentage1;
	public float TradeBestStonePercentage2;
	public float TradeBestStonePercentage3;

	public float TradeBestGoldMultiplier1;
	public float TradeBestGoldMultiplier2;
	public float TradeBestGoldMultiplier3;

	// Max buy
	public float TradeMaxStonePercentage1;
	public float TradeMaxStonePercentage2;
	public float TradeMaxStonePercentage3;

	public float TradeMaxGoldMultiplier1;
	public float TradeMaxGoldMultiplier2;
	public float TradeMaxGoldMultiplier3;

	// Fixed goal
	public int Trade_1_StoneCost;
	public int Trade_1_Gold;

	public int Trade_2_StoneCost;
	public int Trade_2_Gold;

	public int Trade_3_StoneCost;
	public int Trade_3_Gold;

	// Deal order
	public int[] DealsOrder;

	public MarketBuildingInfo()
	{
		ShuffleDeals();
	}

	public void ShuffleDeals()
	{
		// Rebuilt from scratch on each call, so the result is always some ordering of 0, 1 and 2
		// with no repeats, whatever order came before.
		DealsOrder = new int[3] {0, 1, 2};

		for (int itu = 0; itu < DealsOrder.Length; ++itu)
		{
			// Range with int bounds excludes its upper bound, so itv is 0, 1 or 2. For example,
			// itu 0 with itv 2 turns {0,1,2} into {2,1,0}.
			int itv = UnityEngine.Random.Range(0, DealsOrder.Length);

			if (itv != itu)
			{
				int itt = DealsOrder[itv];
				DealsOrder[itv] = DealsOrder[itu];
				DealsOrder[itu] = itt;
			}
		}
	}
}
