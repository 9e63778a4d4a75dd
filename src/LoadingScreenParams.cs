using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Carries the target of a scene change through the LoadingScreen scene, and runs that scene:
/// once there, it waits for every waitable object (the caller's, plus the scene's texture loader
/// when default textures are asked for), then loads NextLevel and goes away.
/// </summary>
public class LoadingScreenParams : MonoBehaviour
{
	/// <summary>
	/// The additive scene that holds the default textures.
	/// </summary>
	public const string DefaultTexturesScene = "DefaultTextures";

	public string NextLevel;
	public IList<LoadingScreenWaitableObject> WaitableObjectsList = new List<LoadingScreenWaitableObject>();
	public bool isLevelLoader;
	public bool loadDefaultTexture;

	private bool mInLoadingScreen = false;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		if (!mInLoadingScreen)
		{
			if (Application.loadedLevelName != "LoadingScreen")
			{
				return;
			}
			mInLoadingScreen = true;
			EnterLoadingScreen();
		}

		foreach (LoadingScreenWaitableObject waitable in WaitableObjectsList)
		{
			if (waitable != null && !waitable.IsDoneLoaded)
			{
				return;
			}
		}

		Application.LoadLevel(NextLevel);
		Destroy(gameObject);
	}

	private void EnterLoadingScreen()
	{
		if (!loadDefaultTexture)
		{
			return;
		}
		List<LoadingScreenWaitableObject> waitables = new List<LoadingScreenWaitableObject>(WaitableObjectsList);
		foreach (AdditiveLoader loader in FindObjectsOfType(typeof(AdditiveLoader)))
		{
			waitables.Add(loader.GetComponent<LoadingScreenWaitableObject>());
			loader.LoadAsyncAdditiveLevel(DefaultTexturesScene);
		}
		WaitableObjectsList = waitables;
	}
}
