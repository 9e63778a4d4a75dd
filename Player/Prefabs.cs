using System;
using UnityEngine;

/// <summary>
/// The prefabs (and the few assets whose content the code reads) by Resources path, one method
/// each. Host builds a prefab once, outside the scene; Instantiate copies it.
/// </summary>
public static class Prefabs
{
	public const string Root = "Platform/Common/";

	public static void Register()
	{
		Host.RegisterPrefab(Root + "Prefabs/SplashScreen", SplashScreen);
		Host.RegisterAsset(Root + "Materials/MovieIntro", MovieIntro);
	}

	/// <summary>
	/// A splash logo quad (LoadLevelAtEndOfFrame.InstantiateGameObject sets its texture).
	/// </summary>
	static GameObject SplashScreen()
	{
		GameObject go = new GameObject("SplashScreen", typeof(MeshFilter), typeof(MeshRenderer));
		go.transform.position = new Vector3(512, -384, 0);
		go.transform.localScale = new Vector3(1024, 768, 1);
		return go;
	}

	/// <summary>
	/// The intro movie's material: LoadLevelAtEndOfFrame plays its MovieTexture and waits for its end.
	/// </summary>
	static UnityEngine.Object MovieIntro()
	{
		Material material = new Material();
		material.mainTexture = new MovieTexture();
		return material;
	}
}
