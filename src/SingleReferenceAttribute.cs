using System;

/// <summary>
/// Marks a field referring to another saved object; the save relinks it on load. Type, when
/// given, is the concrete type of an interface field (e.g. EmptyPayload for an IPayload).
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class SingleReferenceAttribute : Attribute
{
	public Type Type;

	public SingleReferenceAttribute()
	{
	}

	public SingleReferenceAttribute(Type type)
	{
		Type = type;
	}
}
