using UnityEngine;

/// <summary>
/// The level's resources: gold ("food"), stones, joy, workers and priests (trained and available),
/// eggs by type, and the level timer whose limit is the gold time. SetInitialResources starts each
/// level afresh. The marked fields are saved with the level (SceneSerializer).
/// </summary>
public class ResourceManager
{
	static ResourceManager mInstance;

	[Simple] int mGold;
	[Simple] int mStone;
	[Simple] int mInitialJoy;
	[Simple] float mJoy;
	[Simple] int mTotalBuilders;
	[Simple] int mAvailableBuilders;
	[Simple] int mTotalPriests;
	[Simple] int mAvailablePriests;
	[Simple] int[] mEggCount = new int[(int)EggType.EggTypeCount];

	/// <summary>
	/// Seconds the level may last and still earn gold; the sound warns this many seconds before.
	/// </summary>
	[Simple] int mLevelTime;
	[Simple] int mTimerSoundThreshold;
	[Complex] Timer mLevelTimer = new Timer();
	[Simple] bool mLevelStarted;

	public static ResourceManager Instance()
	{
		if (mInstance == null)
		{
			mInstance = new ResourceManager();
		}
		return mInstance;
	}

	public void SetInitialResources(int gold, int stones, int joy, int priests, int builders, int levelTimeSec, int timerSoundThreshold, int foodEgg, int rockEgg, int fastEgg, int slowEgg)
	{
		mGold = gold;
		mStone = stones;
		mInitialJoy = joy;
		mJoy = joy;
		mTotalPriests = mAvailablePriests = priests;
		mTotalBuilders = mAvailableBuilders = builders;
		mLevelTime = levelTimeSec;
		mTimerSoundThreshold = timerSoundThreshold;
		mEggCount[(int)EggType.FoodEgg] = foodEgg;
		mEggCount[(int)EggType.StoneEgg] = rockEgg;
		mEggCount[(int)EggType.FastUnknownEgg] = fastEgg;
		mEggCount[(int)EggType.SlowUnknownEgg] = slowEgg;
		mLevelTimer = new Timer();
		mLevelStarted = false;
	}

	public int GetGold()
	{
		return mGold;
	}

	public int GetStone()
	{
		return mStone;
	}

	public float GetJoy()
	{
		return mJoy;
	}

	/// <summary>
	/// Gold never goes below zero.
	/// </summary>
	public void ChangeFoodRessource(int amount)
	{
		mGold = Mathf.Max(0, mGold + amount);
		if (amount > 0) AchievementManager.Instance().EventOnGoldIncrease(amount, mGold);
	}

	public void ChangeStoneRessource(int amount)
	{
		mStone = Mathf.Max(0, mStone + amount);
		if (amount > 0) AchievementManager.Instance().EventOnStonesIncrease(amount);
	}

	/// <summary>
	/// Joy is the level's starting joy plus, for each working embellishment that can be reached,
	/// its joy per house times the number of houses.
	/// </summary>
	public void UpdateJoyAmount()
	{
		float joy = mInitialJoy;
		int houses = BuildingManager.Instance().GetNumberOfHouses();
		foreach (Building embellishment in BuildingManager.Instance().GetListOfActiveEmbelishments())
		{
			joy += embellishment.GetBuildingInfo().JoyPerHouse * houses;
		}
		if (joy > mJoy) AchievementManager.Instance().EventOnJoyUpdate((int)(joy - mJoy));
		mJoy = joy;
	}

	public int GetBuilders()
	{
		return mTotalBuilders;
	}

	public int GetAvailableBuilders()
	{
		return mAvailableBuilders;
	}

	/// <summary>
	/// Gives workers back to the pool (a negative count takes them out), within 0..total.
	/// </summary>
	public void FreeBuilders(int count)
	{
		mAvailableBuilders = Mathf.Clamp(mAvailableBuilders + count, 0, mTotalBuilders);
	}

	/// <summary>
	/// Hired (or lost) workers join (or leave) the pool at once.
	/// </summary>
	public void ChangeTrainedBuilder(int count)
	{
		mTotalBuilders = Mathf.Max(0, mTotalBuilders + count);
		FreeBuilders(count);
		if (count > 0) AchievementManager.Instance().EventOnWorkerOrPriestIncrease();
	}

	public int GetPriests()
	{
		return mTotalPriests;
	}

	public int GetAvailablePriests()
	{
		return mAvailablePriests;
	}

	public void FreePriests(int count)
	{
		mAvailablePriests = Mathf.Clamp(mAvailablePriests + count, 0, mTotalPriests);
	}

	public void ChangeTotalPriest(int count)
	{
		mTotalPriests = Mathf.Max(0, mTotalPriests + count);
		FreePriests(count);
		if (count > 0) AchievementManager.Instance().EventOnWorkerOrPriestIncrease();
	}

	public int GetEggTypeCount(EggType type)
	{
		return type < EggType.EggTypeCount ? mEggCount[(int)type] : 0;
	}

	public void ChangeEggTypeCount(EggType type, int count)
	{
		mEggCount[(int)type] = Mathf.Max(0, mEggCount[(int)type] + count);
	}

	public int GetAllEggCount()
	{
		int count = 0;
		foreach (int eggs in mEggCount)
		{
			count += eggs;
		}
		return count;
	}

	/// <summary>
	/// The first start marks the level as started; false stops the clock.
	/// </summary>
	public void StartLevelTimer(bool start)
	{
		mLevelTimer.Update();
		if (start && !mLevelTimer.IsTimerRunning())
		{
			mLevelStarted = true;
			mLevelTimer.startTime();
		}
		else if (!start)
		{
			mLevelTimer.stopTime();
			// A finish within a few seconds of the gold time counts (ThatWasClose).
			AchievementManager.Instance().EventOnGotGold((int)mLevelTimer.getTime(), mLevelTime);
		}
	}

	public void SetCurrentTime(float elapsedSeconds)
	{
		mLevelTimer.Update();
		mLevelTimer.forceTime(elapsedSeconds);
	}

	public float GetElapedTime()
	{
		mLevelTimer.Update();
		return mLevelTimer.getTime();
	}

	/// <summary>
	/// The share of the gold time used, 1 once it has run out.
	/// </summary>
	public float GetProgress()
	{
		return mLevelTime <= 0 ? 1f : Mathf.Clamp01(GetElapedTime() / mLevelTime);
	}

	public bool IsTimeRunning()
	{
		return mLevelTimer.IsTimerRunning();
	}

	public bool IsGoldTime()
	{
		return GetElapedTime() < mLevelTime;
	}

	public bool IsLevelStarted()
	{
		return mLevelStarted;
	}

	public bool IsSoundThresholdReached()
	{
		return GetElapedTime() >= mLevelTime - mTimerSoundThreshold;
	}
}
