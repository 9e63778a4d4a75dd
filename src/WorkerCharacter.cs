/*
 * Defines a worker character and the nested action types it can carry out at a destination
 * building. Each action class reports a numeric Type code. In UpdateWaitingCharacter it plays an
 * animation and may start the matching building action. In UpdateActionDuration it writes
 * mActionDuration from the destination's building info, usually scaled by the character type
 * speedup. Some actions also fill a stone Payload in BeginDispatch, place the worker at a
 * per-direction offset, or release a builder in FreeCharacter. When the timed work ends, the
 * worker either frees its builder and waits, or heads back to the big cavern.
 */
using System;
using UnityEngine;

/// <summary>
/// Every action here turns its sender into a WorkerCharacter, either with "as" or with a direct
/// cast. Passing any other Character type gives a NullReferenceException on the first field access,
/// or an InvalidCastException.
/// </summary>
public class WorkerCharacter : Character
{
	#region Action Type
	/// <summary>
	/// Shared base for worker actions. It skips end-of-path handling for some round trips, and it
	/// computes the default duration from the pending building info rather than the current one.
	/// </summary>
	public abstract class WorkerActionType : Character.ActionType
	{
		protected WorkerActionType()
		{
		}
		
		public override void EndOfPathReached(Character sender)
		{
			WorkerCharacter localSender = sender as WorkerCharacter;
			
			// When origin and destination are the same location and that location is not the big
			// cavern, the base end-of-path handling is skipped entirely. A trip from the big
			// cavern back to itself still goes through it.
			if(localSender.mOriginLocation == localSender.mDestinationLocation
			 	&& localSender.mOriginLocation != BuildingManager.GetBigCavernLocation())
			{
				return;
			}
			
			base.EndOfPathReached(sender);
		}
		public override void UpdateActionDuration(Character sender)
		{
			WorkerCharacter localSender = sender as WorkerCharacter;
			// The default duration is the pending building's TimeToBuildInSeconds, multiplied by
			// the speedup for every Type except the four egg codes. For example, a time of 40 with
			// a speedup of 0.5 gives 20 seconds, while a food egg (9001) keeps 40.
			localSender.mActionDuration = localSender.mDestination.GetPendingBuildingInfo().TimeToBuildInSeconds;
			
			// No speedup for designated Egg builder (fast, food, stone, slow)
			if(Type != 9003 
			&& Type != 9001 
			&& Type != 9002 
			&& Type != 9004)
			{
				localSender.mActionDuration *= CharacterManager.Instance().GetCharacterTypeSpeedup();
			}
		}
	}
	
	/// <summary>
	/// Plain demolish (Type 1014) plays the destroy animation. Unlike the base, its duration reads
	/// the current building info instead of the pending one, and it always applies the speedup.
	/// </summary>
	public class CharacterAction_Demolish : WorkerActionType
	{
				
		public override int Type
		{
			get { return 1014; }
		}
		
		public override void UpdateWaitingCharacter(Character sender)
		{
			WorkerCharacter localSender = sender as WorkerCharacter;
			
			//only loaded save can charge the order bar
			if(localSender.mCharacterID == 0)
			{
				// Only a worker with mCharacterID 0 starts the Demolish action and leaves the
				// suspect list. Any other ID skips both but still plays the destroy animation and
				// reaches AddAnimalIfNeeded.
				localSender.mDestination.StartAction(Building.BuildingAction.Demolish);
				BigBrother.Instance().RemoveCharacterToSuspectList(sender);
			}
			localSender.PlayAnim(AnimationAction.Worker_Destroy,CharacterDirection.Top, true);//DESTROY
			AddAnimalIfNeeded(sender);
		}
		
		public override void UpdateActionDuration(Character sender)
		{
			WorkerCharacter localSender = sender as WorkerCharacter;
			localSender.mActionDuration = (localSender.mDestination.GetBuildingInfo().TimeToBuildInSeconds * CharacterManager.Instance().GetCharacterTypeSpeedup());
		}
	}
	
	/// <summary>
	/// Eat mode (Type 2002) starts the building's Eat action and leaves the suspect list for every
	/// ID. It has no mCharacterID check and plays no animation of its own.
	/// </summary>
	public class CharacterAction_EaterMode : WorkerActionType
	{
				
		public override int Type
		{
			get { return 2002; }
		}
		
		public override void UpdateWaitingCharacter(Character sender)
		{
			WorkerCharacter localSender = sender as WorkerCharacter;
			
			localSender.mDestination.StartAction(Building.BuildingAction.Eat);
			BigBrother.Instance().RemoveCharacterToSuspectList(sender);
			AddAnimalIfNeeded(sender);
		}
		
		public override void UpdateActionDuration(Character sender)
		{
			WorkerCharacter localSender = sender as WorkerCharacter;
			// 2147483648f is 2^31 seconds, roughly 68 years, so this action's timer cannot
			// realistically run out during play.
			localSender.mActionDuration = 2147483648f;
		}
	}
	#endregion
	
	#region Build Action
	/// <summary>
	/// Base for construction-style actions. The building's Build action starts only for
	/// mCharacterID 0, but the animation choice and AddAnimalIfNeeded run for every worker.
	/// </summary>
	public abstract class WorkerBuildActionType : WorkerActionType
	{
		protected WorkerBuildActionType()
		{
		}
		
