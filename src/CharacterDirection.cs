/// <summary>
/// The way a character faces; the suffix of its animation names.
/// </summary>
public enum CharacterDirection
{
	Notdefined,
	Top,
	Bottom,
	Left,
	Right
}
