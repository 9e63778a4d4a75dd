/*
 * Static helpers over SaveGameGlobals.Instance for a fixed set of four profile slots: select the
 * current profile, delete one profile's save folder and entry, or clear all four.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public static class SaveGames
{
	public const int ProfileCount = 4;
	
	public static int GetCurrentProfile()
	{
		return SaveGameGlobals.Instance.CurrentProfile.Index;
	}
	
	public static void SetCurrentProfile(int profile)
	{
        // An unknown index clears the current profile without saving, unlike the success path
        // below, which persists the choice.
        if (!SaveGameGlobals.Instance.Profiles.ContainsKey(profile))
        {
            SaveGameGlobals.Instance.CurrentProfile = null;
            return;
        }
		
		SaveGameGlobals.Instance.CurrentProfile = SaveGameGlobals.Instance.Profiles[profile];
		SaveGameGlobals.Instance.Save();
	}
	
	public static void ClearSaveGames()
	{
		for (int i = 0; i < ProfileCount; i++)
		{
			DeleteProfile(i);
		}
	}
	
	public static void DeleteProfile(int profile)
	{
		string profileName = SaveGameGlobals.Instance.Profiles[profile].ProfileName;
		if (Directory.Exists(PlatformConfig.GameSavePath + "/" + profileName))
		{
			Directory.Delete(PlatformConfig.GameSavePath + "/" + profileName, true);
		}
		SaveGameGlobals.Instance.Profiles.Remove(profile);
	}
	
	public static void Init()
	{
	}
}
