// Stands in for UnityEngine.Application (levels through Host's scene table, Quit, paths, platform), Debug (to the console and the log callback) and SystemInfo.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback sLogCallback;
		internal static int sLoadedLevel = -1;
		internal static string sLoadedLevelName = string.Empty;

		/// <summary>
		/// These report a Windows standalone player whatever machine runs the code.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isWebPlayer { get { return false; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; }
		public static string unityVersion { get { return "3.5.7f6"; } }
		// The player's data folder is the repository's Resources folder (ExternalData files such as Splash.txt live there).
		public static string dataPath { get { return Host.ResourcesRoot; } }
		/// <summary>
		/// persistentDataPath gives the same folder as dataPath, where Unity keeps them apart.
		/// </summary>
		public static string persistentDataPath { get { return Host.ResourcesRoot; } }
		public static string temporaryCachePath { get { return System.IO.Path.GetTempPath(); } }
		/// <summary>
		/// Always English, unlike Unity, which reads the operating system's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static int loadedLevel { get { return sLoadedLevel; } }
		public static string loadedLevelName { get { return sLoadedLevelName; } }
		public static int levelCount { get { return Host.SceneCount; } }
		public static bool isLoadingLevel { get { return Engine.sPendingLoads.Count > 0; } }

		// Takes effect at the end of the frame.
		public static void LoadLevel(string name) { Engine.QueueLoad(name, false); }
		public static void LoadLevel(int index) { Engine.QueueLoad(Host.SceneName(index), false); }
		public static void LoadLevelAdditive(string name) { Engine.QueueLoad(name, true); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.QueueLoad(name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.QueueLoad(name, true); }
		// The player stops at the end of the frame, after OnApplicationQuit.
		public static void Quit() { Engine.sQuitRequested = true; }
		/// <summary>
		/// OpenURL and CaptureScreenshot only log the request; nothing is opened or written.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		public static void CaptureScreenshot(string filename) { Debug.Log("CaptureScreenshot: " + filename); }
		public static void RegisterLogCallback(LogCallback handler) { sLogCallback = handler; }
		public static void ExternalCall(string functionName, params object[] args) { }
	}

	public static class Debug
	{
		/// <summary>
		/// isDebugBuild is always true here.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Host.Log(message, LogType.Log); }
		public static void Log(object message, Object context) { Host.Log(message, LogType.Log); }
		public static void LogWarning(object message) { Host.Log(message, LogType.Warning); }
		public static void LogWarning(object message, Object context) { Host.Log(message, LogType.Warning); }
		public static void LogError(object message) { Host.Log(message, LogType.Error); }
		public static void LogError(object message, Object context) { Host.Log(message, LogType.Error); }
		public static void LogException(Exception e)
		{
			// Frames from reflection and InvokeStub are dropped and at most four stack lines kept,
			// where Unity logs the full trace.
			List<string> stack = new List<string>((e.StackTrace ?? string.Empty).Split('\n'));
			stack.RemoveAll(l => l.Contains(" System.Reflection.") || l.Contains(" InvokeStub_"));
			Host.Log(e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", stack.GetRange(0, Math.Min(4, stack.Count))).TrimEnd(), LogType.Exception);
		}
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void Break() { }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		/// <summary>
		/// Memory sizes, device names and graphics values are fixed here, unlike Unity, which reads
		/// them from the device.
		/// </summary>
		public static int systemMemorySize { get { return 4096; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static string deviceUniqueIdentifier { get { return "headless"; } }
		public static string deviceModel { get { return "PC"; } }
		public static string deviceName { get { return "headless"; } }
		public static string graphicsDeviceVendor { get { return "none"; } }
		public static string graphicsDeviceName { get { return "none"; } }
		public static string graphicsDeviceVersion { get { return "OpenGL 2.1 [headless]"; } }
		public static int graphicsDeviceID { get { return 0; } }
		public static int graphicsMemorySize { get { return 256; } }
		public static int graphicsPixelFillrate { get { return 0; } }
		public static int graphicsShaderLevel { get { return 30; } }
		public static bool supportsImageEffects { get { return true; } }
		public static bool supportsRenderTextures { get { return true; } }
		public static bool supportsShadows { get { return true; } }
		public static bool supportsVertexPrograms { get { return true; } }
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WiiPlayer = 6, WindowsEditor = 7, IPhonePlayer = 8, XBOX360 = 10, PS3 = 9, Android = 11, NaCl = 12, LinuxPlayer = 13, FlashPlayer = 15
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, Unknown, Hungarian = 18
	}
}
