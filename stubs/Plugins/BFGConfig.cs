// Stands in for the Big Fish Games SDK configuration: a release build with nothing stored.
public static class BFGConfig
{
	public const bool AppleDemoBuild = false;

	public static bool GetBool(string key, bool defaultValue)
	{
		return defaultValue;
	}
}
