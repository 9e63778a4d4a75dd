/// <summary>
/// Holds the ResourceTable type that some building functionalities name in a using alias.
/// </summary>
public class BuildingItemInfo
{
	public class ResourceTable
	{
	}
}
