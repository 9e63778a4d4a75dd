using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Watches the characters out on the roads: each dispatched character is a suspect until it
/// starts its job or is called back. Thieves whistle innocently and crocodiles clap when one of
/// the others comes near.
/// </summary>
public class BigBrother
{
	private static BigBrother mInstance;

	private List<Character> mSuspects = new List<Character>();

	public static BigBrother Instance()
	{
		if (mInstance == null)
		{
			mInstance = new BigBrother();
		}
		return mInstance;
	}

	public void AddCharacterToSuspectList(Character character)
	{
		if (!mSuspects.Contains(character))
		{
			mSuspects.Add(character);
		}
	}

	public void RemoveCharacterToSuspectList(Character character)
	{
		mSuspects.Remove(character);
	}

	public void Reset()
	{
		mSuspects.Clear();
	}

	/// <summary>
	/// True when a suspect other than a thief, still out, is within the squared distance.
	/// </summary>
	public bool IsSuspectNear(Vector2 position, float sqrDistance)
	{
		foreach (Character suspect in mSuspects)
		{
			if (suspect != null && !(suspect is ThiefCharacter) && !(suspect.State is Character.CharacterStateInactive)
				&& (suspect.CenterPosition - position).sqrMagnitude < sqrDistance)
			{
				return true;
			}
		}
		return false;
	}
}
