/*
 * Runs an end-of-level button's action. A click plays a sound, waits 0.05 s, saves achievements
 * and then maps the Button's mAssociatedAction string to a scene load. The two MetaGoal cases
 * store the follow-up scene, and for a retry the current level, in the shared ParamsObject before
 * loading MetaGoal.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics.CodeAnalysis;

public class EndOfLevelButtonScript : MonoBehaviour
{
	public void OnButtonClicked()
	{
		AudioManager.PlaySFX("001_menu_button_click");
		StartCoroutine(DoActionsAfterSound(GetComponent<Button>().mAssociatedAction));
	}

	IEnumerator DoActionsAfterSound(string action)
	{
		yield return new WaitForSeconds(0.05f);
		ParamsObject param = LoadLevelHelper.GetOrCreateParamObject();
		// Achievements are saved for every action string, including one that matches no case and
		// so loads nothing.
		AchievementManager.Instance().SaveAchievementsToProfile();
		switch(action)
		{
			case "Continue":
				LoadLevelHelper.LoadWorldMap();
				break;
			case "MetaGoalThenRetry":
				param.mLevelRetry = true;
				param.mLevelToLoad = LevelLoader.Instance.GetCurrentLevel() ;
				param.mSceneToLoad = "LevelLoader";
				LoadLevelHelper.LoadLevel("MetaGoal");
				break;
			case "MetaGoalThenContinue":
				param.mSceneToLoad = "WorldMap";
				LoadLevelHelper.LoadLevel("MetaGoal");
				break;
			case "Retry":
				param.mLevelRetry = true;
				param.mLevelToLoad = LevelLoader.Instance.GetCurrentLevel();
				LoadLevelHelper.LoadLevel("LevelLoader", new List<LoadingScreenWaitableObject>(), true);
				break;
			case "SurveyScreen":
				LoadLevelHelper.LoadLevel("Survey");
				break;
		}
	}
}
