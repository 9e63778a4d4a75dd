/*
 * Holds a fixed table of tween animations for named scene objects and, at startup, turns the first
 * table entry into tween components. Each CinematicAnimatedObject groups four lists of
 * CinematicAnimation records, one list per channel. Start finds each object by name and adds a
 * UnityTween to it. It then sizes the tween's four arrays from the list counts and fills them with
 * tween objects whose delay, duration, target value and ease come from the records.
 * FromInterpolationToEase maps the local Interpolation enum onto Ease values.
 */
using System.Collections.Generic;
using UnityEngine;

public class CinematicElementsLoader : MonoBehaviour {
	private const float fade_duration = 0.0f;

	public enum Interpolation
	{
		Linear	= 0,
		Exp 	= 1,
		Cubic	= 2,
		Sine	= 3
	}

	/// <summary>
	/// One timed step on one channel: mStartTime becomes the tween delay and mDuration its total
	/// time. mParam is boxed as object, so its type must match the channel. Start casts it to float
	/// for alpha and to Vector3 for position, rotation and scale, and a mismatch throws
	/// InvalidCastException.
	/// </summary>
	public class CinematicAnimation
	{
		public float mStartTime;
		public float mDuration;
		public TweenType mFunction;
		public Interpolation mInterpolation;
		public object mParam;
	
		public CinematicAnimation(float start, float duration, TweenType func, object param, Interpolation inter)
		{
			mStartTime = start;
			mDuration = duration;
			mFunction = func;
			mParam = param;
			mInterpolation = inter;
		}
	}

	/// <summary>
	/// Bundles the four channel lists for one scene object found by mObjectName. Every list must be
	/// non-null, because Start reads each Count. An empty list gives a zero-length tween array for
	/// that channel.
	/// </summary>
	public class CinematicAnimatedObject
	{
		public string					mObjectName;
		
		public List<CinematicAnimation> mTranslationList;
		public List<CinematicAnimation>	mRotationList;
		public List<CinematicAnimation>	mAlphaList;
		public List<CinematicAnimation>	mScaleList;
		
		public CinematicAnimatedObject(string objectname, List<CinematicAnimation> translationlist, List<CinematicAnimation> rotationlist, List<CinematicAnimation> alphalist, List<CinematicAnimation> scalelist)
		{
			mObjectName = objectname;
			
			mTranslationList = translationlist;
			mRotationList = rotationlist;
			mAlphaList = alphalist;
			mScaleList = scalelist;
		}
	}
	
		
	/// <summary>
	/// The outer index selects a set of animated objects; only index 0 is populated and the other
	/// four entries are empty arrays. In the second object the three position steps start at 0, 6
	/// and 10 with durations 0, 4 and 4, so each move begins as the previous one ends (6 + 4 = 10).
	/// </summary>
	readonly List<CinematicAnimatedObject[]> AnimationElementsList = new List<CinematicAnimatedObject[]>()
	{
						new CinematicAnimatedObject[]
						{
							new CinematicAnimatedObject("12_hapou_gene", 
															new List<CinematicAnimation>() { new CinematicAnimation(0.0f, 0.0f, TweenType.TweenPosition, new Vector3(1.0f, 1.0f, -1.0f), Interpolation.Linear)	},
															new List<CinematicAnimation>() { new CinematicAnimation(4.0f, 1.0f, TweenType.TweenRotation, new Vector3(0.0f, 0.0f, 90.0f), Interpolation.Linear)		},
															new List<CinematicAnimation>() { new CinematicAnimation(0.0f, 0.0f, TweenType.TweenAlpha, 0.5f, Interpolation.Linear)		},
															new List<CinematicAnimation>() { 	}),	

							new CinematicAnimatedObject("12_hapou_gene2", 
															new List<CinematicAnimation>() { 
																new CinematicAnimation(0.0f, 0.0f, TweenType.TweenPosition, new Vector3(1.0f, 1.0f, 0.0f), Interpolation.Linear),
																new CinematicAnimation(6.0f, 4.0f, TweenType.TweenPosition, new Vector3(1.0f, 1.0f, 2.0f), Interpolation.Linear),
																new CinematicAnimation(10.0f, 4.0f, TweenType.TweenPosition, new Vector3(1.0f, 1.0f, -2.0f), Interpolation.Linear)																
															},
															new List<CinematicAnimation>() { new CinematicAnimation(4.0f, 1.0f, TweenType.TweenRotation, new Vector3(0.0f, 0.0f, 90.0f), Interpolation.Linear)		},
															new List<CinematicAnimation>() { new CinematicAnimation(0.0f, 0.0f, TweenType.TweenAlpha, 0.5f, Interpolation.Linear)		},
															new List<CinematicAnimation>() { new CinematicAnimation(1.0f, 2.0f, TweenType.TweenScale, new Vector3(2.0f, 2.0f, 2.0f), Interpolation.Linear)		}),	
							new CinematicAnimatedObject("12_hapou_gene3", 
															new List<CinematicAnimation>() { new CinematicAnimation(0.0f, 0.0f, TweenType.TweenPosition, new Vector3(1.0f, 1.0f, 1.0f), Interpolation.Linear)	},
															new List<CinematicAnimation>() { new CinematicAnimation(4.0f, 1.0f, TweenType.TweenRotation, new Vector3(0.0f, 0.0f, 90.0f), Interpolation.Linear)		},
															new List<CinematicAnimation>() { new CinematicAnimation(0.0f, 0.0f, TweenType.TweenAlpha, 0.5f, Interpolation.Linear)		},
															new List<CinematicAnimation>() {  })	
						}, 
						new CinematicAnimatedObject[0], 
						new CinematicAnimatedObject[0], 
						new CinematicAnimatedObject[0], 
						new CinematicAnimatedObject[0]
	};

