using UnityEngine;

/// <summary>
/// Drives the AudioSource of one jukebox entry: plays, stops and fades its volume. Fades run on
/// real time, so they finish while the game is paused.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class Music : MonoBehaviour
{
	private float mVolume = 1f;
	private bool mFading = false;
	private float mFadeFrom;
	private float mFadeTo;
	private float mFadeStart;
	private float mFadeDuration;
	private bool mStopWhenDone;
	private bool mDestroyWhenDone;

	public float volume
	{
		get { return mVolume; }
		set
		{
			mVolume = value;
			audio.volume = value;
		}
	}

	public void Play(float vol)
	{
		mFading = false;
		volume = vol;
		audio.Play();
	}

	public void Stop()
	{
		mFading = false;
		audio.Stop();
	}

	/// <summary>
	/// A silent track starts from volume 0; a playing one fades from where it is.
	/// </summary>
	public void FadeIn(float targetVol, float duration)
	{
		if (!audio.isPlaying)
		{
			volume = 0;
			audio.Play();
		}
		StartFade(targetVol, duration, false, false);
	}

	public void FadeOut(bool destroyWhenDone, float duration)
	{
		StartFade(0, duration, true, destroyWhenDone);
	}

	private void StartFade(float target, float duration, bool stopWhenDone, bool destroyWhenDone)
	{
		mFadeFrom = mVolume;
		mFadeTo = target;
		mFadeStart = Time.realtimeSinceStartup;
		mFadeDuration = duration;
		mStopWhenDone = stopWhenDone;
		mDestroyWhenDone = destroyWhenDone;
		mFading = true;
		UpdateFade();
	}

	void Update()
	{
		UpdateFade();
	}

	private void UpdateFade()
	{
		if (!mFading)
		{
			return;
		}
		float t = mFadeDuration > 0 ? Mathf.Clamp01((Time.realtimeSinceStartup - mFadeStart) / mFadeDuration) : 1f;
		volume = Mathf.Lerp(mFadeFrom, mFadeTo, t);
		if (t < 1f)
		{
			return;
		}
		mFading = false;
		if (mStopWhenDone)
		{
			audio.Stop();
		}
		if (mDestroyWhenDone)
		{
			Destroy(gameObject);
		}
	}
}
