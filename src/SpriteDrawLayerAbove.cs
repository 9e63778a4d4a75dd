/// <summary>
/// Draw layers above the HUD and its buttons (layers 2 to 4), for the dialog boxes. A new portrait
/// fades in on LayerOne over the box on LayerTwo, so LayerOne is the higher one.
/// </summary>
public static class SpriteDrawLayerAbove
{
	public const int LayerOne = 6;
	public const int LayerTwo = 5;
}
