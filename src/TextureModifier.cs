/*
 * Replaces a material's main texture with a copy whose colour channels are overwritten by a
 * black-and-white pattern.
 */
using UnityEngine;

public class TextureModifier
{
	public enum Pattern
	{
		Checker,
		MosquitoNet,
		VerticalLines,
		HorizontalLines
	}
	
	public static void ApplyCheckerPattern(Material mat, Pattern pattern, bool preserveAlpha)
	{
		Texture2D tex = mat.mainTexture as Texture2D;
	
		Color[] original = tex.GetPixels();
		// Pixels are read from the source first and the result goes onto a new instance, so the
		// source texture asset stays unchanged.
		tex = GameObject.Instantiate(tex) as Texture2D;
		
		for (int i = 0; i < original.Length; i++)
		{
			// Example: width 4, i = 6 gives row x = 1, column y = 2.
			int x = i / tex.width;
			int y = i % tex.width;
			
			switch (pattern)
			{
				case Pattern.Checker:
					original[i].r = original[i].g = original[i].b = ((x + y) & 1) == 0 ? 1f : 0f;
					break;
				case Pattern.MosquitoNet:
					if (((x + y) & 1) != 0)
					{
						// Skipped pixels keep their colour and, because continue also skips the
						// alpha step, their alpha.
						continue;
					}
					original[i].r = original[i].g = original[i].b = (x & 1) == 0 ? 1f : 0f;
					break;
				case Pattern.VerticalLines:
					original[i].r = original[i].g = original[i].b = (y & 1) == 0 ? 1f : 0f;
					break;
				case Pattern.HorizontalLines:
					original[i].r = original[i].g = original[i].b = (x & 1) == 0 ? 1f : 0f;
					break;
			}
			
			if (!preserveAlpha)
			{
				original[i].a = 1f;
			}
		}
		
		tex.SetPixels(original);
		tex.Apply();
		mat.mainTexture = tex;
	}
}
