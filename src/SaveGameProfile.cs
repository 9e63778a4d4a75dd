using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// A player profile, saved as GameSavePath/ProfileName/Profile.txt beside its episodes'
/// files, so deleting the profile folder removes everything it owns.
/// </summary>
public class SaveGameProfile : SavableData
{
	/// <summary>
	/// SavableData writes every instance field, so the loaded episodes of each profile are kept
	/// here instead.
	/// </summary>
	private static Dictionary<SaveGameProfile, Dictionary<string, SaveGameProfileEpisode>> sEpisodes = new Dictionary<SaveGameProfile, Dictionary<string, SaveGameProfileEpisode>>();

	private string mProfileName;
	private string mCurrentEpisode;
	public int Index;

	/// <summary>
	/// "None" means no level was saved for Continue.
	/// </summary>
	public string GameSaved;
	public bool IsValidResume;
	public int GameStateLevelToLoad;
	public int GameStateEpisodeToLoad;

	public int AnimalClicks;
	public int BridgesBuilt;
	public int BuildBuildings;
	public int BuildingsDestroyed;
	public int CharactersHired;
	public int CollectJoy;
	public int CollectedMoney;
	public int CollectedMoreJoy;
	public int CollectedMoreMoney;
	public int CollectedMoreStones;
	public int CollectedStones;
	public int CrocodilesScared;
	public int HiddenTreasures;
	public int MoneySpentOnNomads;
	public int MoneyTakenFromThieves;
	public int MountUpgradesDone;
	public int NomadsPaid;
	public int PurrPurrKittyTimes;
	public int RocksDestroyed;
	public int TempleWithdrawals;
	public int ThievesStopped;
	public int TotalDeals;
	public int TreasuresOpened;
	public int[] AnimalsClicked;
	public int[] EmbelishBuilt;

	public SaveGameProfile(string profileName)
		: base(new WSPlayerPrefs(profileName + "/Profile"))
	{
		sEpisodes[this] = new Dictionary<string, SaveGameProfileEpisode>();
		mProfileName = profileName;
		Load();
		// The default episode always exists; other episodes come with their file or on first
		// use.
		SetCurrentEpisode(ProgressManager.DefaultEpisodeProductIdentifier);
		foreach (string productIdentifier in ProgressManager.Episodes.Keys)
		{
			if (System.IO.File.Exists(PlatformConfig.GameSavePath + "/" + mProfileName + "/" + productIdentifier + ".txt"))
			{
				GetEpisode(productIdentifier);
			}
		}
	}

	protected override void InitValues()
	{
		GameSaved = "None";
		IsValidResume = false;
		GameStateLevelToLoad = 0;
		GameStateEpisodeToLoad = 0;
		AnimalClicks = BridgesBuilt = BuildBuildings = BuildingsDestroyed = CharactersHired = 0;
		CollectJoy = CollectedMoney = CollectedMoreJoy = CollectedMoreMoney = CollectedMoreStones = CollectedStones = 0;
		CrocodilesScared = HiddenTreasures = MoneySpentOnNomads = MoneyTakenFromThieves = MountUpgradesDone = 0;
		NomadsPaid = PurrPurrKittyTimes = RocksDestroyed = TempleWithdrawals = ThievesStopped = TotalDeals = TreasuresOpened = 0;
		AnimalsClicked = new int[4];
		EmbelishBuilt = new int[6];
	}

	/// <summary>
	/// Renaming moves the profile's files to the folder of the new name.
	/// </summary>
	public string ProfileName
	{
		get { return mProfileName; }
		set
		{
			if (value == mProfileName)
			{
				return;
			}
			mProfileName = value;
			Preferences.Move(value + "/Profile");
			foreach (KeyValuePair<string, SaveGameProfileEpisode> episode in Episodes)
			{
				episode.Value.Preferences.Move(value + "/" + episode.Key);
			}
		}
	}

	public Dictionary<string, SaveGameProfileEpisode> Episodes
	{
		get { return sEpisodes[this]; }
	}

	public SaveGameProfileEpisode CurrentEpisode
	{
		get { return GetEpisode(mCurrentEpisode); }
	}

	public void SetCurrentEpisode(string productIdentifier)
	{
		GetEpisode(productIdentifier);
		mCurrentEpisode = productIdentifier;
	}

	private SaveGameProfileEpisode GetEpisode(string productIdentifier)
	{
		if (!Episodes.ContainsKey(productIdentifier))
		{
			Episodes[productIdentifier] = new SaveGameProfileEpisode(mProfileName, productIdentifier);
		}
		return Episodes[productIdentifier];
	}
}
