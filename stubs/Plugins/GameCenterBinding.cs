// Stands in for the Prime31 Game Center plugin (iOS native binding): signs nobody in, keeps what it is sent.
using System.Collections.Generic;
using UnityEngine;

public static class GameCenterBinding
{
	public static readonly Dictionary<string, float> achievementPercents = new Dictionary<string, float>();
	public static readonly Dictionary<string, int> reportedScores = new Dictionary<string, int>();

	public static bool isGameCenterAvailable()
	{
		return true;
	}

	public static bool isPlayerAuthenticated()
	{
		return false;
	}

	public static void authenticateLocalPlayer()
	{
		Debug.Log("GameCenter: no player signed in");
		GameCenterManager.OnPlayerFailedToAuthenticate("No Game Center account on this machine");
	}

	/// <summary>
	/// Game Center keeps the highest percent ever reported, capped at 100.
	/// </summary>
	public static void reportAchievement(string identifier, float percentComplete)
	{
		achievementPercents[identifier] = Mathf.Min(100f, Mathf.Max(getAchievementPercent(identifier), percentComplete));
		GameCenterManager.OnReportAchievementFinished(identifier);
	}

	public static float getAchievementPercent(string identifier)
	{
		float percent;
		return achievementPercents.TryGetValue(identifier, out percent) ? percent : 0f;
	}

	public static void resetAchievements()
	{
		achievementPercents.Clear();
	}

	public static void showAchievements()
	{
		Debug.Log("GameCenter: showAchievements");
	}

	public static void reportScore(int score, string leaderboardId)
	{
		reportedScores[leaderboardId] = score;
	}

	public static void showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope timeScope)
	{
		Debug.Log("GameCenter: showLeaderboard " + timeScope);
	}
}
