// Stands in for the Prime31 Game Center plugin's event manager (iOS native callbacks).
using System;
using UnityEngine;

public class GameCenterManager : MonoBehaviour
{
	public static event Action playerAuthenticated;
	public static event Action<string> playerFailedToAuthenticate;
	public static event Action<string> reportAchievementFinished;

	public static void OnPlayerFailedToAuthenticate(string error)
	{
		if (playerFailedToAuthenticate != null)
			playerFailedToAuthenticate(error);
	}

	public static void OnReportAchievementFinished(string identifier)
	{
		if (reportAchievementFinished != null)
			reportAchievementFinished(identifier);
	}
}
