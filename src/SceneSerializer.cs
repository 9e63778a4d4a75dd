using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

using UnityEngine;

/// <summary>
/// Saves the level in play for Continue, in GameSavePath/ProfileName/SavedGame.txt: one line per
/// building, character and manager, holding its type then "member=value" for every member
/// marked [Simple], [Vector2], [SingleReference] or [Complex], separated by tabs. A
/// SingleReference is written by the object's Serialize and read by the static Deserialize of
/// the declared (or attribute) type; a Complex object reads itself back through its own
/// Deserialize.
/// </summary>
public class SceneSerializer
{
	private const string SaveName = "SavedGame";
	private const char Separator = '\t';

	private static SceneSerializer mInstance;

	public static SceneSerializer GetInstance()
	{
		if (mInstance == null)
		{
			mInstance = new SceneSerializer();
		}
		return mInstance;
	}

	public void SaveGame()
	{
		SaveGameProfile profile = SaveGameGlobals.Instance.CurrentProfile;
		if (ConfigSwitcher.IsSerializationDisabled || profile == null)
		{
			return;
		}
		WSPlayerPrefs save = new WSPlayerPrefs(profile.ProfileName + "/" + SaveName);
		save.DeleteAll();

		int count = 0;
		foreach (Building building in BuildingManager.Instance().GetBuildings())
		{
			building.PrepareSerialization();
			save.SetString("Building" + count++, building.GetBuildingInfo().buildingType + Write(building));
		}
		save.SetInt("BuildingCount", count);

		count = 0;
		foreach (UnityEngine.Object found in UnityEngine.Object.FindObjectsOfType(typeof(Character)))
		{
			Character character = found as Character;
			character.PrepareSerialization();
			save.SetString("Character" + count++, character.GetCharacterType().ToString() + Write(character));
		}
		save.SetInt("CharacterCount", count);

		save.SetString("CharacterManager", "CharacterManager" + Write(CharacterManager.Instance()));
		save.SetString("Resources", "ResourceManager" + Write(ResourceManager.Instance()));
		save.SetString("Objectives", "ObjectiveEventManager" + Write(ObjectiveEventManager.Instance()));

		// The level number is kept local to its episode; Continue adds the earlier episodes back.
		int level = LevelLoader.Instance.GetCurrentLevel();
		int episode = EpisodesManager.Instance.SelectedContent.SaveGameIndex;
		for (int i = 0; i < episode; i++)
		{
			level -= ProgressManager.Episodes[EpisodesManager.Instance.ContentList[i].ProductIdentifier].MaxLevel;
		}
		profile.GameSaved = SaveName;
		profile.IsValidResume = true;
		profile.GameStateLevelToLoad = level;
		profile.GameStateEpisodeToLoad = episode;
		profile.Save();
	}

