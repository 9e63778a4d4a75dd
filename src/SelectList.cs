using System.Collections;
using UnityEngine;

/// <summary>
/// IMGUI list selector for the editor tools: each item is a button labelled with its ToString,
/// drawn in the selected style when it is the current choice.
/// </summary>
public static class SelectList
{
	public static GUIStyle RegStyle;
	public static GUIStyle SelectedStyle;

	public static void SetStyles()
	{
		RegStyle = new GUIStyle();
		RegStyle.normal.textColor = Color.white;
		RegStyle.hover.textColor = Color.yellow;
		SelectedStyle = new GUIStyle();
		SelectedStyle.normal.textColor = Color.green;
		SelectedStyle.hover.textColor = Color.green;
	}

	/// <summary>
	/// Returns the item clicked this frame, else the current choice while it is still in the list,
	/// else null.
	/// </summary>
	public static object CreateSelectList(IList list, object selected, GUIStyle normal, GUIStyle selectedStyle)
	{
		if (RegStyle == null)
		{
			SetStyles();
		}
		object result = (selected != null && list.Contains(selected)) ? selected : null;
		foreach (object item in list)
		{
			if (GUILayout.Button(item.ToString(), item.Equals(result) ? (selectedStyle ?? SelectedStyle) : (normal ?? RegStyle)))
			{
				result = item;
			}
		}
		return result;
	}
}
