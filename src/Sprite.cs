using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A quad drawn by its sheet's SpriteManager. The sprite owns a GameObject (a child of the
/// manager's) whose transform, clientTransform, holds its centre: x, minus the screen y (screen y
/// grows downward) and Z. Positions given to and read from the sprite are screen positions; the
/// plain position is the top-left corner. Transform() pushes the transform to the quad.
/// </summary>
public class Sprite
{
	public delegate void AnimCompleteDelegate();

	private SpriteManager mManager;
	private SpriteInfo mInfos;
	private GameObject mGameObject;
	private UnityEngine.Transform mClientTransform;
	private Vector3[] mVertices = new Vector3[4];
	private Vector2 mSize;
	private bool mSizeFixed = false;
	private Color mColor = Color.white;
	private bool mHidden = false;
	private int mDrawLayer = 0;
	private bool mDrawLayerAsZOrder = false;

	private Dictionary<string, UVAnimation> mAnimations = new Dictionary<string, UVAnimation>();
	private UVAnimation mCurrentAnim;
	private int mCurrentFrame = 0;
	private float mFrameTime = 0f;
	private bool mPlaying = false;
	private bool mLooping = false;
	private int mLoopCount = 0;
	private int mPlayCount = 0;
	private AnimCompleteDelegate mAnimCompleteDelegate;

	public Sprite(SpriteManager manager, SpriteInfo infos)
	{
		mManager = manager;
		mInfos = infos;
		mGameObject = new GameObject(infos.name);
		mClientTransform = mGameObject.transform;
		mClientTransform.parent = manager.transform;
		// Until an animation is played, the sprite shows the first frame of its default animation.
		mCurrentAnim = new UVAnimation(this, infos.DefaultAnim);
		UpdateFrameSize();
	}

	public SpriteManager manager { get { return mManager; } }
	public SpriteInfo Infos { get { return mInfos; } }
	public string Name { get { return mInfos.name; } }
	public UnityEngine.Transform clientTransform { get { return mClientTransform; } }

	public string GetName()
	{
		return mInfos.name;
	}

	public GameObject GetGameObject()
	{
		return mGameObject;
	}

	public void FreeSprite()
	{
		ZManager.RemoveObject(mGameObject);
		mManager.RemoveSprite(this);
		GameObject.Destroy(mGameObject);
	}

	public void AddAnimation(UVAnimation animation)
	{
		mAnimations[animation.name] = animation;
	}

	#region Placement
	public float width { get { return mSize.x; } }
	public float height { get { return mSize.y; } }

	public void SetSizeXY(float width, float height)
	{
		mSize = new Vector2(width, height);
		mSizeFixed = true;
		Transform();
	}

	public Vector2 GetCenterPosition()
	{
		Vector3 position = mClientTransform.position;
		return new Vector2(position.x, -position.y);
	}

	public void SetCenterPosition(Vector2 position)
	{
		mClientTransform.position = new Vector3(position.x, -position.y, mClientTransform.position.z);
		Transform();
	}

	public void SetCenterPosition(float x, float y)
	{
		SetCenterPosition(new Vector2(x, y));
	}

	public Vector2 GetPosition()
	{
		return GetCenterPosition() - mSize * 0.5f;
	}

	public void SetPosition(Vector2 position)
	{
		SetPosition(position, true);
	}

	public void SetPosition(float x, float y)
	{
		SetPosition(new Vector2(x, y), true);
	}

	/// <summary>
	/// Without transform the quad keeps its place until the next Transform(), so a caller that
	/// sets the Z right after pushes only once.
	/// </summary>
	public void SetPosition(Vector2 position, bool transform)
	{
		Vector2 center = position + mSize * 0.5f;
		mClientTransform.position = new Vector3(center.x, -center.y, mClientTransform.position.z);
		if (transform)
			Transform();
	}

	/// <summary>
	/// The top-left corner relative to the parent of clientTransform.
	/// </summary>
	public void SetLocalPosition(Vector2 position)
	{
		Vector2 center = position + mSize * 0.5f;
		mClientTransform.localPosition = new Vector3(center.x, -center.y, mClientTransform.localPosition.z);
		Transform();
	}

	/// <summary>
	/// The centre of the current animation's first frame, from the animation's reference point.
	/// </summary>
	public Vector2 ReferencePointOffset { get { return mCurrentAnim.referencePointOffset; } }

	public float GetZ()
	{
		return mClientTransform.position.z;
	}

	/// <summary>
	/// Smaller Z is nearer the camera, so it draws in front within a draw layer.
	/// </summary>
	public void SetZ(float z)
	{
		Vector3 position = mClientTransform.position;
		mClientTransform.position = new Vector3(position.x, position.y, z);
		Transform();
	}

	public int drawLayer { get { return mDrawLayer; } }

	/// <summary>
	/// Higher layers draw over lower ones. When the layer acts as Z order, the layer also sets Z.
	/// </summary>
	public void SetDrawLayer(int layer)
	{
		mDrawLayer = layer;
		if (mDrawLayerAsZOrder)
			SetZ(-layer);
		mManager.SetDirty();
	}

	public void SetDrawLayerAsZOrder(bool asZOrder)
	{
		mDrawLayerAsZOrder = asZOrder;
	}
	#endregion

