using UnityEngine;

/// <summary>
/// The eyes of a main-menu character: two pupils over their whites that look toward the mouse.
/// With free-looking points set, the eyes drift to one of them at random when the mouse rests.
/// Positions are screen positions (y downward).
/// </summary>
public class EyeMovingCharacter
{
	// How far a pupil moves from its rest position toward what it looks at.
	private const float EYE_RADIUS = 3f;

	private Sprite mRightEye;

	private Sprite mLeftEye;

	private Sprite mEyesBackground;

	private Vector2 mRightEyePosition;

	private Vector2 mLeftEyePosition;

	private Vector3 mEyeOffsetFromCenter = Vector3.zero;

	private Vector2 mLookAt;

	private Vector3 mLastMousePosition;

	private Vector2[] mFreeLookingPoints;

	private int mMinFreeLookingDelay;

	private int mMaxFreeLookingDelay;

	private float mFreeLookingDelay;

	private Timer mFreeLookingTimer = new Timer();

	public void Init(string rightEyeSprite, string leftEyeSprite, string eyesBackgroundSprite, Vector2 rightEyePosition, Vector2 leftEyePosition, Vector2 eyesBackgroundPosition, int z)
	{
		mRightEyePosition = rightEyePosition;
		mLeftEyePosition = leftEyePosition;
		mRightEye = CreateSprite(rightEyeSprite, rightEyePosition, z);
		mLeftEye = CreateSprite(leftEyeSprite, leftEyePosition, z);
		// The whites are drawn behind the pupils.
		mEyesBackground = CreateSprite(eyesBackgroundSprite, eyesBackgroundPosition, z + 1);
		mLookAt = (rightEyePosition + leftEyePosition) * 0.5f;
		mLastMousePosition = Input.mousePosition;
	}

	private static Sprite CreateSprite(string spriteName, Vector2 position, int z)
	{
		Sprite sprite = SpriteSet.InstanciateSprite(spriteName);
		sprite.SetPosition(position);
		sprite.SetDrawLayer(-2);
		sprite.SetZ(z);
		sprite.hidden = false;
		return sprite;
	}

	/// <summary>
	/// A fixed shift of both pupils, fitting the eyes to the character's art.
	/// </summary>
	public void SetEyeOffsetFromCenter(Vector3 offset)
	{
		mEyeOffsetFromCenter = offset;
	}

	/// <summary>
	/// While the mouse rests, the eyes look at one of the points, changing every minDelay to
	/// maxDelay seconds.
	/// </summary>
	public void SetFreeLookingEye(Vector2[] points, int minDelay, int maxDelay)
	{
		mFreeLookingPoints = points;
		mMinFreeLookingDelay = minDelay;
		mMaxFreeLookingDelay = maxDelay;
		RestartFreeLooking();
	}

	private void RestartFreeLooking()
	{
		mFreeLookingDelay = Random.Range((float)mMinFreeLookingDelay, (float)mMaxFreeLookingDelay);
		mFreeLookingTimer.resetTime();
		mFreeLookingTimer.startTime();
	}

	public void Update()
	{
		mFreeLookingTimer.Update();
		Camera camera = Camera.mainCamera;
		if (Input.mousePosition != mLastMousePosition && camera != null)
		{
			mLastMousePosition = Input.mousePosition;
			Vector3 mouse = camera.ScreenToWorldPoint(new Vector3(mLastMousePosition.x, mLastMousePosition.y, camera.nearClipPlane));
			mLookAt = new Vector2(mouse.x, -mouse.y);
			RestartFreeLooking();
		}
		else if (mFreeLookingPoints != null && mFreeLookingTimer.getTime() >= mFreeLookingDelay)
		{
			mLookAt = mFreeLookingPoints[Random.Range(0, mFreeLookingPoints.Length)];
			RestartFreeLooking();
		}
		LookAt(mRightEye, mRightEyePosition);
		LookAt(mLeftEye, mLeftEyePosition);
	}

	private void LookAt(Sprite eye, Vector2 restPosition)
	{
		Vector2 center = restPosition + new Vector2(eye.width, eye.height) * 0.5f;
		Vector2 direction = mLookAt - center;
		if (direction.sqrMagnitude > EYE_RADIUS * EYE_RADIUS)
		{
			direction = direction.normalized * EYE_RADIUS;
		}
		eye.SetPosition(restPosition + direction + new Vector2(mEyeOffsetFromCenter.x, mEyeOffsetFromCenter.y));
	}
}
