using UnityEngine;

/// <summary>
/// Something the loading screen waits for; its owner reports progress and then that it is done.
/// </summary>
public class LoadingScreenWaitableObject : MonoBehaviour
{
	private float mProgress = 0f;
	private bool mDoneLoaded = false;

	public float Progress
	{
		get { return mProgress; }
	}

	public bool IsDoneLoaded
	{
		get { return mDoneLoaded; }
	}

	/// <summary>
	/// percent runs from 0 to 100.
	/// </summary>
	public void SetProgress(float percent)
	{
		mProgress = percent;
	}

	public void SetDoneLoaded(bool done)
	{
		mDoneLoaded = done;
		if (done)
		{
			mProgress = 100f;
		}
	}
}
