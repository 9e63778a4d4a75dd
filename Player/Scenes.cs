using System;
using UnityEngine;

/// <summary>
/// The scene table: for each scene name the code loads, the GameObjects its scripts find by name,
/// with their components and the inspector values the scripts read. One method per scene.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Host.RegisterScene("AppInit", AppInit);
		FlowScenes.Register();
	}

	/// <summary>
	/// An orthographic camera over the 1024x768 layout, whose world y grows upwards from -768.
	/// </summary>
	public static Camera MakeCamera(string name, float depth)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(512, -384, -1000);
		Camera camera = go.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 384;
		camera.nearClipPlane = 0.3f;
		camera.farClipPlane = 2000;
		camera.depth = depth;
		return camera;
	}

	static GameObject MakeGUIText(string name, Transform parent)
	{
		GameObject go = new GameObject(name, typeof(GUIText));
		go.transform.parent = parent;
		return go;
	}

	/// <summary>
	/// The splash sequence (LoadLevelAtEndOfFrame) that ends by loading the menu, the splash
	/// background it fades, and the app-wide objects that outlive the scene.
	/// </summary>
	static void AppInit()
	{
		MakeCamera("Main Camera", 0).gameObject.tag = "MainCamera";

		GameObject splash = new GameObject("LoadLevelAtEndOfFrame");
		splash.AddComponent<LoadLevelAtEndOfFrame>().levelToLoad = ConfigSwitcher.IsLevelEditor ? "LevelDesignerMenu" : "Menu";
		splash.AddComponent<BackgroundSplashScreenBFGiOSLoader>();

		GameObject background = new GameObject("BackgroundSplashScreenWS", typeof(MeshFilter), typeof(MeshRenderer));
		background.transform.position = new Vector3(512, -384, 0);
		background.transform.localScale = new Vector3(1024, 768, 1);

		GameObject audioLoader = new GameObject("AudioExternalLoader", typeof(AudioSource), typeof(AudioExternalLoader));
		MakeGUIText("LoadingText", audioLoader.transform);

		GameObject log = new GameObject("OnScreenLog", typeof(DontDestroyOnLoadBehavior), typeof(GUIText), typeof(OnScreenLog));
		MakeGUIText("LogConsoleShadow", null);
		MakeGUIText("LogStats", null);
		MakeGUIText("LogStatsShadow", null);

		new GameObject("GarbageCollectManager", typeof(DontDestroyOnLoadBehavior), typeof(GarbageCollectManager));
		new GameObject("SurveyWatchDog", typeof(DontDestroyOnLoadBehavior), typeof(SurveyWatchDog));
	}
}
