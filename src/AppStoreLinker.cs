/*
 * Downloads a text file and opens its contents as a URL, then removes this component.
 * LinkToAppStore starts the request and a coroutine that waits on it, and the request field is
 * released either by the coroutine or by Dispose.
 */
using System;
using System.Collections;
using UnityEngine;

public class AppStoreLinker : MonoBehaviour, IDisposable
{
	#region Private Members
	private WWW mDownload;
	private string mUrlToFindAppStoreLink = "http://dev.pyramid-games.example/pyramid/AppStore/AppStoreLink.txt";
	#endregion
	#region Private Functions
	private IEnumerator downloadTextFile()
	{
		yield return mDownload;
		
		// OpenURL below runs in both branches; only the log differs.
		if( mDownload.text.Length == 0 )
		{ Debug.Log("COULD NOT FIND LINK TO APPSTORE"); }
		else
		{ Debug.Log("LINK TO APPSTORE FOUND"); }

		// Open Application install page
		Application.OpenURL( mDownload.text );
		mDownload.Dispose();
		mDownload = null;
		// Destroy(this) removes only this component, not its GameObject.
		Destroy(this);
	}
	#endregion
	#region Public Functions
	public void LinkToAppStore()
	{
		// Begin download
		mDownload = new WWW(mUrlToFindAppStoreLink);
		
		StartCoroutine(downloadTextFile());		
	}
	#endregion
	#region Clean Up
	~AppStoreLinker() { Dispose(false); }
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
	private void Dispose(bool disposing)
	{
		// The finalizer passes false, so it never touches the request.
		if(disposing && mDownload != null)
		{
			mDownload.Dispose();
			mDownload = null;
		}
	}
	#endregion
}
