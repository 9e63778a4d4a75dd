/*
 * Tests the text config format and its helpers against what the game's loaders rely on.
 * ConfigManager.getConfig turns section and key-value text into a flat list of begin, end and
 * typed value nodes, and saveConfig must write a list that reads back the same. After Host.Reset,
 * ConfigSwitcher and GlobalConfig must give their values. TypeConverter must either convert text
 * or throw the exceptions the save loader treats as a corrupt save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

public class ConfigTests
{
	/// <summary>
	/// One text mixes tab and space indents, a \r\n line end, # and // comment lines, a quoted
	/// number and a value containing '=', so both parsing tests cover those cases together.
	/// </summary>
	const string SheetAndBuilding =
		"# sheet\n[SETTINGS]\n\tSCALE = 1\n[/SETTINGS]\n" +
		"[SPRITE]\n\tNAME = house_idle\n\t[ANIMATION]\n\t\tNAME = \"12\"\n\t\tLOOP = TRUE\n\t[/ANIMATION]\n[/SPRITE]\r\n" +
		"// building\n[BUILDING]\n  BUILDINGTYPEID = -7\n  HIRETIME = 2.5\n  DESCRIPTION = a = b\n[/BUILDING]\n";

	[Fact]
	public void SectionsAndValuesParseAsTheLoadersReadThem()
	{
		List<Node> nodes = ConfigManager.getConfig(SheetAndBuilding);

		// Four sections give eight begin and end nodes and seven keys give the other seven, 15 in
		// all; the comment lines add none.
		Assert.Equal(15, nodes.Count);
		Assert.True(nodes[0] is BeginSectionNode && nodes[0].name == "SETTINGS");
		Assert.Equal(1f, (nodes[1] as FloatNode).floatValue);
		Assert.True(nodes[2] is EndSectionNode && nodes[2].name == "SETTINGS");
		Assert.Equal("house_idle", (nodes[4] as StringNode).stringValue);
		Assert.True(nodes[5] is BeginSectionNode && nodes[5].name == "ANIMATION");
		// The quoted "12" stays a StringNode with its quotes removed rather than becoming a
		// number.
		Assert.Equal("12", (nodes[6] as StringNode).stringValue);
		Assert.True((nodes[7] as BoolNode).boolValue);
		Assert.True(nodes[9] is EndSectionNode && nodes[9].name == "SPRITE");
		// BUILDINGTYPEID = -7 is read as an IntNode, while SCALE = 1 above is read as a FloatNode.
		Assert.Equal(-7, (nodes[11] as IntNode).intValue);
		Assert.Equal(2.5f, (nodes[12] as FloatNode).floatValue);
		Assert.IsNotType<IntNode>(nodes[12]);
		// Only the first '=' splits key from value, so DESCRIPTION keeps "a = b" whole.
		Assert.Equal("a = b", (nodes[13] as StringNode).stringValue);
		Assert.Equal("BUILDING", nodes[14].name);
	}

	[Fact]
	public void SavedConfigReadsBackAsTheSameNodes()
	{
		List<Node> nodes = ConfigManager.getConfig(SheetAndBuilding);
		// A whole float, a string reading "true" and a string with a leading space check that
		// saving keeps their types and text, so they are not read back as int, bool or trimmed.
		nodes.Add(new FloatNode("WHOLE", 2f));
		nodes.Add(new StringNode("FLAG", "true"));
		nodes.Add(new StringNode("PADDED", " x"));
		// A fresh GUID names the temp file, so separate runs never share one.
		string path = Path.Combine(Path.GetTempPath(), "ConfigTests-" + Guid.NewGuid() + ".txt");
		ConfigManager.saveConfig(nodes, path);
		List<Node> reread = ConfigManager.getConfig(File.ReadAllText(path));
		File.Delete(path);

		Assert.Equal(nodes.Count, reread.Count);
		for (int i = 0; i < nodes.Count; i++)
		{
			Assert.Equal(nodes[i].GetType(), reread[i].GetType());
			Assert.Equal(nodes[i].name, reread[i].name);
			// The ?. makes section nodes compare null with null, so only value nodes have their
			// values checked.
			Assert.Equal((nodes[i] as ValueNode)?.value, (reread[i] as ValueNode)?.value);
		}
	}

	[Fact]
	public void ConfigSwitcherReadsTheBuildConfig()
	{
		UnityEngine.Host.Reset();
		// The build config is reset after the host so it is read again from this run's files.
		ConfigSwitcher.BuildConfig.Reset();

		Assert.Equal(LORVOZAConfig.FreemiumProductIdentifier, ConfigSwitcher.BuildConfig.FreemiumProductIdentifier);
		Assert.Equal("Default", ConfigSwitcher.BuildConfig.GetEpisodeName(LORVOZAConfig.FreemiumProductIdentifier));
		Assert.False(ConfigSwitcher.BuildConfig.isFreemium);
		Assert.False(ConfigSwitcher.IsCheatEnabled);
		Assert.False(ConfigSwitcher.IsLevelEditor);
		Assert.Equal(string.Empty, ConfigSwitcher.VersionTag);
	}

	[Fact]
	public void GlobalConfigGivesTheTuningValuesAndZeroForAMissingKey()
	{
		UnityEngine.Host.Reset();
		int errors = 0;
		// Counts only errors logged through Host.Logged, to show the missing key below logs
		// exactly one.
		System.Action<string, UnityEngine.LogType> count = (text, type) => { if (type == UnityEngine.LogType.Error) errors++; };
		UnityEngine.Host.Logged += count;

		Assert.Equal(3f, new AchievementThatWasClose().seconds);
		Assert.Equal(180, GlobalConfig.GetOrCreate().GetIntValue("WORKER_SPEED"));
		Assert.Equal(0, errors);
		Assert.Equal(0, GlobalConfig.GetOrCreate().GetIntValue("NO_SUCH_KEY"));
		UnityEngine.Host.Logged -= count;
		Assert.Equal(1, errors);
	}

	[Fact]
	public void TypeConverterGivesTheTypeEachCallerCasts()
	{
		// A leading space is accepted for an int.
		Assert.Equal(42, (int)TypeConverter.ConvertType(" 42", typeof(int)));
		Assert.Equal(0.25f, (float)TypeConverter.ConvertType("0.25", typeof(float)));
		Assert.True((bool)TypeConverter.ConvertType("True", typeof(bool)));
		Assert.Equal(SpruceType.SpruceType_SecondSet, (SpruceType)TypeConverter.ConvertType("SpruceType_SecondSet", typeof(SpruceType)));
		// Building.StateMachine.cs unboxes through int: (SpruceType)(int)ConvertType(..)
		Assert.Equal((int)SpruceType.SpruceType_FirstSet, (int)TypeConverter.ConvertType(((int)SpruceType.SpruceType_FirstSet).ToString(), typeof(SpruceType)));
		Assert.Equal("a b", TypeConverter.ConvertType("a b", typeof(string)));
	}

	[Fact]
	public void TypeConverterRejectsTextTheSaveLoaderMarksCorrupt()
	{
		// SavableData.Parse catches FormatException and ArgumentException as a corrupt save.
		Assert.Throws<FormatException>(() => TypeConverter.ConvertType("1.5", typeof(int)));
		// A number too big for int gives FormatException here rather than OverflowException.
		Assert.Throws<FormatException>(() => TypeConverter.ConvertType("99999999999", typeof(int)));
		Assert.Throws<FormatException>(() => TypeConverter.ConvertType("yes", typeof(bool)));
		// ThrowsAny also passes for a subclass of ArgumentException.
		Assert.ThrowsAny<ArgumentException>(() => TypeConverter.ConvertType("NoSuchSet", typeof(SpruceType)));
	}
}
