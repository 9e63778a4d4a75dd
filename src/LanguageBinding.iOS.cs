/*
 * Works out the game's starting language as a SystemLanguage name such as "English".
 * GetDefaultLanguage reads the configured selection from ConfigSwitcher.Locale, and when that says
 * FromDataFile it replaces it with the first line of the external Language.txt. An OS-language
 * selection is resolved by GetNoniOSLanguage, which keeps the device language only if the locale
 * config supports it. The two dictionaries map those names to short codes and back.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

using UnityEngine;

public class LanguageBinding
{
	/// <summary>
	/// Bound to a native function linked into the app itself ("__Internal"), the usual way Unity
	/// reaches iOS plugin code.
	/// </summary>
	[DllImport ("__Internal")]
    private static extern string _getLanguage();
	
	/// <summary>
	/// Keys are SystemLanguage names, the same strings GetDefaultLanguage returns, so its result
	/// can be looked up here directly; Spanish maps to "sp".
	/// </summary>
	public static readonly Dictionary<string, string> LanguageToCode = new Dictionary<string, string>
	{
		{SystemLanguage.English.ToString(), "en"},
		{SystemLanguage.French.ToString(), "fr"},
		{SystemLanguage.German.ToString(), "de"},
		{SystemLanguage.Spanish.ToString(), "sp"},
		{SystemLanguage.Italian.ToString(), "it"},
		{SystemLanguage.Dutch.ToString(), "nl"},
		{SystemLanguage.Portuguese.ToString(), "pt"},
		{SystemLanguage.Swedish.ToString(), "sv"},
		{SystemLanguage.Danish.ToString(), "da"},
		{SystemLanguage.Japanese.ToString(), "ja"}
	};
	
	/// <summary>
	/// Exact inverse of LanguageToCode, ten entries each way, so a code read from one and looked up
	/// in the other round-trips to the same name.
	/// </summary>
	public static readonly Dictionary<string, string> CodeToLanguage = new Dictionary<string, string>
	{
		{"en", SystemLanguage.English.ToString()},
		{"fr", SystemLanguage.French.ToString()},
		{"de", SystemLanguage.German.ToString()},
		{"sp", SystemLanguage.Spanish.ToString()},
		{"it", SystemLanguage.Italian.ToString()},
		{"nl", SystemLanguage.Dutch.ToString()},
		{"pt", SystemLanguage.Portuguese.ToString()},
		{"sv", SystemLanguage.Swedish.ToString()},
		{"da", SystemLanguage.Danish.ToString()},
		{"ja", SystemLanguage.Japanese.ToString()}
	};
	
	private static string GetNoniOSLanguage()
	{
		// Only the ten languages that have a ConfigSwitcher.Locale counterpart can enter the set,
		// each added only if the locale config reports it supported.
		var supportedLanguages = new HashSet<SystemLanguage>();
		if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.English))
		{
			supportedLanguages.Add(SystemLanguage.English);
		}
		if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.French))
		{
			supportedLanguages.Add(SystemLanguage.French);
		}
		if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.German))
		{
			supportedLanguages.Add(SystemLanguage.German);
		}
		if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.Spanish))
		{
			supportedLanguages.Add(SystemLanguage.Spanish);
		}
		if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.Italian))
		{
			supportedLanguages.Add(SystemLanguage.Italian);
		}
		if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.Dutch))
		{
			supportedLanguages.Add(SystemLanguage.Dutch);
		}
		if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.Portuguese))
		{
			supportedLanguages.Add(SystemLanguage.Portuguese);
		}
		if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.Swedish))
		{
			supportedLanguages.Add(SystemLanguage.Swedish);
		}
		if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.Danish))
		{
			supportedLanguages.Add(SystemLanguage.Danish);
		}
		if (ConfigSwitcher.Locale.IsLanguageSupported(ConfigSwitcher.Locale.Language.Japanese))
		{
			supportedLanguages.Add(SystemLanguage.Japanese);
		}
		
		// Example: a German device with German supported returns "German"; a Russian device, or a
		// German one when German is unsupported, falls back to "English".
		if (supportedLanguages.Contains(Application.systemLanguage))
		{
			return Application.systemLanguage.ToString();
		}
		
		return SystemLanguage.English.ToString();
	}
	
	public static string GetDefaultLanguage()
	{
		ConfigSwitcher.Locale.SelectionType selection = ConfigSwitcher.Locale.DefaultLanguage;
		
		// FromDataFile defers the choice to Language.txt; whatever that file names is then run
		// through the same switch, so it may itself be DefaultOSLanguage.
		if (ConfigSwitcher.Locale.DefaultLanguage == ConfigSwitcher.Locale.SelectionType.FromDataFile)
		{
			selection = LoadFromConfig();
		}
		
		// Selections without a case here, and anything else unmatched, resolve to English.
		switch (selection)
		{
			case ConfigSwitcher.Locale.SelectionType.DefaultOSLanguage:
				return GetNoniOSLanguage();
			case ConfigSwitcher.Locale.SelectionType.DefaultEnglish:
				return SystemLanguage.English.ToString();
			case ConfigSwitcher.Locale.SelectionType.DefaultFrench:
				return SystemLanguage.French.ToString();
			case ConfigSwitcher.Locale.SelectionType.DefaultItalian:
				return SystemLanguage.Italian.ToString();
			case ConfigSwitcher.Locale.SelectionType.DefaultGerman:
				return SystemLanguage.German.ToString();
			case ConfigSwitcher.Locale.SelectionType.DefaultSpanish:
				return SystemLanguage.Spanish.ToString();
			case ConfigSwitcher.Locale.SelectionType.DefaultDutch:
				return SystemLanguage.Dutch.ToString();
			case ConfigSwitcher.Locale.SelectionType.DefaultDanish:
				return SystemLanguage.Danish.ToString();
			case ConfigSwitcher.Locale.SelectionType.DefaultPortuguese:
				return SystemLanguage.Portuguese.ToString();
			default:
			{
				return SystemLanguage.English.ToString();
			}
		}
	}
	
	private static ConfigSwitcher.Locale.SelectionType LoadFromConfig()
	{
		string content = ExternalData.LoadTextFromExternalData("Language.txt");
		// Splitting on both '\n' and '\r' keeps a trailing carriage return out of the first line;
		// an empty file gives an empty first line, which fails to parse.
		string[] lineList = content.Split(new char[]{'\n', '\r'});
		string line = lineList[0];
		try
		{
			// The line must spell a SelectionType member name, case-sensitive; a parse failure is
			// logged and English is used.
			return (ConfigSwitcher.Locale.SelectionType)System.Enum.Parse(typeof(ConfigSwitcher.Locale.SelectionType), line);
		}
		catch (System.ArgumentException)
		{
			Debug.LogError("Language not supported: " + line);
			return ConfigSwitcher.Locale.SelectionType.DefaultEnglish;
		}
	}
}