		public override void UpdateWaitingCharacter(Character sender)
		{
			WorkerCharacter localSender = sender as WorkerCharacter;
			
			//only loaded save can charge the order bar
			if(localSender.mCharacterID == 0)
			{
				localSender.mDestination.StartAction(Building.BuildingAction.Build);
				BigBrother.Instance().RemoveCharacterToSuspectList(sender);
			}
			
			// Egg builders (fast, food, stone, slow)
			if(  Type == 9003
			  || Type == 9001
			  || Type == 9002
			  || Type == 9004)
			{
				// Codes 9001 to 9004 match the four egg subclasses below. These play the
				// egg-placing sound and animation, while every other build plays the construct
				// animation.
				AudioManager.PlaySFX( "041_egg_place");
				localSender.PlayAnim(AnimationAction.Worker_PlaceEgg, CharacterDirection.Top, true);
			}
			else
			{
				localSender.PlayAnim(AnimationAction.Worker_Construct, CharacterDirection.Top, true);
			}
			AddAnimalIfNeeded(sender);
		}
	}
	
	/// <summary>
	/// These building actions differ only by Type. Each inherits the gated Build start from
	/// WorkerBuildActionType and the pending-info duration with speedup from WorkerActionType.
	/// </summary>
	public class CharacterAction_Build_Home_1 : WorkerBuildActionType
	{
		public override int Type
		{
			get { return 1001; }
		}
	}
	
	public class CharacterAction_Build_Home_2 : WorkerBuildActionType
	{
		public override int Type
		{
			get { return 1005; }
		}
	}
	
	public class CharacterAction_Build_Home_3 : WorkerBuildActionType
	{
		public override int Type
		{
			get { return 1009; }
		}
	}
	
	public class CharacterAction_Build_Home_4 : WorkerBuildActionType
	{
		public override int Type
		{
			get { return 10013; }
		}
	}
	
	/// <summary>
	/// The egg builds (9001 to 9004) are the only Types that skip the speedup in the base duration
	/// and use the egg animation and sound.
	/// </summary>
	public class CharacterAction_Build_Food_Egg : WorkerBuildActionType
	{
		public override int Type
		{
			get { return 9001; }
		}
	}
	
	public class CharacterAction_Build_Stone_Egg : WorkerBuildActionType
	{
		public override int Type
		{
			get { return 9002; }
		}
	}
	
	public class CharacterAction_Build_Slow_Egg : WorkerBuildActionType
	{
		public override int Type
		{
			get { return 9004; }
		}
	}
	
	public class CharacterAction_Build_Fast_Egg : WorkerBuildActionType
	{
		public override int Type
		{
			get { return 9003; }
		}
	}
	
	public class CharacterAction_Build_BigCavern : WorkerBuildActionType
	{
		public override int Type
		{
			get { return 1013; }
		}
	}
	
	public class CharacterAction_Build_Quarry : WorkerBuildActionType
	{
		public override int Type
		{
			get { return 1015; }
		}
	}
	
	public class CharacterAction_Build_Market : WorkerBuildActionType
	{
		public override int Type
		{
			get { return 1016; }
		}
	}
	
	public class CharacterAction_Build_Pyramid : WorkerBuildActionType
	{
		public override int Type
		{
			get { return 1017; }
		}
	}
	
	public class CharacterAction_Build_Smoker : WorkerBuildActionType
	{
		public override int Type
		{
			get { return 1020; }
		}
	}
	
	public class CharacterAction_Build_Fountain : WorkerBuildActionType
	{
		public override int Type
		{
			get { return 1022; }
		}
	}
	
	public class CharacterAction_Build_Statue : WorkerBuildActionType
	{
		public override int Type
		{
			get { return 1023; }
		}
	}
	
	public class CharacterAction_Build_Obelisk : WorkerBuildActionType
	{
		public override int Type
		{
			get { return 1024; }
		}
	}

	/// <summary>
	/// Tree planting and incense offering reuse the build flow unchanged, so they also start
	/// Building.BuildingAction.Build on the destination.
	/// </summary>
	public class CharacterAction_Plant_Tree : WorkerBuildActionType
	{
		public override int Type
		{
			get { return 1025; }
		}
	}

	public class CharacterAction_Incense_Offering : WorkerBuildActionType
	{
		public override int Type
		{
			get { return 1026; }
		}
	}
	
	public class CharacterAction_Build_Ra_Eye : WorkerBuildActionType
	{
		public override int Type
		{
			get { return 1027; }
		}
	}
	#endregion
	
	#region Demolish Rock Action
	/// <summary>
	/// Rock removal (Type 1030) places the worker beside the rock and sets its stone payload at
	/// dispatch. Its duration uses the current building info scaled by the speedup.
	/// </summary>
	public class CharacterAction_Demolish_Rock : WorkerActionType
	{
		public override int Type
		{
			get { return 1030; }
		}
		
