/// <summary>
/// Port tuning: gold activation cost plus activation, exchange and offer-interval timings.
/// </summary>
public class PortBuildingInfo : BuildingInfo
{
	public int ActivationCostInGold;

	public float TimeToActivateInSeconds;
	public float TimeToExchangeInSeconds;

	public float TimeBetweenOffersInSeconds;
}
