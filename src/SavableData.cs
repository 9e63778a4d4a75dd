/*
 * Base for save objects that persist their own instance fields through a WSPlayerPrefs file by
 * reflection, one key per field name. Load resets fields via InitValues and then overwrites them
 * from stored strings; Save writes every non-null field back. Strings are Base64-encoded and
 * collections become a count followed by '|'-separated items. Problems while reading are recorded
 * as corruption rather than thrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

using UnityEngine;

public abstract class SavableData
{
	/// <summary>
	/// Print to debug console extra warnings messages?
	/// </summary>
	static readonly bool Verbose = false;
	
	private WSPlayerPrefs mPreferences;
	public WSPlayerPrefs Preferences { get { return mPreferences; } }
	
	private bool mIsCorrupted = false;
	/// <summary>
	/// Reports corruption found either while parsing fields here or while the preferences file was
	/// read or converted.
	/// </summary>
	public bool IsCorrupted { get { return mIsCorrupted || mPreferences.IsCorrupted; } }
	
	/// <summary>
	/// Set by Load; until then Save only logs a warning and writes nothing.
	/// </summary>
	private bool initialized = false;
	
	public SavableData(WSPlayerPrefs preferences)
	{
		mPreferences = preferences;
	}
	
	public void Save()
	{
		if (!initialized)
		{
			Debug.LogWarning("Tried to save without having loaded.");
			return;
		}
		
		FillPreferences();
		mPreferences.Save();
	}
	
	public void Load()
	{
		mIsCorrupted = false;
		// InitValues runs first so list fields exist with their intended length and defaults;
		// Parse only overwrites existing slots and leaves keys absent from the file at these
		// defaults.
		InitValues();
		Parse();
		initialized = true;
	}
	
	protected virtual void InitValues() {}
	
	/// <summary>
	/// Restores defaults and saves them; if Load has never run, the Save step only logs a warning.
	/// </summary>
	public void Reset()
	{
		mIsCorrupted = false;
		InitValues();
		Save();
	}
	
	private void FillPreferences()
	{
		// Includes private and public instance fields of the concrete subclass; private fields
		// declared in a base class, such as the ones here, are not returned for a derived type.
		FieldInfo[] fieldList = GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
		foreach (FieldInfo field in fieldList)
		{
			object value = field.GetValue(this);
			if (value != null)
			{
				// Strings are IEnumerable of chars, so they are excluded here and saved as one
				// value.
				if (value is IEnumerable && !(value is String))
				{
					int nbItems = 0;
					StringBuilder sb = new StringBuilder();
					foreach (object item in (IEnumerable)value)
					{
						string itemString = item.ToString();
						if (item is String)
						{
							// Strings are stored as Base64 of their UTF-8 bytes, so '|', '=' or
							// line breaks in the text cannot break the format.
							itemString = Convert.ToBase64String(Encoding.UTF8.GetBytes(item.ToString()));
						}
						sb.Append("|" + itemString);
						nbItems++;
					}
					
					// Example: an int list {3, 5} is stored as "2|3|5"; each SetString call
					// rewrites the whole file.
					mPreferences.SetString(field.Name, nbItems.ToString() + sb.ToString());
				}
				else
				{
					string saveValue = value.ToString();
					if (value is String)
					{
						saveValue = Convert.ToBase64String(Encoding.UTF8.GetBytes(value.ToString()));
					}
					
					mPreferences.SetString(field.Name, saveValue);
				}
			}
			else if (Verbose)
			{
				Debug.LogWarning(this.GetType() + "." + field.Name + " is null");
			}
		}
	}
	
	private void Parse()
	{	
		FieldInfo[] fieldList = GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
		foreach (FieldInfo field in fieldList)
		{	
			if (!mPreferences.HasKey(field.Name))
			{
				continue;
			}
			// Splitting at the first '|' separates the leading count from the items; Base64 never
			// contains '|', so stored strings always take the else branch.
			string[] fieldValueList = mPreferences.GetString(field.Name).Split(new char[]{'|'}, 2);
			if (fieldValueList.Length > 1) //array
			{
				// The count prefix is not checked; the number of items actually present decides
				// how many slots are written.
				string[] array = fieldValueList[1].Split(new char[]{'|'});
				int index = 0;
				// Items are written by index and converted to the type of the first element; saved
				// items past the end of the list InitValues made count as corruption.
				IList myList = field.GetValue(this) as IList;
				foreach (string item in array)
				{
					if (myList == null || index >= myList.Count)
					{
						mIsCorrupted = true;
						break;
					}
					string saveValue = item.Trim();
					try
					{
						if (myList[0] is String)
						{
							// Decoding uses the untrimmed item; a bad Base64 string raises
							// FormatException and marks corruption.
							saveValue = Encoding.UTF8.GetString(Convert.FromBase64String(item));
						}
						object convertedValue = TypeConverter.ConvertType(saveValue, myList[0].GetType());
						myList[index] = convertedValue;
					}
					catch (FormatException)
					{
						mIsCorrupted = true;
					}
					index++;
				}
				field.SetValue(this, myList);
			}
			else
			{
				string saveValue = fieldValueList[0].Trim();
				try
				{
					if (field.FieldType == typeof(String))
					{
						saveValue = Encoding.UTF8.GetString(Convert.FromBase64String(fieldValueList[0]));
					}
					else if (field.FieldType.IsArray)
					{
						// An array field stored with no '|' separator is treated as corrupt
						// instead of being converted.
						throw new ArgumentException();
					}
					object convertedValue = TypeConverter.ConvertType(saveValue, field.FieldType);
					field.SetValue(this, convertedValue);
				}
				catch (FormatException)
				{
					mIsCorrupted = true;
				}
				catch (ArgumentException)
				{
					mIsCorrupted = true;
				}
			}
		}
	}
	
	protected void Erase()
	{
		// Clears every key and deletes the backing file.
		mPreferences.DeleteAll();
	}
}
