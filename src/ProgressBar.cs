using System;
using UnityEngine;

/// <summary>
/// A bar of three sprites on this object: back, a fill sized each frame by the delegate's value
/// (0 to 1) and a front frame. Like SplitProgressBar the sprites are children placed from the
/// object's transform, so moving the transform moves the bar.
/// </summary>
public class ProgressBar : MonoBehaviour
{
	public enum BarColor
	{
		none,
		red,
		blue,
		gray,
		EggMature,
		EggLittleMature
	}

	public enum Orientation
	{
		Horizontal,
		Vertical
	}

	public enum Direction
	{
		Fill,
		Empty
	}

	public Vector2 ScreenPosition = new Vector2(0f, 0f);

	public Orientation ProgressBarOrientation;

	public Direction ProgressBarDirection;

	private string mBackSpriteName;

	private string mLoadingBarSpriteName;

	private Vector2 mLoadingBarOffset;

	private Sprite mBackSprite;

	private Sprite mLoadingBarSprite;

	private Sprite mFrontSprite;

	private Vector2 mLoadingBarSize;

	private float mZ = -720f;

	// The shown part of the fill, 0 to 1; the bar starts full until its first Update.
	private float mProgress = 1f;

	private BarColor mColor = BarColor.none;

	private Func<float> mProgressUpdater;

	private Func<BarColor> mColorUpdater;

	private bool mIsVisible = true;

	public void Init(string backSpriteName, string loadingBarSpriteName, string frontSpriteName, Vector2 screenPos, Vector2 loadingBarOffset, Orientation barOrientation, Direction barDirection)
	{
		mBackSpriteName = backSpriteName;
		mLoadingBarSpriteName = loadingBarSpriteName;
		mLoadingBarOffset = loadingBarOffset;
		ProgressBarOrientation = barOrientation;
		ProgressBarDirection = barDirection;
		mBackSprite = CreateSprite(backSpriteName, Vector2.zero, 2);
		mLoadingBarSprite = CreateSprite(loadingBarSpriteName, loadingBarOffset, 3);
		mLoadingBarSize = new Vector2(mLoadingBarSprite.width, mLoadingBarSprite.height);
		mFrontSprite = CreateSprite(frontSpriteName, Vector2.zero, 4);
		SetPosition(screenPos);
	}

	private Sprite CreateSprite(string spriteName, Vector2 localPosition, int layer)
	{
		Sprite sprite = SpriteSet.InstanciateSprite(spriteName);
		sprite.clientTransform.parent = base.gameObject.transform;
		sprite.SetLocalPosition(localPosition);
		sprite.SetDrawLayer(layer);
		sprite.SetZ(mZ);
		sprite.hidden = !mIsVisible;
		return sprite;
	}

	public void SetDelegate(Func<float> function)
	{
		mProgressUpdater = function;
	}

	public void SetColorDelegate(Func<BarColor> function)
	{
		mColorUpdater = function;
	}

	/// <summary>
	/// The fill sprite is swapped for the colour's variant; none is the fill given to Init. Red,
	/// blue and gray are the countdown bar's warning, running and frozen fills.
	/// </summary>
	public void ChangeColor(BarColor color)
	{
		if (color == mColor || mLoadingBarSprite == null)
		{
			return;
		}
		mColor = color;
		string prefix = mBackSpriteName.Substring(0, mBackSpriteName.LastIndexOf("_back"));
		string spriteName = mLoadingBarSpriteName;
		switch (color)
		{
		case BarColor.red:
			spriteName = prefix + "_warning";
			break;
		case BarColor.blue:
			spriteName = prefix + "_loadingbar";
			break;
		case BarColor.gray:
			spriteName = prefix + "_frozen";
			break;
		case BarColor.EggMature:
			spriteName = "time_bar_foodegg_mature";
			break;
		case BarColor.EggLittleMature:
			spriteName = "time_bar_little_red_loadingbar";
			break;
		}
		mLoadingBarSprite.FreeSprite();
		mLoadingBarSprite = CreateSprite(spriteName, mLoadingBarOffset, 3);
		LayOutFill();
	}

	/// <summary>
	/// In Empty mode the delegate gives the spent part, so the bar shows what is left. Values
	/// outside 0..1 (an egg with no maturing time gives -1) are clamped.
	/// </summary>
	public void Update()
	{
		if (!mIsVisible || mLoadingBarSprite == null || mProgressUpdater == null)
		{
			return;
		}
		if (mColorUpdater != null)
		{
			ChangeColor(mColorUpdater());
		}
		mProgress = Mathf.Clamp01(mProgressUpdater());
		if (ProgressBarDirection == Direction.Empty)
		{
			mProgress = 1f - mProgress;
		}
		LayOutFill();
	}

	/// <summary>
	/// A horizontal fill grows from the left, a vertical one from the bottom.
	/// </summary>
	private void LayOutFill()
	{
		if (ProgressBarOrientation == Orientation.Horizontal)
		{
			mLoadingBarSprite.SetSizeXY(mLoadingBarSize.x * mProgress, mLoadingBarSize.y);
			mLoadingBarSprite.SetLocalPosition(mLoadingBarOffset);
		}
		else
		{
			mLoadingBarSprite.SetSizeXY(mLoadingBarSize.x, mLoadingBarSize.y * mProgress);
			mLoadingBarSprite.SetLocalPosition(mLoadingBarOffset + new Vector2(0f, mLoadingBarSize.y * (1f - mProgress)));
		}
		mLoadingBarSprite.SetZ(mZ - 1f);
	}

	public void SetPosition(Vector2 screenPos)
	{
		ScreenPosition = screenPos;
		// Screen y grows downward and world y upward.
		base.gameObject.transform.position = new Vector3(screenPos.x, -screenPos.y, base.gameObject.transform.position.z);
	}

	/// <summary>
	/// The fill sits just in front of the back and the frame in front of the fill.
	/// </summary>
	public void SetZ(float z)
	{
		mZ = z;
		mBackSprite.SetZ(z);
		mLoadingBarSprite.SetZ(z - 1f);
		mFrontSprite.SetZ(z - 2f);
	}

	public void SetVisible(bool isVisible)
	{
		mIsVisible = isVisible;
		if (mBackSprite != null)
		{
			mBackSprite.hidden = !isVisible;
			mLoadingBarSprite.hidden = !isVisible;
			mFrontSprite.hidden = !isVisible;
		}
	}

	public bool IsVisible()
	{
		return mIsVisible;
	}

	public void FreeSprite()
	{
		if (mBackSprite != null)
		{
			mBackSprite.FreeSprite();
			mLoadingBarSprite.FreeSprite();
			mFrontSprite.FreeSprite();
		}
		mBackSprite = null;
		mLoadingBarSprite = null;
		mFrontSprite = null;
	}

	public void Destroy()
	{
		FreeSprite();
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
