/*
 * Two uint masks: Alien covers the high 16 bits, Predator the low 16.
 */
using UnityEngine;

public enum PlayerAttributes: uint
{
	Alien 		= 0xFFFF0000,
	Predator	= 0x0000FFFF
}
