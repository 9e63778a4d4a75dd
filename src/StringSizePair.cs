/// <summary>
/// A localized text with the font size it is shown at.
/// </summary>
public class StringSizePair
{
	public string str;

	public int fontSize;

	public StringSizePair(string str, int fontSize)
	{
		this.str = str;
		this.fontSize = fontSize;
	}

	/// <summary>
	/// The text scale is the font size in hundredths, as TextLabel.characterSize is; e.g. 28 gives 0.28.
	/// </summary>
	public float FontScale()
	{
		return (float)fontSize / 100f;
	}
}