		/// <summary>
		/// The offset is opposite to the facing direction. Facing Right shifts x by -51 and facing
		/// Left by +51; facing Top adds 32 (16 times 2) on y and facing Bottom subtracts it. Any
		/// other direction gets no offset.
		/// </summary>
		public override Vector2 GetPositionOffset(CharacterDirection dirAnim)
		{
			switch(dirAnim)
			{
			case CharacterDirection.Bottom:
				return (new Vector2(0, -16f * 2));
			case CharacterDirection.Right:
				return (new Vector2(-51f, 0));
			case CharacterDirection.Left:
				return (new Vector2(51f, 0));
			case CharacterDirection.Top:
				return (new Vector2(0, 16f * 2));
			default:
				return (new Vector2(0, 0));
			}
		}
		
		/// <summary>
		/// Only when CarriesStuff is set does this release one builder and send the action-done
		/// scenario trigger. An empty-handed worker releases nothing here.
		/// </summary>
		public override void FreeCharacter(Character sender)
		{
			WorkerCharacter localSender = sender as WorkerCharacter;
			
			// Free the builder if the character is carrying the stone (only the character can know this information)
			if(localSender.CarriesStuff)
			{
				ResourceManager.Instance().FreeBuilders(1);
				ScenarioManager.SendTrigger( new ScenarioManager.ScenarioTrigger.CharacterActionDone( sender));
			}
		}
		
		public override void UpdateWaitingCharacter(Character sender)
		{
			WorkerCharacter localSender = sender as WorkerCharacter;
			
			Vector2 vOffset;
			
			// The direction is computed from the worker's position, with mOffset removed, toward
			// the centre of the rock's grid cell. The extra offset returned by GetDirection is
			// discarded.
			Vector2 oDestPos = Grid.Instance().GetScreenCenterPosition(localSender.mDestination.GridPosX, localSender.mDestination.GridPosY);
			
			CharacterDirection oCharDir = Character.GetDirection(localSender.CenterPosition - localSender.mOffset, oDestPos, out vOffset);

			localSender.PlayAnim(AnimationAction.Worker_RemoveRock, oCharDir, true);
		
			//only loaded save can charge the order bar
			if(localSender.mCharacterID == 0)
			{
				localSender.mDestination.StartAction(Building.BuildingAction.Demolish);
				BigBrother.Instance().RemoveCharacterToSuspectList(sender);
			}
			
			AddAnimalIfNeeded(sender);
		}
		
		public override void BeginDispatch(Character sender)
		{
			WorkerCharacter oCurrWorker = (WorkerCharacter)sender;
			// The payload gets 0 as its first amount and the building info's CollectedStone as its
			// second.
			oCurrWorker.Payload = new IncomePayload(0, oCurrWorker.mDestination.GetBuildingInfo().CollectedStone);
		}
		
		public override void UpdateActionDuration(Character sender)
		{
			WorkerCharacter localSender = sender as WorkerCharacter;
			// This reads the current building info, whereas the inherited default reads the
			// pending one.
			localSender.mActionDuration = (localSender.mDestination.GetBuildingInfo().TimeToBuildInSeconds * CharacterManager.Instance().GetCharacterTypeSpeedup());
		}
	}
	#endregion
	
	#region Upgrade Action
	/// <summary>
	/// Upgrade (Type 1031) keeps the inherited duration, which reads the pending building info and
	/// applies the speedup because 1031 is not an egg code.
	/// </summary>
	public class CharacterAction_Upgrade : WorkerActionType
	{
		public override int Type
		{
			get { return 1031; }
		}
		
		public override void UpdateWaitingCharacter(Character sender)
		{
			WorkerCharacter localSender = sender as WorkerCharacter;
			
			//only loaded save can charge the order bar
			if(localSender.mCharacterID == 0)
			{
				localSender.mDestination.StartAction(Building.BuildingAction.Upgrade);
				BigBrother.Instance().RemoveCharacterToSuspectList(sender);
			}
			
			localSender.PlayAnim(AnimationAction.Worker_Upgrade, CharacterDirection.Top, true);
			AddAnimalIfNeeded(sender);
		}
	}
	#endregion
	
	#region RepairEmbellish Action
	/// <summary>
	/// Repair or embellish care (Type 1032). Its duration depends on the state the destination is
	/// transitioning from.
	/// </summary>
	public class CharacterAction_RepairEmbellish : WorkerActionType
	{
		public override int Type
		{
			get { return 1032; }
		}
		
		public override void UpdateWaitingCharacter(Character sender)
		{
			WorkerCharacter localSender = sender as WorkerCharacter;
			
			//only loaded save can charge the order bar
			if(localSender.mCharacterID == 0)
			{
				localSender.mDestination.StartAction(Building.BuildingAction.RepairEmbellish);
				BigBrother.Instance().RemoveCharacterToSuspectList(sender);
			}
			
			localSender.PlayAnim(AnimationAction.Worker_RepairEmbellish, CharacterDirection.Top, true);
			AddAnimalIfNeeded(sender);
		}
		
		public override void UpdateActionDuration(Character sender)
		{
			WorkerCharacter oCurrWorker = (WorkerCharacter)sender;
			// A building leaving Wait_EmbellishNeedsCare is charged the malfunction repair time,
			// and any other previous state is charged the broken repair time. Both casts require
			// the info to be an EmbellishInfo, or an InvalidCastException is thrown.
			if (oCurrWorker.mDestination.CurrentState.TransitionData.myTransitionFrom == Building.BuildingStateID.Wait_EmbellishNeedsCare)
			{
				oCurrWorker.mActionDuration = ((EmbellishInfo)oCurrWorker.mDestination.GetBuildingInfo()).MalfunctionnalFullRepairCostInSecond * CharacterManager.Instance().GetCharacterTypeSpeedup();
			}
			else
			{
				// go broke
				oCurrWorker.mActionDuration = ((EmbellishInfo)oCurrWorker.mDestination.GetBuildingInfo()).BrokenFullRepairCostInSecond * CharacterManager.Instance().GetCharacterTypeSpeedup();
			}
		}
	}
	#endregion
	
