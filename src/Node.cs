using System.Collections.Generic;
using System.IO;

/// <summary>
/// One entry of a config: a section marker or a value. A config is a flat list of nodes in file order.
/// </summary>
public abstract class Node
{
	public string name;

	public Node(string n)
	{
		name = n;
	}

	public abstract string ToTextConfig(ref int indent);
	public abstract void WriteBinary(BinaryWriter bw, IList<string> nameMap);
}
