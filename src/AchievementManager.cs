/*
 * Central hub for achievements: it builds one Achievement object per AchievementID, receives game
 * events, updates the matching objects and forwards progress percentages to Game Center. Counted
 * goals go through UpdateCountAchievement, which adds to the count and reports; other events call
 * a specific object's method or ReportProgress directly. ReportAchievement records the Game Center
 * percentage before sending, and when Game Center signals a finished report,
 * OnReportAchievementFinished compares old and new percentages and queues the name of any
 * achievement that just reached 100. SaveAchievementsToProfile writes every object's state into
 * the current profile and saves it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchievementManager : MonoBehaviour 
{
    private GameObject achievementDisplayObject;
	/// <summary>
	/// Names of achievements whose Game Center percentage has just reached 100, in the order their
	/// finished reports arrived.
	/// </summary>
	private Queue<string> achievementQueue = new Queue<string>();
	/// <summary>
	/// Game Center percentage per achievement name as read just before the latest report, so a
	/// finished report can tell whether it crossed 100.
	/// </summary>
	private Dictionary<string, float> achievementProgressFromGC = new Dictionary<string, float>();

	//This dictionary holds all achievements in the game
	Dictionary<AchievementID, Achievement> AchievementList;

    /// <summary>
    /// Counting achievements read their targets from config and their counts from the current
    /// profile in their constructors, so a profile must be loaded before this runs.
    /// UpdateCountAchievement rejects IDs missing from this table with a log, while the direct
    /// indexer lookups further down throw KeyNotFoundException for them.
    /// </summary>
    void Start () 
	{
		AchievementManager me = this;
       AchievementList = new Dictionary<AchievementID,Achievement>()
        	{
           	 {AchievementID.FirstScarab, new AchievementFirstScarab()},
           	 {AchievementID.Chapter1, new AchievementChapter1()},
            	 {AchievementID.Chapter2, new AchievementChapter2()},
            	 {AchievementID.Chapter3, new AchievementChapter3()},
                {AchievementID.Chapter4, new AchievementChapter4()},
                {AchievementID.GoldChapter1, new AchievementGoldChapter1()},
                {AchievementID.GoldChapter2, new AchievementGoldChapter2()},
                {AchievementID.GoldChapter3, new AchievementGoldChapter3()},
                {AchievementID.GoldChapter4, new AchievementGoldChapter4()},
                {AchievementID.DLCCompleted, new AchievementDLCCompleted()},
                {AchievementID.DLCGold, new AchievementDLCGold()},
                {AchievementID.ClickedAllAnimals, new AchievementClickedAllAnimals()},
                {AchievementID.AnimalsClicked, new AchievementAnimalsClicked()},
                {AchievementID.CollectedMoney, new AchievementCollectedMoney()},
                {AchievementID.CollectedStones, new AchievementCollectedStones()},
                {AchievementID.CollectJoy, new AchievementCollectJoy()},
                {AchievementID.BuildBuildings, new AchievementBuildBuildings()},
                {AchievementID.BuildEveryEmbelish, new AchievementBuildEveryEmbelish()},
                {AchievementID.HiddenTreasures, new AchievementHiddenTreasures()},
                {AchievementID.NomadDLC, new AchievementNomadDLC()},
                {AchievementID.ThiefDLC, new AchievementThiefDLC()},
                {AchievementID.HalfGoldScarab, new AchievementHalfGoldScarab()},
                {AchievementID.BuildWall, new AchievementBuildWall()},
                {AchievementID.ReachGoldAmount, new AchievementReachGoldAmount()},
                {AchievementID.RocksDestroyed, new AchievementRocksDestroyed()},
                {AchievementID.NomadsPaid, new AchievementNomadsPaid()},
                {AchievementID.TreasuresOpened, new AchievementTreasuresOpened()},
                {AchievementID.ThievesStopped, new AchievementThievesStopped()},
                {AchievementID.MountUpgradesDone, new AchievementMountUpgradesDone()},
                {AchievementID.BridgesBuilt, new AchievementBridgesBuilt()},
                {AchievementID.CrocodilesScared, new AchievementCrocodilesScared()},
                {AchievementID.BuildingsDestroyed, new AchievementBuildingsDestroyed()},
                {AchievementID.BestMarketDeal, new AchievementBestMarketDeal()},
                {AchievementID.WatchedCredits, new AchievementWatchedCredits()},
                {AchievementID.ImprovedTime, new AchievementImprovedTime()},
                {AchievementID.CollectedMoreMoney, new AchievementCollectedMoreMoney()},
                {AchievementID.CollectedMoreStones, new AchievementCollectedMoreStones()},
                {AchievementID.CollectedMoreJoy, new AchievementCollectedMoreJoy()},
                {AchievementID.CharactersHired, new AchievementCharactersHired()},
                {AchievementID.MoneySpentOnNomads, new AchievementMoneySpendOnNomads()},
                {AchievementID.TotalDeals, new AchievementTotalDeals()},
                {AchievementID.TempleWithdrawals, new AchievementTempleWithdrawls()},
                {AchievementID.PurrPurrKitty, new AchievementPurrPurrKitty()},
                {AchievementID.MoneyTakenFromThieves, new AchievementMoneyTakenFromThieves()},
                {AchievementID.ThatWasClose, new AchievementThatWasClose()}
           
       	  };

		// Every finished Game Center report comes back through OnReportAchievementFinished.
		GameCenterManager.reportAchievementFinished += OnReportAchievementFinished;
	}
	
	public void Update()
	{
	}
	
	/// <summary>
	/// Adds toAdd through AddToCount, which caps the count at the target, then reports the
	/// percentage; with target 50 and count 49, adding 3 stores 50 and reports 100. An unknown or
	/// non-counting ID is only logged as an error.
	/// </summary>
	public void UpdateCountAchievement(AchievementID id, float toAdd)
	{
		if(AchievementList.ContainsKey(id))
        {
			if(AchievementList[id] is CountAchievement)
			{
				(AchievementList[id] as CountAchievement).AddToCount(toAdd);
				AchievementList[id].ReportProgress();
			}
			else
			{
				Debug.LogError(id + " is not a count achievement, please make sure you are using the right achievement or update function");
			}
		}
		else
		{
			Debug.LogError(id + " is not in the achievement list, this may be a bug, make sure it is in the achievement list");
		}
	}
	
	/// <summary>
	/// Looks up the manager by the GameObject name on each call; if none exists it creates one,
	/// adds this component and runs Start at once so the table is filled before the caller uses it.
	/// Every achievement report in these files goes through this lookup.
	/// </summary>
	public static AchievementManager Instance()
	{
	    GameObject achievementManagerObj = GameObject.Find("AchievementManager");
		if (achievementManagerObj == null)
		{
			achievementManagerObj = new GameObject("AchievementManager");
			AchievementManager achievementManagerComponent = achievementManagerObj.AddComponent<AchievementManager>();
			achievementManagerComponent.Start();
		}
		return achievementManagerObj.GetComponent<AchievementManager>();
	}
	
	public void ReportAchievement(AchievementID id, float progress)
    {
		if( ConfigSwitcher.IsShowingGameCenterDebug )
            Debug.Log("REPORTED ACHIEVEMENT ID : " + id + " PROGRESS: " + progress);

		// The old percentage must be stored before the new one is sent, or
		// OnReportAchievementFinished would compare the new value with itself.
		achievementProgressFromGC[id.ToString()] = (float)GameCenterBinding.getAchievementPercent(id.ToString());
		GameCenterBinding.reportAchievement(id.ToString(), progress);
		
		// In the editor, a report at 100 or more runs the finished handler directly, and that
		// handler queues the name whatever the percentages.
		if (ConfigSwitcher.IsUnityEditor && progress >= 100)
		{
			OnReportAchievementFinished(id.ToString());
		}
	}

    /*********TO ACHIEVEMENTS********/
    public void EventOnAnimalClicked(string animal)
    {
        (AchievementList[AchievementID.ClickedAllAnimals] as AchievementClickedAllAnimals).UpdateAchievement(animal);
        // Each click also adds one to the total-click counter, whether or not the animal name was
        // recognised above.
        UpdateCountAchievement(AchievementID.AnimalsClicked, 1);
    }

    public void SaveAchievementsToProfile()
    {
        foreach (Achievement ach in AchievementList.Values)
        {
            ach.SaveToProfile();
        }
        // The profile is saved once, after every achievement has written its state into it.
        SaveGameGlobals.Instance.CurrentProfile.Save();
    }

    public void EventOnThiefBeaten()
    {
        UpdateCountAchievement(AchievementID.ThievesStopped, 1);
    }
    
    public void EventOnRockDestroyed()
    {
        UpdateCountAchievement(AchievementID.RocksDestroyed, 1);
    }

    public void EventOnNomadPayed(Building sender)
    {
        UpdateCountAchievement(AchievementID.NomadsPaid, 1);
        // Adds the paying building's gold cost, not 1, to the money-spent total.
        UpdateCountAchievement(AchievementID.MoneySpentOnNomads, sender.GetBuildingInfo().GoldCost);
    }

    public void EventOnDealWithPort()
    {
        UpdateCountAchievement(AchievementID.TotalDeals, 1);
    }

    public void EventOnBridgeBuilt()
    {
        UpdateCountAchievement(AchievementID.BridgesBuilt, 1);
    }

    public void EventOnCrocodileScared()
    {
        UpdateCountAchievement(AchievementID.CrocodilesScared, 1);
    }

    public void EventOnWorkerOrPriestIncrease()
    {
        UpdateCountAchievement(AchievementID.CharactersHired, 1);
    }

    public void EventOnBankWithdrawal()
    {
        UpdateCountAchievement(AchievementID.TempleWithdrawals, 1);
    }

    public void EventUpgradeToCamelOrElephant()
    {
        UpdateCountAchievement(AchievementID.MountUpgradesDone, 1);
    }

    public void EventOnBuildingsBuilt()
    {
        UpdateCountAchievement(AchievementID.BuildBuildings, 1);
    }

    public void OnEmbelishBuilt(BuildingTypeID ID)
    {
        (AchievementList[AchievementID.BuildEveryEmbelish] as AchievementBuildEveryEmbelish).UpdateAchievement(ID);
    }

    public void EventOnTreasureOpened(Building sender)
    {
        UpdateCountAchievement(AchievementID.TreasuresOpened, 1);
    }

    public void EventOnGoldIncrease(int gold, int TotalGold)
    {
        UpdateCountAchievement(AchievementID.CollectedMoney, gold);
        // The same gain feeds both money counters; the running total, not the gain, goes to the
        // reach-amount achievement.
        UpdateCountAchievement(AchievementID.CollectedMoreMoney, gold);
        (AchievementList[AchievementID.ReachGoldAmount] as AchievementReachGoldAmount).UpdateAmount(TotalGold);
    }

    public void EventOnStonesIncrease(int stones)
    {
        UpdateCountAchievement(AchievementID.CollectedStones, stones);
        UpdateCountAchievement(AchievementID.CollectedMoreStones, stones);
    }

    public void EventOnJoyUpdate(int joy)
    {
        UpdateCountAchievement(AchievementID.CollectJoy, joy);
        UpdateCountAchievement(AchievementID.CollectedMoreJoy, joy);
    }

    public void EventOnBuildingDestroyed(Building sender)
    {
        // Only ordinary buildings count: decorations and obstacles are skipped.
        if (!sender.GetBuildingInfo().IsEmbelish && sender.GetBuildingInfo().IsObstacle == false)
            UpdateCountAchievement(AchievementID.BuildingsDestroyed, 1);
    }

    /// <summary>
    /// A new scarab can change every gold-based achievement, so each is asked to report again;
    /// FirstScarab recounts all gold flags from the profile.
    /// </summary>
    public void EventOnScarabObtained()
    {
        AchievementList[AchievementID.FirstScarab].ReportProgress();
        AchievementList[AchievementID.GoldChapter1].ReportProgress();
        AchievementList[AchievementID.GoldChapter2].ReportProgress();
        AchievementList[AchievementID.GoldChapter3].ReportProgress();
        AchievementList[AchievementID.GoldChapter4].ReportProgress();
        AchievementList[AchievementID.DLCGold].ReportProgress();
        AchievementList[AchievementID.HalfGoldScarab].ReportProgress();
    }

    /// <summary>
    /// The achievement fires only when goldtime minus time lies between 0 and the configured
    /// seconds, exclusive of the upper bound.
    /// </summary>
    public void EventOnGotGold(int time, int goldtime)
    {
        (AchievementList[AchievementID.ThatWasClose] as AchievementThatWasClose).TryBeatingAchieve(time, goldtime);
    }

    /// <summary>
    /// Chapter achievements rescan the saved completed levels here, so the level must already be
    /// marked completed in the profile when this is called.
    /// </summary>
    public void EventOnLevelCompleted()
    {
        AchievementList[AchievementID.Chapter1].ReportProgress();
        AchievementList[AchievementID.Chapter2].ReportProgress();
        AchievementList[AchievementID.Chapter3].ReportProgress();
        AchievementList[AchievementID.Chapter4].ReportProgress();
        AchievementList[AchievementID.DLCCompleted].ReportProgress();
        AchievementList[AchievementID.NomadDLC].ReportProgress();
        AchievementList[AchievementID.ThiefDLC].ReportProgress();
    }

    public void OnEventStartedMarketDeal(bool isbiggest)
    {
        (AchievementList[AchievementID.BestMarketDeal] as AchievementBestMarketDeal).BestDealStarted(isbiggest);
    }

    public void EventOnMarketTradeDone(Building sender)
    {
        (AchievementList[AchievementID.BestMarketDeal] as AchievementBestMarketDeal).ReportProgress();
        // Market trades add to the same total-deals counter as port deals.
        UpdateCountAchievement(AchievementID.TotalDeals, 1);
    }

    public void EventOnWatchedCredits()
    {
        AchievementList[AchievementID.WatchedCredits].ReportProgress();
    }

    public void EventOnBeatTime()
    {
        AchievementList[AchievementID.ImprovedTime].ReportProgress();
    }

    public void EventOnKittyPurr()
    {
        UpdateCountAchievement(AchievementID.PurrPurrKitty, 1);
    }

    public void EventOnThiefMoneyTaken(int money)
    {
        // The whole amount is added, so the total grows by the money taken, capped at its target.
        UpdateCountAchievement(AchievementID.MoneyTakenFromThieves, money);
    }
    
	/// <summary>
	/// Queues a name only on the report that moves it from below 100 to 100 or more: a stored 80
	/// followed by 100 queues it, 100 followed by 100 does not. Names never seen before start from
	/// 0, and in the editor every finished report is queued.
	/// </summary>
	private void OnReportAchievementFinished(string achievementName)
	{
		if ( !achievementProgressFromGC.ContainsKey(achievementName) )
		{
			achievementProgressFromGC[achievementName] = 0;
		}
		
		var oldProgress = achievementProgressFromGC[achievementName];
		var newProgress = GameCenterBinding.getAchievementPercent(achievementName);
		
		achievementProgressFromGC[achievementName] = (float)newProgress;
		
		if ((oldProgress < 100 && newProgress >= 100) || ConfigSwitcher.IsUnityEditor)
		{
			achievementQueue.Enqueue(achievementName);
		}
	}
}
