using System.Collections.Generic;
using System.IO;

using UnityEngine;

/// <summary>
/// Settings shared by all profiles, saved as GameSavePath/Globals.txt. The profiles are listed
/// by name, one slot per profile index; an empty name is a free slot.
/// </summary>
public class SaveGameGlobals : SavableData
{
	/// <summary>
	/// SavableData writes every instance field, so the loaded profiles live in static fields; there
	/// is only one instance.
	/// </summary>
	private static SaveGameGlobals mInstance;
	private static Dictionary<int, SaveGameProfile> mProfiles = new Dictionary<int, SaveGameProfile>();
	private static SaveGameProfile mCurrentProfile;

	private string[] mProfileNames;
	public int CurrentProfileIndex;
	/// <summary>
	/// Indexed by GameContent.SaveGameIndex: 1 when that content is purchased.
	/// </summary>
	public int[] DLCPurchased;
	public int isFreemium;
	public int PlayerWantsGameCenter;
	public int HasRatedGame;
	public bool HiDef;
	public int MusicVolume;
	public int SoundVolume;
	public string Language;

	private SaveGameGlobals()
		: base(new WSPlayerPrefs("Globals"))
	{
	}

	public static SaveGameGlobals Instance
	{
		get
		{
			if (mInstance == null)
			{
				if (ProgressManager.Episodes.Count == 0)
				{
					// The episode constants size the saved per-level arrays; Init comes back here
					// through ProgressManager.Progress and loads the globals then.
					ProgressManager.Init();
				}
				else
				{
					mInstance = new SaveGameGlobals();
					mInstance.LoadAll();
				}
			}
			return mInstance;
		}
	}

	protected override void InitValues()
	{
		mProfileNames = new string[SaveGames.ProfileCount];
		for (int i = 0; i < mProfileNames.Length; i++)
		{
			mProfileNames[i] = string.Empty;
		}
		CurrentProfileIndex = 0;
		DLCPurchased = new int[2];
		isFreemium = ConfigSwitcher.BuildConfig.isFreemium ? 1 : 0;
		PlayerWantsGameCenter = 0;
		HasRatedGame = 0;
		HiDef = true;
		MusicVolume = 8;
		SoundVolume = 8;
		Language = "English";
	}

	private void LoadAll()
	{
		Load();
		mProfiles.Clear();
		mCurrentProfile = null;
		for (int i = 0; i < mProfileNames.Length; i++)
		{
			// A profile whose folder was deleted is dropped.
			if (mProfileNames[i] != string.Empty && File.Exists(PlatformConfig.GameSavePath + "/" + mProfileNames[i] + "/Profile.txt"))
			{
				SaveGameProfile profile = new SaveGameProfile(mProfileNames[i]);
				profile.Index = i;
				mProfiles[i] = profile;
			}
		}
		if (mProfiles.ContainsKey(CurrentProfileIndex))
		{
			mCurrentProfile = mProfiles[CurrentProfileIndex];
		}
	}

	public Dictionary<int, SaveGameProfile> Profiles
	{
		get { return mProfiles; }
	}

	public SaveGameProfile CurrentProfile
	{
		get { return mCurrentProfile; }
		set
		{
			mCurrentProfile = value;
			if (value != null)
			{
				CurrentProfileIndex = value.Index;
			}
		}
	}

	/// <summary>
	/// Also saves the current profile and its episodes, whose progress callers change before
	/// saving the globals.
	/// </summary>
	public new void Save()
	{
		for (int i = 0; i < mProfileNames.Length; i++)
		{
			mProfileNames[i] = mProfiles.ContainsKey(i) ? mProfiles[i].ProfileName : string.Empty;
		}
		base.Save();
		if (mCurrentProfile != null)
		{
			mCurrentProfile.Save();
			foreach (SaveGameProfileEpisode episode in mCurrentProfile.Episodes.Values)
			{
				episode.Save();
			}
		}
	}
}
