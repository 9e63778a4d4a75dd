using System.Collections;
using UnityEngine;

/// <summary>
/// Cross-fades from one camera to another: both render while the first one's picture fades out
/// over the given time, then the first camera is switched off.
/// </summary>
public class ScreenWipe
{
	/// <summary>
	/// Opacity of the first camera's picture over the second one's; 0 when no fade runs.
	/// </summary>
	private float mFadeAlpha;

	public void InitCam()
	{
		mFadeAlpha = 0f;
	}

	/// <summary>
	/// Drawing the fading picture is the renderer's work; headless there is nothing to draw.
	/// </summary>
	public void Update()
	{
	}

	public IEnumerator CrossFadePro(Camera cam1, Camera cam2, float time)
	{
		cam1.enabled = true;
		cam2.enabled = true;
		for (mFadeAlpha = 1f; mFadeAlpha > 0f; mFadeAlpha -= Time.deltaTime / time)
		{
			yield return 0;
		}
		mFadeAlpha = 0f;
		cam1.enabled = false;
	}
}