	#region Look
	public bool hidden
	{
		get { return mHidden; }
		set
		{
			mHidden = value;
			mManager.SetDirty();
		}
	}

	public Color color
	{
		get { return mColor; }
		set { SetColor(value); }
	}

	public void SetColor(Color color)
	{
		mColor = color;
		mManager.SetDirty();
	}

	/// <summary>
	/// Recomputes the quad's corners from clientTransform, scale and rotation included.
	/// </summary>
	public void Transform()
	{
		float halfWidth = mSize.x * 0.5f;
		float halfHeight = mSize.y * 0.5f;
		mVertices[0] = mClientTransform.TransformPoint(new Vector3(-halfWidth, halfHeight, 0f));
		mVertices[1] = mClientTransform.TransformPoint(new Vector3(-halfWidth, -halfHeight, 0f));
		mVertices[2] = mClientTransform.TransformPoint(new Vector3(halfWidth, -halfHeight, 0f));
		mVertices[3] = mClientTransform.TransformPoint(new Vector3(halfWidth, halfHeight, 0f));
		mManager.SetDirty();
	}

	internal Vector3[] Vertices { get { return mVertices; } }
	internal Rect CurrentUV { get { return mCurrentAnim.frameUVs[mCurrentFrame]; } }
	#endregion

	#region Animation
	public IEnumerable<string> AnimationNames { get { return mAnimations.Keys; } }
	public string CurrentAnimPlayed { get { return mCurrentAnim.name; } }
	public int CurrentFrame { get { return mCurrentFrame; } }
	public Spriteoid CurrentSpriteoid { get { return mCurrentAnim.frames[mCurrentFrame]; } }
	public bool IsLooping { get { return mLooping; } }

	public void PlayAnim(string name, bool loop)
	{
		UVAnimation animation;
		if (!mAnimations.TryGetValue(name, out animation))
		{
			Debug.LogWarning("Animation not found : " + Name + "/" + name);
			return;
		}
		// Asked again while it plays (callers do so every frame), the animation goes on.
		if (mPlaying && mCurrentAnim == animation) { mLooping = loop; return; }
		mCurrentAnim = animation;
		mCurrentFrame = 0;
		mFrameTime = 0f;
		mLoopCount = 0;
		mLooping = loop;
		mPlaying = true;
		mPlayCount++;
		UpdateFrameSize();
	}

	/// <summary>
	/// Plays in a loop from a random frame, so sprites started together do not move in step.
	/// </summary>
	public void PlayAnimRandom(string name)
	{
		PlayAnim(name, true);
		if (mCurrentAnim.name == name)
		{
			mCurrentFrame = Random.Range(0, mCurrentAnim.frames.Length);
			UpdateFrameSize();
		}
	}

	public void StopAnim()
	{
		mPlaying = false;
	}

	public bool IsAnimPlaying(string name)
	{
		return mPlaying && mCurrentAnim.name == name;
	}

	public int GetLoopCount()
	{
		return mLoopCount;
	}

	/// <summary>
	/// How far the current animation has played, from 0 at its start to 1 at its end.
	/// </summary>
	public float GetAnimRatio()
	{
		return (mCurrentFrame + mFrameTime * mCurrentAnim.frameRate) / mCurrentAnim.frames.Length;
	}

	public void SetAnimRatio(float ratio)
	{
		float position = Mathf.Clamp01(ratio) * mCurrentAnim.frames.Length;
		mCurrentFrame = Mathf.Min((int)position, mCurrentAnim.frames.Length - 1);
		mFrameTime = (position - mCurrentFrame) / mCurrentAnim.frameRate;
		UpdateFrameSize();
	}

	/// <summary>
	/// The delegate is called each time the animation reaches its end: at every loop of a looping
	/// animation, once for one that stops there. It stays set until replaced.
	/// </summary>
	public void SetAnimCompleteDelegate(AnimCompleteDelegate animCompleteDelegate)
	{
		mAnimCompleteDelegate = animCompleteDelegate;
	}

	/// <summary>
	/// Called by the manager every frame with the frame's duration.
	/// </summary>
	internal void StepAnim(float deltaTime)
	{
		if (!mPlaying)
			return;
		int frame = mCurrentFrame;
		float frameDuration = 1f / mCurrentAnim.frameRate;
		mFrameTime += deltaTime;
		while (mPlaying && mFrameTime >= frameDuration)
		{
			mFrameTime -= frameDuration;
			if (mCurrentFrame + 1 < mCurrentAnim.frames.Length)
			{
				mCurrentFrame++;
				continue;
			}
			if (mLooping)
			{
				mCurrentFrame = 0;
				mLoopCount++;
			}
			else
			{
				// The last frame stays shown and the ratio reads 1.
				mFrameTime = frameDuration;
				mPlaying = false;
			}
			if (mAnimCompleteDelegate != null)
			{
				// The delegate may play another animation or free the sprite; either ends this step.
				int playCount = mPlayCount;
				mAnimCompleteDelegate();
				if (playCount != mPlayCount)
					return;
			}
		}
		if (frame != mCurrentFrame)
			UpdateFrameSize();
	}

	private void UpdateFrameSize()
	{
		if (!mSizeFixed)
			mSize = mCurrentAnim.frames[mCurrentFrame].spriteSize * mManager.Infos.Scale;
		Transform();
	}
	#endregion
}
