/// <summary>
/// Tween kinds, one per animated property, numbered from zero.
/// </summary>
public enum TweenType
{
	TweenPosition,
	TweenRotation,
	TweenAlpha,
	TweenSpriteAlpha,
	TweenScale
}
