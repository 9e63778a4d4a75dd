/*
 * Forwards version-control operations to an implementation chosen by platform. Instance builds a
 * new SubversionMac or SubversionWin object on every access, for the macOS and Windows editor or
 * player respectively. Any other platform logs an error and gets null, so each wrapper below needs
 * one of those platforms.
 */
using System.Collections.Generic;
using UnityEngine;

public static class RCS
{
	/// <summary>
	/// Nothing is cached, so each wrapper call constructs a fresh implementation object.
	/// </summary>
	public static RCS_Impl Instance
	{
		get
		{
			if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
			{
				return new SubversionMac();
			}
			else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
			{
				return new SubversionWin();
			}
			else
			{
				Debug.LogError("Unsupported platform for " + Application.platform.ToString());
				return null;
			}
		}
	}

	public static bool Checkout(string url, string path)
	{
		return Instance.Checkout(url, path);
	}

	public static bool Update(string path)
	{
		return Instance.Update(path);
	}

	/// <summary>
	/// Commits with an empty comment.
	/// </summary>
	public static bool Commit(string path)
	{
		return Commit(path, string.Empty);
	}

	public static bool Commit(string path, string comment)
	{
		return Instance.Commit(path, comment);
	}

	/// <summary>
	/// Locks with steal set to false.
	/// </summary>
	public static bool Lock(string path)
	{
		return Lock(path, false);
	}

	public static bool Lock(string path, bool steal)
	{
		return Instance.Lock(path, steal);
	}

	public static bool Unlock(string path)
	{
		return Instance.Unlock(path);
	}

	public static bool Add(string path)
	{
		return Instance.Add(path);
	}

	public static bool Delete(string path)
	{
		return Instance.Delete(path);
	}

	public static bool Move(string source, string destination)
	{
		return Instance.Move(source, destination);
	}

	public static bool Revert(string path)
	{
		return Instance.Revert(path);
	}

	public static List<string> GetLockedFiles(string url)
	{
		return Instance.GetLockedFiles(url);
	}

	public static int CurrentRevision(string path)
	{
		return Instance.CurrentRevision(path);
	}
}