	#region WorkerTrade Action
	/// <summary>
	/// Base for quarry trades. Unlike rock removal, FreeCharacter releases a builder without
	/// sending a scenario trigger, and the Dig action starts for every worker regardless of
	/// mCharacterID.
	/// </summary>
	public abstract class WorkerTradeActionType : WorkerActionType
	{
		protected WorkerTradeActionType()
		{
		}
		
		public override void FreeCharacter(Character sender)
		{
			WorkerCharacter localSender = sender as WorkerCharacter;
			
			// Free the builder if the character is carrying stone (only the character can know this information)
			if(localSender.CarriesStuff)
			{
				ResourceManager.Instance().FreeBuilders(1);
			}
		}
		
		public override void UpdateWaitingCharacter(Character sender)
		{
			WorkerCharacter localSender = sender as WorkerCharacter;
			
			localSender.PlayAnim( AnimationAction.Worker_DigQuarry, CharacterDirection.Top, false);
			
			localSender.mDestination.StartAction(Building.BuildingAction.Dig);
			BigBrother.Instance().RemoveCharacterToSuspectList(sender);
			AddAnimalIfNeeded(sender);
		}
	}
	
	/// <summary>
	/// Level 1 trade (Type 2009). Levels 2 and 3 repeat this shape with their own Trade_2 and
	/// Trade_3 fields.
	/// </summary>
	public class CharacterAction_WorkerTrade_Level1 : WorkerTradeActionType
	{
		public override int Type
		{
			get { return 2009; }
		}
		
		public override void BeginDispatch(Character sender)
		{
			WorkerCharacter oCurrWorker = (WorkerCharacter)sender;
			// The stone amount is picked by the current spruce type, and a value outside the three
			// listed cases leaves Payload as it was. The destination info must be a
			// QuarryBuildingInfo, or the cast throws.
			switch (CharacterManager.Instance().GetCurrentSpruceType())
			{
			case SpruceType.SpruceType_None: oCurrWorker.Payload = new IncomePayload( 0, ((QuarryBuildingInfo)oCurrWorker.mDestination.GetBuildingInfo()).Trade_1_Stone);
				break;
			case SpruceType.SpruceType_FirstSet: oCurrWorker.Payload = new IncomePayload( 0, ((QuarryBuildingInfo)oCurrWorker.mDestination.GetBuildingInfo()).Trade_1_FirstSet_Stone);
				break;
			case SpruceType.SpruceType_SecondSet: oCurrWorker.Payload = new IncomePayload( 0, ((QuarryBuildingInfo)oCurrWorker.mDestination.GetBuildingInfo()).Trade_1_SecondSet_Stone);
				break;
			}
		}
		
		public override void UpdateActionDuration(Character sender)
		{
			WorkerCharacter localSender = sender as WorkerCharacter;
			// Trade durations come straight from the quarry info for each spruce type, with no
			// speedup multiplier, unlike the other timed actions here. An unlisted spruce type
			// leaves mActionDuration unchanged.
			switch (CharacterManager.Instance().GetCurrentSpruceType())
			{
				case SpruceType.SpruceType_None: localSender.mActionDuration = ((QuarryBuildingInfo)localSender.mDestination.GetBuildingInfo()).Trade_1_TimeInSecond;
					break;
				case SpruceType.SpruceType_FirstSet: localSender.mActionDuration = ((QuarryBuildingInfo)localSender.mDestination.GetBuildingInfo()).Trade_1_FirstSet_TimeInSecond;
					break;
				case SpruceType.SpruceType_SecondSet: localSender.mActionDuration = ((QuarryBuildingInfo)localSender.mDestination.GetBuildingInfo()).Trade_1_SecondSet_TimeInSecond;
					break;
			}
		}
	}
	
	/// <summary>
	/// Type 2010, reading the Trade_2 fields for payload and duration.
	/// </summary>
	public class CharacterAction_WorkerTrade_Level2 : WorkerTradeActionType
	{
		public override int Type
		{
			get { return 2010; }
		}
		
		public override void BeginDispatch(Character sender)
		{
			WorkerCharacter oCurrWorker = (WorkerCharacter)sender;
			switch (CharacterManager.Instance().GetCurrentSpruceType())
			{
			case SpruceType.SpruceType_None: oCurrWorker.Payload = new IncomePayload( 0, ((QuarryBuildingInfo)oCurrWorker.mDestination.GetBuildingInfo()).Trade_2_Stone);
				break;
			case SpruceType.SpruceType_FirstSet: oCurrWorker.Payload = new IncomePayload( 0, ((QuarryBuildingInfo)oCurrWorker.mDestination.GetBuildingInfo()).Trade_2_FirstSet_Stone);
				break;
			case SpruceType.SpruceType_SecondSet: oCurrWorker.Payload = new IncomePayload( 0, ((QuarryBuildingInfo)oCurrWorker.mDestination.GetBuildingInfo()).Trade_2_SecondSet_Stone);
				break;
			}
		}
		
