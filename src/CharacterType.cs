/// <summary>
/// The kinds of character. CharacterType_NotDefined (also Default and None) means no choice.
/// </summary>
public enum CharacterType
{
	CharacterType_Worker = 0,
	CharacterType_Priest = 1,
	CharacterType_Thief = 2,
	CharacterType_NotDefined = 3,
	Default = CharacterType_NotDefined,
	None = CharacterType_NotDefined
}
