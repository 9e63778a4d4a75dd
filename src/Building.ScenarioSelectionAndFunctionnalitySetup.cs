/*
 * Handles the tutorial side of a building along with selection and the choice of its gameplay
 * behaviour. Scenario commands, locks and animation events set the mScenario_* flags, and
 * OnHitByRayCast checks the input lock before it selects the building or sends a priest to collect
 * rent. Select draws a pulsing selection sprite, and UnSelect removes it and clears the bottom
 * menu. ChangeBuildingInfos swaps the BuildingInfo and then rebuilds the functionality object
 * through SetCorrespondingFunctionnality, so the functionality always matches the current type ID.
 * House level markers, resource-gain feedback, menu IDs and training requests are routed by
 * building type or current state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Building : MonoBehaviour
{
	/// <summary>
	/// Only Simple commands are handled. Any other command type returns at once and is never
	/// forwarded to the functionality. Actions not matched below go to BuildingFunctionnality
	/// through the default branch.
	/// </summary>
	public void OnScenarioCommand(ScenarioManager.ScenarioCommand command)
	{
		ScenarioManager.ScenarioCommand.Simple simple = command as ScenarioManager.ScenarioCommand.Simple;
		if (simple == null)
		{
			return;
		}
		switch (simple.Action)
		{
		case "rentavailable":
			this.mScenario_RentAvailable = true;
			break;
		// Pins rent progress at 85% of the collection interval. For example, a 100 s interval sets
		// progress to 85 s.
		case "lockrentat85":
			this.mScenario_RentLockedAt85 = true;
			this.mCurrentState.SetRentProgress(this.mBuildingInfo.TimeBetweenCollectionInSeconds * 0.85f);
			break;
		case "lockrent":
			this.mScenario_RentLocked = true;
			break;
		// Each trail case checks the building type, so only the matching building draws its trail.
		// Nothing is drawn while the scenario is skipping.
		case "trail_big_cavern_gold":
			if (this.mBuildingInfo.buildingTypeID == BuildingTypeID.BigCavern && !ScenarioManager.IsSkipping)
			{
				// GameObject.Find returns null when no ResourceGUI object exists, and calling
				// GetComponent on that null throws.
				ResourceGUI resourceGUI = GameObject.Find("ResourceGUI").GetComponent<ResourceGUI>();
				TrailEffect trailEffect = new TrailEffect();
				trailEffect.Init(200f, -800f, this.GetCenterPositionWithOffset2(), resourceGUI.GetGoldPosition(), TrailEffect.Type.Default);
			}
			break;
		case "trail_big_cavern_worker":
			if (this.mBuildingInfo.buildingTypeID == BuildingTypeID.BigCavern && !ScenarioManager.IsSkipping)
			{
				ResourceGUI resourceGUI = GameObject.Find("ResourceGUI").GetComponent<ResourceGUI>();
				TrailEffect trailEffect = new TrailEffect();
				trailEffect.Init(200f, -800f, this.GetCenterPositionWithOffset2(), resourceGUI.GetWorkerPosition(), TrailEffect.Type.Default);
			}
			break;
		case "trail_big_cavern_stone":
			if (this.mBuildingInfo.buildingTypeID == BuildingTypeID.BigCavern && !ScenarioManager.IsSkipping)
			{
				ResourceGUI resourceGUI = GameObject.Find("ResourceGUI").GetComponent<ResourceGUI>();
				TrailEffect trailEffect = new TrailEffect();
				trailEffect.Init(200f, -800f, this.GetCenterPositionWithOffset2(), resourceGUI.GetStonePosition(), TrailEffect.Type.Default);
			}
			break;
		case "trail_embellish_joy":
			// The range check is inclusive, so both EmbelishMin and EmbelishMax qualify.
			if (this.mBuildingInfo.buildingTypeID >= BuildingTypeID.EmbelishMin && this.mBuildingInfo.buildingTypeID <= BuildingTypeID.EmbelishMax && !ScenarioManager.IsSkipping)
			{
				ResourceGUI resourceGUI = GameObject.Find("ResourceGUI").GetComponent<ResourceGUI>();
				TrailEffect trailEffect = new TrailEffect();
				trailEffect.Init(200f, -800f, this.GetCenterPositionWithOffset2(), resourceGUI.GetJoyPosition(), TrailEffect.Type.Default);
			}
			break;
		case "trail_market_gold":
			if (this.mBuildingInfo.buildingTypeID == BuildingTypeID.Market && !ScenarioManager.IsSkipping)
			{
				ResourceGUI resourceGUI = GameObject.Find("ResourceGUI").GetComponent<ResourceGUI>();
				TrailEffect trailEffect = new TrailEffect();
				trailEffect.Init(200f, -800f, this.GetCenterPositionWithOffset2(), resourceGUI.GetGoldPosition(), TrailEffect.Type.Default);
			}
			break;
		// Clears both rent locks but leaves mScenario_RentAvailable as it was.
		case "unlockrentprogress":
			this.mScenario_RentLocked = false;
			this.mScenario_RentLockedAt85 = false;
			break;
		// Freezes through the current state whatever its type, unlike the unfreeze cases below.
		case "freeze_egg":
			if ((this.mBuildingInfo.buildingTypeID == BuildingTypeID.StoneEgg || this.mBuildingInfo.buildingTypeID == BuildingTypeID.FoodEgg || this.mBuildingInfo.buildingTypeID == BuildingTypeID.FastEgg || this.mBuildingInfo.buildingTypeID == BuildingTypeID.SlowEgg) && !ScenarioManager.IsSkipping)
			{
				this.mCurrentState.FreezeProgress();
			}
			break;
		// Only the three egg states are handled. In any other state the command does nothing.
		case "unfreeze_egg_until_mature":
			if ((this.mBuildingInfo.buildingTypeID == BuildingTypeID.StoneEgg || this.mBuildingInfo.buildingTypeID == BuildingTypeID.FoodEgg || this.mBuildingInfo.buildingTypeID == BuildingTypeID.FastEgg || this.mBuildingInfo.buildingTypeID == BuildingTypeID.SlowEgg) && !ScenarioManager.IsSkipping)
			{
				if (this.mCurrentState is Building.EggIdleStartUpState)
				{
					((Building.EggIdleStartUpState)this.mCurrentState).UnfreezeProgressUntilMature();
				}
				else if (this.mCurrentState is Building.EggWaitGrowthState)
				{
					((Building.EggWaitGrowthState)this.mCurrentState).UnfreezeProgressUntilMature();
				}
				else if (this.mCurrentState is Building.EggWaitMatureState)
				{
					((Building.EggWaitMatureState)this.mCurrentState).UnfreezeProgressUntilMature();
				}
			}
			break;
		case "unfreeze_egg":
			if ((this.mBuildingInfo.buildingTypeID == BuildingTypeID.StoneEgg || this.mBuildingInfo.buildingTypeID == BuildingTypeID.FoodEgg || this.mBuildingInfo.buildingTypeID == BuildingTypeID.FastEgg || this.mBuildingInfo.buildingTypeID == BuildingTypeID.SlowEgg) && !ScenarioManager.IsSkipping)
			{
				if (this.mCurrentState is Building.EggIdleStartUpState)
				{
					((Building.EggIdleStartUpState)this.mCurrentState).UnfreezeEgg();
				}
				else if (this.mCurrentState is Building.EggWaitGrowthState)
				{
					((Building.EggWaitGrowthState)this.mCurrentState).UnfreezeEgg();
				}
				else if (this.mCurrentState is Building.EggWaitMatureState)
				{
					((Building.EggWaitMatureState)this.mCurrentState).UnfreezeEgg();
				}
			}
			break;
		// Every unrecognised action string reaches the building's functionality object.
		default:
			this.BuildingFunctionnality.OnScenarioCommand(command);
			break;
		}
	}

	/// <summary>
	/// The checks are independent ifs and not else-ifs, so each unlock subtype is tested in turn.
	/// Everything reopens input and zeroes thief hideout progress. None and Menu close input. Other
	/// only clears the rent lock.
	/// </summary>
	public void OnScenarioLock(ScenarioManager.ScenarioUnlocked unlock)
	{
		if (unlock is ScenarioManager.ScenarioUnlocked.Everything)
		{
			if (this.mBuildingInfo.IsThiefHideout)
			{
				this.mCurrentState.SetProgressValue(0f);
			}
			this.mScenario_InputLocked = false;
		}
		if (unlock is ScenarioManager.ScenarioUnlocked.None)
		{
			this.mScenario_InputLocked = true;
		}
		if (unlock is ScenarioManager.ScenarioUnlocked.Other)
		{
			this.mScenario_RentLocked = false;
		}
		ScenarioManager.ScenarioUnlocked.Building building = unlock as ScenarioManager.ScenarioUnlocked.Building;
		// Matches on the generic building type, so every building sharing that type runs this
		// check.
		if (building != null && building.TypeName == this.mBuildingInfo.GenericBuildingType)
		{
			// Uses the same x > 350 threshold as OnScenarioEvent. A building that could not show
			// the tutorial arrow therefore stays locked.
			if (this.IsAccessible() && this.GetPositionWithOffset2().x > 350f)
			{
				// mScenario_IsTutorialAnim is set only by OnScenarioEvent from
				// DisplayTutorialAnimation's result. The event must run before this unlock for
				// input to reopen.
				if (this.mScenario_IsTutorialAnim)
				{
					if (this.mBuildingInfo.buildingTypeID == BuildingTypeID.Nomad_Obstacle)
					{
						Building.ObstacleFunctionnality obstacleFunctionnality;
						// A nomad obstacle reopens input only when the player's gold covers its
						// NomadGoldCost. A failed lookup or too little gold keeps it locked.
						if (Building.BaseFunctionnality.GetThisFunctionnality<Building.ObstacleFunctionnality>(this.BuildingFunctionnality, out obstacleFunctionnality) && ResourceManager.Instance().GetGold() >= obstacleFunctionnality.NomadGoldCost)
						{
							this.mScenario_InputLocked = false;
						}
					}
					else
					{
						this.mScenario_InputLocked = false;
					}
				}
			}
		}
		if (unlock is ScenarioManager.ScenarioUnlocked.Menu)
		{
			this.mScenario_InputLocked = true;
		}
	}

	/// <summary>
	/// Ignores the event argument and only stops the click animation on rent.
	/// </summary>
	public void OnScenarioEndEvent(ScenarioManager.ScenarioEvent scenarioEvent)
	{
		this.mScenario_DisplayClickAnimOnRent = false;
	}

	/// <summary>
	/// A HUD "rent" target only raises the rent click flag. Otherwise at least one of the Building
	/// or Misc targets must be present, or the method returns.
	/// </summary>
	public void OnScenarioEvent(ScenarioManager.ScenarioEvent scenarioEvent)
	{
		ScenarioManager.ScenarioAnimationTarget.Building building = scenarioEvent.Target as ScenarioManager.ScenarioAnimationTarget.Building;
		ScenarioManager.ScenarioAnimationTarget.HUD hud = scenarioEvent.Target as ScenarioManager.ScenarioAnimationTarget.HUD;
		ScenarioManager.ScenarioAnimationTarget.Misc misc = scenarioEvent.Target as ScenarioManager.ScenarioAnimationTarget.Misc;
		if (hud != null && hud.Target == "rent")
		{
			this.mScenario_DisplayClickAnimOnRent = true;
		}
		else
		{
			if (building == null && misc == null)
			{
				return;
			}
			// The offset is computed only for building targets. It is added to
			// GetCenterPositionWithOffset3 in the non-far, non-medium branches.
			Vector3 position = Vector3.zero;
			if (building != null)
			{
				// The arrow types from arrow_top_left to arrow_on_top_right start from a base
				// offset, and some building types then adjust it. For example, Windmill_State3
				// with arrow_on_top_right gives (-40,-25)+(-40,25) = (-80,0).
				if (scenarioEvent.AnimType >= TutorialAnimationType.arrow_top_left && scenarioEvent.AnimType <= TutorialAnimationType.arrow_on_top_right)
				{
					if (scenarioEvent.AnimType == TutorialAnimationType.arrow_on_top_right)
					{
						position = new Vector3(-40f, -25f, 0f);
					}
					else
					{
						position = new Vector3(0f, -50f, 0f);
					}
					if (this.mBuildingInfo.buildingTypeID == BuildingTypeID.Embelish_Site)
					{
						position += new Vector3(-10f, 25f, 0f);
					}
					else if (this.mBuildingInfo.buildingTypeID == BuildingTypeID.Windmill_State3)
					{
						position += new Vector3(-40f, 25f, 0f);
					}
					else if (this.mBuildingInfo.buildingTypeID == BuildingTypeID.Stone_Boat_State1)
					{
						position += new Vector3(0f, 50f, 0f);
					}
					else if (this.mBuildingInfo.buildingTypeID == BuildingTypeID.Bridge_Obstacle)
					{
						position += new Vector3(-10f, 50f, 0f);
					}
					else if (this.mBuildingInfo.buildingTypeID == BuildingTypeID.Crocodile_Obstacle)
					{
						position += new Vector3(0f, -50f, 0f);
					}
					else if (this.mBuildingInfo.buildingTypeID == BuildingTypeID.Air_Ballon_State1)
					{
						position += new Vector3(0f, 40f, 0f);
					}
					else if (this.mBuildingInfo.buildingTypeID == BuildingTypeID.Parameteor_State2)
					{
						position += new Vector3(0f, 60f, 0f);
					}
				}
				else if (this.mBuildingInfo.buildingTypeID == BuildingTypeID.Nomad_Obstacle)
				{
					position = new Vector3(-5f, -70f, 0f);
				}
				else
				{
					position = new Vector3(0f, -70f, 0f);
				}
			}
			// The target must match this building's info. Non-matching buildings fall through to
			// the Misc check.
			if (building != null && building.Match(this.mBuildingInfo))
			{
				if (this.GetPositionWithOffset2().x > 350f)
				{
					// arrow_down_click is shown only on accessible buildings. Other animation
					// types are shown even when the building is not accessible.
					if (this.IsAccessible() || scenarioEvent.AnimType != TutorialAnimationType.arrow_down_click)
					{
						TutorialAnimation tutorialAnimation = GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>();
						// Far and medium arrows ignore the computed offset. They use the Offset2
						// center shifted by (-15,-30).
						if (scenarioEvent.AnimType >= TutorialAnimationType.arrow_left_far && scenarioEvent.AnimType <= TutorialAnimationType.arrow_down_medium)
						{
							if (building.Match(this.mBuildingInfo))
							{
								this.mScenario_IsTutorialAnim = tutorialAnimation.DisplayTutorialAnimation(this.GetCenterPositionWithOffset2() + new Vector2(-15f, -30f), scenarioEvent.AnimType);
							}
						}
						else if (this.mBuildingInfo.buildingTypeID == BuildingTypeID.Nomad_Obstacle)
						{
							Building.ObstacleFunctionnality obstacleFunctionnality;
							// Without enough gold the arrow is not shown, and
							// mScenario_IsTutorialAnim keeps its previous value.
							if (Building.BaseFunctionnality.GetThisFunctionnality<Building.ObstacleFunctionnality>(this.BuildingFunctionnality, out obstacleFunctionnality) && ResourceManager.Instance().GetGold() >= obstacleFunctionnality.NomadGoldCost)
							{
								this.mScenario_IsTutorialAnim = tutorialAnimation.DisplayTutorialAnimation(this.GetCenterPositionWithOffset3() + position, scenarioEvent.AnimType);
							}
						}
						else
						{
							this.mScenario_IsTutorialAnim = tutorialAnimation.DisplayTutorialAnimation(this.GetCenterPositionWithOffset3() + position, scenarioEvent.AnimType);
						}
						// Returns after any attempt to show the animation, so the Misc rent branch
						// is skipped. When the x or accessibility check fails, control falls
						// through to it.
						return;
					}
				}
			}
			// Unlike the HUD branch, this branch also records which animation type to play on
			// rent.
			if (misc != null && misc.Target == "rent")
			{
				this.mScenario_DisplayClickAnimOnRent = true;
				this.mScenario_AnimTypeOnRent = scenarioEvent.AnimType;
			}
		}
	}

	public bool IsRentAvailable()
	{
		return this.mScenario_RentAvailable;
	}

	/// <summary>
	/// Frees the rack sprite and the three indicator slots. Nulling them lets
	/// SetBuildingUpgradeLevel recreate them later.
	/// </summary>
	private void RemoveBuildingUpgradeLevel()
	{
		if (this.mBuildingUpgradeLevelGround != null)
		{
			this.mBuildingUpgradeLevelGround.FreeSprite();
			this.mBuildingUpgradeLevelGround = null;
		}
		for (int i = 0; i < 3; i++)
		{
			if (this.mBuildingUpgradeLevel[i] != null)
			{
				this.mBuildingUpgradeLevel[i].FreeSprite();
				this.mBuildingUpgradeLevel[i] = null;
			}
		}
	}

	/// <summary>
	/// Houses get the rack sprite once and then one to three indicators by state: State2 gives 1,
	/// State3 gives 2, State4 gives 3. Any other house state shows only the rack. Non-houses lose
	/// every sprite.
	/// </summary>
	private void SetBuildingUpgradeLevel()
	{
		if (this.mBuildingInfo.IsHouse)
		{
			if (this.mBuildingUpgradeLevelGround == null)
			{
				this.mBuildingUpgradeLevelGround = SpriteSet.InstanciateSprite(SpriteSheet.buildings.icon_chickenleg_rack);
				this.mBuildingUpgradeLevelGround.SetPosition(this.GetCenterPositionWithOffset2() + new Vector2(0f, 40f));
				this.mBuildingUpgradeLevelGround.SetZ(-this.mBuildingFixCenterPosition.y - 5f);
				this.mBuildingUpgradeLevelGround.SetDrawLayer(4);
			}
			// The state checks are separate ifs, but each type ID matches at most one of them.
			if (this.mBuildingInfo.buildingTypeID == BuildingTypeID.House01_State2 || this.mBuildingInfo.buildingTypeID == BuildingTypeID.House02_State2 || this.mBuildingInfo.buildingTypeID == BuildingTypeID.House03_State2 || this.mBuildingInfo.buildingTypeID == BuildingTypeID.House04_State2)
			{
				this.AddHouseLevelIndicator(1);
			}
			if (this.mBuildingInfo.buildingTypeID == BuildingTypeID.House01_State3 || this.mBuildingInfo.buildingTypeID == BuildingTypeID.House02_State3 || this.mBuildingInfo.buildingTypeID == BuildingTypeID.House03_State3 || this.mBuildingInfo.buildingTypeID == BuildingTypeID.House04_State3)
			{
				this.AddHouseLevelIndicator(2);
			}
			if (this.mBuildingInfo.buildingTypeID == BuildingTypeID.House01_State4 || this.mBuildingInfo.buildingTypeID == BuildingTypeID.House02_State4 || this.mBuildingInfo.buildingTypeID == BuildingTypeID.House03_State4 || this.mBuildingInfo.buildingTypeID == BuildingTypeID.House04_State4)
			{
				this.AddHouseLevelIndicator(3);
			}
		}
		else
		{
			this.RemoveBuildingUpgradeLevel();
		}
	}

	/// <summary>
	/// Creates only the missing indicators below index nb and leaves existing ones as they are. The
	/// Z value reads mBuildingUpgradeLevelGround, so the rack must exist first, which
	/// SetBuildingUpgradeLevel ensures.
	/// </summary>
	private void AddHouseLevelIndicator(int nb)
	{
		for (int i = 0; i < nb; i++)
		{
			if (this.mBuildingUpgradeLevel[i] == null)
			{
				this.mBuildingUpgradeLevel[i] = SpriteSet.InstanciateSprite(SpriteSheet.buildings.icon_chickenleg_upgrade);
				// Each marker steps right by 9 and down by 2. i = 0, 1, 2 gives offsets (6,37),
				// (15,39) and (24,41).
				this.mBuildingUpgradeLevel[i].SetPosition(this.GetCenterPositionWithOffset2() + new Vector2(6 + i * 9, 37 + i * 2));
				// Starts at zero scale. The tween below grows it to 1 over 0.3 s once (loopArray
				// is false).
				this.mBuildingUpgradeLevel[i].clientTransform.localScale = new Vector3(0f, 0f, 0f);
				this.mBuildingUpgradeLevel[i].SetDrawLayer(5);
				// The extra -i makes each later marker's Z slightly lower than the one before.
				this.mBuildingUpgradeLevel[i].SetZ(-this.mBuildingUpgradeLevelGround.GetPosition().y - 12f - i);
				this.mBuildingUpgradeLevel[i].Transform();
				UnityTween unityTween = this.mBuildingUpgradeLevel[i].GetGameObject().AddComponent<UnityTween>();
				unityTween.scales = new TweenScaleObject[1];
				TweenScaleObject tweenScaleObject = new TweenScaleObject();
				tweenScaleObject.delay = 0f;
				tweenScaleObject.ease = Ease.EaseOutSine;
				tweenScaleObject.totalTime = 0.3f;
				tweenScaleObject.tweenValue.x = 1f;
				tweenScaleObject.tweenValue.y = 1f;
				tweenScaleObject.tweenValue.z = 0f;
				unityTween.scales[0] = tweenScaleObject;
				unityTween.loopArray = false;
			}
		}
	}

	public bool IsSelected()
	{
		return this.mSelected;
	}

	/// <summary>
	/// Zero food shows nothing. Any other amount shows "+N" and plays the gain sound. Smokers get
	/// half through integer division, so 5 gives 2.
	/// </summary>
	public void FoodChanged(int onBoardGold, bool addToSmoker)
	{
		if (onBoardGold == 0)
		{
			return;
		}
		ResourceAddedFeedback.CreateFeedback(this.GetCenterPositionWithOffset2(), "icon_count_steak", "+" + onBoardGold);
		AudioManager.PlaySFX("018_money_gained");
		if (addToSmoker)
		{
			BuildingManager.Instance().AddGoldToSmokers(onBoardGold / 2);
		}
	}

	public void StoneChanged(int onBoardStone)
	{
		if (onBoardStone == 0)
		{
			return;
		}
		ResourceAddedFeedback.CreateFeedback(this.GetCenterPositionWithOffset2(), "icon_count_rock", "+" + onBoardStone);
		AudioManager.PlaySFX("019_stone_gained");
	}

	/// <summary>
	/// The feedback always reads "+1", whatever the egg type.
	/// </summary>
	public void EggChanged(EggType EggOnBoard)
	{
		if (EggOnBoard == EggType.None)
		{
			return;
		}
		ResourceAddedFeedback.CreateFeedback(this.GetCenterPositionWithOffset2(), "icon_count_egg", "+1");
		AudioManager.PlaySFX("092_egg_gained");
	}

	/// <summary>
	/// Selection is flagged and passed to the current state on every call. The sprite and its sound
	/// are created only when no selection sprite exists, so selecting an already selected building
	/// is silent. The BuildingClicked trigger is sent every time.
	/// </summary>
	public void Select()
	{
		this.mSelected = true;
		this.mCurrentState.BuildingActionWhenSelected();
		if (this.mSelectedSprite == null)
		{
			BuildingInfo buildingInfo = this.mBuildingInfo;
			this.mSelectedSprite = SpriteSet.InstanciateSprite(SpriteSheet.gui_under_building.tuto1_selection_big);
			// The sprite pulses between the info's min and max selection scales, less 0.3 on x and
			// 0.4 on y. For example, min 1.0 and max 1.2 give x 0.7↔0.9 and y 0.6↔0.8.
			this.mSelectedSprite.clientTransform.localScale = new Vector3(buildingInfo.SelectionScaleMin - 0.3f, buildingInfo.SelectionScaleMin - 0.4f, 1f);
			AudioManager.PlaySFX("010_lot_selection");
			UnityTween unityTween = this.mSelectedSprite.GetGameObject().AddComponent<UnityTween>();
			unityTween.scales = new TweenScaleObject[2];
			TweenScaleObject tweenScaleObject = new TweenScaleObject();
			tweenScaleObject.delay = 0f;
			tweenScaleObject.ease = Ease.EaseOutSine;
			tweenScaleObject.totalTime = 0.5f;
			tweenScaleObject.tweenValue.x = buildingInfo.SelectionScaleMax - 0.3f;
			tweenScaleObject.tweenValue.y = buildingInfo.SelectionScaleMax - 0.4f;
			tweenScaleObject.tweenValue.z = 0f;
			unityTween.scales[0] = tweenScaleObject;
			tweenScaleObject = new TweenScaleObject();
			// The shrink step waits 0.5 s, the length of the grow step, so with loopArray set the
			// sprite grows and shrinks in turn.
			tweenScaleObject.delay = 0.5f;
			tweenScaleObject.ease = Ease.EaseOutSine;
			tweenScaleObject.totalTime = 0.5f;
			tweenScaleObject.tweenValue.x = buildingInfo.SelectionScaleMin - 0.3f;
			tweenScaleObject.tweenValue.y = buildingInfo.SelectionScaleMin - 0.4f;
			tweenScaleObject.tweenValue.z = 0f;
			unityTween.scales[1] = tweenScaleObject;
			unityTween.loopArray = true;
			this.mSelectedSprite.SetCenterPosition(this.GetCenterPositionWithOffset2() + new Vector2(this.mBuildingInfo.SelectionOffsetX, this.mBuildingInfo.SelectionOffsetY));
			this.mSelectedSprite.SetZ(-this.GetCenterPositionWithOffset2().y);
		}
		ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.BuildingClicked(this));
	}

	public void UnSelect()
	{
		this.mSelected = false;
		if (this.mSelectedSprite != null)
		{
			this.mSelectedSprite.FreeSprite();
			this.mSelectedSprite = null;
		}
		// If no BottomMenuGUI object exists, GetComponent is called on null and throws. The null
		// check only covers a missing component.
		BottomMenuGUI bottomMenuGUI = GameObject.Find("BottomMenuGUI").GetComponent<BottomMenuGUI>();
		if (bottomMenuGUI != null)
		{
			bottomMenuGUI.SetCurrentMenu((Building)null);
		}
	}

	/// <summary>
	/// Does nothing while input handling is off or the scenario lock is set. Only a count of
	/// exactly 2 acts.
	/// </summary>
	public void OnHitByRayCast(int nbHits)
	{
		if (!this.mHandleInput || this.mScenario_InputLocked)
		{
			return;
		}
		if (nbHits == 2)
		{
			// In WaitRentState a priest is sent before the selection steps, so collecting rent and
			// opening the menu happen on the same hit.
			if (this.CurrentState is Building.WaitRentState)
			{
				this.DispatchPriest();
			}
			// The other buildings are unselected before this one is selected, so the menu update
			// below sees mSelected as true.
			BuildingManager.Instance().UnSelectBuildings(this.mUniqueID);
			this.Select();
			this.UpdateMenuInfo();
		}
	}

	protected void UpdateMenuInfo()
	{
		if (this.mSelected)
		{
			BottomMenuGUI bottomMenuGUI = GameObject.Find("BottomMenuGUI").GetComponent<BottomMenuGUI>();
			bottomMenuGUI.SetCurrentMenu(this);
		}
	}

	public int GetDispatchedCharacter()
	{
		return this.mDispatchedCharacter;
	}

	/// <summary>
	/// Repeats the WaitRentState check so other callers can use it. It tries to dispatch one priest
	/// at once. If that fails, the request is queued and an hourglass is shown. If it succeeds, the
	/// state is told and the rent icon is removed.
	/// </summary>
	public void DispatchPriest()
	{
		if (this.CurrentState is Building.WaitRentState)
		{
			AudioManager.PlaySFX("016_rent_click");
			Character.ActionType actionType = new PriestCharacter.CharacterAction_Collect();
			if (!CharacterManager.Instance().DispatchCharacter(CharacterType.CharacterType_Priest, actionType, 1, this.mUniqueID))
			{
				CharacterManager.Instance().EnqueueCharacter(CharacterType.CharacterType_Priest, actionType, 1, this.mUniqueID);
				this.AddRotatingHourglass();
			}
			else
			{
				this.SetCharacterActionOnBuilding(actionType);
				this.RemoveIcon();
			}
		}
	}

	/// <summary>
	/// Created only once. It is placed just right of the rent icon, so mIconSprite must exist. It
	/// spins at -250 around z through ObjectRotator.
	/// </summary>
	private void AddRotatingHourglass()
	{
		if (this.mHourglass == null)
		{
			this.mHourglass = SpriteSet.InstanciateSprite(SpriteSheet.gui_ingame.icon_hourglass);
			this.mHourglass.SetCenterPosition(this.mIconSprite.GetCenterPosition() + new Vector2(this.mIconSprite.width / 2f, 0f) + new Vector2(4f, -this.mIconSprite.ReferencePointOffset.y));
			this.mHourglass.clientTransform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
			this.mHourglass.SetZ(-720f);
			this.mHourglass.Transform();
			this.mHourglass.SetDrawLayer(10);
			ObjectRotator objectRotator = this.mHourglass.GetGameObject().AddComponent<ObjectRotator>();
			objectRotator.xAxis = 0f;
			objectRotator.yAxis = 0f;
			objectRotator.zAxis = -250f;
		}
	}

	private void RemoveRotatingHourglass()
	{
		if (this.mHourglass != null)
		{
			this.mHourglass.FreeSprite();
			this.mHourglass = null;
		}
	}

	/// <summary>
	/// Bridge_Obstacle and the final house states get fixed IDs, and the listed stage states share
	/// 1017. Unlisted stages such as Golem_Dino_State3 or Catapult_State4 return their own enum
	/// value, and so does EmbelishMin, which is missing from the 1022 group.
	/// </summary>
	public int GetMenuID()
	{
		int result;
		if (this.mBuildingInfo.buildingTypeID == BuildingTypeID.Bridge_Obstacle)
		{
			result = 6001;
		}
		else
		{
			switch (this.mBuildingInfo.buildingTypeID)
			{
			case BuildingTypeID.House01_State4:
				result = 1001;
				break;
			case BuildingTypeID.House02_State4:
				result = 1005;
				break;
			case BuildingTypeID.House03_State4:
				result = 1009;
				break;
			case BuildingTypeID.House04_State4:
				result = 10013;
				break;
			case BuildingTypeID.Golem_Dino_State1:
			case BuildingTypeID.Golem_Dino_State2:
			case BuildingTypeID.Catapult_State1:
			case BuildingTypeID.Catapult_State2:
			case BuildingTypeID.Catapult_State3:
			case BuildingTypeID.Sundial_State1:
			case BuildingTypeID.Sundial_State2:
			case BuildingTypeID.Windmill_State1:
			case BuildingTypeID.Windmill_State2:
			case BuildingTypeID.Stone_Boat_State1:
			case BuildingTypeID.Stone_Boat_State2:
			case BuildingTypeID.Stone_Boat_State3:
			case BuildingTypeID.Air_Ballon_State1:
			case BuildingTypeID.Air_Ballon_State2:
			case BuildingTypeID.Air_Ballon_State3:
			case BuildingTypeID.Magnifying_Glass_State1:
			case BuildingTypeID.Magnifying_Glass_State2:
			case BuildingTypeID.Parameteor_State1:
			case BuildingTypeID.Parameteor_State2:
			case BuildingTypeID.Parameteor_State3:
			case BuildingTypeID.Parameteor_State4:
			case BuildingTypeID.Monolith_Scrap_State1:
			case BuildingTypeID.Monolith_Scrap_State2:
			case BuildingTypeID.Monolith_Scrap_State3:
				result = 1017;
				break;
			case BuildingTypeID.Crystal:
			case BuildingTypeID.Fountain:
			case BuildingTypeID.Statue:
			case BuildingTypeID.MusicalHorn:
			case BuildingTypeID.EmbelishMax:
				result = 1022;
				break;
			default:
				result = (int)this.mBuildingInfo.buildingTypeID;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Prefers the state's pending info when it has one and otherwise returns the current info. The
	/// state's method is called twice.
	/// </summary>
	public BuildingInfo GetPendingBuildingInfo()
	{
		if (this.mCurrentState.GetPendingBuildingInfo() != null)
		{
			return this.mCurrentState.GetPendingBuildingInfo();
		}
		return this.mBuildingInfo;
	}

	/// <summary>
	/// The action is handled entirely by the current state. The debug flag only adds a log line.
	/// </summary>
	public void StartAction(Building.BuildingAction Action)
	{
		if (this.myBuildingIsUnderDebug)
		{
			Debug.Log("StartAction: " + Action.ToString());
		}
		this.mCurrentState.StartAction(Action);
	}

	public void SetCharacterActionOnBuilding(Character.ActionType Action)
	{
		if (this.myBuildingIsUnderDebug)
		{
			Debug.Log("SetCharacterActionOnBuilding: " + Action.ToString());
		}
		// Only the action's Type, cast to the CharacterAction enum, reaches the state.
		this.mCurrentState.SetCharacterActionOnBuilding((Character.ActionType.CharacterAction)Action.Type);
	}

	/// <summary>
	/// The info is replaced before the functionality is rebuilt, which reads the new type ID. A
	/// running animation keeps its old info, because SetAnimationInfo is skipped until it ends.
	/// GetComponent must find a BuildingAnimation, or the next line throws.
	/// </summary>
	public void ChangeBuildingInfos(BuildingInfo NewInfos)
	{
		if (this.myBuildingIsUnderDebug)
		{
			Debug.Log("ChangeBuildingInfos : " + NewInfos.buildingType);
		}
		this.mBuildingInfo = NewInfos;
		this.RefreshBuildingFunctionnality();
		BuildingAnimation buildingAnimation = base.gameObject.GetComponent<BuildingAnimation>();
		if (!buildingAnimation.IsAnimationRunning)
		{
			buildingAnimation.SetAnimationInfo(this.mBuildingInfo, this.mConstructingSprite);
		}
	}

	public void ResetBuildingAnimation()
	{
		BuildingAnimation buildingAnimation = base.gameObject.GetComponent<BuildingAnimation>();
		if (buildingAnimation.IsAnimationRunning)
		{
			buildingAnimation.ResetAnimation();
		}
	}

	/// <summary>
	/// Passes null for the element data, so no per-instance values from data are applied.
	/// SetUniqueID then runs with the existing ID after the swap.
	/// </summary>
	private void RefreshBuildingFunctionnality()
	{
		this.SetCorrespondingFunctionnality(this.mBuildingInfo.buildingTypeID, null);
		this.SetUniqueID(this.mUniqueID);
	}

	/// <summary>
	/// Obstacle and treasure types keep an existing instance of the same class, so moving from
	/// Bridge_Obstacle to Bridge_Repaired keeps the same object. Every other type always gets a new
	/// instance. In both cases SetInstanceValues and then InitFunctionnality run again at the end.
	/// </summary>
	private void SetCorrespondingFunctionnality(BuildingTypeID TypeID, Dictionary<string, Node> Element)
	{
		switch (TypeID)
		{
		case BuildingTypeID.Market:
			this.BuildingFunctionnality = new Building.TradingMarketFunctionnality(this);
			break;
		case BuildingTypeID.Port:
			this.BuildingFunctionnality = new Building.TradingPortFunctionnality(this);
			break;
		case BuildingTypeID.FoodEgg:
		case BuildingTypeID.StoneEgg:
		// Fast and slow eggs map to the unknown egg types and not to a specific resource egg.
		case BuildingTypeID.FastEgg:
		case BuildingTypeID.SlowEgg:
		{
			this.BuildingFunctionnality = new Building.EggFunctionnality(this);
			switch (TypeID)
			{
			case BuildingTypeID.FoodEgg:
				((Building.EggFunctionnality)this.BuildingFunctionnality).EggType = EggType.FoodEgg;
				break;
			case BuildingTypeID.StoneEgg:
				((Building.EggFunctionnality)this.BuildingFunctionnality).EggType = EggType.StoneEgg;
				break;
			case BuildingTypeID.FastEgg:
				((Building.EggFunctionnality)this.BuildingFunctionnality).EggType = EggType.FastUnknownEgg;
				break;
			case BuildingTypeID.SlowEgg:
				((Building.EggFunctionnality)this.BuildingFunctionnality).EggType = EggType.SlowUnknownEgg;
				break;
			}
			break;
		}
		case BuildingTypeID.Bridge_Repaired:
		case BuildingTypeID.Rock_Obstacle:
		case BuildingTypeID.Nomad_Obstacle:
		case BuildingTypeID.Bridge_Obstacle:
		case BuildingTypeID.Crocodile_Obstacle:
			if (!(this.BuildingFunctionnality is Building.ObstacleFunctionnality))
			{
				this.BuildingFunctionnality = new Building.ObstacleFunctionnality(this);
			}
			break;
		case BuildingTypeID.Treasure_Uncovered:
		case BuildingTypeID.Treasure:
			if (!(this.BuildingFunctionnality is Building.TreasureFunctionnality))
			{
				this.BuildingFunctionnality = new Building.TreasureFunctionnality(this);
			}
			break;
		case BuildingTypeID.Quarry:
			this.BuildingFunctionnality = new Building.QuarryFunctionnality(this);
			break;
		case BuildingTypeID.Golem_Dino_State1:
		case BuildingTypeID.Golem_Dino_State2:
		case BuildingTypeID.Golem_Dino_State3:
		case BuildingTypeID.Catapult_State1:
		case BuildingTypeID.Catapult_State2:
		case BuildingTypeID.Catapult_State3:
		case BuildingTypeID.Catapult_State4:
		case BuildingTypeID.Sundial_State1:
		case BuildingTypeID.Sundial_State2:
		case BuildingTypeID.Sundial_State3:
		case BuildingTypeID.Windmill_State1:
		case BuildingTypeID.Windmill_State2:
		case BuildingTypeID.Windmill_State3:
		case BuildingTypeID.Stone_Boat_State1:
		case BuildingTypeID.Stone_Boat_State2:
		case BuildingTypeID.Stone_Boat_State3:
		case BuildingTypeID.Stone_Boat_State4:
		case BuildingTypeID.Air_Ballon_State1:
		case BuildingTypeID.Air_Ballon_State2:
		case BuildingTypeID.Air_Ballon_State3:
		case BuildingTypeID.Air_Ballon_State4:
		case BuildingTypeID.Magnifying_Glass_State1:
		case BuildingTypeID.Magnifying_Glass_State2:
		case BuildingTypeID.Magnifying_Glass_State3:
		case BuildingTypeID.Parameteor_State1:
		case BuildingTypeID.Parameteor_State2:
		case BuildingTypeID.Parameteor_State3:
		case BuildingTypeID.Parameteor_State4:
		case BuildingTypeID.Parameteor_State5:
		case BuildingTypeID.Monolith_Scrap_State1:
		case BuildingTypeID.Monolith_Scrap_State2:
		case BuildingTypeID.Monolith_Scrap_State3:
		case BuildingTypeID.Monolith_Scrap_State4:
			// This list includes final stages such as Golem_Dino_State3 that GetMenuID does not
			// send to 1017.
			this.BuildingFunctionnality = new Building.EaterFunctionnality(this);
			break;
		case BuildingTypeID.smoker:
			this.BuildingFunctionnality = new Building.BankingFunctionnality(this);
			break;
		case BuildingTypeID.Thief_Hideout_Urn:
		case BuildingTypeID.Thief_Hideout_Monolith:
			this.BuildingFunctionnality = new Building.ThiefSpawnerFunctionnality(this);
			break;
		case BuildingTypeID.EmbelishMin:
		case BuildingTypeID.Crystal:
		case BuildingTypeID.Fountain:
		case BuildingTypeID.Statue:
		case BuildingTypeID.MusicalHorn:
		case BuildingTypeID.EmbelishMax:
			this.BuildingFunctionnality = new Building.EmbellishFunctionnality(this);
			break;
		default:
			this.BuildingFunctionnality = new Building.BaseFunctionnality(this);
			break;
		}
		// The name is stored before the instance values are applied and InitFunctionnality runs.
		this.myFunctionnalityName = this.BuildingFunctionnality.ToString();
		this.BuildingFunctionnality.SetInstanceValues(Element);
		this.BuildingFunctionnality.InitFunctionnality();
	}

	/// <summary>
	/// Only the big cavern idle state and the burglary state take training requests. In any other
	/// state the call does nothing.
	/// </summary>
	public void StartTraining(CharacterType Type)
	{
		if (this.mCurrentState is Building.BigCavernIdleState)
		{
			Building.BigCavernIdleState bigCavernIdleState = this.mCurrentState as Building.BigCavernIdleState;
			bigCavernIdleState.StartTraining(Type);
		}
		else if (this.mCurrentState is Building.BurglaryState)
		{
			Building.BurglaryState burglaryState = this.mCurrentState as Building.BurglaryState;
			burglaryState.StartTrainingDuringStealing(Type);
		}
	}
}
