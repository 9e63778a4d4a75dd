/*
 * Clears the building selection and closes the bottom menu when a click hits only this object and
 * lands inside a vertical band, unless a scenario has locked input. Start registers for scenario
 * events: only an Everything unlock frees input, and any other unlock locks it.
 */
using UnityEngine;

public class UnselectBuilding : MonoBehaviour {

  	bool 			mScenario_InputLocked;

	void Start()
	{
		ScenarioManager.RegisterLock(OnScenarioEvent);
	}
	
	public void OnScenarioEvent(ScenarioManager.ScenarioUnlocked unlock)
	{
		if(unlock is ScenarioManager.ScenarioUnlocked.Everything)
		{
			mScenario_InputLocked = false;
		}
		else
		{
			mScenario_InputLocked = true;
		}
	}
	
	public void OnHitByRayCast(int nbHits)
	{
		if (mScenario_InputLocked == true)
			return;
		
		if(nbHits == 1)
		{
			float topHeigth = 0;
			float bottomHeigth = 0;
			AutoAdjustingCamera lastInstance = AutoAdjustingCamera.LastInstance;

			// The band bounds depend on the platform aspect ratio; only a world y strictly between
			// topHeigth and bottomHeigth triggers the unselect.
			if(PlatformConfig.Ratio == PlatformConfig.PlatformRatio._3_2)
			{
				topHeigth = -610;
				bottomHeigth = -118;
			}
			else
			{
				topHeigth = -668;
				bottomHeigth = -50;
            }

            Vector2 mousePos = (Vector2)lastInstance.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
			if(mousePos.y > topHeigth && mousePos.y < bottomHeigth)
			{
		       	BuildingManager.Instance().UnSelectAllBuildings();
			    BottomMenuGUI bottomMenu = GameObject.Find("BottomMenuGUI").GetComponent<BottomMenuGUI>();
			    bottomMenu.CloseMenu();
			}
		}
	}
}
