using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The texts of the current language, read from Locale/&lt;Language&gt; (KEY = text lines; a
/// FONTSIZE = n line sets the font size of the texts after it). Texts keep their markers: callers
/// replace "%%" and "@@" and fill "{0}" themselves.
/// </summary>
public class LocalizationManager
{
	private const int DEFAULT_FONT_SIZE = 28;

	private static LocalizationManager mInstance;

	private Dictionary<string, StringSizePair> mTexts = new Dictionary<string, StringSizePair>();

	public static LocalizationManager GetInstance()
	{
		if (mInstance == null)
		{
			mInstance = new LocalizationManager();
			mInstance.SetNewLanguage(SaveGameGlobals.Instance.Language);
		}
		return mInstance;
	}

	/// <summary>
	/// A language without a text file (any but English and French) falls back to English, as
	/// LocaleMaterial does for its textures.
	/// </summary>
	public void SetNewLanguage(string language)
	{
		TextAsset asset = AssetLoader.Load<TextAsset>("Locale/" + language);
		if (asset == null)
		{
			Debug.LogWarning("No locale text for language " + language + ", using English");
			asset = AssetLoader.Load<TextAsset>("Locale/English");
		}
		mTexts.Clear();
		int fontSize = DEFAULT_FONT_SIZE;
		foreach (Node node in ConfigManager.getConfig(asset))
		{
			ValueNode text = node as ValueNode;
			if (text == null)
			{
				continue;
			}
			if (text.name == "FONTSIZE")
			{
				fontSize = (text as IntNode).intValue;
			}
			else
			{
				mTexts[text.name] = new StringSizePair(text.value, fontSize);
			}
		}
	}

	/// <summary>
	/// An unknown id gives null (ScenarioDisplay.SetText relies on it).
	/// </summary>
	public StringSizePair GetLocalizedText(string id)
	{
		StringSizePair text;
		if (id != null && mTexts.TryGetValue(id, out text))
		{
			return text;
		}
		Debug.LogWarning("No localized text for " + id);
		return null;
	}

	/// <summary>
	/// Instantiates the text prefab GUI/&lt;prefabName&gt; showing the localized text at its font
	/// size; an unknown id shows the id itself.
	/// </summary>
	public GameObject CreateTextMeshFromLocale(string id, string prefabName)
	{
		GameObject textObject = Object.Instantiate(AssetLoader.Load<GameObject>("GUI/" + prefabName)) as GameObject;
		TextMesh textMesh = textObject.GetComponent<TextMesh>();
		StringSizePair text = GetLocalizedText(id);
		if (text != null)
		{
			textMesh.text = text.str;
			textObject.transform.localScale = new Vector3(1f, 1f, 1f) * text.FontScale();
		}
		else
		{
			textMesh.text = id;
		}
		return textObject;
	}
}
