/// <summary>
/// Named draw layers passed to Sprite.SetDrawLayer. Buttons draw on layers 2 to 4, so the HUD layer
/// is the buttons' own layer and sprites on it are ordered by Z against them.
/// </summary>
public static class SpriteDrawLayer
{
	public const int INGAME_HUD = 2;
}
