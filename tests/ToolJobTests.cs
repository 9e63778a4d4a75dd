using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The internal tools and services, each run as its users run it.
/// </summary>
public class ToolJobTests
{
	static readonly string Home = AppContext.BaseDirectory;

	static string Run(string program, string dir, params string[] args)
	{
		ProcessStartInfo info = new ProcessStartInfo(program) { WorkingDirectory = dir, RedirectStandardOutput = true, RedirectStandardError = true };
		foreach (string arg in args) info.ArgumentList.Add(arg);
		using (Process p = Process.Start(info))
		{
			string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
			p.WaitForExit();
			return output;
		}
	}

	/// <summary>
	/// The designer build (ISLEVELEDITOR) started in a fresh folder whose setting names a local
	/// repository holding levels 1 and 2 and their road masks: its menu checks them out into ./SVN.
	/// </summary>
	static string StartDesignerMenu()
	{
		string root = Directory.CreateTempSubdirectory("designer").FullName;
		Directory.CreateDirectory(root + "/import/Levels");
		Directory.CreateDirectory(root + "/import/RoadMasks");
		foreach (string name in new[] { "1", "2", "no-road" })
		{
			File.WriteAllBytes(root + "/import/RoadMasks/" + name + ".png", new byte[] { 137, 80, 78, 71 });
			if (name != "no-road") File.Copy(Host.ResourcesRoot + "/Platform/Common/Levels/" + name + ".txt", root + "/import/Levels/" + name + ".txt");
		}
		Run("svnadmin", root, "create", "repo");
		Run("svn", root, "import", "-m", "levels", "import", "file://" + root + "/repo");
		Directory.CreateDirectory(root + "/work");
		Environment.CurrentDirectory = root + "/work";
		Environment.SetEnvironmentVariable(SVNUtils.RepositorySetting, "file://" + root + "/repo");
		bool unused = ConfigSwitcher.IsLevelEditor;
		typeof(ConfigSwitcher).GetField("_IsLevelEditor", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
		Host.Reset();
		Prefabs.Register();
		Scenes.Register();
		OpenMenu();
		return root;
	}

	static void OpenMenu()
	{
		Host.LoadFirstScene("AppInit");
		Host.RunFrames(4);
		Assert.Equal(LevelDesigner.MenuScene, Application.loadedLevelName);
	}

	static void EndDesigner(string root)
	{
		typeof(ConfigSwitcher).GetField("_IsLevelEditor", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Environment.CurrentDirectory = Home;
		Directory.Delete(root, true);
	}

	/// <summary>
	/// A click on an IMGUI button of the tools (GUI space, y down).
	/// </summary>
	static void ClickGUI(float x, float y)
	{
		Host.ClickAt(new Vector3(x, Screen.height - y, 0));
	}

	[Fact]
	public void DesignerMenuAddsMovesAndDeletesLevelsInTheRepository()
	{
		string root = StartDesignerMenu();
		try
		{
			string repo = "file://" + root + "/repo/";
			Assert.True(File.Exists("SVN/Levels/2.txt"));
			// Another designer holds level 2: the menu lists the lock's owner.
			Run("svn", root, "checkout", "--config-dir", root + "/bob", "--username", "bob", repo, "bobwc");
			Run("svn", root, "lock", "--config-dir", root + "/bob", "--username", "bob", "bobwc/Levels/2.txt");
			OpenMenu();

			ClickGUI(1250, 510); // Add Level: 3 from the template, committed with its road mask
			Assert.Contains("3.txt", Run("svn", root, "list", repo + "Levels"));
			Assert.Contains("3.png", Run("svn", root, "list", repo + "RoadMasks"));

			ClickGUI(1250, 310); // Move Down, level 1 selected: a level locked by bob does not move
			Assert.Contains("STARTINGRESOURCES", Run("svn", root, "cat", repo + "Levels/1.txt"));
			Run("svn", root, "unlock", "--force", repo + "Levels/2.txt");
			OpenMenu();
			string level2 = Run("svn", root, "cat", repo + "Levels/2.txt");
			ClickGUI(1250, 310); // Move Down again: 1 and 2 swap in the repository
			Assert.Equal(level2, Run("svn", root, "cat", repo + "Levels/1.txt"));

			ClickGUI(1250, 540); // Delete Level: the selection (now level 2)
			Assert.DoesNotContain("2.txt", Run("svn", root, "list", repo + "Levels"));
			Assert.Contains("1.txt", Run("svn", root, "list", repo + "Levels"));

			ClickGUI(1250, 540); // Delete Level twice: levels 1 and 3 go, the list is empty
			ClickGUI(1250, 540);
			Assert.DoesNotContain(".txt", Run("svn", root, "list", repo + "Levels"));
			ClickGUI(1250, 510); // Add Level on an empty list: level 1 again
			Assert.Contains("1.txt", Run("svn", root, "list", repo + "Levels"));
		}
		finally
		{
			EndDesigner(root);
		}
	}

	/// <summary>
	/// The named integers of the index-th section of that kind.
	/// </summary>
	static int[] Values(List<Node> config, string section, int index, params string[] names)
	{
		int start = config.FindAll(n => n is BeginSectionNode && n.name == section).Select(n => config.IndexOf(n)).ElementAt(index);
		int end = config.FindIndex(start, n => n is EndSectionNode);
		return names.Select(name => (config.GetRange(start, end - start).First(n => n.name == name) as IntNode).intValue).ToArray();
	}

	[Fact]
	public void DesignerStealsALockEditsSavesCommitsAndTestsALevel()
	{
		string root = StartDesignerMenu();
		try
		{
			string repo = "file://" + root + "/repo/";
			Run("svn", root, "checkout", "--config-dir", root + "/bob", "--username", "bob", repo, "bobwc");
			Run("svn", root, "lock", "--config-dir", root + "/bob", "--username", "bob", "bobwc/Levels/1.txt");
			ClickGUI(1250, 90); // Load: level 1 opens in the editor, on its SVN tab
			Host.RunFrames(2);
			LevelDesigner designer = GameObject.Find("LevelDesigner").GetComponent<LevelDesigner>();
			Host.ClickGUI("Lock & Edit"); // bob holds the lock
			Assert.False(designer.mLocked);
			Host.ClickGUI("Steal Lock");
			Assert.True(designer.mLocked);

			Host.ClickGUI("Buildings");
			Host.ClickGUI("New"); // a building site at (54, 45), selected; the left arrow moves it
			Host.PressKey(KeyCode.LeftArrow);
			Host.RunFrames(1);
			Host.ReleaseKey(KeyCode.LeftArrow);
			Host.RunFrames(1);
			Host.ClickGUI("Decor Anims");
			Host.ClickGUI("New"); // a stegosaurus at (256, 512), selected: dragged 40 to the right
			Host.RunFrames(1);
			Vector3 at = Host.ScreenPointOf(designer.mDecorAnimList.Last().GetSprite().GetGameObject());
			Host.SetMousePosition(at);
			Host.SetMouseButton(0, true);
			Host.RunFrames(1);
			Host.SetMousePosition(at + new Vector3(40, 0, 0));
			Host.RunFrames(1);
			Host.SetMouseButton(0, false);
			Host.RunFrames(1);
			Host.TypeGUI("DestY : ", ""); // cleared to be retyped: it reads as 0 and the later fields still apply
			Host.TypeGUI("Layer : ", "3");
			Host.ClickGUI("Objectives");
			Host.ClickGUI("New"); // a third objective, selected: it asks for 400 gold
			Host.TypeGUI("Gold: ", "400");
			Host.ClickGUI("Resources");
			Host.TypeGUI("Gold: ", "750");
			Host.ClickGUI("Save");
			Host.ClickGUI("SVN");
			Host.ClickGUI("Unlock & Commit");

			List<Node> level = ConfigManager.getConfig(Run("svn", root, "cat", repo + "Levels/1.txt"));
			Assert.Equal(new[] { 53, 45 }, Values(level, "BUILDING", 6, "POSX", "POSY"));
			Assert.Equal(new[] { 296, 512, 256, 0, 3 }, Values(level, "DECORS_ANIM", 2, "POSX", "POSY", "DESTX", "DESTY", "LAYER"));
			Assert.Equal(new[] { 750 }, Values(level, "STARTINGRESOURCES", 0, "GOLD"));
			Assert.Equal(new[] { 400 }, Values(level, "OBJECTIVE", 2, "REQUIRED_GOLD"));
			Assert.DoesNotContain("<lock>", Run("svn", root, "list", "--xml", repo + "Levels"));

			// A second edit, saved then thrown away: Unlock & Revert asks once, then reverts.
			Host.ClickGUI("Lock & Edit");
			Host.ClickGUI("Resources");
			Host.TypeGUI("Gold: ", "5");
			Host.ClickGUI("Save");
			Host.ClickGUI("SVN");
			Host.ClickGUI("Unlock & Revert");
			Assert.Contains("GOLD = 5", File.ReadAllText("SVN/Levels/1.txt"));
			Host.ClickGUI("Unlock & Revert");
			Host.RunFrames(20);
			Assert.Equal(LevelDesigner.MenuScene, Application.loadedLevelName);
			Assert.Contains("GOLD = 750", File.ReadAllText("SVN/Levels/1.txt"));
			// Test starts the game build beside the working copy with the level on its command line.
			string game = ConfigSwitcher.PROJECT_NAME + ".exe";
			File.WriteAllText(game, "#!/bin/sh\necho \"$@\" > args && mv args launched.txt\n");
			File.SetUnixFileMode(game, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
			Host.ClickGUI("Test");
			for (int i = 0; i < 50 && !File.Exists("launched.txt"); i++) System.Threading.Thread.Sleep(100);
			Assert.Equal("Level-1", File.ReadAllText("launched.txt").Trim());
		}
		finally
		{
			EndDesigner(root);
		}
	}

	[Fact]
	public void CommandLineStartsTheNamedLevelAndScreenshotModeWalksTheLevels()
	{
		// The SVN build (ISLOADFROMSVN: it reads the command line, levels and configs from ./SVN)
		// installed in a fresh folder, as the designer's Test button finds it.
		string root = Directory.CreateTempSubdirectory("install").FullName;
		try
		{
			File.WriteAllText(root + "/Game.slnx", string.Empty);
			foreach (string file in Directory.GetFiles(Host.ResourcesRoot, "*", SearchOption.AllDirectories))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(root + "/Resources" + file.Substring(Host.ResourcesRoot.Length)));
				File.Copy(file, root + "/Resources" + file.Substring(Host.ResourcesRoot.Length));
			}
			string config = root + "/Resources/Platform/Common/BuildConfig/BuildConfig.txt";
			File.WriteAllText(config, File.ReadAllText(config).Replace("ISLOADFROMSVN = false", "ISLOADFROMSVN = true"));
			Directory.CreateDirectory(root + "/bin");
			foreach (string name in new[] { "Player.dll", "Game.dll", "UnityEngine.dll", "Plugins.dll", "Player.runtimeconfig.json" })
			{
				File.Copy(Path.GetDirectoryName(typeof(Program).Assembly.Location) + "/" + name, root + "/bin/" + name);
			}
			foreach (string name in new[] { "Levels/1", "Levels/2", "Configs/Buildings", "Configs/Menu" })
			{
				Directory.CreateDirectory(Path.GetDirectoryName(root + "/SVN/" + name));
				File.Copy(Host.ResourcesRoot + "/Platform/Common/" + name + ".txt", root + "/SVN/" + name + ".txt");
			}
			File.WriteAllText(root + "/steps.txt", "frames 60\ndump\n");

			string output = Run("dotnet", root, "bin/Player.dll", "Level-2", "--steps", "steps.txt");
			Assert.Contains("text=\"Level 2\"", output);
			Assert.EndsWith("in level LevelLoader", output.Trim());

			File.WriteAllText(root + "/steps.txt", "frames 200\n");
			output = Run("dotnet", root, "bin/Player.dll", "screenshot", "--steps", "steps.txt");
			Assert.Contains("CaptureScreenshot: " + root + "/Screenshot/Level-2.png", output);
		}
		finally
		{
			Directory.Delete(root, true);
		}
	}

	/// <summary>
	/// A new start of the program: no objects, the globals read again, an empty jukebox.
	/// </summary>
	static void NewLaunch()
	{
		Host.Reset();
		typeof(SaveGameGlobals).GetField("mInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		typeof(AudioManager).GetField("jukebox", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Dictionary<string, GameObject>());
		typeof(AudioManager).GetProperty("current_BGM").SetValue(null, null);
		Scenes.Register();
		Prefabs.Register();
	}

	[Fact]
	public void ChapterMusicPlaysAtTheSavedVolumeFollowsTheSettingAndFadesOutWithTheLevel()
	{
		NewLaunch();
		SaveGameGlobals.Instance.MusicVolume = 6;
		Host.LoadFirstScene("AppInit");
		Host.RunFrames(1);
		LoadLevelHelper.LoadLevel(2);
		Host.RunFrames(45); // the level, then the one-second fade in
		Assert.Equal("chap1", AudioManager.current_BGM);
		AudioSource music = GameObject.Find("chap1").audio;
		Assert.True(music.isPlaying);
		Assert.Equal(0.6f, music.volume, 3);

		AudioManager.DecreaseMusicVolume(); // the settings' music "-"
		Assert.Equal(0.5f, music.volume, 3);
		Assert.Equal(5, SaveGameGlobals.Instance.MusicVolume);

		LoadLevelHelper.LoadLevel("Survey");
		Host.RunFrames(30);
		Assert.Null(AudioManager.current_BGM);
		Assert.Null(GameObject.Find("chap1"));
	}

	[Fact]
	public void AudioBuildReloadsExternalSoundsOnS()
	{
		string root = Directory.CreateTempSubdirectory("sounds").FullName;
		FieldInfo tag = typeof(ConfigSwitcher).GetField("_VersionTag", BindingFlags.NonPublic | BindingFlags.Static);
		try
		{
			Directory.CreateDirectory(root + "/ExternalSounds");
			File.WriteAllBytes(root + "/ExternalSounds/click.ogg", new byte[] { 79, 103, 103, 83 });
			Environment.CurrentDirectory = root;
			string unused = ConfigSwitcher.VersionTag;
			tag.SetValue(null, "AUDIO");
			NewLaunch();
			Host.LoadFirstScene("AppInit");
			Host.RunFrames(2);
			GameObject owner = GameObject.Find("Pausable Sound Owner");
			AudioManager.PlaySFX("click");
			AudioManager.PlaySFX("roar"); // not in the folder yet: plays nothing
			Assert.Single(owner.GetComponents<AudioSource>());

			File.WriteAllBytes(root + "/ExternalSounds/roar.ogg", new byte[] { 79, 103, 103, 83 });
			Host.PressKey(KeyCode.S);
			Host.RunFrames(1);
			Host.ReleaseKey(KeyCode.S);
			Host.RunFrames(1);
			AudioManager.PlaySFX("roar");
			Assert.Equal(2, owner.GetComponents<AudioSource>().Length);
		}
		finally
		{
			tag.SetValue(null, string.Empty);
			Environment.CurrentDirectory = Home;
			Directory.Delete(root, true);
		}
	}

	[Fact]
	public void MenuReportsTheTimeSumOfEachFullyCompletedChapter()
	{
		NewLaunch();
		GameCenterBinding.reportedScores.Clear();
		SaveGameGlobals globals = SaveGameGlobals.Instance;
		SaveGameProfile profile = new SaveGameProfile("Ann");
		globals.Profiles[0] = profile;
		globals.CurrentProfile = profile;
		SaveGameProfileEpisode episode = profile.Episodes[ProgressManager.DefaultEpisodeProductIdentifier];
		for (int level = 1; level <= 43; level++) // every chapter done but chapter 2 (13-22)
		{
			episode.LevelCompleted[level] = level == 22 ? 0 : 1;
			episode.levelTime[level] = 10 * level;
		}
		Host.LoadFirstScene("Menu");
		Host.RunFrames(1);
		Assert.Equal(780, GameCenterBinding.reportedScores["CHAP_1"]);
		Assert.Equal(2750, GameCenterBinding.reportedScores["CHAP_3"]);
		Assert.Equal(4180, GameCenterBinding.reportedScores["CHAP_4"]); // levels 33-43
		Assert.Equal(3, GameCenterBinding.reportedScores.Count);
	}

	[Fact]
	public void LogFileRecordsTheRunAndTheSurveyClickQuits()
	{
		NewLaunch();
		Directory.CreateDirectory(PlatformConfig.GameSavePath);
		Host.LoadFirstScene("AppInit");
		Host.RunFrames(5);
		UnityEngine.Debug.LogWarning("diagnostics check");
		string log = File.ReadAllText(PlatformConfig.GameSavePath + "/output_log.txt");
		Assert.StartsWith("Starts: ", log);
		Assert.Contains("Warning: diagnostics check at ", log);
		Assert.DoesNotContain("MEMORY LEVEL", log); // the memory level is iOS only

		// The survey scene (reached from level 12 in the review build): a click quits; outside the
		// review build no survey page opens.
		Application.LoadLevel("Survey");
		Host.RunFrames(2);
		Host.ClickObject("SurveyClick");
		Assert.True(Host.HasQuit);
		Assert.DoesNotContain("OpenURL", File.ReadAllText(PlatformConfig.GameSavePath + "/output_log.txt"));
	}

	[Fact]
	public void CheckerPatternReplacesTheMaterialTextureWithACopy()
	{
		Texture2D texture = new Texture2D(4, 2);
		texture.SetPixels(Enumerable.Repeat(new Color(0.5f, 0.5f, 0.5f, 0.25f), 8).ToArray());
		Material material = new Material(Shader.Find("Diffuse"));
		material.mainTexture = texture;
		TextureModifier.ApplyCheckerPattern(material, TextureModifier.Pattern.Checker, false);
		Color[] pixels = (material.mainTexture as Texture2D).GetPixels();
		Assert.Equal(new[] { 1f, 0f, 1f, 0f, 0f, 1f, 0f, 1f }, pixels.Select(c => c.r));
		Assert.All(pixels, c => Assert.Equal(1f, c.a));
		Assert.Equal(0.5f, texture.GetPixel(0, 0).r);
	}
}
