/// <summary>
/// The easing curves a tween step can follow (Robert Penner's equations, see Equations).
/// </summary>
public enum Ease
{
	Linear,
	EaseInSine,
	EaseOutSine,
	EaseInOutSine,
	EaseInCubic,
	EaseInExpo,
	EaseInBounce,
	EaseOutBounce
}