	/// <summary>
	/// Rebuilds the saved level over the one just read from the level file, whose buildings were
	/// skipped. The save can be resumed once.
	/// </summary>
	public void LoadGame()
	{
		SaveGameProfile profile = SaveGameGlobals.Instance.CurrentProfile;
		if (ConfigSwitcher.IsSerializationDisabled || profile == null || profile.GameSaved == "None")
		{
			return;
		}
		WSPlayerPrefs save = new WSPlayerPrefs(profile.ProfileName + "/" + profile.GameSaved);

		int count = save.GetInt("BuildingCount");
		for (int i = 0; i < count; i++)
		{
			Dictionary<string, string> values = Read(save.GetString("Building" + i));
			Building building = Building.CreateBuildingFromSerial(values[string.Empty]);
			Restore(building, values, false);
			// The sprite, collider and scenario listeners come from the restored positions and
			// info, and the id is the saved one so references by id find the building.
			building.SetBuildingInfo(building.GetBuildingInfo(), true);
			BuildingManager.Instance().AddEnforcedIDBuilding(building);
			typeof(Building).GetMethod("Init", BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(building, null);
			Restore(building, values, true);
			building.RestoreSerializedValues();
		}

		// The characters' paths need the buildings' route locations.
		BuildingManager.Instance().UpdateAccessibleBuildings();

		count = save.GetInt("CharacterCount");
		for (int i = 0; i < count; i++)
		{
			Dictionary<string, string> values = Read(save.GetString("Character" + i));
			Character character = Character.CreateCharacter((CharacterType)Enum.Parse(typeof(CharacterType), values[string.Empty]), i);
			Restore(character, values);
			RouteEngine.Location origin = GetValue(character, "mOriginLocation") as RouteEngine.Location;
			RouteEngine.Location destination = GetValue(character, "mDestinationLocation") as RouteEngine.Location;
			if (origin != null && destination != null)
			{
				character.RestorePath(origin, destination);
			}
			character.RestoreSerializedValues();
			character.Restore();
			CharacterManager.Instance().RegisterCharacter(character);
		}

		Restore(CharacterManager.Instance(), Read(save.GetString("CharacterManager")));
		Restore(ResourceManager.Instance(), Read(save.GetString("Resources")));
		Restore(ObjectiveEventManager.Instance(), Read(save.GetString("Objectives")));

		profile.IsValidResume = false;
		profile.Save();
	}

	/// <summary>
	/// The saved members of the type and its bases, by name.
	/// </summary>
	private static List<MemberInfo> GetSavedMembers(Type type)
	{
		List<MemberInfo> members = new List<MemberInfo>();
		for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
		{
			foreach (MemberInfo member in type.GetMembers(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if ((member is FieldInfo || member is PropertyInfo)
					&& (member.IsDefined(typeof(SimpleAttribute), false) || member.IsDefined(typeof(Vector2Attribute), false)
						|| member.IsDefined(typeof(SingleReferenceAttribute), false) || member.IsDefined(typeof(ComplexAttribute), false)))
				{
					members.Add(member);
				}
			}
		}
		return members;
	}

	private static object GetValue(object owner, MemberInfo member)
	{
		FieldInfo field = member as FieldInfo;
		return field != null ? field.GetValue(owner) : (member as PropertyInfo).GetValue(owner, null);
	}

	private static object GetValue(object owner, string name)
	{
		return GetValue(owner, GetSavedMembers(owner.GetType()).Find(member => member.Name == name));
	}

	private static string Write(object owner)
	{
		StringBuilder line = new StringBuilder();
		foreach (MemberInfo member in GetSavedMembers(owner.GetType()))
		{
			object value = GetValue(owner, member);
			if (value == null)
			{
				continue;
			}
			string text;
			if (member.IsDefined(typeof(Vector2Attribute), false))
			{
				Vector2 vector = (Vector2)value;
				text = vector.x.ToString(CultureInfo.InvariantCulture) + "," + vector.y.ToString(CultureInfo.InvariantCulture);
			}
			else if (member.IsDefined(typeof(SimpleAttribute), false))
			{
				List<string> items = new List<string>();
				foreach (object item in (value is Array ? (Array)value : new object[] { value }))
				{
					items.Add(Convert.ToString(item, CultureInfo.InvariantCulture));
				}
				text = string.Join(",", items.ToArray());
			}
			else if (value is RouteEngine.Location)
			{
				RouteEngine.Location location = (RouteEngine.Location)value;
				text = location.Identifier + "," + location.Position.x.ToString(CultureInfo.InvariantCulture) + "," + location.Position.y.ToString(CultureInfo.InvariantCulture);
			}
			else
			{
				text = (string)value.GetType().GetMethod("Serialize", Type.EmptyTypes).Invoke(value, null);
			}
			line.Append(Separator).Append(member.Name).Append('=').Append(text);
		}
		return line.ToString();
	}

	/// <summary>
	/// The saved line by member name; the type written first is under the empty name.
	/// </summary>
	private static Dictionary<string, string> Read(string line)
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		string[] parts = line.Split(Separator);
		values[string.Empty] = parts[0];
		for (int i = 1; i < parts.Length; i++)
		{
			string[] pair = parts[i].Split(new char[] { '=' }, 2);
			values[pair[0]] = pair[1];
		}
		return values;
	}

	private static void Restore(object owner, Dictionary<string, string> values)
	{
		Restore(owner, values, false);
		Restore(owner, values, true);
	}

	/// <summary>
	/// Puts the saved values back: the plain members and references first, and the Complex
	/// objects, which may need them, in a second pass.
	/// </summary>
	private static void Restore(object owner, Dictionary<string, string> values, bool complex)
	{
		foreach (MemberInfo member in GetSavedMembers(owner.GetType()))
		{
			if (member.IsDefined(typeof(ComplexAttribute), false) != complex)
			{
				continue;
			}
			FieldInfo field = member as FieldInfo;
			Type type = field != null ? field.FieldType : (member as PropertyInfo).PropertyType;
			if (!values.ContainsKey(member.Name))
			{
				// A reference saved as null stays null.
				if (member.IsDefined(typeof(SingleReferenceAttribute), false) && field != null)
				{
					field.SetValue(owner, null);
				}
				continue;
			}
			string text = values[member.Name];
			if (complex)
			{
				object target = GetValue(owner, member);
				target.GetType().GetMethod("Deserialize", BindingFlags.Instance | BindingFlags.Public, null, new Type[] { typeof(string) }, null).Invoke(target, new object[] { text });
				continue;
			}
			object value;
			if (member.IsDefined(typeof(Vector2Attribute), false))
			{
				string[] xy = text.Split(',');
				value = new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
			}
			else if (member.IsDefined(typeof(SimpleAttribute), false))
			{
				if (type.IsArray)
				{
					string[] items = text.Length > 0 ? text.Split(',') : new string[0];
					Array array = Array.CreateInstance(type.GetElementType(), items.Length);
					for (int i = 0; i < items.Length; i++)
					{
						array.SetValue(TypeConverter.ConvertType(items[i], type.GetElementType()), i);
					}
					value = array;
				}
				else
				{
					value = TypeConverter.ConvertType(text, type);
				}
			}
			else if (type == typeof(RouteEngine.Location))
			{
				string[] location = text.Split(',');
				int n = location.Length;
				value = new RouteEngine.Location(string.Join(",", location, 0, n - 2), new Vector2(float.Parse(location[n - 2], CultureInfo.InvariantCulture), float.Parse(location[n - 1], CultureInfo.InvariantCulture)));
			}
			else
			{
				Type declared = ((SingleReferenceAttribute)Attribute.GetCustomAttribute(member, typeof(SingleReferenceAttribute))).Type ?? type;
				value = declared.GetMethod("Deserialize", BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy, null, new Type[] { typeof(string) }, null).Invoke(null, new object[] { text });
			}
			if (field != null)
			{
				field.SetValue(owner, value);
			}
			else
			{
				(member as PropertyInfo).SetValue(owner, value, null);
			}
		}
	}
}
