using System;
using System.Globalization;

/// <summary>
/// Turns the saved text of a value back into the value, boxed as exactly the type asked for.
/// </summary>
public static class TypeConverter
{
	/// <summary>
	/// Enums are read by name or by number; numbers and bools in the invariant culture. Text that
	/// does not fit the type throws FormatException (ArgumentException for an unknown enum name),
	/// which the save loader reports as corruption.
	/// </summary>
	public static object ConvertType(string value, Type type)
	{
		string text = value.Trim();
		if (type.IsEnum)
		{
			return Enum.Parse(type, text, true);
		}
		if (type == typeof(string))
		{
			return value;
		}
		try
		{
			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}
		catch (OverflowException e)
		{
			throw new FormatException(e.Message, e);
		}
	}
}
