// Stands in for the Prime31 Game Center plugin's leaderboard time scope.
public enum GameCenterLeaderboardTimeScope
{
	Today,
	Week,
	AllTime
}
