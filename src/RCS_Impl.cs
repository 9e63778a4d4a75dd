using System.Collections.Generic;

/// <summary>
/// Version-control operations for tooling; each call returns false when it does not succeed.
/// </summary>
public interface RCS_Impl
{
	// getting a working copy
	bool Checkout (string url, string path);
	// check for updates
	bool Update (string path);
	// commit modifications
	bool Commit (string path, string comment);
	
	// locking / access control
	bool Lock (string path, bool steal);
	bool Unlock (string path);
	
	// file modifications
	bool Add (string path);
	bool Delete (string path);
	bool Move (string source, string destination);
	bool Revert (string path);
	
	// informations
	List<string> GetLockedFiles (string url);
	/// <summary>
	/// Returns the revision number of the working copy at path.
	/// </summary>
	int CurrentRevision (string path);
}
