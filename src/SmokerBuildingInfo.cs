/// <summary>
/// Smoker tuning: caps on gold kept and on gold per collect.
/// </summary>
public class SmokerBuildingInfo : BuildingInfo
{
	public int MaximumGoldKept;
	public int MaximumGoldPerCollect;
}
