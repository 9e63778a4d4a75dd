using UnityEngine;

/// <summary>
/// The unlock effect of the MetaGoal screen ("MetaGoalUnlockAnimation"): a glow and the amber
/// beetle shown over the unlocked spot with a sparkle of fairy dust. MetaGoalGUI places it, starts
/// it, fades the beetle out and stops the dust.
/// </summary>
public class MetaGoalAnimation : MonoBehaviour
{
	private const float Z = -800f;

	private const int DRAW_LAYER = 100;

	private Sprite mGlow;

	private Sprite mBeetle;

	private Sprite mFairyDust;

	private Vector2 mCenter;

	private void Awake()
	{
		mGlow = CreateSprite(SpriteSet.InstanciateSprite(SpriteSheet.effects.halo), Z);
		mFairyDust = CreateSprite(SpriteSet.InstanciateSprite(SpriteSheet.effects.halo_special), Z - 1f);
		mBeetle = CreateSprite(SpriteSet.InstanciateSprite(SpriteSheet.gui.icon_amber), Z - 2f);
	}

	private static Sprite CreateSprite(Sprite sprite, float z)
	{
		sprite.SetZ(z);
		sprite.SetDrawLayer(DRAW_LAYER);
		sprite.hidden = true;
		return sprite;
	}

	public void SetCenterPosition(Vector2 center)
	{
		mCenter = center;
		mGlow.SetCenterPosition(center);
		mFairyDust.SetCenterPosition(center);
		mBeetle.SetCenterPosition(center);
	}

	public void SetGlowSize(Vector2 size)
	{
		mGlow.SetSizeXY(size.x, size.y);
		mGlow.SetCenterPosition(mCenter);
	}

	public void StartAnimation()
	{
		SetBeetleAlpha(1f);
		mGlow.hidden = false;
		mFairyDust.hidden = false;
		mBeetle.hidden = false;
	}

	public void HideSprite()
	{
		mBeetle.hidden = true;
	}

	/// <summary>
	/// The glow fades with the beetle.
	/// </summary>
	public void SetBeetleAlpha(float alpha)
	{
		mBeetle.SetColor(new Color(1f, 1f, 1f, alpha));
		mGlow.SetColor(new Color(1f, 1f, 1f, alpha));
	}

	public void StopFairyDustEmission()
	{
		mFairyDust.hidden = true;
	}
}
