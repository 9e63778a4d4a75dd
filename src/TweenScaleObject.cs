using UnityEngine;

/// <summary>
/// Scales the tween's GameObject (its local scale) to tweenValue.
/// </summary>
public class TweenScaleObject : BaseTweenObject
{
	public Vector3 tweenValue;

	private Vector3 mStartValue;

	protected override void TakeStartValue(GameObject target)
	{
		mStartValue = target.transform.localScale;
	}

	protected override void Apply(GameObject target, float ratio)
	{
		target.transform.localScale = Step(mStartValue, tweenValue, ratio);
	}
}
