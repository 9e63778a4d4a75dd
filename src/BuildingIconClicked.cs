/*
 * Handles a raycast click on a building icon: when a linked building has rent available, it flags
 * an action as triggered, dispatches the building's priest and sends a RentClicked scenario
 * trigger.
 */
using UnityEngine;

public class BuildingIconClicked : MonoBehaviour {
	
	Building mAssociatedBuilding;
	
	public void OnHitByRayCast(int nbHits)
	{
		if( mAssociatedBuilding == null || !mAssociatedBuilding.IsRentAvailable() )
		{
			return;
		}
		
		if(mAssociatedBuilding != null)
		{
			ContinueScript.ActionTrigerred = true;
			mAssociatedBuilding.DispatchPriest();
			
			ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.RentClicked());
		}
	}
	
	public void SetBuilding(Building building)
	{
		mAssociatedBuilding = building;
	}
}
