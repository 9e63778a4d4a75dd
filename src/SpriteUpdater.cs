using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Level editor only, on the GameObject named "SpriteUpdater": the editor moves sprites through
/// their GameObjects, so every frame this pushes each registered sprite's transform to its quad.
/// </summary>
public class SpriteUpdater : MonoBehaviour
{
	private List<Sprite> mSprites = new List<Sprite>();

	public static SpriteUpdater Instance()
	{
		return GameObject.Find("SpriteUpdater").GetComponent<SpriteUpdater>();
	}

	public void AddSprite(Sprite sprite)
	{
		mSprites.Add(sprite);
	}

	public void RemoveSprite(Sprite sprite)
	{
		mSprites.Remove(sprite);
	}

	private void Update()
	{
		foreach (Sprite sprite in mSprites)
			sprite.Transform();
	}
}
