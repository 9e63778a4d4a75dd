// Not a Unity API: the host's side of the engine stand-in, used by the Player and the tests (scene table, prefabs, frames, input, log).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		static string sResourcesRoot;
		static Dictionary<string, Action> sScenes = new Dictionary<string, Action>();
		static List<string> sSceneOrder = new List<string>();
		static Dictionary<string, Func<Object>> sAssets = new Dictionary<string, Func<Object>>();
		internal static Dictionary<string, Object> sBuilt = new Dictionary<string, Object>();
		static bool sInLogCallback;

		// <repo>/Resources, the repo being the first folder holding Game.slnx above the program, the current folder, or the sources it was built from.
		public static string ResourcesRoot
		{
			get
			{
				if (sResourcesRoot != null) return sResourcesRoot;
				List<string> starts = new List<string> { AppContext.BaseDirectory, Directory.GetCurrentDirectory() };
				foreach (AssemblyMetadataAttribute a in typeof(Host).Assembly.GetCustomAttributes(typeof(AssemblyMetadataAttribute), false))
					if (a.Key == "RepoRoot") starts.Add(a.Value);
				foreach (string start in starts)
					for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
						if (File.Exists(Path.Combine(d.FullName, "Game.slnx"))) return sResourcesRoot = Path.Combine(d.FullName, "Resources");
				return sResourcesRoot = Path.Combine(Directory.GetCurrentDirectory(), "Resources");
			}
			set { sResourcesRoot = value; }
		}

		// The player's own prefs (the screen mode), kept across launches like Unity's:
		// ~/.config/unity3d/headless/prefs; a test sets its own file after Host.Reset().
		public static string PrefsFile
		{
			get { return sPrefsFile ?? (sPrefsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "headless", "prefs")); }
			set { sPrefsFile = value; Screen.sFullScreen = null; }
		}
		static string sPrefsFile;

		// Set once Application.Quit has taken effect; RunFrames then runs no more frames.
		public static bool HasQuit { get; internal set; }
		// Every Debug line (and logged exception) with its type, after it went to the console.
		public static event Action<string, LogType> Logged;

		public static void RegisterScene(string name, Action build)
		{
			if (!sScenes.ContainsKey(name)) sSceneOrder.Add(name);
			sScenes[name] = build;
		}
		// Resources.Load(path) of a GameObject gives the prefab this builds (once, until a level load lets it go; Instantiate copies it).
		public static void RegisterPrefab(string path, Func<GameObject> build) { sAssets[path] = build; }
		// Any other asset that needs content (a Material with a MovieTexture, an AnimationClip of a given length...).
		public static void RegisterAsset(string path, Func<Object> build) { sAssets[path] = build; }

		// The first scene, loaded at once as the player starts it (no OnLevelWasLoaded).
		public static void LoadFirstScene(string name) { Engine.LoadLevelNow(name, false, false); }

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n && !HasQuit; i++) Engine.Frame();
		}

		// Forgets every scene object (they then equal null), built prefab, time, input, log callback and
		// Logged handler, as a new launch (the screen mode is read again from the default PrefsFile);
		// the scene table and registrations stay.
		public static void Reset()
		{
			Engine.Reset();
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			sBuilt.Clear();
			Resources.sPlaceholders.Clear();
			Application.sLogCallback = null;
			Logged = null;
			Application.sLoadedLevel = -1;
			Application.sLoadedLevelName = string.Empty;
			Screen.sWidth = 1024; Screen.sHeight = 768; sPrefsFile = null; Screen.sFullScreen = null;
			Random.seed = 0;
			HasQuit = false;
		}

		public static void SetMousePosition(Vector3 position) { Input.sMousePosition = position; }
		public static void SetMouseButton(int button, bool down) { Input.sLiveMouse[button] = down; }
		// As in the engine, Backspace and Return also type '\b' and '\n' into Input.inputString.
		public static void PressKey(KeyCode key)
		{
			if (!Input.sLiveKeys.Add(key)) return;
			if (key == KeyCode.Backspace) Input.sLiveString += "\b";
			else if (key == KeyCode.Return || key == KeyCode.KeypadEnter) Input.sLiveString += "\n";
		}
		public static void ReleaseKey(KeyCode key) { Input.sLiveKeys.Remove(key); }
		// Input.inputString of the next frame.
		public static void TypeText(string text) { Input.sLiveString += text; }

		// Moves the mouse to the screen point, presses in one frame and releases in the next (runs two frames).
		public static void ClickAt(Vector3 screenPosition)
		{
			SetMousePosition(screenPosition);
			SetMouseButton(0, true);
			RunFrames(1);
			SetMouseButton(0, false);
			RunFrames(1);
		}

		// Clicks the named active object at ScreenPointOf it; false when no such object is active.
		public static bool ClickObject(string name)
		{
			GameObject go = GameObject.Find(name);
			if (go == null) { Log("ClickObject: no active object '" + name + "'", LogType.Warning); return false; }
			Click(go);
			return true;
		}

		public static void Click(GameObject go) { ClickAt(ScreenPointOf(go)); }

		// Where an object is on screen: its collider centre (else position) through the deepest camera
		// that renders its layer (else Camera.main; with no camera world xy is screen xy).
		public static Vector3 ScreenPointOf(GameObject go)
		{
			Collider c = go.GetComponent<Collider>();
			Vector3 world = c != null ? c.bounds.center : go.transform.position;
			Camera cam = null;
			foreach (Camera k in Camera.allCameras)
				if ((k.cullingMask & (1 << go.layer)) != 0 && (cam == null || k.depth > cam.depth)) cam = k;
			if (cam == null) cam = Camera.main;
			Vector3 p = cam != null ? cam.WorldToScreenPoint(world) : world;
			return new Vector3(p.x, p.y, 0);
		}

		// Presses the immediate-mode GUI button with that label: the first GUI/GUILayout.Button drawn
		// with it in the next frame's OnGUI answers true (runs one frame).
		public static void ClickGUI(string label)
		{
			GUI.sPressLabel = label;
			RunFrames(1);
			GUI.sPressLabel = null;
		}

		// Fills the immediate-mode text field drawn right after the Label showing that text: the first
		// such GUI/GUILayout.TextField in the next frame's OnGUI returns text (runs one frame).
		public static void TypeGUI(string label, string text)
		{
			GUI.sTypeLabel = label;
			GUI.sTypeText = text;
			RunFrames(1);
			GUI.sTypeLabel = GUI.sTypeText = null;
		}

		internal static void Log(object message, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ";
			Console.Out.WriteLine(prefix + text);
			if (Application.sLogCallback != null && !sInLogCallback)
			{
				sInLogCallback = true;
				try { Application.sLogCallback(text, string.Empty, type); }
				catch (Exception e) { Console.Out.WriteLine("Exception: in log callback: " + e.Message); }
				finally { sInLogCallback = false; }
			}
			if (Logged != null) Logged(text, type);
		}

		internal static int SceneIndex(string name, out Action build)
		{
			sScenes.TryGetValue(name, out build);
			return sSceneOrder.IndexOf(name);
		}
		internal static string SceneName(int index) { return index >= 0 && index < sSceneOrder.Count ? sSceneOrder[index] : "#" + index; }
		internal static int SceneCount { get { return sSceneOrder.Count; } }

		// Builds a registered asset once; a prefab is built as a template outside the scene.
		internal static Object LoadRegistered(string path)
		{
			Func<Object> build;
			if (!sAssets.TryGetValue(path, out build)) return null;
			Object o;
			if (sBuilt.TryGetValue(path, out o) && o != null) return o;
			Engine.sBuildingTemplate++;
			try { o = build(); }
			catch (Exception e) { Debug.LogException(e); o = null; }
			finally { Engine.sBuildingTemplate--; }
			if (o != null) o.name = Path.GetFileName(path);
			return sBuilt[path] = o;
		}
	}
}
