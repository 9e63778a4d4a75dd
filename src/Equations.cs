/*
 * Gives the value at time t of an eased move from b by c over duration d, picking the curve by
 * ease; Linear and any other value take the straight line.
 */
using UnityEngine;

/// <summary>
/// Robert Penner's easing equations: the value at time t of a change c from b lasting d.
/// </summary>
public static class Equations
{
	public static float ChangeFloat(float t, float b, float c, float d, Ease ease)
	{
		switch (ease)
		{
		case Ease.EaseInSine:
			return -c * Mathf.Cos(t / d * (Mathf.PI / 2f)) + c + b;
		case Ease.EaseOutSine:
			return c * Mathf.Sin(t / d * (Mathf.PI / 2f)) + b;
		case Ease.EaseInOutSine:
			return -c / 2f * (Mathf.Cos(Mathf.PI * t / d) - 1f) + b;
		case Ease.EaseInCubic:
			t /= d;
			return c * t * t * t + b;
		case Ease.EaseInExpo:
			// Without this test, t = 0 would give b plus c/1024 rather than exactly b.
			return t == 0f ? b : c * Mathf.Pow(2f, 10f * (t / d - 1f)) + b;
		case Ease.EaseInBounce:
			return c - ChangeFloat(d - t, 0f, c, d, Ease.EaseOutBounce) + b;
		case Ease.EaseOutBounce:
			t /= d;
			if (t < 1f / 2.75f)
				return c * (7.5625f * t * t) + b;
			if (t < 2f / 2.75f)
			{
				t -= 1.5f / 2.75f;
				return c * (7.5625f * t * t + 0.75f) + b;
			}
			if (t < 2.5f / 2.75f)
			{
				t -= 2.25f / 2.75f;
				return c * (7.5625f * t * t + 0.9375f) + b;
			}
			// Last bounce: at t/d = 1, t becomes 0.375/2.75, so 7.5625·t² = 0.015625 and the
			// result is exactly c + b.
			t -= 2.625f / 2.75f;
			return c * (7.5625f * t * t + 0.984375f) + b;
		default:
			return c * t / d + b;
		}
	}
}
