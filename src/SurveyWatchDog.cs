/*
 * Keeps its object only when the configuration flag is set, then on quit opens the survey address
 * outside the editor.
 */
using UnityEngine;

public class SurveyWatchDog : MonoBehaviour 
{
	private static readonly string URL = "http://survey.example/s3/";
 
	private void Awake () 
	{
		if (ConfigSwitcher.IsPellaRaReviewBuild == false)
		{
			Destroy(this.gameObject);
		}
	}
	
	private void OnApplicationQuit () 
	{
		if (Application.isEditor == false)
		{
			Application.OpenURL(URL);
		}
		else 
		{
			Debug.Log("URL Open: " + URL);
		}
	}
}
