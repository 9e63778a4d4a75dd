using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The level editor's version-control tasks on the levels and road masks working copy (./SVN),
/// through the RCS facade. Each call reports its outcome in message.
/// </summary>
public static class SVNUtils
{
	/// <summary>
	/// The environment setting that names the repository of levels and configs. Without it the
	/// repository is SVNRepository in the current directory, on this machine.
	/// </summary>
	public const string RepositorySetting = "SVN_LEVELS_URL";

	public static string RepositoryUrl
	{
		get
		{
			string url = Environment.GetEnvironmentVariable(RepositorySetting);
			return string.IsNullOrEmpty(url) ? "file://" + Path.GetFullPath("SVNRepository") : url;
		}
	}

	public static string WorkingCopy
	{
		get { return Environment.CurrentDirectory + "/SVN"; }
	}

	/// <summary>
	/// The level's file in the working copy.
	/// </summary>
	public static string LevelPath(int level)
	{
		return Environment.CurrentDirectory + ConfigSwitcher.LevelsLocalSvnDirectory + level + ".txt";
	}

	private static string RoadPath(int level)
	{
		return Environment.CurrentDirectory + ConfigSwitcher.RoadsLocalSvnDirectory + level + ".png";
	}

	private static bool Report(bool success, string task, out string message)
	{
		message = task + (success ? " succeeded" : " failed");
		return success;
	}

	public static bool CheckoutSvnDatas(out string message)
	{
		return Report(RCS.Checkout(RepositoryUrl, WorkingCopy), "Checkout of " + RepositoryUrl, out message);
	}

	public static bool UpdateSvnDatas(out string message)
	{
		return Report(RCS.Update(WorkingCopy), "Update of " + WorkingCopy, out message);
	}

	/// <summary>
	/// message lists the locked level files, one "file:owner" per line.
	/// </summary>
	public static bool GetLockedFiles(out string message)
	{
		List<string> lockedFiles = RCS.GetLockedFiles(RepositoryUrl + "/Levels");
		message = string.Join("\n", lockedFiles.ToArray());
		return true;
	}

	public static bool AddLevel(int level, out string message)
	{
		return Report(RCS.Add(LevelPath(level)), "Add of level " + level, out message);
	}

	public static bool AddRoad(int level, out string message)
	{
		return Report(RCS.Add(RoadPath(level)), "Add of road " + level, out message);
	}

	public static bool DeleteLevel(int level, out string message)
	{
		return Report(RCS.Delete(LevelPath(level)), "Delete of level " + level, out message);
	}

	public static bool DeleteRoad(int level, out string message)
	{
		return Report(RCS.Delete(RoadPath(level)), "Delete of road " + level, out message);
	}

	public static bool CommitLevel(int level, out string message, string comment)
	{
		return Report(RCS.Commit(LevelPath(level), comment), "Commit of level " + level, out message);
	}

	public static bool CommitRoad(int level, out string message, string comment)
	{
		return Report(RCS.Commit(RoadPath(level), comment), "Commit of road " + level, out message);
	}

	public static bool MoveFile(string source, string destination, out string message)
	{
		return Report(RCS.Move(source, destination), "Move of " + source + " to " + destination, out message);
	}

	public static bool LockLevel(int level, bool steal, out string message)
	{
		return Report(RCS.Lock(LevelPath(level), steal), (steal ? "Steal of the lock on level " : "Lock of level ") + level, out message);
	}

	public static bool UnlockLevel(int level, out string message)
	{
		return Report(RCS.Unlock(LevelPath(level)), "Unlock of level " + level, out message);
	}

	public static bool RevertLevel(int level, out string message)
	{
		return Report(RCS.Revert(LevelPath(level)), "Revert of level " + level, out message);
	}
}
