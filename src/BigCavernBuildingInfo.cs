/// <summary>
/// Hiring and set upgrade data. FirstSet and SecondSet relate to the FirstSet and SecondSet trade
/// variants in QuarryBuildingInfo.
/// </summary>
public class BigCavernBuildingInfo : BuildingInfo
{
	// Hire data
	public int MaximumPriest;
	public int MaximumWorker;

	public float HirePriestTimeInSecond;
	public float HireWorkerTimeInSecond;

	public int HirePriestCost;
	public int HireWorkerCost;

	// First Set Cost
	public int FirstSetCost;

	// Second Set Cost
	public int SecondSetCost;

	// Sprucing
	public float TimeToSpruceToFirstSet;
	public float TimeToSpruceToSecondSet;
}
