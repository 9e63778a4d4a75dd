/// <summary>
/// Who speaks in a scenario dialog; the value indexes ScenarioDisplay.mTopSpriteNames.
/// </summary>
public enum DialogCharacter
{
	None,
	Hattie,
	Senmout
}
