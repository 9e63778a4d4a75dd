/// <summary>
/// Thief tuning: steal and money-recovery timings, plus a nested four-value skin enum.
/// </summary>
public class ThiefBuildingInfo : BuildingInfo
{
	public float TimeToStealInSeconds;
	public float TimeToGetBackMoneyInSeconds;

	public enum ThiefSkin
	{
		Normal,
		Tree,
		Camel,
		None
	}
}
