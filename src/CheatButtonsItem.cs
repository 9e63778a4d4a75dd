/// <summary>
/// The cheat buttons of the pause menu; the names are the button actions (InGamePauseMenuScript).
/// </summary>
public enum CheatButtonsItem
{
	IncrementTime,
	DecrementTime,
	PassGold,
	PassOK,
	MaxResources
}
