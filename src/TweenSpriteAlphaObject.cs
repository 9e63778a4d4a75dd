using UnityEngine;

/// <summary>
/// Fades the alpha of a Sprite's colour to tweenValue, from startValue if one is given, otherwise
/// from the sprite's alpha when the step begins.
/// </summary>
public class TweenSpriteAlphaObject : BaseTweenObject
{
	public float tweenValue;

	private Sprite mSprite;
	private float mStartValue;
	private bool mHasStartValue;
	private float mFrom;

	public TweenSpriteAlphaObject(Sprite sprite)
	{
		mSprite = sprite;
	}

	public float startValue
	{
		get { return mStartValue; }
		set { mStartValue = value; mHasStartValue = true; }
	}

	protected override void TakeStartValue(GameObject target)
	{
		mFrom = mHasStartValue ? mStartValue : mSprite.color.a;
	}

	protected override void Apply(GameObject target, float ratio)
	{
		Color color = mSprite.color;
		color.a = Step(mFrom, tweenValue, ratio);
		mSprite.SetColor(color);
	}
}
