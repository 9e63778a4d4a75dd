// Stands in for the Flurry analytics binding: logs only.
using System.Collections;
using UnityEngine;

public static class FlurryLibBinding
{
	public static void LogEvent(string eventName)
	{
		Debug.Log("Flurry: " + eventName);
	}

	public static void LogEventWithParameters(string eventName, Hashtable parameters)
	{
		string text = eventName;
		foreach (DictionaryEntry entry in parameters)
			text += " " + entry.Key + "=" + entry.Value;
		Debug.Log("Flurry: " + text);
	}
}
