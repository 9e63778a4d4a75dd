/// <summary>
/// Asks for a store rating the next time the world map opens after a trigger (a finished level,
/// the end of a free episode), once per player.
/// </summary>
public static class RatingPromptLauncher
{
	public static bool ShowPromptRatingOnNextWorldMap { get; set; }

	public static void ShowRatingPrompt()
	{
		if (!ShowPromptRatingOnNextWorldMap)
		{
			return;
		}
		ShowPromptRatingOnNextWorldMap = false;
		// A player who already rated is not asked again.
		if (SaveGameGlobals.Instance.HasRatedGame == 1)
		{
			return;
		}
		BFGRatingBinding.RateNowButton();
	}
}
