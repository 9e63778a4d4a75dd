using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// One ANIMATION section of a sprite: its NAME, its frames in INDEX order and an optional
/// FRAMERATE (frames per second; 0 means the default rate of UVAnimation).
/// </summary>
public class AnimationInfo
{
	private List<Spriteoid> mSpriteoids;

	public string Name;
	public float FrameRate;

	public AnimationInfo(Dictionary<string, string> settings, List<Spriteoid> spriteoids)
	{
		Name = settings["NAME"];
		string frameRate;
		if (settings.TryGetValue("FRAMERATE", out frameRate))
			FrameRate = float.Parse(frameRate, CultureInfo.InvariantCulture);
		mSpriteoids = spriteoids;
		mSpriteoids.Sort(delegate(Spriteoid a, Spriteoid b) { return a.index.CompareTo(b.index); });
	}

	public IEnumerable<Spriteoid> Spriteoids { get { return mSpriteoids; } }
}
