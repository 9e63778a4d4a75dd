/*
 * Config values as tree nodes that print as indented "name = value" lines and write to a binary
 * stream, plus a component that takes a level screenshot. Each binary record starts with the char
 * 'N' and the node's index in nameMap; typed nodes then add a tag char ('i', 'f', 'b' or 's') and
 * the raw value. IntNode builds on FloatNode and FloatNode on BoolNode, so an int node fills all
 * three value fields.
 */
using System.Collections.Generic;
using System.IO;

public abstract class ValueNode : Node
{
    public ValueNode(string n) : base(n) { }
    public abstract string value { get; }

    public override string ToTextConfig(ref int indent)
    {
        // Pads with indent spaces, so indent 2, name "x" and value "3" give "  x = 3"; indent is
        // read but not changed here.
        return string.Empty.PadLeft(indent) + name + " = " + value;
    }
    public override void WriteBinary(BinaryWriter bw, IList<string> nameMap)
    {
        bw.Write('N');
        // The name goes out as its position in nameMap, so a reader needs the same list;
        // IList.IndexOf gives -1 for a name not in it.
        bw.Write(nameMap.IndexOf(name));
    }
}
public class IntNode : FloatNode
{
    /// <summary>
    /// base(n, val) passes the int on as a float, so IntNode("x", 3) also holds floatValue 3 and
    /// boolValue true; only intValue is written.
    /// </summary>
    public IntNode(string n, int val) : base(n, val) { intValue = val; }
    public int intValue;
    public override string value { get { return intValue.ToString(System.Globalization.CultureInfo.InvariantCulture); } }
    public override void WriteBinary(BinaryWriter bw, IList<string> nameMap)
    {
        bw.Write('N');
        bw.Write(nameMap.IndexOf(name));
        bw.Write('i');
        bw.Write(intValue);
    }
}
public class FloatNode : BoolNode
{
    /// <summary>
    /// boolValue is true for any nonzero value: 0.5 gives true, 0 gives false.
    /// </summary>
    public FloatNode(string n, float val) : base(n, val!=0) { floatValue = val; }
    public float floatValue;
    public override string value { get { return floatValue.ToString(System.Globalization.CultureInfo.InvariantCulture); } }
    public override void WriteBinary(BinaryWriter bw, IList<string> nameMap)
    {
        bw.Write('N');
        bw.Write(nameMap.IndexOf(name));
        bw.Write('f');
        bw.Write(floatValue);
    }
}
public class BoolNode : ValueNode
{
    public BoolNode(string n, bool val) : base(n) { boolValue = val; }
    public bool boolValue;
    public override string value { get { return boolValue.ToString(System.Globalization.CultureInfo.InvariantCulture); } }
    public override void WriteBinary(BinaryWriter bw, IList<string> nameMap)
    {
        bw.Write('N');
        bw.Write(nameMap.IndexOf(name));
        bw.Write('b');
        bw.Write(boolValue);
    }
}
public class StringNode : ValueNode
{
    public StringNode(string n, string val) : base(n) { stringValue = val; }
    public string stringValue;
    public override string value { get { return stringValue; } }
    public override void WriteBinary(BinaryWriter bw, IList<string> nameMap)
    {
        bw.Write('N');
        bw.Write(nameMap.IndexOf(name));
        bw.Write('s');
        bw.Write(stringValue);
    }
}
public class DelayedScreenshot : UnityEngine.MonoBehaviour
{
    private int mFrameCount = 0;
    void Start()
    {
        mFrameCount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // mFrameCount rises after this check, so the capture comes on the forty-first Update and
        // at most once; the Screenshot folder is made by LoadLevelAtEndOfFrame.Update in the same
        // mode.
        if (mFrameCount == 40)
        {
            string[] args = CommandLineArguments.GetCommandLineArgs();
            if (args.Length > 1)
            {
                if (args[1].ToLower() == "screenshot")
                {
                    UnityEngine.Debug.Log("Screenshot taken : Level-" + LoadLevelHelper.GetOrCreateParamObject().mLevelToLoad);
                    UnityEngine.Application.CaptureScreenshot(System.Environment.CurrentDirectory + "/Screenshot/Level-"+LoadLevelHelper.GetOrCreateParamObject().mLevelToLoad+".png");
                    UnityEngine.Application.LoadLevel("AppInit");
                }
            }
        }
        ++mFrameCount;
    }
}
