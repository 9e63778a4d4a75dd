/*
 * Checks the locale files and LocalizationManager. Keys collects the node names of a locale asset,
 * leaving out FONTSIZE, so the English and French lists can be compared in order and checked for
 * repeats. The other tests switch the language, with English restored in finally, and show that a
 * missing key gives null while a text mesh made from it shows the key.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LocalizationTests
{
	private static List<string> Keys(string language)
	{
		List<string> keys = new List<string>();
		foreach (Node node in ConfigManager.getConfig(AssetLoader.Load<TextAsset>("Locale/" + language)))
		{
			if (node.name != "FONTSIZE")
			{
				keys.Add(node.name);
			}
		}
		return keys;
	}

	[Fact]
	public void EveryKeyHasATextInBothLanguages()
	{
		Host.Reset();
		List<string> english = Keys("English");
		// The lists are compared in order, so both files must give their keys in the same order.
		Assert.Equal(english, Keys("French"));
		// A set as large as the list proves no key repeats.
		Assert.Equal(english.Count, new HashSet<string>(english).Count);
	}

	[Fact]
	public void SwitchingLanguageChangesTheTextsAndAnUnknownOneFallsBackToEnglish()
	{
		Host.Reset();
		LocalizationManager locale = LocalizationManager.GetInstance();
		try
		{
			locale.SetNewLanguage("French");
			Assert.Equal("Reprendre", locale.GetLocalizedText("RESUME").str);
			Assert.Equal(28, locale.GetLocalizedText("RESUME").fontSize);
			// German is not one of the checked files; the text falls back to the English one.
			locale.SetNewLanguage("German");
			Assert.Equal("Resume", locale.GetLocalizedText("RESUME").str);
		}
		finally
		{
			locale.SetNewLanguage("English");
		}
	}

	[Fact]
	public void AMissingKeyGivesNullButItsTextMeshShowsTheId()
	{
		Host.Reset();
		Prefabs.Register();
		Scenes.Register();
		Assert.Null(LocalizationManager.GetInstance().GetLocalizedText("NO_SUCH_TEXT"));
		GameObject text = LocalizationManager.GetInstance().CreateTextMeshFromLocale("NO_SUCH_TEXT", "TextLithosBlack");
		Assert.Equal("NO_SUCH_TEXT", text.GetComponent<TextMesh>().text);
		text = LocalizationManager.GetInstance().CreateTextMeshFromLocale("LEVEL_ID", "TextLithosBlack");
		// LEVEL_ID keeps its %% placeholder, and the mesh is scaled to 0.22 along x, compared to
		// three decimal places.
		Assert.Equal("Level %%", text.GetComponent<TextMesh>().text);
		Assert.Equal(0.22f, text.transform.localScale.x, 3);
	}
}
