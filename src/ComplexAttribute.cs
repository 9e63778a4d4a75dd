using System;

/// <summary>
/// Marks a nested object field (or property) that the level save writes through the object's own serialization.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class ComplexAttribute : Attribute
{
}
