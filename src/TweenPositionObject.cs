using UnityEngine;

/// <summary>
/// Moves the tween's GameObject (its world position) to tweenValue.
/// </summary>
public class TweenPositionObject : BaseTweenObject
{
	public Vector3 tweenValue;

	private Vector3 mStartValue;

	protected override void TakeStartValue(GameObject target)
	{
		mStartValue = target.transform.position;
	}

	protected override void Apply(GameObject target, float ratio)
	{
		target.transform.position = Step(mStartValue, tweenValue, ratio);
	}
}
