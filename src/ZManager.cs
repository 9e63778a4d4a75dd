using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the Z of registered sprites in step with their screen y once a frame: a sprite lower on
/// the screen is nearer, so it draws over those behind it. The depth is taken at the reference
/// point (the sprite's centre minus ReferencePointOffset).
/// </summary>
public static class ZManager
{
	private static Dictionary<GameObject, Sprite> mObjects = new Dictionary<GameObject, Sprite>();

	public static void AddGameObject(GameObject go, Sprite sprite)
	{
		mObjects[go] = sprite;
	}

	public static void RemoveObject(GameObject go)
	{
		mObjects.Remove(go);
	}

	public static void OnLevelWasLoaded(int level)
	{
		mObjects.Clear();
	}

	/// <summary>
	/// Called by every SpriteManager's LateUpdate for its own sprites.
	/// </summary>
	public static void UpdateZ(SpriteManager manager)
	{
		List<GameObject> destroyed = null;
		foreach (KeyValuePair<GameObject, Sprite> entry in mObjects)
		{
			// Objects destroyed with their scene drop out.
			if (entry.Key == null)
			{
				if (destroyed == null)
					destroyed = new List<GameObject>();
				destroyed.Add(entry.Key);
				continue;
			}
			Sprite sprite = entry.Value;
			if (sprite.manager != manager)
				continue;
			float z = -sprite.GetCenterPosition().y + sprite.ReferencePointOffset.y;
			if (sprite.GetZ() != z)
				sprite.SetZ(z);
		}
		if (destroyed != null)
		{
			foreach (GameObject go in destroyed)
				mObjects.Remove(go);
		}
	}
}
