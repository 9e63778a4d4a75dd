/// <summary>
/// Tuning for a decoration: how long it works and malfunctions, its repair costs, and its
/// damaged-state sprite names.
/// </summary>
public class EmbellishInfo : BuildingInfo
{
    public float FullyFunctionnalDurationInSecond;
    public float MalfunctionnalDurationInSecond;
    public float MalfunctionnalFullRepairCostInSecond;
    public float BrokenFullRepairCostInSecond;

    public string MalfunctionnalSpriteName;
    public string BrokenSpriteName;
}