		public override void UpdateActionDuration(Character sender)
		{
			WorkerCharacter localSender = sender as WorkerCharacter;
			switch (CharacterManager.Instance().GetCurrentSpruceType())
			{
				case SpruceType.SpruceType_None: localSender.mActionDuration = ((QuarryBuildingInfo)localSender.mDestination.GetBuildingInfo()).Trade_2_TimeInSecond;
					break;
				case SpruceType.SpruceType_FirstSet: localSender.mActionDuration = ((QuarryBuildingInfo)localSender.mDestination.GetBuildingInfo()).Trade_2_FirstSet_TimeInSecond;
					break;
				case SpruceType.SpruceType_SecondSet: localSender.mActionDuration = ((QuarryBuildingInfo)localSender.mDestination.GetBuildingInfo()).Trade_2_SecondSet_TimeInSecond;
					break;
			}
		}
	}
	
	/// <summary>
	/// Type 2011, reading the Trade_3 fields for payload and duration.
	/// </summary>
	public class CharacterAction_WorkerTrade_Level3 : WorkerTradeActionType
	{
		public override int Type
		{
			get { return 2011; }
		}
		
		public override void BeginDispatch(Character sender)
		{
			WorkerCharacter oCurrWorker = (WorkerCharacter)sender;
			switch (CharacterManager.Instance().GetCurrentSpruceType())
			{
			case SpruceType.SpruceType_None: oCurrWorker.Payload = new IncomePayload( 0, ((QuarryBuildingInfo)oCurrWorker.mDestination.GetBuildingInfo()).Trade_3_Stone);
				break;
			case SpruceType.SpruceType_FirstSet: oCurrWorker.Payload = new IncomePayload( 0, ((QuarryBuildingInfo)oCurrWorker.mDestination.GetBuildingInfo()).Trade_3_FirstSet_Stone);
				break;
			case SpruceType.SpruceType_SecondSet: oCurrWorker.Payload = new IncomePayload( 0, ((QuarryBuildingInfo)oCurrWorker.mDestination.GetBuildingInfo()).Trade_3_SecondSet_Stone);
				break;
			}
		}
		
		public override void UpdateActionDuration(Character sender)
		{
			WorkerCharacter localSender = sender as WorkerCharacter;
			switch (CharacterManager.Instance().GetCurrentSpruceType())
			{
				case SpruceType.SpruceType_None: localSender.mActionDuration = ((QuarryBuildingInfo)localSender.mDestination.GetBuildingInfo()).Trade_3_TimeInSecond;
					break;
				case SpruceType.SpruceType_FirstSet: localSender.mActionDuration = ((QuarryBuildingInfo)localSender.mDestination.GetBuildingInfo()).Trade_3_FirstSet_TimeInSecond;
					break;
				case SpruceType.SpruceType_SecondSet: localSender.mActionDuration = ((QuarryBuildingInfo)localSender.mDestination.GetBuildingInfo()).Trade_3_SecondSet_TimeInSecond;
					break;
			}
		}
	}
	#endregion
	#region Dig Treasure
	/// <summary>
	/// Treasure digging (Type 2001) starts the building's Upgrade action rather than a dedicated
	/// one. It times itself from the current building info with the speedup.
	/// </summary>
	public class CharacterAction_Dig_Treasure : WorkerActionType
	{
		
		public override int Type
		{
			get { return 2001; }
		}
		
		public override void UpdateWaitingCharacter(Character sender)
		{
			WorkerCharacter localSender = sender as WorkerCharacter;
			
			//only loaded save can charge the order bar
			if(localSender.mCharacterID == 0)
			{
				localSender.mDestination.StartAction(Building.BuildingAction.Upgrade);
				BigBrother.Instance().RemoveCharacterToSuspectList(sender);
			}
			
			localSender.PlayAnim(AnimationAction.Worker_OpenTreasure, CharacterDirection.Top, true);
			AddAnimalIfNeeded(sender);
		}
		
		public override void UpdateActionDuration(Character sender)
		{
			WorkerCharacter localSender = sender as WorkerCharacter;
			localSender.mActionDuration = (localSender.mDestination.GetBuildingInfo().TimeToBuildInSeconds * CharacterManager.Instance().GetCharacterTypeSpeedup());
		}
	}
	#endregion
	
	#region Repair Bridge
	/// <summary>
	/// Bridge repair (Type 6001) also starts Upgrade on the destination. It times itself from the
	/// pending building info with the speedup, the same value the inherited default would give.
	/// </summary>
	public class CharacterAction_Repair_Bridge : WorkerActionType
	{
		public override int Type
		{
			get { return 6001; }
		}
		
		/// <summary>
		/// Only Right and Left have offsets: Right shifts x by -45, and Left shifts x by +55 and y
		/// by +10. Any other direction logs an error and falls back to a zero offset.
		/// </summary>
		public override Vector2 GetPositionOffset(CharacterDirection dirAnim)
		{
			switch(dirAnim)
			{
			case CharacterDirection.Right:
				return (new Vector2(-45f, 0));
			case CharacterDirection.Left:
				return (new Vector2(55f, 10));
			}
				
			Debug.LogError( "DIRECTION NOT REDEFINED : " + dirAnim);
			return (new Vector2(0, 0));
		}
		
