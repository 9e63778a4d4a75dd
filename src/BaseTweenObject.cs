using UnityEngine;

/// <summary>
/// One step of a tween. Its times count from the start of the UnityTween that holds it: at
/// delay it takes the value the target has then, moves it to tweenValue over totalTime with its
/// ease, and at the end calls tweenCompleteDelegate once.
/// </summary>
public abstract class BaseTweenObject
{
	public delegate void TweenCompleteDelegate();
	public delegate void TweenUpdateDelegate();

	public float delay;
	public float totalTime;
	public Ease ease = Ease.Linear;
	public TweenType tweenType;
	public TweenCompleteDelegate tweenCompleteDelegate;
	/// <summary>
	/// Called after each change of the value, e.g. Sprite.Transform to push it to the mesh.
	/// </summary>
	public TweenUpdateDelegate tweenUpdateDelegate;

	private bool mStarted;
	private bool mCompleted;

	public bool IsCompleted
	{
		get { return mCompleted; }
	}

	public void SetTweenCompleteDelegate(TweenCompleteDelegate completeDelegate)
	{
		tweenCompleteDelegate = completeDelegate;
	}

	public void Restart()
	{
		mStarted = false;
		mCompleted = false;
	}

	public void UpdateTween(GameObject target, float time)
	{
		if (mCompleted || time < delay)
		{
			return;
		}
		if (!mStarted)
		{
			mStarted = true;
			TakeStartValue(target);
		}
		bool ended = time >= delay + totalTime;
		Apply(target, ended ? 1f : Equations.ChangeFloat(time - delay, 0f, 1f, totalTime, ease));
		if (tweenUpdateDelegate != null)
		{
			tweenUpdateDelegate();
		}
		if (ended)
		{
			mCompleted = true;
			if (tweenCompleteDelegate != null)
			{
				tweenCompleteDelegate();
			}
		}
	}

	protected abstract void TakeStartValue(GameObject target);

	/// <summary>
	/// Sets the value at the given share of the way (0 = start value, 1 = tweenValue).
	/// </summary>
	protected abstract void Apply(GameObject target, float ratio);

	/// <summary>
	/// The value at the given share of the way; exactly the target at the end.
	/// </summary>
	protected static float Step(float from, float to, float ratio)
	{
		return ratio == 1f ? to : from + (to - from) * ratio;
	}

	protected static Vector3 Step(Vector3 from, Vector3 to, float ratio)
	{
		return new Vector3(Step(from.x, to.x, ratio), Step(from.y, to.y, ratio), Step(from.z, to.z, ratio));
	}
}
