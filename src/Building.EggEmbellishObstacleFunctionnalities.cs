/*
 * Gives three kinds of building their specific behaviour: eggs that yield a harvest, decorative
 * buildings whose extra sprites follow their state, and obstacles that carry removal costs. The
 * egg harvest is computed lazily by GetCurrentHarvest. It dispatches on egg type to a setter that
 * reads chapter-indexed tables using the last valid egg state and growth level, then keeps the
 * result in mHarvestType and mHarvestValue. Decorations work in two phases.
 * InitSpritesCorrespondingWithState runs on entering a state to create, hide or free sprites and
 * set overlay flags. UpdateSpritesCorrespondingWithState is called repeatedly to fade, flicker or
 * pulse them from those flags and the state's progress. Decorations and obstacles both save their
 * fields as '$'-separated text that Deserialize reads back in the order Serialize writes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using RouteEngine;

public partial class Building : MonoBehaviour
{
	public partial class EggFunctionnality : Building.BaseFunctionnality
	{
		/// <summary>
		/// Reads the total growth time for this egg's type from the loaded egg info;
		/// GetGrowthStepDuration splits it into per-level steps.
		/// </summary>
		public float GetGrowthDuration()
		{
			return BuildingsInfoLoader.EggInfos.GetGrowthDuration(this.mEggType);
		}

		/// <summary>
		/// Growth levels run from 0 to count-1, so the total time is split into count-1 intervals:
		/// a 60-second growth with 4 food levels gives 20 seconds per step. An egg type outside the
		/// four handled ones logs a warning and yields 0.
		/// </summary>
		public float GetGrowthStepDuration()
		{
			float growthDuration = this.GetGrowthDuration();
			switch (this.mEggType)
			{
				case EggType.FoodEgg:
					{
						return growthDuration / (BuildingsInfoLoader.EggInfos.FoodGrowthLevelCount - 1);
					}
				case EggType.StoneEgg:
					{
						return growthDuration / (BuildingsInfoLoader.EggInfos.StoneGrowthLevelCount - 1);
					}
				case EggType.FastUnknownEgg:
					{
						return growthDuration / (BuildingsInfoLoader.EggInfos.FastGrowthLevelCount - 1);
					}
				case EggType.SlowUnknownEgg:
					{
						return growthDuration / (BuildingsInfoLoader.EggInfos.SlowGrowthLevelCount - 1);
					}
				default:
					{
						UnityEngine.Debug.LogWarning("EggFunctionnality: GetGrowthStepDuration : Unknown Egg type!");
						return 0f;
					}
			}
		}

		/// <summary>
		/// Mature and rotten durations come straight from the per-type egg info, with no per-level
		/// split.
		/// </summary>
		public float GetEggMatureDuration()
		{
			return BuildingsInfoLoader.EggInfos.GetMatureDuration(this.mEggType);
		}

		public float GetEggRottenDuration()
		{
			return BuildingsInfoLoader.EggInfos.GetRottenDuration(this.mEggType);
		}

		/// <summary>
		/// Food eggs always harvest food. The amount comes from the current chapter's preset at the
		/// egg's growth level; chapters are counted from 1 and the preset array from 0. An egg last
		/// seen mature counts as fully grown, because its level is forced to the last index. Any
		/// other last state yields 0.
		/// </summary>
		private void SetFoodEggHarvest()
		{
			this.mHarvestType = ResourceType.Food;
			switch (this.mLastValidEggState)
			{
				case Building.BuildingStateID.Wait_Egg_Growth:
				case Building.BuildingStateID.Wait_Egg_Mature:
					{
						if (this.mLastValidEggState == Building.BuildingStateID.Wait_Egg_Mature)
						{
							this.mEggGrowthLevel = BuildingsInfoLoader.EggInfos.FoodGrowthLevelCount - 1;
						}
						this.mHarvestValue = BuildingsInfoLoader.EggInfos.EggPresetByChapter[ProgressManager.GetCurrentChapter() - 1].FoodGrowth[this.mEggGrowthLevel];
						break;
					}
				default:
					{
						this.mHarvestValue = 0;
						break;
					}
			}
		}

		/// <summary>
		/// Same scheme as the food egg, but using the stone tables and the stone level count; a
		/// mature egg is forced to the last stone level.
		/// </summary>
		private void SetStoneEggHarvest()
		{
			this.mHarvestType = ResourceType.Stone;
			switch (this.mLastValidEggState)
			{
				case Building.BuildingStateID.Wait_Egg_Growth:
				case Building.BuildingStateID.Wait_Egg_Mature:
					{
						if (this.mLastValidEggState == Building.BuildingStateID.Wait_Egg_Mature)
						{
							this.mEggGrowthLevel = BuildingsInfoLoader.EggInfos.StoneGrowthLevelCount - 1;
						}
						this.mHarvestValue = 0;
						this.mHarvestValue = BuildingsInfoLoader.EggInfos.EggPresetByChapter[ProgressManager.GetCurrentChapter() - 1].StoneGrowth[this.mEggGrowthLevel];
						break;
					}
				default:
					{
						this.mHarvestValue = 0;
						break;
					}
			}
		}

		/// <summary>
		/// Fast eggs pick food or stone with even odds: a roll above 0.5 gives stone, otherwise
		/// food. The amount then comes from the matching fast table at the growth level, with a
		/// mature egg forced to the last fast level.
		/// </summary>
		private void SetFastEggHarvest()
		{
			if (UnityEngine.Random.value > 0.5f)
			{
				this.mHarvestType = ResourceType.Stone;
			}
			else
			{
				this.mHarvestType = ResourceType.Food;
			}
			switch (this.mLastValidEggState)
			{
				case Building.BuildingStateID.Wait_Egg_Growth:
				case Building.BuildingStateID.Wait_Egg_Mature:
					{
						if (this.mLastValidEggState == Building.BuildingStateID.Wait_Egg_Mature)
						{
							this.mEggGrowthLevel = BuildingsInfoLoader.EggInfos.FastGrowthLevelCount - 1;
						}
						this.mHarvestValue = 0;
						if (this.mHarvestType == ResourceType.Food)
						{
							this.mHarvestValue = BuildingsInfoLoader.EggInfos.EggPresetByChapter[ProgressManager.GetCurrentChapter() - 1].FastFoodGrowth[this.mEggGrowthLevel];
						}
						else
						{
							this.mHarvestValue = BuildingsInfoLoader.EggInfos.EggPresetByChapter[ProgressManager.GetCurrentChapter() - 1].FastStoneGrowth[this.mEggGrowthLevel];
						}
						break;
					}
				default:
					{
						this.mHarvestValue = 0;
						break;
					}
			}
		}

		/// <summary>
		/// Slow eggs gather every non-zero reward available at the growth level into parallel lists
		/// of types and values, then pick one at random. Candidates are food, stone and at most one
		/// mount set. The second set is considered first, and only when it is unavailable at this
		/// level is the first set checked. A mount is listed with value 1.
		/// </summary>
		private void SetSlowEggHarvest()
		{
			ArrayList harvestTypes = new ArrayList();
			ArrayList harvestValues = new ArrayList();
			// Outside the two wait states the lists stay empty. The default branch resets the
			// harvest, and the error branch at the end also runs, leaving the type None.
			switch (this.mLastValidEggState)
			{
				case Building.BuildingStateID.Wait_Egg_Growth:
				case Building.BuildingStateID.Wait_Egg_Mature:
					{
						if (this.mLastValidEggState == Building.BuildingStateID.Wait_Egg_Mature)
						{
							this.mEggGrowthLevel = BuildingsInfoLoader.EggInfos.SlowGrowthLevelCount - 1;
						}
						if (BuildingsInfoLoader.EggInfos.EggPresetByChapter[ProgressManager.GetCurrentChapter() - 1].SlowFoodGrowth[this.mEggGrowthLevel] > 0)
						{
							harvestTypes.Add(ResourceType.Food);
							harvestValues.Add(BuildingsInfoLoader.EggInfos.EggPresetByChapter[ProgressManager.GetCurrentChapter() - 1].SlowFoodGrowth[this.mEggGrowthLevel]);
						}
						if (BuildingsInfoLoader.EggInfos.EggPresetByChapter[ProgressManager.GetCurrentChapter() - 1].SlowStoneGrowth[this.mEggGrowthLevel] > 0)
						{
							harvestTypes.Add(ResourceType.Stone);
							harvestValues.Add(BuildingsInfoLoader.EggInfos.EggPresetByChapter[ProgressManager.GetCurrentChapter() - 1].SlowStoneGrowth[this.mEggGrowthLevel]);
						}
						if (BuildingsInfoLoader.EggInfos.EggPresetByChapter[ProgressManager.GetCurrentChapter() - 1].SlowSecondMountAvailable[this.mEggGrowthLevel])
						{
							// The second-set mount is skipped when the character already has it,
							// so it can't be offered twice.
							if (CharacterManager.Instance().GetCurrentSpruceType() != SpruceType.SpruceType_SecondSet)
							{
								harvestTypes.Add(ResourceType.SpruceSecondSet);
								harvestValues.Add(1);
							}
						}
						else if (BuildingsInfoLoader.EggInfos.EggPresetByChapter[ProgressManager.GetCurrentChapter() - 1].SlowFirstMountAvailable[this.mEggGrowthLevel])
						{
							// The first-set mount is only offered while the character has no
							// mount yet, so a character already on a set never gets it again or
							// pushed back to the first.
							if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_None)
							{
								harvestTypes.Add(ResourceType.SpruceFirstSet);
								harvestValues.Add(1);
							}
						}
						break;
					}
				default:
					{
						this.mHarvestValue = 0;
						this.mHarvestType = ResourceType.None;
						break;
					}
			}
			// The index is the roll scaled to the last index and rounded. With two candidates,
			// rolls below 0.5 pick the first and rolls above pick the second. With three, rolls
			// between 0.25 and 0.75 pick the middle one, which gives it about half of all
			// outcomes.
			if (harvestTypes.Count > 0)
			{
				float roll = UnityEngine.Random.value;
				int pickedIndex = (int)Mathf.Round((harvestTypes.Count - 1) * roll);
				this.mHarvestType = (ResourceType)harvestTypes[pickedIndex];
				this.mHarvestValue = (int)harvestValues[pickedIndex];
			}
			else
			{
				UnityEngine.Debug.LogError("EggFunctionnality is unable to find the egg's value!");
				this.mHarvestValue = 0;
				this.mHarvestType = ResourceType.None;
			}
		}

		/// <summary>
		/// Computes the harvest only while the stored type is None, so later calls return the same
		/// result, including the random pick of fast and slow eggs. A food or stone egg outside the
		/// wait states keeps a stored amount of 0. When computation ends with type None (a slow egg
		/// with no candidates, or an unknown type), the next call computes again.
		/// </summary>
		public void GetCurrentHarvest(out ResourceType Type, out int ResourceValue)
		{
			if (this.mHarvestType == ResourceType.None)
			{
				switch (this.mEggType)
				{
					case EggType.FoodEgg:
						{
							this.SetFoodEggHarvest();
							break;
						}
					case EggType.StoneEgg:
						{
							this.SetStoneEggHarvest();
							break;
						}
					case EggType.SlowUnknownEgg:
						{
							this.SetSlowEggHarvest();
							break;
						}
					case EggType.FastUnknownEgg:
						{
							this.SetFastEggHarvest();
							break;
						}
					// An unknown egg type logs an error and reports None with an amount of 0.
					default:
						{
							this.mHarvestType = ResourceType.None;
							this.mHarvestValue = 0;
							UnityEngine.Debug.LogError("mEggFunctionnality: Unknown Egg Type : " + this.mEggType);
							break;
						}
				}
			}
			Type = this.mHarvestType;
			ResourceValue = this.mHarvestValue;
		}
	}

	/// <summary>
	/// Drives the extra sprites of decorative buildings. mOverSprite and mUnderSprite show the
	/// current look, and the action sprites show the repaired look during a repair cross-fade. The
	/// spark and red halo are overlays switched on by flags and animated by the Update methods.
	/// </summary>
	public class EmbellishFunctionnality : Building.BaseFunctionnality
	{
		/// <summary>
		/// Length of one halo fade in seconds; a full in-and-out pulse takes twice this.
		/// </summary>
		private const float RED_HALO_FADE_DURATION = 1f;

		/// <summary>
		/// Times the current visible or hidden phase of the crystal spark against mSparkDuration.
		/// </summary>
		private Timer mSparkTimer = new Timer();

		private Sprite mOverSprite;

		private Sprite mUnderSprite;

		private Sprite mActionOverSprite;

		private Sprite mActionUnderSprite;

		/// <summary>
		/// Length of the current spark phase, drawn from a range that depends on
		/// mCrystalGlowVisible.
		/// </summary>
		private float mSparkDuration;

		/// <summary>
		/// True while the spark sprite is shown; toggled each time a spark phase ends.
		/// </summary>
		private bool mCrystalGlowVisible;

		private bool mSparkActive;

		private Sprite mSparkSprite;

		/// <summary>
		/// Direction of the current halo fade; set to true whenever a new halo sprite is created.
		/// </summary>
		private bool mRedHaloFadeIn = true;

		/// <summary>
		/// Whether the halo pulse runs. It is set on entering the broken state and cleared on idle
		/// or after the last fade-out of a repair or destroy.
		/// </summary>
		private bool mRedHaloActive;

		private Timer mRedHaloTimer = new Timer();

		private Sprite mRedHaloSprite;

		public EmbellishFunctionnality(Building Owner) : base(Owner)
		{
		}

		/// <summary>
		/// Only the two overlay flags are saved, as text like 'True$False'. The spark and halo
		/// sprites are not saved, because the Update methods recreate them on demand from these
		/// flags.
		/// </summary>
		public override string Serialize()
		{
			StringBuilder stringBuilder = new StringBuilder(256);
			stringBuilder.Append(this.mSparkActive.ToString());
			stringBuilder.Append('$');
			stringBuilder.Append(this.mRedHaloActive.ToString());
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Expects at least the two '$'-separated fields Serialize writes, in the same order.
		/// </summary>
		public override void Deserialize(string s)
		{
			string[] fields = s.Split(new char[]
			{
				'$'
			});
			this.mSparkActive = (bool)TypeConverter.ConvertType(fields[0], typeof(bool));
			this.mRedHaloActive = (bool)TypeConverter.ConvertType(fields[1], typeof(bool));
		}

		/// <summary>
		/// Frees every sprite this functionality holds and nulls the references, so the next Init
		/// or Update call recreates them through their null checks.
		/// </summary>
		public override void CleanSprites()
		{
			base.CleanSprites();
			if (this.mOverSprite != null)
			{
				this.mOverSprite.FreeSprite();
			}
			this.mOverSprite = null;
			if (this.mUnderSprite != null)
			{
				this.mUnderSprite.FreeSprite();
			}
			this.mUnderSprite = null;
			if (this.mActionOverSprite != null)
			{
				this.mActionOverSprite.FreeSprite();
			}
			this.mActionOverSprite = null;
			if (this.mActionUnderSprite != null)
			{
				this.mActionUnderSprite.FreeSprite();
			}
			this.mActionUnderSprite = null;
			if (this.mRedHaloSprite != null)
			{
				this.mRedHaloSprite.FreeSprite();
			}
			this.mRedHaloSprite = null;
			if (this.mSparkSprite != null)
			{
				this.mSparkSprite.FreeSprite();
			}
			this.mSparkSprite = null;
		}

		public override Sprite GetBuildingInfoDefaultSprite(BuildingInfo Info)
		{
			return SpriteSet.InstanciateAnimatedSprite(Info.buildingType, true);
		}

		/// <summary>
		/// Entry point when the building enters a state: picks the sprites for that state, then
		/// places whatever over or under sprite exists. Depths come from the owner's current
		/// sprite, as its center y negated plus its reference offset, so that sprite must exist
		/// here. The over sprite sits 1 below that value and the under sprite 1 above it.
		/// </summary>
		public void InitSpritesCorrespondingWithState(Building.BuildingStateID CurrentState)
		{
			BuildingTypeID buildingTypeID = this.mOwner.mBuildingInfo.buildingTypeID;
			switch (CurrentState)
			{
				case Building.BuildingStateID.Idle_Embellishment:
					{
						this.InitSpriteIdleState(buildingTypeID);
						break;
					}
				case Building.BuildingStateID.Wait_EmbellishNeedsCare:
					{
						this.InitSpriteNeedCare(buildingTypeID);
						break;
					}
				case Building.BuildingStateID.Wait_EmbellishBroken:
					{
						this.InitSpriteBroken(buildingTypeID);
						break;
					}
				case Building.BuildingStateID.Repair_Embellish:
					{
						this.InitRepairEmbellish(buildingTypeID);
						break;
					}
				case Building.BuildingStateID.Destroy_Embellish:
					{
						this.InitSpriteDestroyEmbellish(buildingTypeID);
						break;
					}
				default:
					{
						UnityEngine.Debug.LogWarning("EmbellishFunctionnality.InitSpritesCorrespondingWithState(): Not supported state : " + CurrentState);
						break;
					}
			}
			if (this.mOverSprite != null)
			{
				this.mOwner.SetSpriteCenterPosition(ref this.mOverSprite);
				this.mOverSprite.SetZ(-this.mOwner.mCurrentSprite.GetCenterPosition().y + this.mOwner.mCurrentSprite.ReferencePointOffset.y - 1f);
			}
			if (this.mUnderSprite != null)
			{
				this.mOwner.SetSpriteCenterPosition(ref this.mUnderSprite);
				this.mUnderSprite.SetZ(-this.mOwner.mCurrentSprite.GetCenterPosition().y + this.mOwner.mCurrentSprite.ReferencePointOffset.y + 1f);
			}
		}

		/// <summary>
		/// Functional look: most types play a looping functional animation on their over sprite,
		/// the horn uses its under sprite, and the statue replaces the owner's own sprite. SetColor
		/// uses black with full alpha here, and the repair and destroy code vary only the alpha.
		/// </summary>
		private void InitSpriteIdleState(BuildingTypeID BuildingID)
		{
			switch (BuildingID)
			{
				case BuildingTypeID.EmbelishMin:
					{
						if (this.mOverSprite == null)
						{
							this.mOverSprite = SpriteSet.InstanciateAnimatedSprite(SpriteSheet.embellish.campfire);
						}
						this.mOverSprite.PlayAnim("loop_functional", true);
						this.mOverSprite.hidden = false;
						this.mOverSprite.SetColor(new Color(0f, 0f, 0f, 1f));
						break;
					}
				case BuildingTypeID.Crystal:
					{
						if (this.mOverSprite == null)
						{
							this.mOverSprite = SpriteSet.InstanciateAnimatedSprite(SpriteSheet.embellish.crystal);
						}
						this.mOverSprite.PlayAnim("glow", true);
						this.mOverSprite.hidden = false;
						this.mOverSprite.SetColor(new Color(0f, 0f, 0f, 1f));
						break;
					}
				case BuildingTypeID.Fountain:
					{
						if (this.mOverSprite == null)
						{
							this.mOverSprite = SpriteSet.InstanciateAnimatedSprite(SpriteSheet.embellish.fountain);
						}
						this.mOverSprite.PlayAnim("loop_functional", true);
						this.mOverSprite.hidden = false;
						this.mOverSprite.SetColor(new Color(0f, 0f, 0f, 1f));
						break;
					}
				case BuildingTypeID.EmbelishMax:
					{
						if (this.mOverSprite == null)
						{
							this.mOverSprite = SpriteSet.InstanciateAnimatedSprite(SpriteSheet.embellish.gears);
						}
						this.mOverSprite.PlayAnim("functional", true);
						this.mOverSprite.hidden = false;
						this.mOverSprite.SetColor(new Color(0f, 0f, 0f, 1f));
						break;
					}
				case BuildingTypeID.MusicalHorn:
					{
						if (this.mUnderSprite == null)
						{
							this.mUnderSprite = SpriteSet.InstanciateAnimatedSprite(SpriteSheet.embellish.musical_horn);
						}
						this.mUnderSprite.PlayAnim("functional", true);
						this.mUnderSprite.SetColor(new Color(0f, 0f, 0f, 1f));
						this.mUnderSprite.hidden = false;
						break;
					}
				case BuildingTypeID.Statue:
					{
						if (this.mOwner.mCurrentSprite != null)
						{
							this.mOwner.mCurrentSprite.FreeSprite();
						}
						this.mOwner.mCurrentSprite = SpriteSet.InstanciateAnimatedSprite(SpriteSheet.embellish.statue);
						this.mOwner.SetSpriteCenterPosition(ref this.mOwner.mCurrentSprite);
						this.mOwner.mCurrentSprite.PlayAnim("functional", true);
						this.mOwner.mCurrentSprite.SetColor(new Color(0f, 0f, 0f, 1f));
						break;
					}
				default:
					{
						UnityEngine.Debug.LogWarning("EmbellishFunctionnality.InitSpriteIdleState(): Not supported buildingID : " + BuildingID);
						break;
					}
			}
			// Entering idle ends every broken or repair effect: both overlay flags are cleared and
			// the action, constructing, halo and spark sprites are freed.
			this.mSparkActive = false;
			this.mRedHaloActive = false;
			if (this.mActionOverSprite != null)
			{
				this.mActionOverSprite.FreeSprite();
				this.mActionOverSprite = null;
			}
			if (this.mActionUnderSprite != null)
			{
				this.mActionUnderSprite.FreeSprite();
				this.mActionUnderSprite = null;
			}
			if (this.mOwner.mConstructingSprite != null)
			{
				this.mOwner.mConstructingSprite.FreeSprite();
				this.mOwner.mConstructingSprite = null;
			}
			if (this.mRedHaloSprite != null)
			{
				this.mRedHaloSprite.FreeSprite();
			}
			this.mRedHaloSprite = null;
			if (this.mSparkSprite != null)
			{
				this.mSparkSprite.FreeSprite();
			}
			this.mSparkSprite = null;
		}

		/// <summary>
		/// Needs-care look: the disfunction animation replaces the functional one on the same
		/// sprite. The crystal only raises its spark flag, and UpdateCrystalSpark creates the spark
		/// sprite later.
		/// </summary>
		private void InitSpriteNeedCare(BuildingTypeID BuildingID)
		{
			switch (BuildingID)
			{
				case BuildingTypeID.EmbelishMin:
					{
						if (this.mOverSprite == null)
						{
							this.mOverSprite = SpriteSet.InstanciateAnimatedSprite(SpriteSheet.embellish.campfire);
						}
						this.mOverSprite.PlayAnim("loop_disfunction", true);
						break;
					}
				case BuildingTypeID.Crystal:
					{
						this.mSparkActive = true;
						break;
					}
				case BuildingTypeID.Fountain:
					{
						if (this.mOverSprite == null)
						{
							this.mOverSprite = SpriteSet.InstanciateAnimatedSprite(SpriteSheet.embellish.fountain);
						}
						this.mOverSprite.PlayAnim("loop_disfunction", true);
						this.mOverSprite.hidden = false;
						break;
					}
				case BuildingTypeID.EmbelishMax:
					{
						if (this.mOverSprite == null)
						{
							this.mOverSprite = SpriteSet.InstanciateAnimatedSprite(SpriteSheet.embellish.gears);
						}
						this.mOverSprite.PlayAnim("disfunction", true);
						this.mOverSprite.hidden = false;
						break;
					}
				case BuildingTypeID.MusicalHorn:
					{
						if (this.mUnderSprite == null)
						{
							this.mUnderSprite = SpriteSet.InstanciateAnimatedSprite(SpriteSheet.embellish.musical_horn);
						}
						this.mUnderSprite.PlayAnim("disfunction", true);
						this.mUnderSprite.hidden = false;
						break;
					}
				case BuildingTypeID.Statue:
					{
						if (this.mOwner.mCurrentSprite != null)
						{
							this.mOwner.mCurrentSprite.FreeSprite();
						}
						this.mOwner.mCurrentSprite = SpriteSet.InstanciateAnimatedSprite(SpriteSheet.embellish.statue);
						this.mOwner.SetSpriteCenterPosition(ref this.mOwner.mCurrentSprite);
						this.mOwner.mCurrentSprite.PlayAnim("disfunction", true);
						break;
					}
				default:
					{
						UnityEngine.Debug.LogWarning("EmbellishFunctionnality.InitSpriteIdleState(): Not supported buildingID : " + BuildingID);
						break;
					}
			}
		}

		/// <summary>
		/// Broken look: the campfire, crystal and fountain hide their over sprite, the other types
		/// play a broken animation, and the crystal's spark stops. Every type, even an unsupported
		/// one, switches on the red halo.
		/// </summary>
		private void InitSpriteBroken(BuildingTypeID BuildingID)
		{
			switch (BuildingID)
			{
				case BuildingTypeID.EmbelishMin:
					{
						if (this.mOverSprite != null)
						{
							this.mOverSprite.hidden = true;
						}
						break;
					}
				case BuildingTypeID.Crystal:
					{
						this.mSparkActive = false;
						if (this.mOverSprite != null)
						{
							this.mOverSprite.hidden = true;
						}
						break;
					}
				case BuildingTypeID.Fountain:
					{
						if (this.mOverSprite != null)
						{
							this.mOverSprite.hidden = true;
						}
						break;
					}
				case BuildingTypeID.EmbelishMax:
					{
						if (this.mOverSprite == null)
						{
							this.mOverSprite = SpriteSet.InstanciateAnimatedSprite(SpriteSheet.embellish.gears);
						}
						this.mOverSprite.PlayAnim("broken", true);
						this.mOverSprite.hidden = false;
						break;
					}
				case BuildingTypeID.MusicalHorn:
					{
						if (this.mUnderSprite == null)
						{
							this.mUnderSprite = SpriteSet.InstanciateAnimatedSprite(SpriteSheet.embellish.musical_horn);
						}
						this.mUnderSprite.PlayAnim("broken", true);
						this.mUnderSprite.hidden = false;
						break;
					}
				case BuildingTypeID.Statue:
					{
						if (this.mOwner.mCurrentSprite != null)
						{
							this.mOwner.mCurrentSprite.FreeSprite();
						}
						this.mOwner.mCurrentSprite = SpriteSet.InstanciateAnimatedSprite(SpriteSheet.embellish.statue);
						this.mOwner.SetSpriteCenterPosition(ref this.mOwner.mCurrentSprite);
						this.mOwner.mCurrentSprite.PlayAnim("broken", true);
						break;
					}
				default:
					{
						UnityEngine.Debug.LogWarning("EmbellishFunctionnality.InitSpriteIdleState(): Not supported buildingID : " + BuildingID);
						break;
					}
			}
			this.mRedHaloActive = true;
		}

		/// <summary>
		/// Called repeatedly while a state lasts to animate what the Init methods set up. Idle
		/// needs no animation. Wait_Worker has no Init case and just keeps running whichever spark
		/// or halo was already active.
		/// </summary>
		public void UpdateSpritesCorrespondingWithState()
		{
			Building.BuildingStateID buildingStateID = this.mOwner.CurrentState.BuildingStateID;
			BuildingTypeID buildingTypeID = this.mOwner.mBuildingInfo.buildingTypeID;
			switch (buildingStateID)
			{
				case Building.BuildingStateID.Idle_Embellishment:
					{
						break;
					}
				case Building.BuildingStateID.Wait_EmbellishNeedsCare:
					{
						this.UpdateSpriteNeedCare(buildingTypeID);
						break;
					}
				case Building.BuildingStateID.Wait_EmbellishBroken:
					{
						this.UpdateSpriteBroken(buildingTypeID);
						break;
					}
				case Building.BuildingStateID.Repair_Embellish:
					{
						this.UpdateSpriteRepairEmbellish(buildingTypeID);
						break;
					}
				case Building.BuildingStateID.Wait_Worker:
					{
						this.UpdateSpriteWaitWorker(buildingTypeID);
						break;
					}
				case Building.BuildingStateID.Destroy_Embellish:
					{
						this.UpdateSpriteDestroyEmbellish(buildingTypeID);
						break;
					}
				default:
					{
						UnityEngine.Debug.LogWarning("EmbellishFunctionnality.UpdateSpritesCorrespondingWithState(): Not supported state : " + buildingStateID);
						break;
					}
			}
		}

		private void UpdateSpriteWaitWorker(BuildingTypeID BuildingID)
		{
			if (this.mSparkActive)
			{
				this.UpdateCrystalSpark();
			}
			if (this.mRedHaloActive)
			{
				this.UpdateRedHalo();
			}
		}

		private void UpdateSpriteBroken(BuildingTypeID BuildingID)
		{
			if (this.mRedHaloActive)
			{
				this.UpdateRedHalo();
			}
		}

		/// <summary>
		/// The halo alternates between 1-second fade in and fade out (RED_HALO_FADE_DURATION).
		/// During repair or destroy, it is removed at the point where a fade-out
		/// ends, so it never cuts off partway through.
		/// </summary>
		private void UpdateRedHalo()
		{
			// The halo is an extra sprite from the owner's sprite sheet playing its redhalo
			// animation. It is placed 1.5 below the base depth and starts fully transparent at the
			// start of a fade-in.
			if (this.mRedHaloSprite == null)
			{
				this.mRedHaloSprite = SpriteSet.InstanciateAnimatedSprite(this.mOwner.mCurrentSprite.GetName());
				this.mOwner.SetSpriteCenterPosition(ref this.mRedHaloSprite);
				this.mRedHaloSprite.SetZ(-this.mOwner.mCurrentSprite.GetCenterPosition().y + this.mOwner.mCurrentSprite.ReferencePointOffset.y - 1.5f);
				this.mRedHaloSprite.PlayAnim("redhalo", true);
				this.mRedHaloSprite.hidden = false;
				this.mRedHaloSprite.SetColor(new Color(0f, 0f, 0f, 0f));
				this.mRedHaloTimer.resetTime();
				this.mRedHaloTimer.startTime();
				this.mRedHaloFadeIn = true;
			}
			this.mRedHaloTimer.Update();
			// The overshoot is kept rather than dropped: a timer at 1.03 is set to 0.03 and the
			// fade direction flips, so the pulse keeps its pace even with uneven frame times.
			if (this.mRedHaloTimer.getTime() >= RED_HALO_FADE_DURATION)
			{
				this.mRedHaloTimer.forceTime(this.mRedHaloTimer.getTime() - RED_HALO_FADE_DURATION);
				this.mRedHaloFadeIn = !this.mRedHaloFadeIn;
				// Clearing mRedHaloActive here also skips the alpha step below and stops the
				// callers from calling this method again.
				if (this.mOwner.CurrentState.BuildingStateID == Building.BuildingStateID.Repair_Embellish || this.mOwner.CurrentState.BuildingStateID == Building.BuildingStateID.Destroy_Embellish)
				{
					if (this.mRedHaloFadeIn)
					{
						if (this.mRedHaloSprite != null)
						{
							this.mRedHaloSprite.FreeSprite();
						}
						this.mRedHaloSprite = null;
						this.mRedHaloActive = false;
					}
				}
			}
			if (this.mRedHaloActive)
			{
				// Alpha is the fraction of the fade that has elapsed, reversed on fade-out: 0.25
				// seconds into a fade-out gives alpha 0.75.
				float alpha = Mathf.Clamp01(this.mRedHaloTimer.getTime() / RED_HALO_FADE_DURATION);
				if (!this.mRedHaloFadeIn)
				{
					alpha = 1f - alpha;
				}
				if (this.mRedHaloSprite != null)
				{
					this.mRedHaloSprite.SetColor(new Color(0f, 0f, 0f, alpha));
				}
			}
		}

		/// <summary>
		/// Only the crystal animates while it needs care; the other types rely on their looping
		/// disfunction animation.
		/// </summary>
		private void UpdateSpriteNeedCare(BuildingTypeID BuildingID)
		{
			if (BuildingID == BuildingTypeID.Crystal)
			{
				this.UpdateCrystalSpark();
			}
		}

		/// <summary>
		/// Makes the crystal flicker by alternating hidden and visible phases of random length. The
		/// first call creates the sprite hidden, marks the glow as not visible and draws a
		/// hidden-phase length before the timer starts.
		/// </summary>
		private void UpdateCrystalSpark()
		{
			if (this.mSparkSprite == null)
			{
				this.mCrystalGlowVisible = false;
				this.SetRandomSparkDuration();
				this.mSparkTimer.startTime();
				this.mSparkSprite = SpriteSet.InstanciateAnimatedSprite(SpriteSheet.embellish.crystal);
				this.mOwner.SetSpriteCenterPosition(ref this.mSparkSprite);
				this.mSparkSprite.SetZ(-this.mOwner.mCurrentSprite.GetCenterPosition().y + this.mOwner.mCurrentSprite.ReferencePointOffset.y - 1.5f);
				this.mSparkSprite.PlayAnim("glow", true);
				this.mSparkSprite.hidden = true;
			}
			this.mSparkTimer.Update();
			// When a phase runs out, the timer restarts from 0 (dropping any overshoot) and
			// visibility flips. The next length is drawn for the new phase, because
			// SetRandomSparkDuration reads the flag after it flips.
			if (this.mSparkTimer.getTime() > this.mSparkDuration)
			{
				this.mSparkTimer.resetTime();
				this.mCrystalGlowVisible = !this.mCrystalGlowVisible;
				this.SetRandomSparkDuration();
				if (this.mCrystalGlowVisible)
				{
					this.mSparkSprite.hidden = false;
				}
				else
				{
					this.mSparkSprite.hidden = true;
				}
			}
		}

		/// <summary>
		/// Visible phases last 0.15 to 0.5 seconds and hidden ones 0.05 to 0.15, so the glow is
		/// shown longer than it is off.
		/// </summary>
		private void SetRandomSparkDuration()
		{
			if (this.mCrystalGlowVisible)
			{
				this.mSparkDuration = UnityEngine.Random.Range(0.15f, 0.5f);
			}
			else
			{
				this.mSparkDuration = UnityEngine.Random.Range(0.05f, 0.15f);
			}
		}

		/// <summary>
		/// Repair first re-runs the Init of the state being left, so the damaged look is in place.
		/// It then adds a fully transparent action sprite with the functional look, which
		/// UpdateSpriteRepairEmbellish fades in. The gears and horn get no action sprite, and the
		/// statue uses the owner's constructing sprite on draw layer 1 instead.
		/// </summary>
		private void InitRepairEmbellish(BuildingTypeID BuildingID)
		{
			this.InitSpritesCorrespondingWithState(this.mOwner.CurrentState.TransitionData.myTransitionFrom);
			switch (BuildingID)
			{
				case BuildingTypeID.EmbelishMin:
					{
						if (this.mActionOverSprite == null)
						{
							this.mActionOverSprite = SpriteSet.InstanciateAnimatedSprite(SpriteSheet.embellish.campfire);
						}
						this.mActionOverSprite.PlayAnim("loop_functional", true);
						this.mActionOverSprite.hidden = false;
						this.mActionOverSprite.SetColor(new Color(0f, 0f, 0f, 0f));
						break;
					}
				case BuildingTypeID.Crystal:
					{
						if (this.mActionOverSprite == null)
						{
							this.mActionOverSprite = SpriteSet.InstanciateAnimatedSprite(SpriteSheet.embellish.crystal);
						}
						this.mActionOverSprite.PlayAnim("glow", true);
						this.mActionOverSprite.hidden = false;
						this.mActionOverSprite.SetColor(new Color(0f, 0f, 0f, 0f));
						break;
					}
				case BuildingTypeID.Fountain:
					{
						if (this.mActionOverSprite == null)
						{
							this.mActionOverSprite = SpriteSet.InstanciateAnimatedSprite(SpriteSheet.embellish.fountain);
						}
						this.mActionOverSprite.PlayAnim("loop_functional", true);
						this.mActionOverSprite.hidden = false;
						this.mActionOverSprite.SetColor(new Color(0f, 0f, 0f, 0f));
						break;
					}
				case BuildingTypeID.EmbelishMax:
					{
						break;
					}
				case BuildingTypeID.MusicalHorn:
					{
						break;
					}
				case BuildingTypeID.Statue:
					{
						if (this.mOwner.mConstructingSprite != null)
						{
							this.mOwner.mConstructingSprite.FreeSprite();
						}
						this.mOwner.mConstructingSprite = SpriteSet.InstanciateAnimatedSprite(SpriteSheet.embellish.statue, true);
						this.mOwner.mConstructingSprite.SetDrawLayer(1);
						this.mOwner.SetSpriteCenterPosition(ref this.mOwner.mConstructingSprite);
						this.mOwner.mConstructingSprite.PlayAnim("functional", true);
						this.mOwner.mConstructingSprite.SetColor(new Color(0f, 0f, 0f, 0f));
						break;
					}
				default:
					{
						UnityEngine.Debug.LogWarning("EmbellishFunctionnality.InitRepairEmbellish(): Not supported buildingID : " + BuildingID);
						break;
					}
			}
			// The action over sprite is placed 1.5 below the base depth and an action under sprite
			// 0.5 above it.
			if (this.mActionOverSprite != null)
			{
				this.mOwner.SetSpriteCenterPosition(ref this.mActionOverSprite);
				this.mActionOverSprite.SetZ(-this.mOwner.mCurrentSprite.GetCenterPosition().y + this.mOwner.mCurrentSprite.ReferencePointOffset.y - 1.5f);
			}
			if (this.mActionUnderSprite != null)
			{
				this.mOwner.SetSpriteCenterPosition(ref this.mActionUnderSprite);
				this.mActionUnderSprite.SetZ(-this.mOwner.mCurrentSprite.GetCenterPosition().y + this.mOwner.mCurrentSprite.ReferencePointOffset.y + 0.5f);
			}
		}

		private void UpdateSpriteRepairEmbellish(BuildingTypeID BuildingID)
		{
			// Cross-fades each old sprite against its repaired counterpart by state progress: at
			// 0.3 the new sprite has alpha 0.3 and the old one 0.7. An old over or under sprite is
			// faded only when its action counterpart exists.
			float progress = this.mOwner.CurrentState.GetProgress();
			Color fadeInColor = new Color(0f, 0f, 0f, progress);
			Color fadeOutColor = new Color(0f, 0f, 0f, 1f - progress);
			if (this.mActionOverSprite != null)
			{
				this.mActionOverSprite.SetColor(fadeInColor);
				if (this.mOverSprite != null)
				{
					this.mOverSprite.SetColor(fadeOutColor);
				}
			}
			if (this.mActionUnderSprite != null)
			{
				this.mActionUnderSprite.SetColor(fadeInColor);
				if (this.mUnderSprite != null)
				{
					this.mUnderSprite.SetColor(fadeOutColor);
				}
			}
			if (this.mOwner.mConstructingSprite != null)
			{
				this.mOwner.mConstructingSprite.SetColor(fadeInColor);
				this.mOwner.mCurrentSprite.SetColor(fadeOutColor);
			}
			// Spark and halo keep running during repair; the halo removes itself at the end of its
			// next fade-out.
			if (this.mSparkActive)
			{
				this.UpdateCrystalSpark();
			}
			if (this.mRedHaloActive)
			{
				this.UpdateRedHalo();
			}
		}

		private void InitSpriteDestroyEmbellish(BuildingTypeID BuildingID)
		{
		}

		/// <summary>
		/// Destroy fades the over and under sprites out by progress, with alpha 1 minus progress.
		/// Spark and halo continue until the halo's next fade-out ends.
		/// </summary>
		private void UpdateSpriteDestroyEmbellish(BuildingTypeID BuildingID)
		{
			float progress = this.mOwner.CurrentState.GetProgress();
			Color fadeOutColor = new Color(0f, 0f, 0f, 1f - progress);
			if (this.mOverSprite != null)
			{
				this.mOverSprite.SetColor(fadeOutColor);
			}
			if (this.mUnderSprite != null)
			{
				this.mUnderSprite.SetColor(fadeOutColor);
			}
			if (this.mSparkActive)
			{
				this.UpdateCrystalSpark();
			}
			if (this.mRedHaloActive)
			{
				this.UpdateRedHalo();
			}
		}
	}

	public partial class ObstacleFunctionnality : Building.BaseFunctionnality
	{
		private const float TIME_TO_WAIT = 0.7f;

		private Timer mSynchTimer = new Timer();

		private string mCrocoAnimName = string.Empty;

		private bool mAnimationPLayed;

		public bool mIsObstacleDestroyed;

		/// <summary>
		/// Costs are held per obstacle instance. They can be set through the properties, the
		/// named-field methods, the instance values dictionary or Deserialize.
		/// </summary>
		private int mNomadGoldCost;

		private int mBridgeStoneCost;

		public bool mObstacleSpritesCleaned;

		public ObstacleFunctionnality(Building Owner) : base(Owner)
		{
		}

		public int NomadGoldCost
		{
			get
			{
				return this.mNomadGoldCost;
			}
			set
			{
				this.mNomadGoldCost = value;
			}
		}

		public int BridgeStoneCost
		{
			get
			{
				return this.mBridgeStoneCost;
			}
			set
			{
				this.mBridgeStoneCost = value;
			}
		}

		public RouteEngine.Obstacle Obstacle
		{
			get;
			set;
		}

		/// <summary>
		/// Writes the destroyed flag, the bridge stone cost and the nomad gold cost as
		/// '$'-separated text, such as 'False$12$0'. Deserialize reads the three fields in that
		/// order and needs all three.
		/// </summary>
		public override string Serialize()
		{
			StringBuilder stringBuilder = new StringBuilder(256);
			stringBuilder.Append(this.mIsObstacleDestroyed.ToString());
			stringBuilder.Append('$');
			stringBuilder.Append(this.mBridgeStoneCost.ToString());
			stringBuilder.Append('$');
			stringBuilder.Append(this.mNomadGoldCost.ToString());
			return stringBuilder.ToString();
		}

		public override void Deserialize(string s)
		{
			string[] fields = s.Split(new char[]
			{
				'$'
			});
			this.mIsObstacleDestroyed = (bool)TypeConverter.ConvertType(fields[0], typeof(bool));
			this.mBridgeStoneCost = (int)TypeConverter.ConvertType(fields[1], typeof(int));
			this.mNomadGoldCost = (int)TypeConverter.ConvertType(fields[2], typeof(int));
		}

		/// <summary>
		/// Gives name-keyed access to the two costs; a null or unrecognised name logs a warning and
		/// returns 0.
		/// </summary>
		public override int GetIntInstanceField(string FieldName)
		{
			if (FieldName != null)
			{
				if (FieldName == "INSTANCE_NOMAD_GOLD_COST")
				{
					return this.mNomadGoldCost;
				}
				if (FieldName == "INSTANCE_BRIDGE_STONE_COST")
				{
					return this.mBridgeStoneCost;
				}
			}
			UnityEngine.Debug.LogWarning("No override for this function [GetInstanceField] in ObstacleFunctionnality! FieldName : " + FieldName);
			return 0;
		}

		/// <summary>
		/// Setter counterpart of GetIntInstanceField with the same two keys; any other name only
		/// logs a warning and changes nothing.
		/// </summary>
		public override void SetIntInstanceField(string FieldName, int Value)
		{
			if (FieldName != null)
			{
				if (FieldName == "INSTANCE_NOMAD_GOLD_COST")
				{
					this.mNomadGoldCost = Value;
					return;
				}
				if (FieldName == "INSTANCE_BRIDGE_STONE_COST")
				{
					this.mBridgeStoneCost = Value;
					return;
				}
			}
			UnityEngine.Debug.LogWarning("No override for this function [SetInstanceField] in ObstacleFunctionnality! FieldName : " + FieldName);
		}

		/// <summary>
		/// Loads a cost from a node dictionary. The keys are checked with else-if, so when both are
		/// present only the gold cost is taken, and the value must be an IntNode. A null dictionary
		/// leaves both costs unchanged.
		/// </summary>
		public override void SetInstanceValues(Dictionary<string, Node> Element)
		{
			if (Element != null)
			{
				if (Element.ContainsKey("INSTANCE_NOMAD_GOLD_COST"))
				{
					this.mNomadGoldCost = (Element["INSTANCE_NOMAD_GOLD_COST"] as IntNode).intValue;
				}
				else if (Element.ContainsKey("INSTANCE_BRIDGE_STONE_COST"))
				{
					this.mBridgeStoneCost = (Element["INSTANCE_BRIDGE_STONE_COST"] as IntNode).intValue;
				}
			}
		}
	}
}