		public override void UpdateWaitingCharacter(Character sender)
		{
			WorkerCharacter localSender = sender as WorkerCharacter;
			
			// Only loaded sender can charge the order bar
			if(localSender.mCharacterID == 0)
			{
				localSender.mDestination.StartAction(Building.BuildingAction.Upgrade);
				BigBrother.Instance().RemoveCharacterToSuspectList(sender);
			}
			
			// Character direction and animation
			Vector2 vOffset;
			// This uses the same direction computation as rock removal: the worker's position
			// minus mOffset, toward the bridge cell centre, with the extra offset ignored.
			Vector2 oDestPos = Grid.Instance().GetScreenCenterPosition(localSender.mDestination.GridPosX, localSender.mDestination.GridPosY);
			
			CharacterDirection oCharDir = Character.GetDirection(localSender.CenterPosition - localSender.mOffset, oDestPos, out vOffset);
			
			localSender.PlayAnim(AnimationAction.Worker_RepairBridge, oCharDir, true);
			
			AddAnimalIfNeeded(sender);
		}
		
		public override void UpdateActionDuration(Character sender)
		{
			WorkerCharacter localSender = sender as WorkerCharacter;
			localSender.mActionDuration = (localSender.mDestination.GetPendingBuildingInfo().TimeToBuildInSeconds * CharacterManager.Instance().GetCharacterTypeSpeedup());
		}
	}
	#endregion
	
	#region Remove Crocodile
	/// <summary>
	/// Crocodile removal (Type 7001) starts the Demolish action for ID 0 and plays the spit
	/// animation and sound. It also animates the obstacle's crocodile in the same direction.
	/// </summary>
	public class CharacterAction_Remove_Crocodile : WorkerActionType
	{		
		public override int Type
		{
			get { return 7001; }
		}
		
		/// <summary>
		/// Vertical offsets are 52 (26 times 2), and the horizontal ones match the bridge repair
		/// values.
		/// </summary>
		public override Vector2 GetPositionOffset(CharacterDirection dirAnim)
		{
			switch(dirAnim)
			{
			case CharacterDirection.Bottom:
				return (new Vector2(0, -26f * 2));
			case CharacterDirection.Right:
				return (new Vector2(-45f, 0));
			case CharacterDirection.Left:
				return (new Vector2(55f, 10));
			case CharacterDirection.Top:
				return (new Vector2(0, 26f * 2));
			default:
				return (new Vector2(0, 0));
			}
		}
		
		public override void UpdateWaitingCharacter(Character sender)
		{
			WorkerCharacter localSender = sender as WorkerCharacter;
			
			//only loaded save can charge the order bar
			if(localSender.mCharacterID == 0)
			{
				localSender.mDestination.StartAction(Building.BuildingAction.Demolish);
				BigBrother.Instance().RemoveCharacterToSuspectList(sender);
			}
			
			Vector2 vOffset = Vector2.zero;
			Vector2 oDestPos = Grid.Instance().GetScreenCenterPosition(localSender.mDestination.GridPosX, localSender.mDestination.GridPosY);			
			CharacterDirection oCharDir = Character.GetDirection(localSender.CenterPosition - localSender.mOffset, oDestPos, out vOffset);

			localSender.PlayAnim(AnimationAction.Worker_Spit, oCharDir, false);
			// Only the first set plays the 081 sound. Both the no-spruce case and the second set
			// fall through to the 083 sound.
			if(CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet)
			{
				AudioManager.PlaySFX( "081_mount_1_attack");
			}
			else
			{
				AudioManager.PlaySFX( "083_mount_2_attack");
			}
			
			Building.ObstacleFunctionnality oFunc = null;
			
			// The crocodile animation runs only if the destination has an ObstacleFunctionnality.
			// Otherwise the lookup returns false and only the worker animates.
			if(Building.BaseFunctionnality.GetThisFunctionnality<Building.ObstacleFunctionnality>(localSender.mDestination.BuildingFunctionnality, out oFunc ))
			{
				oFunc.PlayCrocoAnim(oCharDir);
			}
			
			AddAnimalIfNeeded(sender);
		}
		
		public override void UpdateActionDuration(Character sender)
		{
			WorkerCharacter localSender = sender as WorkerCharacter;
			// The duration reads the current building info, not the pending one, scaled by the
			// speedup.
			localSender.mActionDuration = (localSender.mDestination.GetBuildingInfo().TimeToBuildInSeconds * CharacterManager.Instance().GetCharacterTypeSpeedup());
		}
	}
	#endregion
	
	public WorkerCharacter()
	{
	}

	/// <summary>
	/// The spruce speed is applied after base.Start, using the spruce type that is current at that
	/// moment.
	/// </summary>
	public override void Start()
	{
		base.Start();
		
		SetCurrentSpruceUpSpeed(CharacterManager.Instance().GetCurrentSpruceType());
	}

