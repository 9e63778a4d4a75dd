/*
 * Tutorial animation kinds, where aliases mark the arrow and bounce ranges and none is -1.
 */
using UnityEngine;

public enum TutorialAnimationType
{
	arrow_up_left,
	arrow_up_right,
	arrow_down,
	arrow_down_right,
	arrow_on_top_up_left,
	arrow_on_top_up_right,
	arrow_on_top_right,
	arrow_on_top_down,
	arrow_on_top_down_right,
	click_interaction,
	click_and_hold,
	arrow_down_click,
	firstSet,
	secondSet,
	destroy,
	thief,
	joy,
	gold,
	thief_freeze,
	thief_shake,
	arrow_left_far, arrow_down_medium,
	sticker_type1, sticker_type2, sticker_type3, sticker_type4, sticker_type5, sticker_type6, sticker_type7, sticker_type8, sticker_type9,
	arrow_top_left = arrow_up_left,
	none = -1,
	/// <summary>
	/// arrow_min and arrow_max span values 0 through 8, the first nine arrow entries;
	/// arrow_down_click and arrow_left_far lie outside it.
	/// </summary>
	arrow_min = arrow_up_left,
	arrow_max = arrow_on_top_down_right,
	/// <summary>
	/// The bounce range spans 12 (firstSet) through 17 (gold).
	/// </summary>
	bounce_anim_min = firstSet,
	bounce_anim_max = gold
}
