using System.Collections.Generic;

/// <summary>
/// One SPRITE section of a sheet: its NAME and animations. The "_default" animation (or else the
/// first one) gives the frame a sprite shows before any animation is played.
/// </summary>
public class SpriteInfo
{
	public string name;
	public SpriteManagerInfo ManagerInfo;
	public Dictionary<string, AnimationInfo> Animations = new Dictionary<string, AnimationInfo>();
	public AnimationInfo DefaultAnim;

	/// <summary>
	/// Set by SpriteSet just before each creation; a sprite created with it is registered with
	/// the ZManager.
	/// </summary>
	public bool UseZManager { get; set; }

	public SpriteInfo(Dictionary<string, string> settings, List<AnimationInfo> animations, SpriteManagerInfo managerInfo)
	{
		name = settings["NAME"];
		ManagerInfo = managerInfo;
		foreach (AnimationInfo animation in animations)
		{
			Animations[animation.Name] = animation;
			if (DefaultAnim == null || animation.Name == "_default")
				DefaultAnim = animation;
		}
	}
}
