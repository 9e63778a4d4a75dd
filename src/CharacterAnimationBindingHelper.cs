using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Binds each animation action of a character to a template sprite, an animation name and a frame
/// rate; actions of one group share one binding. PlayAnimationOnSprite swaps the character's
/// sprite to the action's template and plays "animation_direction" on it (e.g. "run_bottom").
/// The templates are the character's own hidden sprites; the one last handed out is the
/// character's current sprite.
/// </summary>
public class CharacterAnimationBindingHelper
{
	private class Binding
	{
		public string Animation;
		public Sprite Template;
		public int FrameRate;
	}

	private Dictionary<AnimationAction, Binding> mBindings = new Dictionary<AnimationAction, Binding>();
	private Dictionary<AnimationGroup, Binding> mGroups = new Dictionary<AnimationGroup, Binding>();
	private Sprite mCurrentSprite;
	/// <summary>
	/// The sprite still in use when the helper was reset; it is freed once it is swapped out.
	/// </summary>
	private Sprite mLeftoverSprite;

	public AnimationAction DefaultAnimationAction { get; private set; }

	public CharacterDirection DefaultAnimationDirection { get; private set; }

	public void AddAnimationAction(AnimationAction action, string animation, Sprite template, int frameRate)
	{
		Binding binding = new Binding();
		binding.Animation = animation;
		binding.Template = template;
		binding.FrameRate = frameRate;
		mBindings[action] = binding;
	}

	public void AddAnimationAction(AnimationAction action, AnimationGroup group, string animation, Sprite template, int frameRate)
	{
		AddAnimationAction(action, animation, template, frameRate);
		mGroups[group] = mBindings[action];
	}

	public void AddAnimationToGroup(AnimationAction action, AnimationGroup group)
	{
		mBindings[action] = mGroups[group];
	}

	public void SetDefaultAnimationAndDirection(AnimationAction action, CharacterDirection direction)
	{
		DefaultAnimationAction = action;
		DefaultAnimationDirection = direction;
	}

	public void InitDefaultSprite(ref Sprite sprite)
	{
		PlayAnimationOnSprite(DefaultAnimationAction, DefaultAnimationDirection, true, false, ref sprite);
	}

	public void PlayAnimationOnSprite(AnimationAction action, CharacterDirection direction, bool loop, bool random, ref Sprite sprite)
	{
		Binding binding;
		if (!mBindings.TryGetValue(action, out binding) || binding.Template == null)
		{
			Debug.LogWarning("No animation bound to " + action);
			return;
		}
		if (sprite != binding.Template && sprite != null && sprite == mLeftoverSprite)
		{
			sprite.FreeSprite();
			mLeftoverSprite = null;
		}
		sprite = binding.Template;
		mCurrentSprite = sprite;

		string name = binding.Animation + "_" + direction.ToString().ToLower();
		AnimationInfo info;
		if (sprite.Infos.Animations.TryGetValue(name, out info))
		{
			// Each action plays at its own rate, even on an animation another action shares.
			UVAnimation animation = new UVAnimation(sprite, info);
			animation.frameRate = binding.FrameRate;
			sprite.AddAnimation(animation);
		}
		if (random)
		{
			sprite.PlayAnimRandom(name);
		}
		else
		{
			sprite.PlayAnim(name, loop);
		}
	}

	/// <summary>
	/// Drops the bindings and frees their templates, all but the sprite in use.
	/// </summary>
	public void ResetHelper()
	{
		foreach (Binding binding in mBindings.Values)
		{
			if (binding.Template != null && binding.Template != mCurrentSprite)
			{
				binding.Template.FreeSprite();
			}
		}
		mBindings.Clear();
		mGroups.Clear();
		mLeftoverSprite = mCurrentSprite;
	}
}
