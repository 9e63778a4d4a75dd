using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays tween steps on its GameObject. All arrays run side by side on one clock that starts at
/// Start(); each step begins at its own delay on that clock. With loopArray the clock starts
/// again once every step has ended. Giving an array new contents also starts the clock again.
/// </summary>
public class UnityTween : MonoBehaviour
{
	public TweenPositionObject[] positions = new TweenPositionObject[0];
	public TweenScaleObject[] scales = new TweenScaleObject[0];
	public TweenRotationObject[] rotations = new TweenRotationObject[0];
	public TweenAlphaObject[] alphas = new TweenAlphaObject[0];
	public TweenSpriteAlphaObject[] spriteAlphas = new TweenSpriteAlphaObject[0];
	public bool loopArray = false;

	private float mTime;
	private object[] mPlayedArrays = new object[0];

	public void Start()
	{
		mTime = 0f;
		mPlayedArrays = new object[] { positions, scales, rotations, alphas, spriteAlphas };
		foreach (BaseTweenObject tween in Tweens())
		{
			tween.Restart();
		}
	}

	void Update()
	{
		if (mPlayedArrays.Length == 0 || mPlayedArrays[0] != positions || mPlayedArrays[1] != scales || mPlayedArrays[2] != rotations
			|| mPlayedArrays[3] != alphas || mPlayedArrays[4] != spriteAlphas)
		{
			Start();
		}
		mTime += Time.deltaTime;
		foreach (BaseTweenObject tween in Tweens())
		{
			tween.UpdateTween(gameObject, mTime);
		}
		if (loopArray && IsTweenCompleted())
		{
			Start();
		}
	}

	public bool IsTweenCompleted()
	{
		foreach (BaseTweenObject tween in Tweens())
		{
			if (!tween.IsCompleted)
			{
				return false;
			}
		}
		return true;
	}

	private IEnumerable<BaseTweenObject> Tweens()
	{
		foreach (BaseTweenObject[] array in new BaseTweenObject[][] { positions, scales, rotations, alphas, spriteAlphas })
		{
			foreach (BaseTweenObject tween in array)
			{
				if (tween != null)
				{
					yield return tween;
				}
			}
		}
	}
}
