/*
 * On scene entry, puts up a background loading screen and a red "LOADING" text on layer 11, then
 * shows the native activity view. Start either plays the lowest-numbered unplayed cinematic or
 * loads MetaGoal when the last level's gold was just unlocked, otherwise WorldMap. OnDisable hides
 * the activity view again.
 */
using UnityEngine;
using System.Diagnostics.CodeAnalysis;

public class EpisodeInitState : MonoBehaviour
{
	private static bool PlayNonPlayedUnlockedAnimation()
	{
		// Episodes without cinematics skip the scan.
		if (ProgressManager.CurrentProgress.episode.MaxCinematics == 0) {
			return false;
		}
		if (!ConfigSwitcher.IsCinematicDisabled) {
			// Scans from 1 and stops at the first unplayed one; with 1 and 2 played and 4
			// playable, cinematic 3 plays.
			for (int i = 1; i <= ProgressManager.CurrentProgress.HighestCinematicPlayable; i++) {
				if (!ProgressManager.CurrentProgress.IsCinematicPlayed(i)) {
					// Only cinematics after the first, in saves where isFreemium is 0, arm the
					// rating prompt.
					if (i != 1 && SaveGameGlobals.Instance.isFreemium == 0) {
						RatingPromptLauncher.ShowPromptRatingOnNextWorldMap = true;
					}
					LoadLevelHelper.PlayCinematic(i);
					return true;
				}
		   }
	   }
	   return false;
	}

	public void Awake()
	{
		GameObject obj = Instantiate(AssetLoader.Load<GameObject>("Prefabs/BackgroundLoadingScreen")) as GameObject;
		obj.name = "BackgroundLoadingScreen";
		
		GameObject text = LocalizationManager.GetInstance().CreateTextMeshFromLocale("LOADING", "TextLithosBlack");
		text.renderer.material.color = GUIConstant.RED_CONTINUE;
		text.name = "LOADING";
		text.transform.position = new Vector3(575, -502, 0);
		text.layer = 11;
	}

	[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
	public void Start()
	{
		EtceteraBinding.showActivityView();
		// Play cinematic only if available. If all cinematic has been played, load regularly
		if (PlayNonPlayedUnlockedAnimation()) return ;

		// Reached only when no cinematic was started.
		WorldMapPageHandler.Instance().UpdateCinematicUnlockValue();
		if (ProgressManager.CurrentProgress.LastLevelGoldJustUnlocked)
		{
			LoadLevelHelper.LoadLevel("MetaGoal");
		} else
		{
			LoadLevelHelper.LoadLevel("WorldMap");
		}
	}

	[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
	public void OnDisable()
	{
		EtceteraBinding.hideActivityView();
	}
}
