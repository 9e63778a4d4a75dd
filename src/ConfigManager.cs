using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Reads and writes the config text form: "[NAME]" and "[/NAME]" lines mark sections, "KEY = value"
/// lines are values typed by their form, and blank, "#" and "//" lines are skipped.
/// </summary>
public static class ConfigManager
{
	private static readonly Regex mIntForm = new Regex(@"^-?[0-9]+$");
	private static readonly Regex mFloatForm = new Regex(@"^-?([0-9]+\.?[0-9]*|\.[0-9]+)([eE][-+]?[0-9]+)?$");

	public static List<Node> getConfig(TextAsset asset)
	{
		return getConfig(asset.text);
	}

	public static List<Node> getConfig(string text)
	{
		List<Node> nodes = new List<Node>();
		foreach (string rawLine in text.TrimStart('\uFEFF').Split('\n'))
		{
			string line = rawLine.Trim();
			if (line.Length == 0 || line.StartsWith("#") || line.StartsWith("//"))
			{
				continue;
			}
			if (line.StartsWith("[/") && line.EndsWith("]"))
			{
				nodes.Add(new EndSectionNode(line.Substring(2, line.Length - 3).Trim()));
			}
			else if (line.StartsWith("[") && line.EndsWith("]"))
			{
				nodes.Add(new BeginSectionNode(line.Substring(1, line.Length - 2).Trim()));
			}
			else
			{
				int equal = line.IndexOf('=');
				if (equal <= 0)
				{
					Debug.LogWarning("Config line ignored: " + line);
					continue;
				}
				nodes.Add(ParseValue(line.Substring(0, equal).Trim(), line.Substring(equal + 1).Trim()));
			}
		}
		return nodes;
	}

	/// <summary>
	/// Integer -> IntNode, decimal -> FloatNode, true/false in any case -> BoolNode, anything else
	/// -> StringNode; double quotes around the value force a StringNode and are dropped.
	/// </summary>
	private static ValueNode ParseValue(string name, string text)
	{
		if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"')
		{
			return new StringNode(name, text.Substring(1, text.Length - 2));
		}
		int intValue;
		if (mIntForm.IsMatch(text) && int.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out intValue))
		{
			return new IntNode(name, intValue);
		}
		float floatValue;
		if (mFloatForm.IsMatch(text) && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue))
		{
			return new FloatNode(name, floatValue);
		}
		string lower = text.ToLowerInvariant();
		if (lower == "true" || lower == "false")
		{
			return new BoolNode(name, lower == "true");
		}
		return new StringNode(name, text);
	}

	public static void saveConfig(List<Node> config, string path)
	{
		StringBuilder text = new StringBuilder();
		int indent = 0;
		foreach (Node node in config)
		{
			string line = node.ToTextConfig(ref indent);
			ValueNode value = node as ValueNode;
			if (value != null)
			{
				// A value whose plain text would read back as another kind is written so that it
				// keeps its kind: strings in quotes, whole floats with a decimal point.
				ValueNode reread = ParseValue(value.name, value.value.Trim());
				if (reread.GetType() != value.GetType() || reread.value != value.value)
				{
					line = string.Empty.PadLeft(indent) + value.name + " = " + (value is StringNode ? "\"" + value.value + "\"" : value.value + ".0");
				}
			}
			text.AppendLine(line);
		}
		File.WriteAllText(path, text.ToString());
	}
}
