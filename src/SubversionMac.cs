using System.IO;

/// <summary>
/// The svn client on Mac OS: an application started from the Finder does not get the shell's
/// PATH, so the usual install places are tried first.
/// </summary>
public class SubversionMac : SubversionWin
{
	private static readonly string[] mInstallPlaces = { "/usr/local/bin/svn", "/opt/local/bin/svn", "/opt/homebrew/bin/svn", "/usr/bin/svn" };

	protected override string SvnExecutable
	{
		get
		{
			foreach (string place in mInstallPlaces)
			{
				if (File.Exists(place))
				{
					return place;
				}
			}
			return "svn";
		}
	}
}
