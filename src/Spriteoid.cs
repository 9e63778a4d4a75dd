using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// One frame of an animation, read from a SPRITEOID section written by the packing tool: INDEX,
/// the packed rectangle X, Y (bottom edge, counted from the top of the sheet), W, H, and the trim
/// OFFSETX, OFFSETY inside the untrimmed LOGICALW x LOGICALH frame.
/// </summary>
public class Spriteoid
{
	public int index;
	public Vector2 pixelUV;
	public Vector2 spriteSize;
	public Vector2 offset;
	public Vector2 logicalSize;

	public Spriteoid(Dictionary<string, ValueNode> settings)
	{
		index = (int)GetValue(settings, "INDEX", 0f);
		pixelUV = new Vector2(GetValue(settings, "X", 0f), GetValue(settings, "Y", 0f));
		spriteSize = new Vector2(GetValue(settings, "W", 0f), GetValue(settings, "H", 0f));
		offset = new Vector2(GetValue(settings, "OFFSETX", 0f), GetValue(settings, "OFFSETY", 0f));
		// A frame that was not trimmed is its own logical frame.
		logicalSize = new Vector2(GetValue(settings, "LOGICALW", spriteSize.x), GetValue(settings, "LOGICALH", spriteSize.y));
	}

	private static float GetValue(Dictionary<string, ValueNode> settings, string key, float defaultValue)
	{
		ValueNode node;
		if (!settings.TryGetValue(key, out node) || node == null)
			return defaultValue;
		return float.Parse(node.value, CultureInfo.InvariantCulture);
	}
}
