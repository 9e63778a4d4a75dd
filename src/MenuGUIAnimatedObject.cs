using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A main-menu character sprite that plays its idle animations at random intervals, each with an
/// optional sound at its start.
/// </summary>
public class MenuGUIAnimatedObject
{
	public class MenuAnimation
	{
		public string mAnimName;

		public int mMinDelay;

		public int mMaxDelay;

		public string mSound;

		public float mDelay;

		public Timer mTimer = new Timer();

		/// <summary>
		/// Plays the animation on the next Update whatever its delay.
		/// </summary>
		public bool ForceAnim;

		public void Restart()
		{
			mDelay = Random.Range((float)mMinDelay, (float)mMaxDelay);
			mTimer.resetTime();
			mTimer.startTime();
		}
	}

	public List<MenuAnimation> mAnimationArray = new List<MenuAnimation>();

	private Sprite mSprite;

	public void Init(string spriteName, Vector2 pos, int layer, int z)
	{
		mSprite = SpriteSet.InstanciateAnimatedSprite(spriteName);
		mSprite.SetPosition(pos);
		mSprite.SetDrawLayer(layer);
		mSprite.SetZ(z);
		mSprite.hidden = false;
	}

	/// <summary>
	/// The animation plays every minDelay to maxDelay seconds.
	/// </summary>
	public void AddSpriteAnimation(string anim, int minDelay, int maxDelay)
	{
		MenuAnimation animation = new MenuAnimation();
		animation.mAnimName = anim;
		animation.mMinDelay = minDelay;
		animation.mMaxDelay = maxDelay;
		animation.Restart();
		mAnimationArray.Add(animation);
	}

	public void PlaySoundOnAnimStart(string anim, string sfx)
	{
		foreach (MenuAnimation animation in mAnimationArray)
		{
			if (animation.mAnimName == anim)
			{
				animation.mSound = sfx;
			}
		}
	}

	public void Update()
	{
		foreach (MenuAnimation animation in mAnimationArray)
		{
			animation.mTimer.Update();
			if (animation.ForceAnim || animation.mTimer.getTime() >= animation.mDelay)
			{
				animation.ForceAnim = false;
				mSprite.PlayAnim(animation.mAnimName, false);
				if (!string.IsNullOrEmpty(animation.mSound))
				{
					AudioManager.PlaySFX(animation.mSound);
				}
				animation.Restart();
			}
		}
	}
}
