/*
 * Drives the program from its first scene as the player does, through the splash, main menu,
 * profiles, settings, credits and quit dialog. Restart resets the host, optionally deletes the
 * save folder and the prefs file, clears the SaveGameGlobals and LocalizationManager singletons by
 * reflection, and loads AppInit. SaveAnn writes a current profile; the first-launch test, the only
 * one without it, is the one that meets the name entry. Steps feeds script strings to
 * Program.RunStep, and Shows tells whether a text is on screen.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs reached from the start: each test starts the program as the Player does
/// (AppInit, splash, Menu) and plays its steps.
/// </summary>
public class MenuJobTests
{
	/// <summary>
	/// Restart(true) deletes this folder whole, so each such test begins with no save.
	/// </summary>
	private static readonly string Saves = PlatformConfig.GameSavePath;
	/// <summary>
	/// The prefs file sits in the temporary folder and is handed to the host on every restart, so
	/// settings written in one run are read in the next.
	/// </summary>
	private static readonly string Prefs = Path.Combine(Path.GetTempPath(), "MenuJobTests.prefs");

	/// <summary>
	/// A new start of the program: no objects, the globals and the language read again from the
	/// save folder (emptied first when clear).
	/// </summary>
	private static void Restart(bool clear)
	{
		Host.Reset();
		if (clear && Directory.Exists(Saves)) Directory.Delete(Saves, true);
		// The player's own screen setting, windowed when cleared.
		if (clear) File.Delete(Prefs);
		Host.PrefsFile = Prefs;
		// The private mInstance fields are set to null, so the globals and the language are read
		// again from the save folder.
		typeof(SaveGameGlobals).GetField("mInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		typeof(LocalizationManager).GetField("mInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Scenes.Register();
		Prefabs.Register();
		Host.LoadFirstScene("AppInit");
	}

	/// <summary>
	/// A save holding the profile Ann, as the name entry leaves it.
	/// </summary>
	private static void SaveAnn()
	{
		SaveGameGlobals globals = SaveGameGlobals.Instance;
		SaveGameProfile profile = new SaveGameProfile("Ann");
		// The profile takes slot 0 and becomes current before Save writes the globals to disk.
		globals.Profiles[0] = profile;
		globals.CurrentProfile = profile;
		globals.Save();
	}

	private static void Steps(params string[] steps)
	{
		foreach (string step in steps) Program.RunStep(step);
	}

	/// <summary>
	/// True when any TextMesh in the scene has exactly this text; LevelJobTests also uses it for
	/// the HUD.
	/// </summary>
	internal static bool Shows(string text)
	{
		foreach (Object o in Object.FindObjectsOfType(typeof(TextMesh)))
		{
			if (((TextMesh)o).text == text) return true;
		}
		return false;
	}

	[Fact]
	public void TheSplashShowsTheLogosThenTheMainMenu()
	{
		Restart(true);
		SaveAnn();
		bool logoShown = false, introShown = false;
		// Frames are stepped one at a time so splash objects are seen while they are shown, not
		// only once the menu is up.
		for (int i = 0; i < 200; i++)
		{
			Host.RunFrames(1);
			logoShown |= GameObject.Find("Logo.png") != null;
			GameObject background = GameObject.Find("BackgroundSplashScreenWS");
			// The intro counts only when the background's texture is a MovieTexture.
			introShown |= background != null && background.renderer.material.mainTexture is MovieTexture;
		}
		Assert.True(logoShown && introShown);
		Assert.Equal("Menu", Application.loadedLevelName);
		foreach (string label in new string[] { "Play", "Profiles", "Settings", "Extras", "Quit" }) Assert.True(Shows(label), label);
		// A click on the cat purrs.
		GameCenterBinding.achievementPercents.Remove("PurrPurrKitty");
		Steps("clickat 857 361", "frames 2");
		Assert.True(GameCenterBinding.getAchievementPercent("PurrPurrKitty") > 0f);
	}

	[Fact]
	public void FirstLaunchRefusesAnEmptyNameAndSavesAValidOne()
	{
		Restart(true);
		// The backspaces clear the name field, so OK submits an empty name.
		Steps("frames 200", "key Backspace", "key Backspace", "key Backspace", "key Backspace", "key Backspace", "key Backspace", "key Backspace", "click OK", "frames 2");
		Assert.True(Shows("Please enter a name."));
		// The refused name leaves no Player1 folder.
		Assert.False(Directory.Exists(Saves + "/Player1"));
		// "Ann!" is accepted, and after the restart the profile name reads Ann, without the "!".
		Steps("type Ann!", "frames 2", "click OK", "frames 2");
		Assert.True(Shows("Ann - 0%"));
		// Restart(false) keeps the save folder, so the profile name comes back from disk.
		Restart(false);
		Assert.Equal("Ann", SaveGameGlobals.Instance.CurrentProfile.ProfileName);
	}

	[Fact]
	public void ProfilesAreListedCreatedSwitchedAndDeleted()
	{
		Restart(true);
		SaveAnn();
		Steps("frames 200", "click Profiles", "frames 2", "click ----------", "frames 2");
		for (int i = 0; i < 7; i++) Steps("key Backspace");
		// "ann" is refused as already used while Ann exists, so names are compared without regard
		// to case.
		Steps("type ann", "frames 2", "click OK", "frames 2");
		Assert.True(Shows("This name is already used."));
		Steps("key Backspace", "key Backspace", "key Backspace", "type Bob", "frames 2", "click OK", "frames 2", "click Profiles", "frames 2");
		Assert.True(Shows("Bob (0%)"));
		// The two clickat points are screen positions in the profiles list: at the first, deleting
		// the current profile Ann is refused; at the second, Bob is deleted after Yes.
		Steps("click Ann (0%)", "frames 2", "click Profiles", "frames 2", "clickat 902 528", "frames 2");
		Assert.True(Shows("The profile in use cannot be deleted."));
		Steps("click OK", "frames 2", "clickat 902 464", "frames 2", "click Yes", "frames 2");
		Assert.False(Directory.Exists(Saves + "/Bob"));
		Assert.True(Shows("Ann (0%)") && !Shows("Bob (0%)"));
	}

	[Fact]
	public void ADamagedSaveShowsTheWarningThenTheMainMenu()
	{
		Restart(true);
		SaveAnn();
		// The appended line gives MusicVolume a value that is not a number, and the menu then
		// shows the reset warning.
		File.AppendAllText(Saves + "/Globals.txt", "MusicVolume = loud\n");
		Restart(false);
		Steps("frames 200");
		Assert.True(Shows("The game settings were damaged and have been reset.\n"));
		Steps("click OK", "frames 2");
		Assert.True(Shows("Play"));
	}

	[Fact]
	public void SettingsAreBackAfterARestart()
	{
		Restart(true);
		SaveAnn();
		// Music and sound down, full screen on, HD off (which reloads the menu).
		Steps("frames 200", "click Settings", "frames 2", "click -", "clickat 639 520", "clickat 639 520", "clickat 802 348", "clickat 802 284", "frames 5");
		Assert.Equal("Menu", Application.loadedLevelName);
		Restart(false);
		// Full screen, the splash shows its logo 5 s longer.
		Steps("frames 350", "click Settings", "frames 2");
		// Music 7 and sound 6 come back from the save, along with HD off and full screen on.
		Assert.Equal(new int[] { 7, 6 }, new int[] { AudioManager.GetMusicVolume(), AudioManager.GetSoundVolume() });
		Assert.True(Shows("7") && Shows("6"));
		Assert.False(SaveGameGlobals.Instance.HiDef);
		Assert.True(Screen.fullScreen);
	}

	[Fact]
	public void TheLanguageComesFromTheSave()
	{
		Restart(true);
		SaveAnn();
		// The language is saved before the restart, and the menu then shows "Jouer".
		SaveGameGlobals.Instance.Language = "French";
		SaveGameGlobals.Instance.Save();
		Restart(false);
		Steps("frames 200");
		Assert.True(Shows("Jouer"));
	}

	[Fact]
	public void TheCreditsRollToTheEndAndCountTheAchievement()
	{
		Restart(true);
		SaveAnn();
		GameCenterBinding.achievementPercents.Remove("WatchedCredits");
		Steps("frames 200", "click Extras", "frames 2", "click Credits", "frames 150");
		Assert.True(Shows("Game design"));
		bool risen = false;
		// The lines start at y -500 and rise 300 in 6 s.
		foreach (Object o in Object.FindObjectsOfType(typeof(TextMesh)))
		{
			Transform line = ((TextMesh)o).transform;
			// Only lines under a parent named Credit count, and y above -400 means they have risen
			// from -500.
			risen |= line.parent != null && line.parent.name == "Credit" && line.position.y > -400f;
		}
		Assert.True(risen);
		// At 150 frames the achievement is still 0; after 250 more it is at 100.
		Assert.Equal(0f, GameCenterBinding.getAchievementPercent("WatchedCredits"));
		Steps("frames 250");
		Assert.Equal(100f, GameCenterBinding.getAchievementPercent("WatchedCredits"));
	}

	[Fact]
	public void QuitAsksAndYesQuits()
	{
		Restart(true);
		SaveAnn();
		// No closes the dialog without quitting; asking again leaves it shown for Yes.
		Steps("frames 200", "click Quit", "frames 2", "click No", "frames 2", "click Quit", "frames 2");
		Assert.True(Shows("Do you really want to quit?"));
		Assert.False(Host.HasQuit);
		Steps("click Yes", "frames 2");
		Assert.True(Host.HasQuit);
	}
}
