/*
 * Resolves a per-platform external data folder and reads files from it through WWW file URLs,
 * returning a texture, movie or text, or null when the request reports an error.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class ExternalData
{
	
	public static string GetDataPathFromPlatform(RuntimePlatform platform) {
		switch (platform) {
		// Editors use ExternalData inside Assets, the macOS player uses a Data subfolder, Windows
		// and iOS players use dataPath itself, and any other platform gets an empty string.
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.WindowsEditor:
			return Application.dataPath + "/ExternalData";
		case RuntimePlatform.OSXPlayer:
			return Application.dataPath + "/Data";
		case RuntimePlatform.WindowsPlayer:
		case RuntimePlatform.IPhonePlayer:
			return Application.dataPath;
		default:
			return string.Empty;
		}
	}
	
	public static string ExternalDataPath {
		get {
			return GetDataPathFromPlatform(Application.platform);
		}
	}
	
	public static string ExternalWWWDataPath {
		get {
			return "file://" + ExternalDataPath;
		}
	}
	
	//load external Data
	private static WWW LoadWWW(string fileName) {
		WWW wwwLoader = new WWW(ExternalWWWDataPath + "/" + fileName);

		// Spins on the calling thread until the request finishes, so every loader here blocks its
		// caller.
		while(!wwwLoader.isDone) {
			// wait for download to complete
		}
		return wwwLoader;
	}
	
	public static Texture LoadTextureFromExternalData(string fileName) {
		WWW www = LoadWWW (fileName);
		if (www.error != null) {
			return null;
		} 
		HashSet<string> extensions = new HashSet<string> {".jpg", ".png", ".jpeg"};

		// The name is lowercased first, so photo.JPG matches; any other extension returns the
		// movie texture.
		if (extensions.Contains(System.IO.Path.GetExtension(fileName.ToLower()))) {
			return www.texture;
		}
		return www.movie;
	}
	
	public static string LoadTextFromExternalData(string fileName) {
		WWW www = LoadWWW (fileName);
		
		if (www.error != null) {
			return null;
		}
		return www.text;
	}
}
