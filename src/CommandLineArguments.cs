using System;

/// <summary>
/// The program's command line; "-nonetwork" (any number of dashes, any case) keeps the level
/// designer off the network.
/// </summary>
public static class CommandLineArguments
{
	public static string[] GetCommandLineArgs()
	{
		return Environment.GetCommandLineArgs();
	}

	public static bool isNoNetwork()
	{
		foreach (string arg in GetCommandLineArgs())
		{
			if (arg.TrimStart('-').ToLowerInvariant() == "nonetwork")
			{
				return true;
			}
		}
		return false;
	}
}
