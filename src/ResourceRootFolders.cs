/// <summary>
/// Asset folder prefixes per platform, tried in order by AssetLoader: the platform's own folder
/// first, then the folder shared by every platform.
/// </summary>
public static class ResourceRootFolders
{
	public static readonly string[] WindowsTool = { "Platform/WindowsTool", "Platform/Common" };
	public static readonly string[] PCMac = { "Platform/PCMac", "Platform/Common" };
	public static readonly string[] PCMacLowDef = { "Platform/PCMacLowDef", "Platform/Common" };
	public static readonly string[] Web = { "Platform/Web", "Platform/Common" };
	public static readonly string[] iOSiPad = { "Platform/iOSiPad", "Platform/Common" };
	public static readonly string[] iOSHiDef = { "Platform/iOSHiDef", "Platform/Common" };
	public static readonly string[] iOSLowDef = { "Platform/iOSLowDef", "Platform/Common" };
}
