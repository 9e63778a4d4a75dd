/*
 * Checks that UnityTween runs its position and scale steps in sequence on the object's transform
 * and calls each step's completion delegate. It also checks that a looping array restarts, and
 * that steps assigned later play from their own beginning.
 */
using UnityEngine;
using Xunit;

public class TweenTests
{
	[Fact]
	public void TweenEndsOnItsTargetAndCallsBackOnce()
	{
		Host.Reset();
		UnityTween tween = new GameObject("tweened").AddComponent<UnityTween>();
		int calls = 0;
		tween.positions = new TweenPositionObject[2];
		tween.positions[0] = new TweenPositionObject { delay = 0f, totalTime = 0.3f, ease = Ease.EaseOutSine, tweenValue = new Vector3(10f, 0f, 0f) };
		tween.positions[1] = new TweenPositionObject { delay = 0.3f, totalTime = 0.3f, ease = Ease.EaseOutBounce, tweenValue = new Vector3(10f, 20f, -5f) };
		tween.positions[1].SetTweenCompleteDelegate(() => calls++);
		tween.Start();

		// After 12 frames the first step has reached x = 10; the bounce step is under way, so y
		// lies strictly between 0 and 20.
		Host.RunFrames(12);
		Assert.False(tween.IsTweenCompleted());
		Assert.Equal(10f, tween.transform.localPosition.x, 3);
		Assert.InRange(tween.transform.localPosition.y, 0.01f, 19.99f);

		Host.RunFrames(30);
		Assert.True(tween.IsTweenCompleted());
		// The last step ends exactly on its target, and its delegate has fired only once.
		Assert.Equal(new Vector3(10f, 20f, -5f), tween.transform.localPosition);
		Assert.Equal(1, calls);
	}

	[Fact]
	public void LoopingTweenStartsOverAndNewStepsPlayFromTheirStart()
	{
		Host.Reset();
		UnityTween tween = new GameObject("pulse").AddComponent<UnityTween>();
		int calls = 0;
		tween.scales = new TweenScaleObject[] { new TweenScaleObject { totalTime = 0.2f, tweenValue = new Vector3(2f, 2f, 1f) } };
		tween.scales[0].tweenCompleteDelegate = () => calls++;
		tween.loopArray = true;
		Host.RunFrames(31);
		// A 0.2-second step looped over 31 frames completes four or five times; the range allows
		// for frame timing.
		Assert.InRange(calls, 4, 5);
		Assert.False(tween.IsTweenCompleted());

		// ResourceGUI reuses a finished tween by giving it new steps without calling Start.
		tween.loopArray = false;
		tween.scales = new TweenScaleObject[] { new TweenScaleObject { delay = 0.5f, totalTime = 0.5f, tweenValue = new Vector3(1f, 1f, 1f) } };
		Host.RunFrames(10);
		// The new step's 0.5-second delay has not yet passed after 10 frames, so the old scale
		// remains.
		Assert.Equal(new Vector3(2f, 2f, 1f), tween.transform.localScale);
		Host.RunFrames(30);
		Assert.Equal(new Vector3(1f, 1f, 1f), tween.transform.localScale);
	}
}
