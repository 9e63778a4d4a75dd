/*
 * Draws a bar of partCount segment sprites laid 30 units apart under this object, each showing
 * either a full or an empty sprite. Init must run first to build the sprites, and SetDelegate must
 * supply the count source before the first Update, which calls it each frame while the bar is
 * visible. When the count differs from the last one drawn, every segment is freed and recreated
 * from the matching sprite name.
 */
using UnityEngine;

public class SplitProgressBar : MonoBehaviour
{
	public delegate int SplitProgressBarDelegate();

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

	public string mEmptySpriteName;

	public Vector2 mEmptySpriteOffset;

	public string mFullSpriteName;

	public Vector2 ScreenPosition = new Vector2(0f, 0f);

	public Orientation ProgressBarOrientation;

	public Direction ProgressBarDirection;

	private SplitProgressBarDelegate mSplitProgressBarUpdater;

	private Sprite[] mSprite;

	private int mProgressPartCount;

	private int mPreviousProgressCount;

	private bool mIsVisible = true;

	public void Update()
	{
		if (!mIsVisible)
		{
			return;
		}
		int fullCount = mSplitProgressBarUpdater();
		if (ProgressBarDirection == Direction.Empty)
		{
			// With the Empty direction the delegate's count is inverted: 5 parts and a result of 2
			// give 3 full segments.
			fullCount = mProgressPartCount - fullCount;
		}
		// The previous count starts at 0 and Init draws all segments empty, so an unchanged count
		// needs no rebuild.
		if (fullCount == mPreviousProgressCount)
		{
			return;
		}
		for (int i = 0; i < mProgressPartCount; i++)
		{
			mSprite[i].FreeSprite();
			Vector2 offset = Vector2.zero;
			// Segments below fullCount are full; the rest are empty and take the empty-sprite
			// offset.
			if (i >= fullCount)
			{
				mSprite[i] = SpriteSet.InstanciateSprite(mEmptySpriteName);
				offset = mEmptySpriteOffset;
			}
			else
			{
				mSprite[i] = SpriteSet.InstanciateSprite(mFullSpriteName);
			}
			mSprite[i].clientTransform.parent = base.gameObject.transform;
			mSprite[i].SetLocalPosition(new Vector2(30 * i, 0f) + offset);
			mSprite[i].SetZ(-720f);
			mSprite[i].SetDrawLayer(2);
			mSprite[i].hidden = !mIsVisible;
		}
		mPreviousProgressCount = fullCount;
	}

	public void Init(string fullSpriteName, string emptySpriteName, Vector2 emptySpriteOffset, Vector2 screenPos, Orientation barOrientation, Direction barDirection, int partCount)
	{
		mEmptySpriteName = emptySpriteName;
		mEmptySpriteOffset = emptySpriteOffset;
		mFullSpriteName = fullSpriteName;
		ScreenPosition = screenPos;
		ProgressBarOrientation = barOrientation;
		ProgressBarDirection = barDirection;
		// Screen y is negated for the world-space transform, while ScreenPosition keeps the
		// unnegated value.
		screenPos.y = 0f - screenPos.y;
		base.gameObject.transform.position = screenPos;
		mProgressPartCount = partCount;
		mSprite = new Sprite[mProgressPartCount];
		for (int i = 0; i < mProgressPartCount; i++)
		{
			mSprite[i] = SpriteSet.InstanciateSprite(mEmptySpriteName);
			mSprite[i].clientTransform.parent = base.gameObject.transform;
			mSprite[i].SetDrawLayer(2);
			mSprite[i].SetLocalPosition(new Vector2(30 * i, 0f) + mEmptySpriteOffset);
			mSprite[i].SetZ(-720f);
			mSprite[i].hidden = !mIsVisible;
		}
	}

	public void SetDelegate(SplitProgressBarDelegate function)
	{
		mSplitProgressBarUpdater = function;
	}

	public void FreeSprite()
	{
		if (mSprite != null)
		{
			for (int i = 0; i < mSprite.Length; i++)
			{
				mSprite[i].FreeSprite();
			}
		}
		mSprite = null;
	}

	public void SetVisible(bool isVisible)
	{
		// While the bar is hidden, Update returns early, so a count change appears on the first
		// Update after it becomes visible again.
		if (mIsVisible != isVisible)
		{
			mIsVisible = isVisible;
			if (mSprite != null)
			{
				for (int i = 0; i < mSprite.Length; i++)
				{
					mSprite[i].hidden = !mIsVisible;
				}
			}
		}
	}
}
