using System;

/// <summary>
/// Marks a Vector2 field that the level save writes.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class Vector2Attribute : Attribute
{
}
