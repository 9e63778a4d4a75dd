/*
 * Chooses what a building shows for its current state: the two progress-bar flags and a small chip
 * icon, or a large action icon name. It also gives default hooks for building states, saves and
 * restores states as '@'-separated text, and runs three timed states: stone digging, market
 * trading and port trading. On entry, EnterState runs EnterStateBaseFunction, which stores the
 * state name and calls SetProgressBarAndChip. Each update advances a timer and switches the
 * building to the Idle family once the duration is reached. Serialize writes the state ID and the
 * transition data, and subclasses add their timer. Deserialize builds a new state from the ID
 * field and has that state read back the remaining fields.
 */
using UnityEngine;
using System;
using System.Text;

public partial class Building : MonoBehaviour
{
	public partial class BaseBuildingState
	{
		/// <summary>
		/// Reads mBuildingStateID and, for some states, the concrete subclass, the global spruce
		/// type or the pending action in mTransitionData, then makes one SetProgressBars call and
		/// usually one SetProgressBarChip call on the owner. Most branches pass IsAccessible() as
		/// the show flag, so a building that is not accessible hides its bar and chip.
		/// Wait_Egg_Rotten, Wait_Rent, Wait_Worker without standard transition data, and the
		/// default case pass false outright.
		/// </summary>
		public void SetProgressBarAndChip()
		{
			switch (this.mBuildingStateID)
			{
			case Building.BuildingStateID.Upgrade_Eater:
				this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
				this.mOwner.SetProgressBarChip("icon_mini_construction", this.mOwner.IsAccessible());
				break;
				
			case Building.BuildingStateID.Burglary:
				this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
				this.mOwner.SetProgressBarChip("icon_mini_steak_stolen", this.mOwner.IsAccessible());
				break;
				
			case Building.BuildingStateID.SpruceUp:
				this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
				// The icon is not picked from the state ID alone. Only a SpruceUpState exposes
				// SprucingUpCharacter, so any other class that carries the SpruceUp ID falls back
				// to the create-man chip.
				if (this is Building.SpruceUpState)
				{
					Building.SpruceUpState spruceUpState = this as Building.SpruceUpState;
					// FirstSet gets the mammoth upgrade chip. Every other spruce type, SecondSet
					// included, gets the trice/ostrich chip.
					if (spruceUpState.SprucingUpCharacter == SpruceType.SpruceType_FirstSet)
					{
						this.mOwner.SetProgressBarChip("icon_mini_upgrade_mamoth", this.mOwner.IsAccessible());
					}
					else
					{
						this.mOwner.SetProgressBarChip("icon_mini_upgrade_trice_ostrish", this.mOwner.IsAccessible());
					}
				}
				else
				{
					this.mOwner.SetProgressBarChip("icon_mini_create_man", this.mOwner.IsAccessible());
				}
				break;
				
			case Building.BuildingStateID.Training:
				this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
				if (this is Building.TrainingState)
				{
					Building.TrainingState trainingState = this as Building.TrainingState;
					// A priest trainee's chip follows the global spruce type, not the trainee. If
					// that type is none of Caveman, FirstSet or SecondSet, no chip call is made
					// and the previous chip stays.
					if (trainingState.TrainingCharacter == CharacterType.CharacterType_Priest)
					{
						if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_Caveman)
						{
							this.mOwner.SetProgressBarChip("icon_mini_create_woman", this.mOwner.IsAccessible());
						}
						else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet)
						{
							this.mOwner.SetProgressBarChip("icon_mini_create_white_mamoth", this.mOwner.IsAccessible());
						}
						else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet)
						{
							this.mOwner.SetProgressBarChip("icon_mini_create_ostrish", this.mOwner.IsAccessible());
						}
					}
					else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_Caveman)
					{
						this.mOwner.SetProgressBarChip("icon_mini_create_man", this.mOwner.IsAccessible());
					}
					else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet)
					{
						this.mOwner.SetProgressBarChip("icon_mini_create_brown_mamoth", this.mOwner.IsAccessible());
					}
					else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet)
					{
						this.mOwner.SetProgressBarChip("icon_mini_create_trice", this.mOwner.IsAccessible());
					}
				}
				else
				{
					this.mOwner.SetProgressBarChip("icon_mini_create_man", this.mOwner.IsAccessible());
				}
				break;
				
			case Building.BuildingStateID.Destroy_Default:
			case Building.BuildingStateID.Destroy_Embellish:
				this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
				this.mOwner.SetProgressBarChip("icon_mini_house_broken", this.mOwner.IsAccessible());
				break;
				
			case Building.BuildingStateID.Destroy_Obstacle:
				this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
				this.mOwner.SetProgressBarChip("icon_mini_comet_broken", this.mOwner.IsAccessible());
				break;
				
			case Building.BuildingStateID.Destroy_Croco:
				this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
				this.mOwner.SetProgressBarChip("icon_mini_crocodile_splashed", this.mOwner.IsAccessible());
				break;
				
			case Building.BuildingStateID.Destroy_Nomad:
				this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
				this.mOwner.SetProgressBarChip("icon_mini_carnivorous_plant_eating", this.mOwner.IsAccessible());
				break;
				
			case Building.BuildingStateID.Trading_Market:
				this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
				this.mOwner.SetProgressBarChip("icon_mini_deal", this.mOwner.IsAccessible());
				break;
				
			case Building.BuildingStateID.Destroy_Bridge:
				this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
				this.mOwner.SetProgressBarChip("icon_mini_construction", this.mOwner.IsAccessible());
				break;
				
			case Building.BuildingStateID.Construction_Default:
				this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
				if (this.mTransitionData is Building.StandardTransitionData)
				{
					Building.StandardTransitionData standardTransitionData = this.mTransitionData as Building.StandardTransitionData;
					// Any of the four Build_*_Egg pending actions shows the egg-loading chip
					// instead of the construction chip. Other actions, and transition data that is
					// not StandardTransitionData, show construction.
					if (standardTransitionData.myPendingAction == Character.ActionType.CharacterAction.Build_Fast_Egg || standardTransitionData.myPendingAction == Character.ActionType.CharacterAction.Build_Food_Egg || standardTransitionData.myPendingAction == Character.ActionType.CharacterAction.Build_Stone_Egg || standardTransitionData.myPendingAction == Character.ActionType.CharacterAction.Build_Slow_Egg)
					{
						this.mOwner.SetProgressBarChip("icon_mini_load_egg", this.mOwner.IsAccessible());
					}
					else
					{
						this.mOwner.SetProgressBarChip("icon_mini_construction", this.mOwner.IsAccessible());
					}
				}
				else
				{
					this.mOwner.SetProgressBarChip("icon_mini_construction", this.mOwner.IsAccessible());
				}
				break;

			case Building.BuildingStateID.HarvestEgg:
				this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
				this.mOwner.SetProgressBarChip("icon_mini_egg_ready", this.mOwner.IsAccessible());
				break;

			case Building.BuildingStateID.Idle_Egg_StartUp:
			case Building.BuildingStateID.Wait_Egg_Growth:
			case Building.BuildingStateID.Wait_Egg_Mature:
				// These egg waiting states set the first bar flag from accessibility and the
				// second to false, which is the reverse of the action states above.
				this.mOwner.SetProgressBars(this.mOwner.IsAccessible(), false);
				this.mOwner.SetProgressBarChip("icon_mini_load_egg", this.mOwner.IsAccessible());
				break;

			case Building.BuildingStateID.Wait_Egg_Rotten:
				// A rotten egg hides both bars and the chip whether or not the building is
				// accessible.
				this.mOwner.SetProgressBars(false, false);
				this.mOwner.SetProgressBarChip("icon_mini_load_egg", false);
				break;

			case Building.BuildingStateID.Collect_Default:
				this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
				this.mOwner.SetProgressBarChip("icon_mini_steack_rent_ready", this.mOwner.IsAccessible());
				break;
				
			case Building.BuildingStateID.Collect_Bank:
				this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
				this.mOwner.SetProgressBarChip("icon_mini_steak_smoker", this.mOwner.IsAccessible());
				break;
				
			case Building.BuildingStateID.Idle_House:
				// Idle_House uses the same flag order as the egg waiting states: first flag from
				// accessibility, second false.
				this.mOwner.SetProgressBars(this.mOwner.IsAccessible(), false);
				this.mOwner.SetProgressBarChip("icon_mini_steack_loading", this.mOwner.IsAccessible());
				break;
				
			case Building.BuildingStateID.Wait_Rent:
				// While rent is waiting, everything is hidden. The chip name is still passed, but
				// with a false flag.
				this.mOwner.SetProgressBars(false, false);
				this.mOwner.SetProgressBarChip("icon_mini_steack_rent_ready", false);
				break;
				
			case Building.BuildingStateID.Upgrade_Default:
				this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
				this.mOwner.SetProgressBarChip("icon_mini_upgrade", this.mOwner.IsAccessible());
				break;
				
			case Building.BuildingStateID.Upgrade_DigTreasure:
				this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
				this.mOwner.SetProgressBarChip("icon_mini_load_bear_trap", this.mOwner.IsAccessible());
				break;
				
			case Building.BuildingStateID.Repair_Embellish:
				this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
				this.mOwner.SetProgressBarChip("icon_mini_construction", this.mOwner.IsAccessible());
				break;
				
			case Building.BuildingStateID.Trading_Port:
			case Building.BuildingStateID.Activate_Port:
				this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
				this.mOwner.SetProgressBarChip("icon_mini_harbour_activation", this.mOwner.IsAccessible());
				break;
				
			case Building.BuildingStateID.DigStone:
				// Nothing is updated at all unless the transition data is StandardTransitionData.
				// A pending action other than the three WorkerTrade levels sets the bars but
				// leaves the chip unchanged.
				if (this.mTransitionData is Building.StandardTransitionData)
				{
					Building.StandardTransitionData standardTransitionData2 = this.mTransitionData as Building.StandardTransitionData;
					this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
					switch (standardTransitionData2.myPendingAction)
					{
					case Character.ActionType.CharacterAction.WorkerTrade_Level1:
						this.mOwner.SetProgressBarChip("icon_mini_quarry01", this.mOwner.IsAccessible());
						break;
					case Character.ActionType.CharacterAction.WorkerTrade_Level2:
						this.mOwner.SetProgressBarChip("icon_mini_quarry02", this.mOwner.IsAccessible());
						break;
					case Character.ActionType.CharacterAction.WorkerTrade_Level3:
						this.mOwner.SetProgressBarChip("icon_mini_quarry03", this.mOwner.IsAccessible());
						break;
					}
				}
				break;
				
			case Building.BuildingStateID.Wait_Priest:
			case Building.BuildingStateID.Wait_HousePriest:
				// Both waiting-for-priest states set bars and chip only for the pending actions
				// listed. Any other action, or non-standard transition data, makes no call, so the
				// earlier display stays.
				if (this.mTransitionData is Building.StandardTransitionData)
				{
					Building.StandardTransitionData standardTransitionData3 = this.mTransitionData as Building.StandardTransitionData;
					switch (standardTransitionData3.myPendingAction)
					{
					case Character.ActionType.CharacterAction.Harvest_Egg:
						this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
						this.mOwner.SetProgressBarChip("icon_mini_load_egg", this.mOwner.IsAccessible());
						break;

					case Character.ActionType.CharacterAction.Collect:
						this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
						this.mOwner.SetProgressBarChip("icon_mini_steack_rent_ready", this.mOwner.IsAccessible());
						break;
						
					case Character.ActionType.CharacterAction.PriestTrade_Level1:
					case Character.ActionType.CharacterAction.PriestTrade_Level2:
					case Character.ActionType.CharacterAction.PriestTrade_Level3:
						this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
						this.mOwner.SetProgressBarChip("icon_mini_deal", this.mOwner.IsAccessible());
						break;
						
					case Character.ActionType.CharacterAction.Pay_Nomad:
						this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
						this.mOwner.SetProgressBarChip("icon_mini_carnivorous_plant_eating", this.mOwner.IsAccessible());
						break;
						
					case Character.ActionType.CharacterAction.Collect_Smoker:
						this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
						this.mOwner.SetProgressBarChip("icon_mini_steak_smoker", this.mOwner.IsAccessible());
						break;
						
					case Character.ActionType.CharacterAction.Activate_Port:
					case Character.ActionType.CharacterAction.Exchange_Port:
						this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
						this.mOwner.SetProgressBarChip("icon_mini_harbour_activation", this.mOwner.IsAccessible());
						break;
					}
				}
				break;
				
			case Building.BuildingStateID.Wait_Worker:
				// Unlike the priest wait, an unlisted pending action here falls to the default
				// construction branch, which Repair_Embellish shares.
				if (this.mTransitionData is Building.StandardTransitionData)
				{
					Building.StandardTransitionData standardTransitionData4 = this.mTransitionData as Building.StandardTransitionData;
					switch (standardTransitionData4.myPendingAction)
					{
					case Character.ActionType.CharacterAction.Upgrade:
						this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
						this.mOwner.SetProgressBarChip("icon_mini_upgrade", this.mOwner.IsAccessible());
						break;
						
					case Character.ActionType.CharacterAction.Dig_Treasure:
						this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
						this.mOwner.SetProgressBarChip("icon_mini_load_bear_trap", this.mOwner.IsAccessible());
						break;
						
					case Character.ActionType.CharacterAction.Demolish:
						this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
						this.mOwner.SetProgressBarChip("icon_mini_house_broken", this.mOwner.IsAccessible());
						break;
						
					case Character.ActionType.CharacterAction.Demolish_Rock:
						this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
						this.mOwner.SetProgressBarChip("icon_mini_comet_broken", this.mOwner.IsAccessible());
						break;
						
					case Character.ActionType.CharacterAction.Remove_Crocodile:
						this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
						this.mOwner.SetProgressBarChip("icon_mini_crocodile_splashed", this.mOwner.IsAccessible());
						break;
						
					case Character.ActionType.CharacterAction.WorkerTrade_Level1:
						this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
						this.mOwner.SetProgressBarChip("icon_mini_quarry01", this.mOwner.IsAccessible());
						break;
						
					case Character.ActionType.CharacterAction.WorkerTrade_Level2:
						this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
						this.mOwner.SetProgressBarChip("icon_mini_quarry02", this.mOwner.IsAccessible());
						break;
						
					case Character.ActionType.CharacterAction.WorkerTrade_Level3:
						this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
						this.mOwner.SetProgressBarChip("icon_mini_quarry03", this.mOwner.IsAccessible());
						break;
						
					case Character.ActionType.CharacterAction.Build_Food_Egg:
					case Character.ActionType.CharacterAction.Build_Stone_Egg:
					case Character.ActionType.CharacterAction.Build_Fast_Egg:
					case Character.ActionType.CharacterAction.Build_Slow_Egg:
						this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
						this.mOwner.SetProgressBarChip("icon_mini_load_egg", this.mOwner.IsAccessible());
						break;
					case Character.ActionType.CharacterAction.Repair_Embellish:
					default:
						this.mOwner.SetProgressBars(false, this.mOwner.IsAccessible());
						this.mOwner.SetProgressBarChip("icon_mini_construction", this.mOwner.IsAccessible());
						break;
					}
				}
				else
				{
					// With no standard transition data there is no pending action to show, so bars
					// and chip are hidden.
					this.mOwner.SetProgressBars(false, false);
					this.mOwner.SetProgressBarChip("icon_mini_construction", false);
				}
				break;
			default:
				// State IDs without a case hide both bars and the chip.
				this.mOwner.SetProgressBars(false, false);
				this.mOwner.SetProgressBarChip("icon_mini_construction", false);
				break;
			}
		}
		
		/// <summary>
		/// Returns the large icon for the current state. It often matches the mini chip with an
		/// icon_big_ prefix, but some branches differ: Collect_Default gives rent_loading rather
		/// than rent_ready, and Idle_House and Wait_Rent give create_woman. Wait_HousePriest,
		/// Upgrade_Eater, Burglary, Repair_Embellish and the egg waiting states have no case and
		/// reach the final construction return.
		/// </summary>
		public string GetActionChipNameByState()
		{
			switch (this.mBuildingStateID)
			{
			case Building.BuildingStateID.Training:
				if (this is Building.TrainingState)
				{
					Building.TrainingState trainingState = this as Building.TrainingState;
					// Unlike the mini-chip path, every spruce type yields a name. A priest returns
					// create_woman for Caveman or any unlisted type, and a non-priest returns
					// create_man.
					if (trainingState.TrainingCharacter == CharacterType.CharacterType_Priest)
					{
						if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet)
						{
							return "icon_big_create_white_mamoth";
						}
						if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet)
						{
							return "icon_big_create_ostrish";
						}
						return "icon_big_create_woman";
					}
					else
					{
						if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet)
						{
							return "icon_big_create_brown_mamoth";
						}
						if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet)
						{
							return "icon_big_create_trice";
						}
						return "icon_big_create_man";
					}
				}
				else
				{
					return "icon_big_create_man";
				}
			case Building.BuildingStateID.SpruceUp:
				if (this is Building.SpruceUpState)
				{
					// For a SpruceUpState this getter also changes the display. It sets the
					// progress bars with a literal true second flag, not gated by IsAccessible.
					this.mOwner.SetProgressBars(false, true);
					Building.SpruceUpState spruceUpState = this as Building.SpruceUpState;
					if (spruceUpState.SprucingUpCharacter == SpruceType.SpruceType_FirstSet)
					{
						return "icon_big_upgrade_mamoth";
					}
					return "icon_big_upgrade_trice_ostrish";
				}
				return "icon_big_create_man";
			case Building.BuildingStateID.Destroy_Default:
			case Building.BuildingStateID.Destroy_Embellish:
				return "icon_big_broken_house";
			case Building.BuildingStateID.Destroy_Obstacle:
				return "icon_big_comet_broken";
			case Building.BuildingStateID.Destroy_Croco:
				return "icon_big_croco_splashing";
			case Building.BuildingStateID.Trading_Market:
				return "icon_big_deal";
			case Building.BuildingStateID.Destroy_Nomad:
				return "icon_big_carnivorous_plant_eating";
			case Building.BuildingStateID.Construction_Default:
			case Building.BuildingStateID.Destroy_Bridge:
				// Destroy_Bridge shares this branch, so a pending Build_*_Egg action gives the egg
				// icon here too. The inner switch has no default, so every other action drops
				// through to the construction icon.
				if (this.mTransitionData is Building.StandardTransitionData)
				{
					Building.StandardTransitionData standardTransitionData = this.mTransitionData as Building.StandardTransitionData;
					switch (standardTransitionData.myPendingAction)
					{
					case Character.ActionType.CharacterAction.Build_Food_Egg:
					case Character.ActionType.CharacterAction.Build_Stone_Egg:
					case Character.ActionType.CharacterAction.Build_Fast_Egg:
					case Character.ActionType.CharacterAction.Build_Slow_Egg:
						return "icon_big_load_egg";
					}
				}
				return "icon_big_construction";
			case Building.BuildingStateID.HarvestEgg:
				return "icon_big_egg_ready";
			case Building.BuildingStateID.Collect_Default:
				return "icon_big_rent_loading";
			case Building.BuildingStateID.Collect_Bank:
				return "icon_big_steak_smoker";
			case Building.BuildingStateID.Idle_House:
			case Building.BuildingStateID.Wait_Rent:
				return "icon_big_create_woman";
			case Building.BuildingStateID.Upgrade_Default:
				return "icon_big_upgrade";
			case Building.BuildingStateID.Upgrade_DigTreasure:
				return "icon_big_load_bear_trap";
			case Building.BuildingStateID.Trading_Port:
			case Building.BuildingStateID.Activate_Port:
				return "icon_big_harbour_activation";
			case Building.BuildingStateID.DigStone:
				if (this.mTransitionData is Building.StandardTransitionData)
				{
					Building.StandardTransitionData standardTransitionData2 = this.mTransitionData as Building.StandardTransitionData;
					switch (standardTransitionData2.myPendingAction)
					{
					case Character.ActionType.CharacterAction.WorkerTrade_Level1:
						return "icon_big_quarry01";
					case Character.ActionType.CharacterAction.WorkerTrade_Level2:
						return "icon_big_quarry02";
					case Character.ActionType.CharacterAction.WorkerTrade_Level3:
						return "icon_big_quarry03";
					}
				}
				// Non-standard transition data, or a pending action other than the three trade
				// levels, returns the level-one quarry icon.
				return "icon_big_quarry01";
			case Building.BuildingStateID.Wait_Priest:
			{
				if (this.mTransitionData is Building.StandardTransitionData)
				{
					Building.StandardTransitionData standardTransitionData3 = this.mTransitionData as Building.StandardTransitionData;
					// Egg-building actions while waiting for a priest return the rent_loading
					// icon. Collect and the PriestTrade levels are not listed, so they take the
					// default create_woman icon.
					switch (standardTransitionData3.myPendingAction)
					{
					case Character.ActionType.CharacterAction.Harvest_Egg:
						return "icon_big_load_egg";
					case Character.ActionType.CharacterAction.Pay_Nomad:
						return "icon_big_carnivorous_plant_eating";
					case Character.ActionType.CharacterAction.Collect_Smoker:
						return "icon_big_steak_smoker";
					case Character.ActionType.CharacterAction.Activate_Port:
					case Character.ActionType.CharacterAction.Exchange_Port:
						return "icon_big_harbour_activation";
					case Character.ActionType.CharacterAction.Build_Food_Egg:
					case Character.ActionType.CharacterAction.Build_Stone_Egg:
					case Character.ActionType.CharacterAction.Build_Fast_Egg:
					case Character.ActionType.CharacterAction.Build_Slow_Egg:
						return "icon_big_rent_loading";
					default:
						return "icon_big_create_woman";
					}
				}
				return "icon_big_create_woman";
			}
			case Building.BuildingStateID.Wait_Worker:
				if (this.mTransitionData is Building.StandardTransitionData)
				{
					Building.StandardTransitionData standardTransitionData4 = this.mTransitionData as Building.StandardTransitionData;
					// With no default in the inner switch, Upgrade-free unlisted actions such as
					// Repair_Embellish reach the construction return below.
					switch (standardTransitionData4.myPendingAction)
					{
					case Character.ActionType.CharacterAction.Upgrade:
						return "icon_big_upgrade";
					case Character.ActionType.CharacterAction.Dig_Treasure:
						return "icon_big_load_bear_trap";
					case Character.ActionType.CharacterAction.Demolish:
						return "icon_big_broken_house";
					case Character.ActionType.CharacterAction.Demolish_Rock:
						return "icon_big_comet_broken";
					case Character.ActionType.CharacterAction.Remove_Crocodile:
						return "icon_big_croco_splashing";
					case Character.ActionType.CharacterAction.WorkerTrade_Level1:
						return "icon_big_quarry01";
					case Character.ActionType.CharacterAction.WorkerTrade_Level2:
						return "icon_big_quarry02";
					case Character.ActionType.CharacterAction.WorkerTrade_Level3:
						return "icon_big_quarry03";
					case Character.ActionType.CharacterAction.Build_Food_Egg:
					case Character.ActionType.CharacterAction.Build_Stone_Egg:
					case Character.ActionType.CharacterAction.Build_Fast_Egg:
					case Character.ActionType.CharacterAction.Build_Slow_Egg:
						return "icon_big_load_egg";
					}
				}
				return "icon_big_construction";
			}
			// Reached by every state ID that has no case in the outer switch.
			return "icon_big_construction";
		}
		
		/// <summary>
		/// Empty default hooks. States that need selection behaviour or sprite swaps override them.
		/// </summary>
		public virtual void BuildingActionWhenSelected()
		{
		}
		
		public virtual void OverrideSprite()
		{
		}
		
		public virtual void CleanSprites()
		{
		}
		
		/// <summary>
		/// Base states report -1 instead of a fraction in 0..1. Timed states such as DigStone and
		/// MarketTradingState override this to return a clamped fraction.
		/// </summary>
		public virtual float GetProgress()
		{
			return -1f;
		}
		
		public virtual void SetProgressValue(float progress)
		{
		}
		
		/// <summary>
		/// Base states report no bar colour. The rent colour getter below follows the same default.
		/// </summary>
		public virtual ProgressBar.BarColor GetProgressBarColor()
		{
			return ProgressBar.BarColor.none;
		}
		
		public virtual ProgressBar.BarColor GetRentColor()
		{
			return ProgressBar.BarColor.none;
		}
		
		/// <summary>
		/// Rent and trade-availability progress use the same -1 default and empty setters as
		/// GetProgress.
		/// </summary>
		public virtual float GetRentProgress()
		{
			return -1f;
		}
		
		public virtual void SetRentProgress(float progress)
		{
		}
		
		public virtual void FreezeProgress()
		{
		}
		
		public virtual float GetTradeAvailableProgress()
		{
			return -1f;
		}
		
		public virtual void SetTradeAvailableProgress(float progress)
		{
		}
		
		/// <summary>
		/// Base states have no pending building info and return null, so callers must handle null.
		/// </summary>
		public virtual BuildingInfo GetPendingBuildingInfo()
		{
			return null;
		}
		
		public virtual void SetCharacterActionOnBuilding(Character.ActionType.CharacterAction Action)
		{
		}
		
		public virtual void StartAction(Building.BuildingAction BuildingAction)
		{
		}

		/// <summary>
		/// Writes "&lt;state ID name&gt;@&lt;transition data&gt;". Subclasses append '@' and their
		/// timer, so the timer is always field 2. mTransitionData must be non-null, and its
		/// serialized text must contain no '@', or the field indexes read by RestoreValues would
		/// shift. The 256 is only the builder's starting capacity.
		/// </summary>
		public virtual string Serialize()
		{
			StringBuilder sb = new StringBuilder(256);
			sb.Append(this.mBuildingStateID.ToString());
			sb.Append('@');
			sb.Append(this.mTransitionData.Serialize());
			return sb.ToString();
		}

		/// <summary>
		/// Restores into a new instance rather than into this one. Field 0 is converted to a
		/// BuildingStateID, BuildingStateMachine.CreateState builds that state for the same owner,
		/// and the result becomes the owner's CurrentState. Only mOwner is used from the receiving
		/// instance.
		/// </summary>
		public void Deserialize(string s)
		{
			string[] vars = s.Split('@');

			this.mOwner.CurrentState = BuildingStateMachine.CreateState((Building.BuildingStateID)TypeConverter.ConvertType(vars[0], typeof(Building.BuildingStateID)), mOwner);
			// The whole string is passed on, so the new state's own RestoreValues override reads
			// its fields. For example, "DigStone@<data>@<timer>" creates a DigStone, which reads
			// field 1 through the base method and field 2 as its digging timer.
			this.mOwner.CurrentState.RestoreValues(s);
		}

		/// <summary>
		/// Replaces any existing transition data with a plain TransitionData, then hands field 1
		/// and this state to the static TransitionData.Deserialize. Overrides call this first and
		/// then read field 2 and beyond.
		/// </summary>
		protected virtual void RestoreValues(string s)
		{
			string[] vars = s.Split('@');
			this.mTransitionData = new Building.TransitionData();
			Building.TransitionData.Deserialize(vars[1], this);
		}

		/// <summary>
		/// The overrides in DigStone and MarketTradingState call base.EnterState first, so the chip
		/// is refreshed before their own setup runs.
		/// </summary>
		public virtual void EnterState()
		{
			this.EnterStateBaseFunction();
		}

		protected void EnterStateBaseFunction()
		{
			// The state name is stored as text on the owner, so it always matches the enum name
			// written by Serialize.
			this.mOwner.myCurrentStateName = this.mBuildingStateID.ToString();
			this.SetProgressBarAndChip();
			// Only build sites are recentred. The sprite is passed by ref, so
			// SetSpriteCenterPosition can replace the owner's current sprite reference.
			if (this.mOwner.mBuildingInfo.buildingTypeID == BuildingTypeID.BuildSite)
			{
				this.mOwner.SetSpriteCenterPosition(ref this.mOwner.mCurrentSprite);
			}
		}
		
		public virtual void ExitState()
		{
			this.ExitStateBaseFunction();
		}

		/// <summary>
		/// Runs on every exit through the base ExitState, recording the owner in BuildingManager as
		/// the last building of its type.
		/// </summary>
		protected void ExitStateBaseFunction()
		{
			BuildingManager.Instance().SetLastBuildingByType(this.mOwner.GetBuildingInfo().buildingTypeID, this.mOwner);
		}
		
		public virtual void UpdateState()
		{
		}
	}
	
	/// <summary>
	/// Times a stone-digging job. The duration comes from QuarryBuildingInfo, chosen by the pending
	/// trade level and the current spruce type, and the building switches to the Idle family once
	/// the timer reaches it.
	/// </summary>
	public class DigStone : Building.BaseBuildingState
	{
		/// <summary>
		/// Duration in seconds. It stays 0 unless the owner has QuarryBuildingInfo, the transition
		/// data is StandardTransitionData, and the spruce type is one of the three checked.
		/// </summary>
		private float mActionDuration;
		/// <summary>
		/// Saved as field 2, so a restored dig keeps its elapsed time.
		/// </summary>
		private Timer mDiggingTimer = new Timer();
		/// <summary>
		/// Filled by EnterState only if the owner has a quarry functionality. Otherwise it stays
		/// null.
		/// </summary>
		private Building.QuarryFunctionnality mQuarryFunctionnality;
		
		public DigStone(Building Owner) : base(Owner)
		{
			this.mBuildingStateID = Building.BuildingStateID.DigStone;
		}
		
		public override string Serialize()
		{
			StringBuilder sb = new StringBuilder(256);
			sb.Append(base.Serialize());
			sb.Append('@');
			sb.Append(this.mDiggingTimer.Serialize());
			return sb.ToString();
		}
		
		/// <summary>
		/// The base method restores fields 0 and 1. This override reads the timer from field 2.
		/// </summary>
		protected override void RestoreValues(string s)
		{
			base.RestoreValues(s);
			string[] vars = s.Split('@');
			this.mDiggingTimer.Deserialize(vars[2]);
		}
		
		/// <summary>
		/// For example, 30 s elapsed of 120 gives 0.25. Overrunning time is clamped to 1, and a
		/// zero duration returns 0 instead of dividing by zero.
		/// </summary>
		public override float GetProgress()
		{
			if (this.mActionDuration != 0f)
			{
				return Mathf.Clamp01(this.mDiggingTimer.getTime() / this.mActionDuration);
			}
			return 0f;
		}
		
		public override void EnterState()
		{
			base.EnterState();
			// The timer is started only if it is not already running, so a running timer keeps its
			// elapsed time instead of restarting.
			if (!this.mDiggingTimer.IsTimerRunning())
			{
				this.mDiggingTimer.startTime();
			}
			if (this.mOwner.mBuildingInfo is QuarryBuildingInfo && this.mTransitionData is Building.StandardTransitionData)
			{
				Building.StandardTransitionData standardTransitionData = this.mTransitionData as Building.StandardTransitionData;
				// Level1 and Level2 are matched explicitly. Any other pending action, Level3
				// included, uses the Trade_3 durations.
				switch (standardTransitionData.myPendingAction)
				{
				case Character.ActionType.CharacterAction.WorkerTrade_Level1:
					if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_Caveman)
					{
						this.mActionDuration = (this.mOwner.mBuildingInfo as QuarryBuildingInfo).Trade_1_TimeInSecond;
					}
					else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet)
					{
						this.mActionDuration = (this.mOwner.mBuildingInfo as QuarryBuildingInfo).Trade_1_FirstSet_TimeInSecond;
					}
					else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet)
					{
						this.mActionDuration = (this.mOwner.mBuildingInfo as QuarryBuildingInfo).Trade_1_SecondSet_TimeInSecond;
					}
					break;
				case Character.ActionType.CharacterAction.WorkerTrade_Level2:
					if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_Caveman)
					{
						this.mActionDuration = (this.mOwner.mBuildingInfo as QuarryBuildingInfo).Trade_2_TimeInSecond;
					}
					else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet)
					{
						this.mActionDuration = (this.mOwner.mBuildingInfo as QuarryBuildingInfo).Trade_2_FirstSet_TimeInSecond;
					}
					else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet)
					{
						this.mActionDuration = (this.mOwner.mBuildingInfo as QuarryBuildingInfo).Trade_2_SecondSet_TimeInSecond;
					}
					break;
				default:
					if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_Caveman)
					{
						this.mActionDuration = (this.mOwner.mBuildingInfo as QuarryBuildingInfo).Trade_3_TimeInSecond;
					}
					else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet)
					{
						this.mActionDuration = (this.mOwner.mBuildingInfo as QuarryBuildingInfo).Trade_3_FirstSet_TimeInSecond;
					}
					else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet)
					{
						this.mActionDuration = (this.mOwner.mBuildingInfo as QuarryBuildingInfo).Trade_3_SecondSet_TimeInSecond;
					}
					break;
				}
				// The dig animation starts at the current fraction, so a dig resumed at 60 s of
				// 120 starts at 0.5.
				if (Building.BaseFunctionnality.GetThisFunctionnality<Building.QuarryFunctionnality>(this.mOwner.BuildingFunctionnality, out this.mQuarryFunctionnality))
				{
					this.mQuarryFunctionnality.StartPterodactylDigAnim(Mathf.Clamp01(this.mDiggingTimer.getTime() / this.mActionDuration));
				}
			}
		}
		
		/// <summary>
		/// Plays the extraction sound and sends the BuildingActionDone trigger on every exit,
		/// whether or not the timer had reached the duration.
		/// </summary>
		public override void ExitState()
		{
			base.ExitState();
			AudioManager.PlaySFX("032_extraction_done");
			ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.BuildingActionDone(this.mOwner));
		}
		
		/// <summary>
		/// The timer is advanced before the comparison. Because the check is &gt;=, a duration left
		/// at 0 switches to Idle on the first update.
		/// </summary>
		public override void UpdateState()
		{
			this.mDiggingTimer.Update();
			if (this.mDiggingTimer.getTime() >= this.mActionDuration)
			{
				// No transition data is passed to the Idle state.
				Building.BuildingStateMachine.SwitchState(Building.BuildingStateFamilyID.Idle, this.mOwner, null);
			}
		}
	}

	/// <summary>
	/// Times a market trade. The duration is MarketBuildingInfo.TimeToCollectInSeconds. The trader
	/// sprite talks and a looping talk sound plays while trading. On completion the sound fades,
	/// the completion sound plays, the building goes Idle, and objective and achievement events are
	/// raised.
	/// </summary>
	public class MarketTradingState : Building.BaseBuildingState
	{
		/// <summary>
		/// Looked up on each EnterState and set to null on ExitState. It holds the trader sprite
		/// and its looping audio.
		/// </summary>
		private Building.TradingMarketFunctionnality mMarketFunctionnality;
		/// <summary>
		/// Saved as field 2, like the DigStone timer.
		/// </summary>
		private Timer mTradingTimer = new Timer();
		private float mTradeDuration;
	
		public MarketTradingState(Building Owner) : base(Owner)
		{
			this.mBuildingStateID = Building.BuildingStateID.Trading_Market;
			this.mBuildingStateFamilyID = Building.BuildingStateFamilyID.Trade;
		}

		public override string Serialize()
		{
			StringBuilder sb = new StringBuilder(256);
			sb.Append(base.Serialize());
			sb.Append('@');
			sb.Append(mTradingTimer.Serialize());
			return sb.ToString();
		}

		/// <summary>
		/// The base method restores fields 0 and 1, and the trading timer is read from field 2.
		/// </summary>
		protected override void RestoreValues(string s)
		{
			base.RestoreValues(s);
			string[] vars = s.Split('@');
			mTradingTimer.Deserialize(vars[2]);
		}

		/// <summary>
		/// Same scheme as DigStone: elapsed over duration, clamped to 0..1, and 0 when no duration
		/// is set.
		/// </summary>
		public override float GetProgress()
		{
			if (this.mTradeDuration != 0f)
			{
				return Mathf.Clamp01(this.mTradingTimer.getTime() / this.mTradeDuration);
			}
			return 0f;
		}
		
		public override void EnterState()
		{
			base.EnterState();
			// The lookup result is not checked. The lines below dereference mMarketFunctionnality,
			// so the owner must carry a TradingMarketFunctionnality.
			Building.BaseFunctionnality.GetThisFunctionnality<Building.TradingMarketFunctionnality>(this.mOwner.BuildingFunctionnality, out mMarketFunctionnality);
			// If the building info is not MarketBuildingInfo, mTradeDuration keeps its previous
			// value, which starts at 0.
			if (this.mOwner.mBuildingInfo is MarketBuildingInfo)
			{
				this.mTradeDuration = (this.mOwner.mBuildingInfo as MarketBuildingInfo).TimeToCollectInSeconds;
			}
			// The trader sprite is created only when missing, so re-entering the state reuses the
			// existing one.
			if (this.mMarketFunctionnality.TraderSprite == null)
			{
				this.mMarketFunctionnality.InstanciateTradeSprite(1f);
			}
			// The looping sound handle is stored on the functionality so UpdateState can fade it
			// when the trade finishes.
			this.mMarketFunctionnality.TraderAudio = AudioManager.PlayLoopingSFX("070_trade_talk");
			this.mMarketFunctionnality.TraderSprite.PlayAnim("talk_bottom", true);
			if (!this.mTradingTimer.IsTimerRunning())
			{
				this.mTradingTimer.startTime();
			}
		}
		
		public override void ExitState()
		{
			// StopTrade runs only while a functionality is held. The reference is then cleared, so
			// the next EnterState looks it up again.
			base.ExitState();
			if (this.mMarketFunctionnality != null)
			{
				this.mMarketFunctionnality.StopTrade();
			}
			this.mMarketFunctionnality = null;
		}
		
		public override void UpdateState()
		{
			this.mTradingTimer.Update();
			// Uses a strict greater-than, unlike DigStone's >=. A 60 s trade completes on the
			// first update after 60 s has passed.
			if (this.mTradingTimer.getTime() > this.mTradeDuration)
			{
				// The looping sound is faded through mMarketFunctionnality before the switch to
				// Idle. The objective and achievement events are raised after the switch.
				AudioManager.FadeOutAndDestroyLoopingSFX(this.mMarketFunctionnality.TraderAudio, 0.1f);
				AudioManager.PlaySFX("071_trade_completed");
				Building.BuildingStateMachine.SwitchState(Building.BuildingStateFamilyID.Idle, this.mOwner, null);
				ObjectiveEventManager.Instance().OnEventMarketDeal();
				AchievementManager.Instance().EventOnMarketTradeDone(this.mOwner);
			}
		}
	}
	
	public partial class PortTradingState : Building.BaseBuildingState
	{
		/// <summary>
		/// Saved as field 2 by Serialize below and read back by RestoreValues, following the same
		/// layout as the other timed states.
		/// </summary>
		private Timer mTradeTimer = new Timer();
		private float mTradeDuration;
		private Building.TradingPortFunctionnality mPortFunctionnality;
		
		/// <summary>
		/// Belongs to the Trade family, like MarketTradingState.
		/// </summary>
		public PortTradingState(Building Owner) : base(Owner)
		{
			this.mBuildingStateID = Building.BuildingStateID.Trading_Port;
			this.mBuildingStateFamilyID = Building.BuildingStateFamilyID.Trade;
		}
		
		public override string Serialize()
		{
			StringBuilder sb = new StringBuilder(256);
			sb.Append(base.Serialize());
			sb.Append('@');
			sb.Append(this.mTradeTimer.Serialize());
			return sb.ToString();
		}
		
		/// <summary>
		/// The base method restores fields 0 and 1. The trade timer is read from field 2.
		/// </summary>
		protected override void RestoreValues(string s)
		{
			base.RestoreValues(s);
			string[] vars = s.Split('@');
			this.mTradeTimer.Deserialize(vars[2]);
		}
	}
}