	/// <summary>
	/// Maps each of the four Interpolation values to an Ease-In variant or to Linear; any other
	/// integer cast to the enum falls through the switch to Linear.
	/// </summary>
	Ease FromInterpolationToEase(Interpolation inter)
	{
		switch (inter)
		{
		case Interpolation.Cubic:	return Ease.EaseInCubic;
		case Interpolation.Exp:		return Ease.EaseInExpo;
		case Interpolation.Linear:	return Ease.Linear;
		case Interpolation.Sine:	return Ease.EaseInSine;
		}
		return Ease.Linear;
	}

	// Use this for initialization
	void Start () {
		// Fixed at 0, so only the first entry of AnimationElementsList is applied.
		int animelist_i = 0;
		foreach (CinematicAnimatedObject ao in AnimationElementsList[animelist_i])
		{
			GameObject go = GameObject.Find(ao.mObjectName);
			// A new UnityTween is added to each object, and its four arrays are replaced below
			// rather than appended to.
			UnityTween	 ut = go.AddComponent<UnityTween>();

			// Each array is sized exactly to its list, so the per-channel index below never runs
			// past the end.
			ut.scales = new TweenScaleObject[ao.mScaleList.Count];
			ut.rotations = new TweenRotationObject[ao.mRotationList.Count];
			ut.alphas = new TweenAlphaObject[ao.mAlphaList.Count];
			ut.positions = new TweenPositionObject[ao.mTranslationList.Count];
			
			// index is reset before each channel loop because the four arrays are filled
			// independently from position 0.
			int index = 0;
			foreach (CinematicAnimation alpha in ao.mAlphaList)
			{
				var alphaObject = new TweenAlphaObject();
				// Alpha steps carry a boxed float, unlike the Vector3 of the other channels.
				alphaObject.tweenValue = (float)alpha.mParam;
				alphaObject.delay = alpha.mStartTime;
				alphaObject.totalTime = alpha.mDuration;
				alphaObject.tweenType = TweenType.TweenAlpha;
				alphaObject.ease = FromInterpolationToEase(alpha.mInterpolation);
				ut.alphas[index] = alphaObject;
				index++;
			}
			index = 0;
			foreach (CinematicAnimation rotation in ao.mRotationList)
			{
				var rotationObject = new TweenRotationObject();
				rotationObject.tweenValue = (Vector3)rotation.mParam;
				rotationObject.delay = rotation.mStartTime;
				rotationObject.totalTime = rotation.mDuration;
				rotationObject.tweenType = TweenType.TweenRotation;
				rotationObject.ease = FromInterpolationToEase(rotation.mInterpolation);
				ut.rotations[index] = rotationObject;
				index++;
			}
			index = 0;
			foreach (CinematicAnimation translation in ao.mTranslationList)
			{
				var posObject = new TweenPositionObject();
		
				posObject.tweenValue = (Vector3)translation.mParam;
				posObject.delay = translation.mStartTime;
				posObject.totalTime = translation.mDuration;
				posObject.tweenType = TweenType.TweenPosition;
				posObject.ease = FromInterpolationToEase(translation.mInterpolation);
			
				ut.positions[index] = posObject;
				index++;
			}
			index = 0;
			foreach (CinematicAnimation scale in ao.mScaleList)
			{
				var scaleObject = new TweenScaleObject();
		
				scaleObject.tweenValue = (Vector3)scale.mParam;
				scaleObject.delay = scale.mStartTime;
				scaleObject.totalTime = scale.mDuration;
				scaleObject.tweenType = TweenType.TweenScale;
				scaleObject.ease = FromInterpolationToEase(scale.mInterpolation);
			
				ut.scales[index] = scaleObject;
				index++;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
