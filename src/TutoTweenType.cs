/*
 * Tutorial tween kinds, numbered in declaration order from zero.
 */
using UnityEngine;

public enum TutoTweenType
{
	arrow,

	arrow_click,
	hand_click,
	cursor_click,
	mouse_click_right,
	mouse_click_left,
	hand_click_and_hold,

	/// <summary>
	/// Its underlying value is seven, not the digit named.
	/// </summary>
	number_zero,
	number_one,
	number_two,

	bounce,

	thief_walking,
	thief_caught,
	thief_shake_right,
	thief_shake_left,

	tweenArrowThief,
}
