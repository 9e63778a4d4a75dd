/*
 * Setting enums for tween endpoints, wrapping (once or loop) and orientation.
 */
using UnityEngine;

public enum eEndPointsMode
{
	AUTO,
	AUTOCLOSED,
	EXPLICIT
};

public enum eWrapMode
{
	ONCE,
	LOOP
};

public enum eOrientationMode
{
	NODE,
	TANGENT
};
