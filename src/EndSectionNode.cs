using System.Collections.Generic;
using System.IO;

/// <summary>
/// Closes a section: "[/NAME]" in the text form, back at the indentation of its opening line.
/// </summary>
public class EndSectionNode : Node
{
	public EndSectionNode(string sectionName) : base(sectionName) { }

	public override string ToTextConfig(ref int indent)
	{
		indent = System.Math.Max(0, indent - BeginSectionNode.IndentStep);
		return string.Empty.PadLeft(indent) + "[/" + name + "]";
	}

	public override void WriteBinary(BinaryWriter bw, IList<string> nameMap)
	{
		bw.Write('E');
		bw.Write(nameMap.IndexOf(name));
	}
}
