/*
 * Holds egg tuning data: four per-chapter presets with ten-level growth and mount tables, random
 * value variation, and stage durations for slow, medium and fast eggs. The four duration getters
 * map an EggType to one of these speed tiers. Food and stone eggs both read the medium fields, and
 * any other type gets 0.
 */
using System;

public class EggInfos
{
	/// <summary>
	/// Holds chapters 1 to 4 in order, so index 0 is chapter 1. Every table inside starts at zero
	/// or false until filled in.
	/// </summary>
	public EggPresetByChapter[] EggPresetByChapter = new EggPresetByChapter[]
	{
		new EggPresetByChapter(1),
		new EggPresetByChapter(2),
		new EggPresetByChapter(3),
		new EggPresetByChapter(4)
	};

	// Random variation on egg resource values
	public float FastEggValueVariation;
	public float SlowEggValueVariation;

	// Slow egg time
	public float SlowStartDurationInSec;
	public float SlowGrowthDurationInSec;
	public float SlowMatureDurationInSec;
	public float SlowRottenDuration;

	// Normal egg time
	public float MediumStartDurationInSec;
	public float MediumGrowthDurationInSec;
	public float MediumMatureDurationInSec;
	public float MediumRottenDuration;

	// Fast egg time
	public float FastStartDurationInSec;
	public float FastGrowthDurationInSec;
	public float FastMatureDurationInSec;
	public float FastRottenDuration;

	//Egg levels for growth rate percentage
	public int FoodGrowthLevelCount;
	public int StoneGrowthLevelCount;
	public int FastGrowthLevelCount;
	public int SlowGrowthLevelCount;

	/// <summary>
	/// Food and stone eggs share the medium timing, while FastUnknownEgg and SlowUnknownEgg read
	/// their own tier. The three getters below use the same mapping.
	/// </summary>
	public float GetStartUpDuration(EggType Type)
	{
		switch (Type)
		{
			case EggType.FoodEgg:
			case EggType.StoneEgg:
			{
				return MediumStartDurationInSec;
			}
			case EggType.FastUnknownEgg:
			{
				return FastStartDurationInSec;
			}
			case EggType.SlowUnknownEgg:
			{
				return SlowStartDurationInSec;
			}
			// An unlisted egg type gets 0 instead of an error, so a caller can't tell it apart
			// from a tier whose duration is set to 0.
			default:
			{
				return 0;
			}
		}
	}

	public float GetGrowthDuration(EggType Type)
	{
		switch (Type)
		{
			case EggType.FoodEgg:
			case EggType.StoneEgg:
			{
				return MediumGrowthDurationInSec;
			}
			case EggType.FastUnknownEgg:
			{
				return FastGrowthDurationInSec;
			}
			case EggType.SlowUnknownEgg:
			{
				return SlowGrowthDurationInSec;
			}
			default:
			{
				return 0;
			}
		}
	}

	public float GetMatureDuration(EggType Type)
	{
		switch (Type)
		{
			case EggType.FoodEgg:
			case EggType.StoneEgg:
			{
				return MediumMatureDurationInSec;
			}
			case EggType.FastUnknownEgg:
			{
				return FastMatureDurationInSec;
			}
			case EggType.SlowUnknownEgg:
			{
				return SlowMatureDurationInSec;
			}
			default:
			{
				return 0;
			}
		}
	}

	/// <summary>
	/// Unlike the other three getters, this one reads the fields named without the InSec suffix.
	/// </summary>
	public float GetRottenDuration(EggType Type)
	{
		switch (Type)
		{
			case EggType.FoodEgg:
			case EggType.StoneEgg:
			{
				return MediumRottenDuration;
			}
			case EggType.FastUnknownEgg:
			{
				return FastRottenDuration;
			}
			case EggType.SlowUnknownEgg:
			{
				return SlowRottenDuration;
			}
			default:
			{
				return 0;
			}
		}
	}
}

public class EggPresetByChapter
{
    /// <summary>
    /// Length of every per-level table below, so valid level indexes run from 0 to 9. Changing it
    /// resizes all eight arrays.
    /// </summary>
    public static readonly int EGG_LEVEL = 10;

	public int Chapter;

	public int[] FoodGrowth = new int[EGG_LEVEL];
	public int[] StoneGrowth = new int[EGG_LEVEL];

	public int[] FastFoodGrowth = new int[EGG_LEVEL];
	public int[] FastStoneGrowth = new int[EGG_LEVEL];

	public int[] SlowFoodGrowth = new int[EGG_LEVEL];
	public int[] SlowStoneGrowth = new int[EGG_LEVEL];

	/// <summary>
	/// One flag per level, indexed the same way as the growth tables above.
	/// </summary>
	public bool[] SlowFirstMountAvailable = new bool[EGG_LEVEL];
	public bool[] SlowSecondMountAvailable = new bool[EGG_LEVEL];

	public EggPresetByChapter(int Chapter)
	{
		this.Chapter = Chapter;

		// Sets each of the ten slots to 0 or false, which matches the default values the new
		// arrays already hold.
		for (int itr = 0; itr < EGG_LEVEL; ++itr)
		{
			FoodGrowth[itr] = 0;
			StoneGrowth[itr] = 0;

			FastFoodGrowth[itr] = 0;
			FastStoneGrowth[itr] = 0;

			SlowFoodGrowth[itr] = 0;
			SlowStoneGrowth[itr] = 0;

			SlowFirstMountAvailable[itr] = false;
			SlowSecondMountAvailable[itr] = false;
		}
	}
}
