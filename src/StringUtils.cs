using System.Text;
using UnityEngine;

public static class StringUtils
{
	/// <summary>
	/// Keeps only what a number is written with: digits, the minus sign and the decimal point.
	/// </summary>
	public static string ClearNonNumericInString(string text)
	{
		StringBuilder result = new StringBuilder();
		foreach (char c in text)
		{
			if (char.IsDigit(c) || c == '-' || c == '.')
			{
				result.Append(c);
			}
		}
		return result.ToString();
	}

	/// <summary>
	/// Breaks the mesh's text into lines no wider than maxWidth (rendered width, scale included),
	/// keeping its own line breaks. A word wider than maxWidth stays alone on its line.
	/// </summary>
	public static void WrapText(TextMesh textMesh, float maxWidth)
	{
		string[] lines = textMesh.text.Split('\n');
		StringBuilder result = new StringBuilder();
		for (int i = 0; i < lines.Length; i++)
		{
			if (i > 0)
			{
				result.Append('\n');
			}
			string line = string.Empty;
			foreach (string word in lines[i].Split(' '))
			{
				string candidate = (line.Length == 0) ? word : line + " " + word;
				textMesh.text = candidate;
				if (line.Length > 0 && textMesh.renderer.bounds.size.x > maxWidth)
				{
					result.Append(line).Append('\n');
					line = word;
				}
				else
				{
					line = candidate;
				}
			}
			result.Append(line);
		}
		textMesh.text = result.ToString();
	}
}
