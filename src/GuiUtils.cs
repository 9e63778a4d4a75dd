using System.Globalization;
using UnityEngine;

/// <summary>
/// IMGUI helpers for the editor tools: a label with an edit field on one row, and the mapping
/// from game positions to the tool's screen.
/// </summary>
public static class GuiUtils
{
	public static string BuildTextLabelPair(string label, string value)
	{
		GUILayout.BeginHorizontal();
		GUILayout.Label(label + ": ");
		value = GUILayout.TextField(value ?? string.Empty);
		GUILayout.EndHorizontal();
		return value;
	}

	/// <summary>
	/// Text that does not parse as a number keeps the previous value.
	/// </summary>
	public static int BuildTextLabelPair(string label, int value)
	{
		int result;
		return int.TryParse(BuildTextLabelPair(label, value.ToString()), out result) ? result : value;
	}

	public static float BuildTextLabelPair(string label, float value)
	{
		float result;
		return float.TryParse(BuildTextLabelPair(label, value.ToString(CultureInfo.InvariantCulture)), NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : value;
	}

	/// <summary>
	/// Game positions (y down, gameHeight units high) to tool screen pixels.
	/// </summary>
	public static Vector2 ConvertToToolPosition(Vector2 position, float gameHeight)
	{
		float scale = Screen.height / gameHeight;
		return new Vector2(position.x * scale, position.y * scale);
	}
}
