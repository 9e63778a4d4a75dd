using System;

/// <summary>
/// Marks a field of plain value (number, bool, string, enum) that the level save writes.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class SimpleAttribute : Attribute
{
}
