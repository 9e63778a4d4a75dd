/*
 * Pause button choices; the trailing Count equals the number of items, four.
 */
using UnityEngine;

public enum PauseButtonItem
{
	Resume,
	Restart,
	World_Map,
	Main_Menu,

	Count
}
