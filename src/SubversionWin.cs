using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Xml.Linq;
using Debug = UnityEngine.Debug;

/// <summary>
/// RCS_Impl on the svn command-line client, run as a child process. Each call returns whether
/// svn succeeded; its error text goes to the log.
/// </summary>
public class SubversionWin : RCS_Impl
{
	/// <summary>
	/// The client found on the PATH (svn.exe on Windows).
	/// </summary>
	protected virtual string SvnExecutable
	{
		get { return "svn"; }
	}

	protected bool Run(out string output, params string[] arguments)
	{
		Process process = new Process();
		process.StartInfo.FileName = SvnExecutable;
		process.StartInfo.ArgumentList.Add("--non-interactive");
		foreach (string argument in arguments)
		{
			process.StartInfo.ArgumentList.Add(argument);
		}
		process.StartInfo.UseShellExecute = false;
		process.StartInfo.CreateNoWindow = true;
		process.StartInfo.RedirectStandardOutput = true;
		process.StartInfo.RedirectStandardError = true;
		try
		{
			process.Start();
		}
		catch (Exception e)
		{
			output = string.Empty;
			Debug.LogError("svn could not be started: " + e.Message);
			return false;
		}
		Task<string> error = process.StandardError.ReadToEndAsync();
		output = process.StandardOutput.ReadToEnd();
		process.WaitForExit();
		// Some refusals (a lock held by someone else) are only warnings.
		if (process.ExitCode != 0 || error.Result.Contains("warning:"))
		{
			Debug.LogError("svn " + string.Join(" ", arguments) + ": " + error.Result);
			return false;
		}
		return true;
	}

	protected bool Run(params string[] arguments)
	{
		string output;
		return Run(out output, arguments);
	}

	public bool Checkout(string url, string path)
	{
		return Run("checkout", url, path);
	}

	public bool Update(string path)
	{
		return Run("update", path);
	}

	public bool Commit(string path, string comment)
	{
		return Run("commit", "-m", comment, path);
	}

	public bool Lock(string path, bool steal)
	{
		return steal ? Run("lock", "--force", path) : Run("lock", path);
	}

	public bool Unlock(string path)
	{
		return Run("unlock", path);
	}

	public bool Add(string path)
	{
		return Run("add", path);
	}

	public bool Delete(string path)
	{
		return Run("delete", "--force", path);
	}

	/// <summary>
	/// A copy with history and a delete, as svn did moves before 1.8: the two halves can then be
	/// committed one at a time, as the level editor does.
	/// </summary>
	public bool Move(string source, string destination)
	{
		return Run("copy", source, destination) && Delete(source);
	}

	public bool Revert(string path)
	{
		return Run("revert", path);
	}

	/// <summary>
	/// One "name:owner" entry per locked file directly under url.
	/// </summary>
	public List<string> GetLockedFiles(string url)
	{
		List<string> lockedFiles = new List<string>();
		string output;
		if (Run(out output, "list", "--xml", url))
		{
			foreach (XElement entry in XDocument.Parse(output).Descendants("entry"))
			{
				XElement owner = entry.Element("lock") == null ? null : entry.Element("lock").Element("owner");
				if (owner != null)
				{
					lockedFiles.Add(entry.Element("name").Value + ":" + owner.Value);
				}
			}
		}
		return lockedFiles;
	}

	public int CurrentRevision(string path)
	{
		string output;
		int revision;
		if (Run(out output, "info", "--show-item", "revision", path) && int.TryParse(output.Trim(), out revision))
		{
			return revision;
		}
		return -1;
	}
}
