/*
 * Once the timer reads more than 4 s, a ray hit triggers the menu's cat eye animation, an
 * achievement event and a purr sound, then resets and restarts the timer.
 */
using UnityEngine;

public class PurrBox : MonoBehaviour
{
	Timer timer = new Timer();

	void Start ()
	{
		timer.forceTime(3.0f);
		timer.startTime();
	}
	
	void Update ()
	{
		timer.Update();
	}

	public void OnHitByRayCast(int nbHits)
	{
		if(timer.getTime() > 4.0f)
		{
			GameObject.Find("MenuManager").GetComponent<MenuManager>().ForceCatEyeAnim();
			AchievementManager.Instance().EventOnKittyPurr() ;
			timer.resetTime();
			timer.startTime();
			AudioManager.PlaySFX("009_cat_purring");
		}
	}
}
