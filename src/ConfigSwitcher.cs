/*
 * Holds fixed build switches and build flags that are loaded on first use from text resources
 * under Platform/Common/BuildConfig. On first use, each lazily loaded property checks an init
 * flag, parses the resource through ConfigManager.getConfig, and copies the named nodes into
 * private fields. The nested BuildConfig class does the same with its own flag and fields. Locale
 * exposes the supported-language mask and a subset test, and WIP holds fixed feature values. Some
 * readonly fields are computed from the lazy properties, so reading them runs the config load
 * during static initialization.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ConfigSwitcher
{
	public class Locale
	{
		/// <summary>
		/// Each value is a distinct bit, so several languages combine into one mask such as
		/// SupportedLanguage.
		/// </summary>
		[System.Flags]
		public enum Language
		{
			English = 1,
			French = 2,
			Italian = 4,
			German = 8,
			Spanish = 0x10,
			Dutch = 0x20,
			Portuguese = 0x40,
			Swedish = 0x80,
			Danish = 0x100,
			Japanese = 0x200
		}

		public enum SelectionType
		{
			ConfigFile,
			DefaultOSLanguage,
			DefaultEnglish,
			DefaultFrench,
			DefaultItalian,
			DefaultGerman,
			DefaultSpanish,
			DefaultDutch,
			DefaultPortuguese,
			DefautlSwedish,
			DefaultDanish,
			DefaultJapanese,
			/// <summary>
			/// FromDataFile is an alias that shares value 0 with ConfigFile, so the two compare
			/// equal.
			/// </summary>
			FromDataFile = ConfigFile
		}

		private const bool canChangeLanguage = false;

		/// <summary>
		/// Bits 1 and 2 give the mask value 3.
		/// </summary>
		public const Language SupportedLanguage = Language.English | Language.French;

		private const SelectionType defaultLanguage = SelectionType.ConfigFile;

		public static bool CanChangeLanguage => false;

		public static SelectionType DefaultLanguage => SelectionType.ConfigFile;

		public static bool IsLanguageSupported(Language language)
		{
			// Returns true only when every bit of the argument is in the mask. French gives 2 & 3
			// = 2, so true. English | German gives 9 & 3 = 1, which is not 9, so false. A zero
			// argument always passes.
			return (SupportedLanguage & language) == language;
		}
	}

	public class WIP
	{
		public static readonly bool IsAppPurchaseDisabled = true;

		public static readonly bool IsNewWorkFlowDisabled = true;

		public static readonly int LastFreemiumLevel = 12;

		public static readonly int FreemiumRateLevel = 9;
	}

	public static class BuildConfig
	{
		/// <summary>
		/// Maps a product identifier to an episode name and is filled only by FillDictionary after
		/// a successful load.
		/// </summary>
		private static Dictionary<string, string> mIdentifierToEpisodeName;

		/// <summary>
		/// This flag is separate from the outer class's init flag, and Reset clears only this one.
		/// </summary>
		private static bool mIsInit;

		private static string _FreemiumProductIdentifier = string.Empty;

		private static string _AchievementPrefix = string.Empty;

		private static bool _isFreemium;

		private static bool _isiPad;

		/// <summary>
		/// Names that are not matched leave the fields untouched, so values from an earlier load
		/// persist when a reload's file lacks a key.
		/// </summary>
		private static void InitCustomConfig()
		{
			TextAsset textAsset = Resources.Load("Platform/Common/BuildConfig/BuildConfig") as TextAsset;
			List<Node> config = null;
			if (textAsset != null)
			{
				config = ConfigManager.getConfig(textAsset);
				using (List<Node>.Enumerator enumerator = config.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						Node current = enumerator.Current;
						switch (current.name)
						{
						case "ISFREEMIUM":
							_isFreemium = (current as BoolNode).boolValue;
							continue;
						case "ISIPAD":
							_isiPad = (current as BoolNode).boolValue;
							continue;
						case "FREEMIUMPRODUCTIDENTIFIER":
							_FreemiumProductIdentifier = (current as ValueNode).value;
							continue;
						case "ACHIEVEMENTPREFIX":
							_AchievementPrefix = (current as ValueNode).value;
							continue;
						}
					}
				}
				// Set before FillDictionary because FillDictionary reads
				// FreemiumProductIdentifier, whose getter would otherwise call this method again.
				mIsInit = true;
				FillDictionary();
			}
			else
			{
				// The flag stays false here, so every later access retries the load.
				Debug.LogError((object)"Unable to find the Build Config");
			}
		}

		private static void FillDictionary()
		{
			mIdentifierToEpisodeName = new Dictionary<string, string>();
			// This is the only entry, so GetEpisodeName succeeds only for the identifier read from
			// the config file.
			mIdentifierToEpisodeName.Add(FreemiumProductIdentifier, "Default");
		}

		public static string GetEpisodeName(string identifier)
		{
			if (!mIsInit)
			{
				InitCustomConfig();
			}
			if (mIdentifierToEpisodeName.ContainsKey(identifier))
			{
				return mIdentifierToEpisodeName[identifier];
			}
			// Any other identifier is logged and gets the string "ERROR" back instead of an
			// exception.
			Debug.LogError((object)"NO EPISODE WITH THIS ID HAS BEEN FOUND");
			return "ERROR";
		}

		public static bool isFreemium
		{
			get
			{
				if (!mIsInit)
				{
					InitCustomConfig();
				}
				return _isFreemium;
			}
		}

		public static bool isiPad
		{
			get
			{
				if (!mIsInit)
				{
					InitCustomConfig();
				}
				return _isiPad;
			}
		}

		public static string FreemiumProductIdentifier
		{
			get
			{
				if (!mIsInit)
				{
					InitCustomConfig();
				}
				return _FreemiumProductIdentifier;
			}
		}

		public static string AchievementPrefix
		{
			get
			{
				if (!mIsInit)
				{
					InitCustomConfig();
				}
				return _AchievementPrefix;
			}
		}

		/// <summary>
		/// Only the flag is cleared. The fields keep their values until the next property access
		/// reloads the file, overwrites the keys it contains and rebuilds the dictionary.
		/// </summary>
		public static void Reset()
		{
			mIsInit = false;
		}
	}

	public enum FullScreenStrategyType
	{
		Windowed,
		ChangeResolution,
		Stretch,
		FullScreenCenter,
		/// <summary>
		/// Default is an alias for Stretch's value 2.
		/// </summary>
		Default = Stretch
	}

	public const string GameSavePathSuffix = "";

	public const bool OverlayCheckerPattern = false;

	public const bool OverlayDebug = false;

	public const bool RecordAssetPreload = false;

	public const bool DisableAssetPreload = true;

	public const bool ForceResourceUnload = false;

	public const bool isMarketDealShuffled = false;

	public const FullScreenStrategyType FullScreenStrategy = FullScreenStrategyType.Stretch;

	/// <summary>
	/// These backing fields are written only by InitCustomConfig(string), except
	/// _IsScenarioDisabled, which the setter also writes.
	/// </summary>
	private static bool _IsLoadFromSVN = false;

	private static bool _IsLevelEditor = false;

	private static bool _IsCheatEnabled = false;

	private static bool _IsScenarioDisabled = false;

	private static string _VersionTag = string.Empty;

	public static bool _isDisplayBuildingColliderBox = false;

	public static bool _simulate_iPhoneScreenSpace = false;

	public static readonly bool IsPellaRaReviewBuild = false;

	public static readonly bool IsTranslatedLanguageOnly = true;

	public static readonly bool IsCinematicDisabled = false;

	/// <summary>
	/// Reading IsLoadFromSVN here runs the config load during type initialization. The value is
	/// captured once and is not refreshed by later loads.
	/// </summary>
	public static readonly bool IsExtraLevels = IsLoadFromSVN;

	public static readonly bool IsLevelBalancingLog = false;

	public static readonly bool IsLogSpriteUsage = false;

	public static readonly bool IsSerializationDisabled = false;

	public static readonly float TimeScale = 1f;

	/// <summary>
	/// Captured once at type initialization, combining two loaded flags with the editor-platform
	/// check.
	/// </summary>
	public static readonly bool IsSplashScreenDisabled = (IsLevelEditor || IsLoadFromSVN || IsUnityEditor);

	public static readonly bool IsSoundsDisabled = false;

	/// <summary>
	/// Static initializers run in declaration order, so this one runs after the initializers above
	/// have already loaded config and set the flag. It resets the flag to false, so the first
	/// property access reads the files again.
	/// </summary>
	private static bool mIsInit = false;

	public static readonly string LevelsLocalSvnDirectory = "/SVN/Levels/";

	public static readonly string RoadsLocalSvnDirectory = "/SVN/RoadMasks/";

	public static readonly string ResourcesSpriteSetConfigs_repository = "https://vcs.example/svn/Cavemen/trunk/dev/UnityResources/SpriteSets";

	public static readonly string ResourcesSpriteSetGraphics_repository = "https://vcs.example/svn/Cavemen/trunk/dev/UnityResources/Graphics";

	public static readonly string Tools_repository = "https://vcs.example/svn/SqueletteRising/trunk/Tools/TextureImporter/Tools";

	public static readonly string SpriteSheetImport_repository = "https://vcs.example/svn/Cavemen/trunk/graphic/SpriteSheets";

	public static readonly string LevelAndConfigs_repository = "https://vcs.example/svn/Cavemen/trunk/dev/LevelEditor_Structure";

	public static readonly string PROJECT_NAME = "CavemansProphecy";

	public static readonly string AssetServer_Address = "vcs.example";

	public static readonly string AssetServer_Port = "10733";

	public static readonly string AssetServer_User = "<ASSET_SERVER_USER>";

	public static readonly string AssetServer_Pwd = "<ASSET_SERVER_PASSWORD>";

	public static readonly string AssetServer_Project = "cavemans_pc";

	public static readonly bool IsShowingGameCenterDebug = false;

	/// <summary>
	/// True only inside the Windows or macOS editor; player builds get false.
	/// </summary>
	public static bool IsUnityEditor => Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor;

	public static bool IsLoadFromSVN
	{
		get
		{
			if (!mIsInit)
			{
				InitCustomConfig();
			}
			return _IsLoadFromSVN;
		}
	}

	public static bool IsLevelEditor
	{
		get
		{
			if (!mIsInit)
			{
				InitCustomConfig();
			}
			return _IsLevelEditor;
		}
	}

	public static bool IsCheatEnabled
	{
		get
		{
			if (!mIsInit)
			{
				InitCustomConfig();
			}
			return _IsCheatEnabled;
		}
	}

	public static bool IsScenarioDisabled
	{
		get
		{
			if (!mIsInit)
			{
				InitCustomConfig();
			}
			// Level-editor mode forces true regardless of the stored flag or the setter.
			return IsLevelEditor || _IsScenarioDisabled;
		}
		set
		{
			// The setter leaves the init flag alone. A later load that finds ISSCENARIODISABLED
			// replaces the value set here.
			_IsScenarioDisabled = value;
		}
	}

	public static string VersionTag
	{
		get
		{
			if (!mIsInit)
			{
				InitCustomConfig();
			}
			return _VersionTag;
		}
	}

	public static bool isDisplayBuildingColliderBox
	{
		get
		{
			return _isDisplayBuildingColliderBox;
		}
		set
		{
			_isDisplayBuildingColliderBox = value;
		}
	}

	public static bool simulate_iPhoneScreenSpace
	{
		get
		{
			return _simulate_iPhoneScreenSpace;
		}
		set
		{
			_simulate_iPhoneScreenSpace = value;
		}
	}

	public static bool UseIOSCamera => false;

	/// <summary>
	/// Loads two resources in order. A key present in both takes its value from VersionTag, because
	/// that file is read second.
	/// </summary>
	private static void InitCustomConfig()
	{
		InitCustomConfig("Platform/Common/BuildConfig/BuildConfig");
		InitCustomConfig("Platform/Common/BuildConfig/VersionTag");
	}

	private static void InitCustomConfig(string configFile)
	{
		TextAsset textAsset = Resources.Load(configFile) as TextAsset;
		List<Node> config = null;
		if (textAsset != null)
		{
			config = ConfigManager.getConfig(textAsset);
			using (List<Node>.Enumerator enumerator = config.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Node current = enumerator.Current;
					// Only nodes that are ValueNode instances are matched; every other node is
					// skipped.
					if (current is ValueNode)
					{
						switch (current.name)
						{
						case "ISLOADFROMSVN":
							_IsLoadFromSVN = (current as BoolNode).boolValue;
							continue;
						case "ISLEVELEDITOR":
							_IsLevelEditor = (current as BoolNode).boolValue;
							continue;
						case "ISCHEATENABLED":
							_IsCheatEnabled = (current as BoolNode).boolValue;
							continue;
						case "ISSCENARIODISABLED":
							_IsScenarioDisabled = (current as BoolNode).boolValue;
							continue;
						case "VERSIONTAG":
							_VersionTag = (current as ValueNode).value;
							continue;
						}
					}
				}
			}
			// Set per file, so config counts as loaded if either of the two resources is found.
			mIsInit = true;
		}
		else
		{
			// Logged once for each missing resource on every load attempt.
			Debug.LogError((object)"Unable to find the Build Config");
		}
	}
}
