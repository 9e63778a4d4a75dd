using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The frames of one animation on one sprite: each frame's rectangle in the sheet texture (UV
/// space), its size in game units, the frame rate, and the reference point offset of the
/// animation (the centre of its first frame from the centre of the untrimmed frame).
/// </summary>
public class UVAnimation
{
	public const float DEFAULT_FRAME_RATE = 15f;

	public string name;
	public Spriteoid[] frames;
	public Rect[] frameUVs;
	public float frameRate;
	public Vector2 referencePointOffset;

	public UVAnimation(Sprite sprite, AnimationInfo animInfo)
	{
		name = animInfo.Name;
		frames = new List<Spriteoid>(animInfo.Spriteoids).ToArray();
		frameRate = animInfo.FrameRate > 0f ? animInfo.FrameRate : DEFAULT_FRAME_RATE;

		Texture texture = sprite.manager.material.mainTexture;
		float texWidth = (texture != null) ? Mathf.Max(1, texture.width) : 1f;
		float texHeight = (texture != null) ? Mathf.Max(1, texture.height) : 1f;
		frameUVs = new Rect[frames.Length];
		for (int i = 0; i < frames.Length; i++)
		{
			// Y is the frame's bottom edge counted from the top of the sheet; V counts upward.
			Spriteoid frame = frames[i];
			frameUVs[i] = new Rect(frame.pixelUV.x / texWidth, (texHeight - frame.pixelUV.y) / texHeight, frame.spriteSize.x / texWidth, frame.spriteSize.y / texHeight);
		}

		if (frames.Length > 0)
		{
			Spriteoid first = frames[0];
			Vector2 trimmedCentre = first.spriteSize * 0.5f - first.offset;
			referencePointOffset = (trimmedCentre - first.logicalSize * 0.5f) * sprite.manager.Infos.Scale;
		}
	}
}
