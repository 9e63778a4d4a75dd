using UnityEngine;

/// <summary>
/// Three stone deals. Each deal has a base version, a FirstSet version and a SecondSet version, and
/// each version has four fields: time, gold cost, stone gained and workers required.
/// </summary>
public class QuarryBuildingInfo : BuildingInfo
{
	// Deal 1
	public float Trade_1_TimeInSecond;
	public int Trade_1_GoldCost;
	public int Trade_1_Stone;
	public int Trade_1_Required_Worker;

	// Deal 2
	public float Trade_2_TimeInSecond;
	public int Trade_2_GoldCost;
	public int Trade_2_Stone;
	public int Trade_2_Required_Worker;

	// Deal 3
	public float Trade_3_TimeInSecond;
	public int Trade_3_GoldCost;
	public int Trade_3_Stone;
	public int Trade_3_Required_Worker;

	// Deal 1 Big Cavern First Level
	public float Trade_1_FirstSet_TimeInSecond;
	public int Trade_1_FirstSet_GoldCost;
	public int Trade_1_FirstSet_Stone;
	public int Trade_1_FirstSet_Required_Worker;

	// Deal 2 Big Cavern First Level
	public float Trade_2_FirstSet_TimeInSecond;
	public int Trade_2_FirstSet_GoldCost;
	public int Trade_2_FirstSet_Stone;
	public int Trade_2_FirstSet_Required_Worker;

	// Deal 3 Big Cavern First Level
	public float Trade_3_FirstSet_TimeInSecond;
	public int Trade_3_FirstSet_GoldCost;
	public int Trade_3_FirstSet_Stone;
	public int Trade_3_FirstSet_Required_Worker;

	// Deal 1 Big Cavern Second Level
	public float Trade_1_SecondSet_TimeInSecond;
	public int Trade_1_SecondSet_GoldCost;
	public int Trade_1_SecondSet_Stone;
	public int Trade_1_SecondSet_Required_Worker;

	// Deal 2 Big Cavern Second Level
	public float Trade_2_SecondSet_TimeInSecond;
	public int Trade_2_SecondSet_GoldCost;
	public int Trade_2_SecondSet_Stone;
	public int Trade_2_SecondSet_Required_Worker;

	// Deal 3 Big Cavern Second Level
	public float Trade_3_SecondSet_TimeInSecond;
	public int Trade_3_SecondSet_GoldCost;
	public int Trade_3_SecondSet_Stone;
	public int Trade_3_SecondSet_Required_Worker;
}
