/*
 * Cross-fades between camera1 and camera2 through a ScreenWipe instance that Start initialises and
 * Update ticks each frame; DoCrossFade starts a fade unless one is already running.
 */
using UnityEngine;
using System.Collections;

public class CrossFadePro : MonoBehaviour
{
	public Camera camera1;
	public Camera camera2;
	
	private bool inProgress = false;
	private bool swap = false;
	public float fadeTime = 5f;
	
	private ScreenWipe instance = new ScreenWipe();
	
	void Start ()
	{
		instance.InitCam();
	}
	
	void Update ()
	{
		instance.Update();
	}
	
	public void DoCrossFade ()
	{
		StartCoroutine(DoFade());
	}
	
	public IEnumerator DoFade()
	{
		if (inProgress)
			yield break;
		
		inProgress = true;
		// Flipping first makes calls alternate: the first passes camera1 then camera2, the next
		// passes them in reverse.
		swap = !swap;

		yield return StartCoroutine(instance.CrossFadePro((swap ? camera1 : camera2), (swap ? camera2 : camera1), fadeTime));
		inProgress = false;
	}
}
