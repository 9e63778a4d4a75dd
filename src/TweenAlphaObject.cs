using UnityEngine;

/// <summary>
/// Fades the alpha of the tween's GameObject's renderer material colour (a text mesh, a quad) to
/// tweenValue.
/// </summary>
public class TweenAlphaObject : BaseTweenObject
{
	public float tweenValue;

	private float mStartValue;

	protected override void TakeStartValue(GameObject target)
	{
		mStartValue = target.renderer.material.color.a;
	}

	protected override void Apply(GameObject target, float ratio)
	{
		Color color = target.renderer.material.color;
		color.a = Step(mStartValue, tweenValue, ratio);
		target.renderer.material.color = color;
	}
}