	/// <summary>
	/// Registers animations for one spruce type. Movement, idle, construct and destroy bind to the
	/// plain worker or to mount sprites depending on the set, while the worker-only actions after
	/// the switch always bind to the plain worker sprite.
	/// </summary>
	protected override void InitAnimationHelper(SpruceType SpruceType, ref CharacterAnimationBindingHelper AnimationHelper)
	{
		// 	Generic action
		AnimationHelper.ResetHelper();
		// The plain worker sprite is created hidden for every spruce type, because the shared
		// bindings after the switch use it even when a mount is chosen.
		Sprite oResWorker = SpriteSet.InstanciateAnimatedSprite( "man", true);	oResWorker.hidden = true;
		switch (SpruceType)
		{
		case SpruceType.SpruceType_None:
			{
				AnimationHelper.AddAnimationAction(AnimationAction.Generic_Run, "run", oResWorker, 15);
				AnimationHelper.AddAnimationAction(AnimationAction.Generic_Walk, "walk", oResWorker, 15);
				AnimationHelper.AddAnimationAction(AnimationAction.Generic_Idle, "idle", oResWorker, 8);

				AnimationHelper.AddAnimationAction(AnimationAction.Worker_Construct, AnimationGroup.Worker_Construct_Upgrade_Repair, "build", oResWorker, 1);
				// Upgrade and Repair join the Construct group, so they reuse its "build" binding
				// instead of getting their own.
				AnimationHelper.AddAnimationToGroup(AnimationAction.Worker_Upgrade, AnimationGroup.Worker_Construct_Upgrade_Repair);
				AnimationHelper.AddAnimationToGroup(AnimationAction.Worker_Repair, AnimationGroup.Worker_Construct_Upgrade_Repair);

				AnimationHelper.AddAnimationAction(AnimationAction.Worker_Destroy, "bash", oResWorker, 1);
			}
			break;
		
		case SpruceType.SpruceType_FirstSet:
			{
				// In the first set, destroy, idle and construct use the second mount sprite, while
				// run, spit and walk use the first.
				Sprite oResMamoth = SpriteSet.InstanciateAnimatedSprite( "mamothman", true);
					oResMamoth.hidden = true;
				Sprite oResMamothConstruct = SpriteSet.InstanciateAnimatedSprite( "mamothman_2", true);	
					oResMamothConstruct.hidden = true;

				AnimationHelper.AddAnimationAction(AnimationAction.Worker_Destroy, "bash", oResMamothConstruct, 1);
				AnimationHelper.AddAnimationAction(AnimationAction.Generic_Idle, "idle", oResMamothConstruct, 8);

				AnimationHelper.AddAnimationAction(AnimationAction.Generic_Run, "run", oResMamoth, 15);
				AnimationHelper.AddAnimationAction(AnimationAction.Worker_Spit, "spit", oResMamoth, 15);
				AnimationHelper.AddAnimationAction(AnimationAction.Generic_Walk, "walk", oResMamoth, 15);

				AnimationHelper.AddAnimationAction(AnimationAction.Worker_Construct, AnimationGroup.Worker_Construct_Upgrade_Repair, "build", oResMamothConstruct, 1);
				AnimationHelper.AddAnimationToGroup(AnimationAction.Worker_Upgrade, AnimationGroup.Worker_Construct_Upgrade_Repair);
				AnimationHelper.AddAnimationToGroup(AnimationAction.Worker_Repair, AnimationGroup.Worker_Construct_Upgrade_Repair);
			}
			break;
			
		case SpruceType.SpruceType_SecondSet:
			{
				// In the second set, only idle uses the second sprite; run, walk, destroy,
				// construct and spit all use the first.
				Sprite oResTricou = SpriteSet.InstanciateAnimatedSprite( "triceratops", true);
					oResTricou.hidden = true;
				Sprite oResTricouConstruct = SpriteSet.InstanciateAnimatedSprite( "triceratops_2", true);	
					oResTricouConstruct.hidden = true;
				
				AnimationHelper.AddAnimationAction(AnimationAction.Generic_Idle, "idle", oResTricouConstruct, 8);
				
				AnimationHelper.AddAnimationAction(AnimationAction.Generic_Run, "run", oResTricou, 15);
				AnimationHelper.AddAnimationAction(AnimationAction.Generic_Walk, "walk", oResTricou, 15);
				
				AnimationHelper.AddAnimationAction(AnimationAction.Worker_Destroy, "bash", oResTricou, 1);
				
				AnimationHelper.AddAnimationAction(AnimationAction.Worker_Construct, AnimationGroup.Worker_Construct_Upgrade_Repair, "build", oResTricou, 1);
				AnimationHelper.AddAnimationToGroup(AnimationAction.Worker_Upgrade, AnimationGroup.Worker_Construct_Upgrade_Repair);
				AnimationHelper.AddAnimationToGroup(AnimationAction.Worker_Repair, AnimationGroup.Worker_Construct_Upgrade_Repair);
				AnimationHelper.AddAnimationAction(AnimationAction.Worker_Spit, "spit", oResTricou, 15);
			}
			break;
		}
		
		// These are bound after the switch, so they always show the plain worker whatever the
		// mount. Worker_Idle_OnlyWorker gives a worker idle even when Generic_Idle points at a
		// mount sprite.
		AnimationHelper.AddAnimationAction(AnimationAction.Worker_RepairEmbellish, "kick", oResWorker, 1);
		AnimationHelper.AddAnimationAction(AnimationAction.Worker_Idle_OnlyWorker, "idle", oResWorker, 8);
		AnimationHelper.AddAnimationAction(AnimationAction.Worker_PlaceEgg, "placeegg", oResWorker, 1);
		AnimationHelper.AddAnimationAction(AnimationAction.Worker_DigQuarry, "quarry", oResWorker, 1);
		AnimationHelper.AddAnimationAction(AnimationAction.Worker_OpenTreasure, "bash", oResWorker, 1);		
		AnimationHelper.AddAnimationAction(AnimationAction.Generic_EndDance, "enddance", oResWorker, 8);
		AnimationHelper.AddAnimationAction(AnimationAction.Worker_RepairBridge, "build", oResWorker, 6);
		AnimationHelper.AddAnimationAction(AnimationAction.Worker_RemoveRock, "bash", oResWorker, 15);
	}

