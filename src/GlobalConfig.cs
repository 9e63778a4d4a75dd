using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's tuning values (speeds, eater rates, rent, achievement targets), read once from
/// Configs/GlobalConfig.
/// </summary>
public class GlobalConfig
{
	private static GlobalConfig mInstance;

	private Dictionary<string, ValueNode> mValues = new Dictionary<string, ValueNode>();

	public static GlobalConfig GetOrCreate()
	{
		if (mInstance == null)
		{
			mInstance = new GlobalConfig();
		}
		return mInstance;
	}

	private GlobalConfig()
	{
		TextAsset asset = AssetLoader.Load<TextAsset>("Configs/GlobalConfig");
		if (asset == null)
		{
			Debug.LogError("Unable to find the Global Config");
			return;
		}
		foreach (Node node in ConfigManager.getConfig(asset))
		{
			if (node is ValueNode)
			{
				mValues[node.name] = (ValueNode)node;
			}
		}
	}

	public int GetIntValue(string key)
	{
		FloatNode node = GetNumber(key);
		if (node is IntNode)
		{
			return ((IntNode)node).intValue;
		}
		return node != null ? (int)node.floatValue : 0;
	}

	public float GetFloatValue(string key)
	{
		FloatNode node = GetNumber(key);
		return node != null ? node.floatValue : 0f;
	}

	/// <summary>
	/// A missing or non-numeric key is logged and reads as 0.
	/// </summary>
	private FloatNode GetNumber(string key)
	{
		ValueNode node;
		mValues.TryGetValue(key, out node);
		if (!(node is FloatNode))
		{
			Debug.LogError("GlobalConfig: no number for " + key);
		}
		return node as FloatNode;
	}
}
