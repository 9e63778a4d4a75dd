using UnityEngine;

/// <summary>
/// An animated decor of a level (a DECORS_ANIM element): what it plays, where it goes, how often.
/// Frequencies are in seconds.
/// </summary>
public class DecorAnimInfo
{
	public string spriteName;
	public string animName;
	public string actionSoundName;
	public string loopSoundName;
	public string randomSoundName;
	public int randomSoundMinFrequency;
	public int randomSoundMaxFrequency;
	public Vector2 position;
	public Vector2 destination;
	public bool loop;
	public int minFrequency;
	public int maxFrequency;
	public int layer;
	public float speedVariation;
}
