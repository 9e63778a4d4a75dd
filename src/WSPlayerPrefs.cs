/*
 * Stores string key-value pairs in a text file under PlatformConfig.GameSavePath, one "key =
 * value" line each. The constructor loads the file into an in-memory dictionary; every SetString
 * or DeleteKey rewrites the whole file. Typed getters fall back to a default on missing values and
 * flag corruption on unparsable ones, and a character-sum Checksum is kept for the last text read
 * or written.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;


public class WSPlayerPrefs
{
	private string fileName;
	private IDictionary<string, string> dico = new Dictionary<string, string>();

	public WSPlayerPrefs(string name)
	{
		IsCorrupted = false;
		fileName = PlatformConfig.GameSavePath + "/" + name + ".txt";
		Load();
	}
	
	public long Checksum
	{
		get;
		private set;
	}
	
	public string FileName
	{
        get {
		    return fileName;
        }
	}
	
	public bool IsCorrupted
	{
		get;
		private set;
	}
	
	private void Load()
	{
		dico.Clear();
		
		// A missing file leaves the dictionary empty and Checksum at its previous value.
		if (!File.Exists(fileName))
		{
			return;
		}
		
		string file = File.ReadAllText(fileName);
		Checksum = 0;
		foreach (char c in file.ToCharArray())
		{
			Checksum += c;
		}
			
		// Lines are split on '\n' only; trimming each part removes the '\r' that Windows-style
		// endings leave behind.
		string[] lineList = file.Split(new char[]{'\n'});
		char[] equalChar = new char[]{'='};
		foreach (string line in lineList)
		{
			// Splits at the first '=' only, so "a = b=c" gives key "a" and value "b=c"; blank
			// lines are skipped, a line with no '=' flags corruption, and a repeated key keeps its
			// last value.
			string[] line2 = line.Split(equalChar, 2);
			for (int i = 0; i < line2.Length; i++)
			{
				line2[i] = line2[i].Trim();
			}
			if (String.IsNullOrEmpty(line2[0]))
			{
				continue;
			}
			if (line2.Length != 2)
			{
				IsCorrupted = true;
				continue;
			}
			dico[line2[0]] = line2[1];
		}
	}	
	
	public void Save()
	{
		StringBuilder content = new StringBuilder();
		foreach (KeyValuePair<string, string> pair in dico)
		{
			content.AppendLine(pair.Key.Trim() + " = " + pair.Value.Trim());
		}
		Directory.CreateDirectory(Path.GetDirectoryName(fileName));
		File.WriteAllText(fileName, content.ToString());
		
		Checksum = 0;
		foreach (char c in content.ToString().ToCharArray())
		{
			Checksum += c;
		}
	}
	
	public void Move(string newFileName)
	{
		newFileName = PlatformConfig.GameSavePath + "/" + newFileName + ".txt";
		string oldFileName = fileName;
		fileName = newFileName;
		// fileName switches to the new path even when no old file exists, so the next Save writes
		// there.
		if (!File.Exists(oldFileName))
		{
			return;
		}
		Directory.CreateDirectory(Path.GetDirectoryName(newFileName));
		File.Move(oldFileName, newFileName);
		// Removes the old folder and then each parent in turn while it is empty.
		CleanDirectory(oldFileName);
	}
	
	private static void CleanDirectory(string fileName)
	{
		String dirName = Path.GetDirectoryName(fileName);
		while (Directory.GetFiles(dirName).Length == 0 && Directory.GetDirectories(dirName).Length == 0)
		{
			Directory.Delete(dirName);
			dirName = Path.GetDirectoryName(dirName);
		}
	}
	
	public void SetInt(string key, int value)
	{
		SetString(key, value.ToString(CultureInfo.InvariantCulture));
	}
	
	public int GetInt(string key)
	{
		return GetInt(key, 0);
	}
	
	public int GetInt(string key, int defaultValue)
	{
		string tmp = GetString(key);
		// A missing or empty value returns the default without flagging corruption; only
		// unparsable text does.
		if (String.IsNullOrEmpty(tmp))
		{
			return defaultValue;
		}
		int result;
		if (!Int32.TryParse(tmp, out result))
		{
			result = defaultValue;
			IsCorrupted = true;
		}
		return result;
	}
	
	public void SetFloat(string key, float value)
	{
		SetString(key, value.ToString(CultureInfo.InvariantCulture));
	}
	
	public float GetFloat(string key)
	{
		return GetFloat(key, 0f);
	}
	
	public float GetFloat(string key, float defaultValue)
	{
		string tmp = GetString(key);
		if (String.IsNullOrEmpty(tmp))
		{
			return defaultValue;
		}
		float result;
		if (!float.TryParse(tmp, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
		{
			result = defaultValue;
			IsCorrupted = true;
		}
		return result;
	}
	
	public void SetString(string key, string value)
	{
		dico[key] = value;
		Save();
	}
	
	public string GetString(string key)
	{
		return GetString(key, String.Empty);
	}
	
	public string GetString(string key, string defaultValue)
	{
		if (!dico.ContainsKey(key))
		{
			return defaultValue;
		}
		return dico[key];
	}

	public bool HasKey(string key)
	{
		return dico.ContainsKey(key);
	}
	
	public void DeleteKey(string key)
	{
		dico.Remove(key);
		Save();
	}
	
	public void DeleteAll()
	{
		dico.Clear();
		// Checksum and IsCorrupted are left as they were.
		if (File.Exists(fileName))
		{
			File.Delete(fileName);
		}
	}
}
