/*
 * Receives the cinematic clip's animation events on the cinematic object and forwards each one to
 * the CinematicLoader set by RegisterOwner, which must run before the first event fires. Object
 * names are trimmed because they still carry the line break from the subtitle text.
 */
using UnityEngine;

public class CutsceneEventReceiver : MonoBehaviour 
{	
	private CinematicLoader mOwner;
	
	public void RegisterOwner(CinematicLoader Owner)
	{
		mOwner = Owner;
	}
	
	public void CutsceneEvent(string text)
	{
		mOwner.CutsceneEvent(text);
	}

	public void ShowObject(string name)
	{
		mOwner.ShowObject(name.Trim());
	}
	
	public void HideObject(string name)
	{
		mOwner.HideObject(name.Trim());
	}
	
	public void FadeIn(float time)
	{
		mOwner.FadeEvent(true, time);
	}
	
	public void FadeOut(float time)
	{
		mOwner.FadeEvent(false, time);
	}
	
	public void CinematicEndEvent()
	{
		mOwner.CinematicEndEvent();
	}
	
	public void MuteEvent()
	{
		mOwner.MuteEvent();
	}
	
	public void CameraCutEvent()
	{
		mOwner.CameraCutEvent();
	}

}