	public override CharacterType GetCharacterType()
	{
		return CharacterType.CharacterType_Worker;
	}

	/// <summary>
	/// Cancelling always returns one builder to ResourceManager, whether or not anything was
	/// carried.
	/// </summary>
	protected override void CancelActionSpecific()
	{
		ResourceManager.Instance().FreeBuilders(1);
	}
	
	protected override void UpdateCharacterSkin()
	{
	}

	/// <summary>
	/// The dance picks a random end-dance animation facing Bottom.
	/// </summary>
	protected override void UpdateDance()
	{
		PlayAnimRandom(AnimationAction.Generic_EndDance, CharacterDirection.Bottom);
	}
	
	/// <summary>
	/// Runs when the timed work ends. It builds the route home, signals the scenario, then either
	/// parks the worker or sends it back.
	/// </summary>
	protected override void TimedActionFinished()
	{   
        // The path runs from the destination location to the big cavern, and its first node is
        // then replaced.
        mPath = CalculatePathToDestination(mDestinationLocation, GetBigCavernLocation());
		mPath[0] = new RouteEngine.Location("CurrentPos", CenterPosition-mOffset);//Start from the current position so the worker doesn't move before going back home
		
		// Trigger Scenario Action Done
		ScenarioManager.SendTrigger( new ScenarioManager.ScenarioTrigger.CharacterActionDone( this));

		// A worker action that leaves the worker with nothing to carry frees its builder at once
		// and switches to a delay state. That branch returns before the idle animals are removed.
		if(Action is WorkerActionType
		&& false == CarriesStuff)
		{
			//if you just do the upgrade with the worker do not go back in home
			ResourceManager.Instance().FreeBuilders(1);
			State = new CharacterDelayAction( this);
			return;
		}
		
		//Release all the animal associated with this worker.
		RemoveAllIdleAnimals();
		
		// A carrying worker, or an action that is not a WorkerActionType, drops all its idle
		// animals first and then runs back home.
		State = new CharacterStateRunning_Backhome();
	}
	
	/// <summary>
	/// This delegates to the current action. Among the actions in this file, only rock removal and
	/// the trade actions override it, and they release a builder only while carrying.
	/// </summary>
	protected override void FreeCharacter()
	{
		Action.FreeCharacter(this);
	}
	
	/// <summary>
	/// Walking is used only while carrying in the back-home state; all other movement uses the run
	/// animation.
	/// </summary>
	protected override AnimationAction GetMovementAnimationAction()
	{
		if(CarriesStuff 
		&& (State is CharacterStateRunning_Backhome))
		{
			return AnimationAction.Generic_Walk;
		}
		
		return AnimationAction.Generic_Run;
	}
	
	/// <summary>
	/// Lists the actions that want an idle animal. The egg builds are the only build actions
	/// listed, and any action not named here returns false.
	/// </summary>
	protected override bool IsStateNeedIdleAnimal(ActionType.CharacterAction CharacterAction)
	{
		switch (CharacterAction)
		{
			case ActionType.CharacterAction.Build_Food_Egg:
			case ActionType.CharacterAction.Build_Stone_Egg:
			case ActionType.CharacterAction.Build_Fast_Egg:
			case ActionType.CharacterAction.Build_Slow_Egg:
			case ActionType.CharacterAction.Demolish_Rock:
			case ActionType.CharacterAction.Repair_Embellish:
			case ActionType.CharacterAction.WorkerTrade_Level1: 
			case ActionType.CharacterAction.WorkerTrade_Level2:
			case ActionType.CharacterAction.WorkerTrade_Level3:
			case ActionType.CharacterAction.Dig_Treasure:
			case ActionType.CharacterAction.Repair_Bridge:
				return true;
			default:
				return false;
		}
	}
	
	/// <summary>
	/// A new mount sprite is created on each call, using the second sprite of each set. With no
	/// spruce type there is no mount, and null is returned.
	/// </summary>
	protected override Sprite GetMountsprite()
	{
		switch(CharacterManager.Instance().GetCurrentSpruceType())
		{
			case SpruceType.SpruceType_FirstSet:
				return SpriteSet.InstanciateAnimatedSprite("mamothman_2", true);
			case SpruceType.SpruceType_SecondSet:
				return SpriteSet.InstanciateAnimatedSprite("triceratops_2", true);
			default:
				return null;
		}
	}
}
