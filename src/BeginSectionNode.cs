using System.Collections.Generic;
using System.IO;

/// <summary>
/// Opens a section: "[NAME]" in the text form; the lines after it are indented one step more.
/// </summary>
public class BeginSectionNode : Node
{
	public const int IndentStep = 4;

	public BeginSectionNode(string sectionName) : base(sectionName) { }

	public override string ToTextConfig(ref int indent)
	{
		string line = string.Empty.PadLeft(indent) + "[" + name + "]";
		indent += IndentStep;
		return line;
	}

	public override void WriteBinary(BinaryWriter bw, IList<string> nameMap)
	{
		bw.Write('B');
		bw.Write(nameMap.IndexOf(name));
	}
}
