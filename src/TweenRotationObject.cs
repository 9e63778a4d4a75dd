using UnityEngine;

/// <summary>
/// Turns the tween's GameObject to the Euler angles in tweenValue (local, in degrees).
/// </summary>
public class TweenRotationObject : BaseTweenObject
{
	public Vector3 tweenValue;

	private Vector3 mStartValue;

	protected override void TakeStartValue(GameObject target)
	{
		mStartValue = target.transform.localEulerAngles;
	}

	protected override void Apply(GameObject target, float ratio)
	{
		target.transform.localEulerAngles = Step(mStartValue, tweenValue, ratio);
	}
}
