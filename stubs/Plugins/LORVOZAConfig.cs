// Stands in for the publisher SDK's ("LORVOZA") build constants: product identifiers of a release build.
public static class LORVOZAConfig
{
	public const string FreemiumProductIdentifier = "episode.main";
	public const string FirstExpansionProductIdentifier = "episode.expansion1";
	public const bool AppleDemoBuild = false;
}
