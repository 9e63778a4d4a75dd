// Stands in for UnityEngine.Time: a simulated clock with a fixed 1/30 s frame, scaled by timeScale.
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		internal const float kStep = 1f / 30f;
		static float sTime, sDeltaTime, sRealtime, sTimeScale = 1f, sUnscaled;
		static int sFrameCount;

		internal static void Reset() { sTime = sDeltaTime = sRealtime = sUnscaled = 0f; sTimeScale = 1f; sFrameCount = 0; }
		internal static void BeginFrame()
		{
			sFrameCount++;
			sDeltaTime = kStep * sTimeScale;
			sTime += sDeltaTime;
			sRealtime += kStep;
		}

		public static float time { get { return sTime; } }
		public static float deltaTime { get { return sDeltaTime; } }
		public static float smoothDeltaTime { get { return sDeltaTime; } }
		public static float unscaledDeltaTime { get { return kStep; } }
		/// <summary>
		/// The setter ignores its value here, while Unity changes the fixed step.
		/// </summary>
		public static float fixedDeltaTime { get { return kStep; } set { } }
		public static float fixedTime { get { return sTime; } }
		/// <summary>
		/// Equals time here and never restarts, whereas Unity resets it at each level load.
		/// </summary>
		public static float timeSinceLevelLoad { get { return sTime; } }
		public static float realtimeSinceStartup { get { return sRealtime; } }
		public static float timeScale { get { return sTimeScale; } set { sTimeScale = value; } }
		public static int frameCount { get { return sFrameCount; } }
		public static float maximumDeltaTime { get; set; }
	}

	public static class Screen
	{
		internal static int sWidth = 1024, sHeight = 768;
		internal static bool? sFullScreen;
		public static int width { get { return sWidth; } }
		public static int height { get { return sHeight; } }
		// Remembered across launches in Host.PrefsFile, as the standalone player keeps its screen mode.
		public static bool fullScreen
		{
			get
			{
				if (sFullScreen == null) sFullScreen = File.Exists(Host.PrefsFile) && File.ReadAllText(Host.PrefsFile).Contains(kFullScreenPref + " = 1");
				return sFullScreen.Value;
			}
			set
			{
				sFullScreen = value;
				Directory.CreateDirectory(Path.GetDirectoryName(Host.PrefsFile));
				File.WriteAllText(Host.PrefsFile, kFullScreenPref + " = " + (value ? 1 : 0) + "\n");
			}
		}
		const string kFullScreenPref = "Screenmanager Is Fullscreen mode";
		public static float dpi { get { return 96f; } }
		public static bool showCursor { get; set; }
		public static bool lockCursor { get; set; }
		public static int sleepTimeout { get; set; }
		public static Resolution currentResolution { get { return new Resolution { width = sWidth, height = sHeight, refreshRate = 60 }; } }
		public static Resolution[] resolutions { get { return new Resolution[] { currentResolution }; } }
		public static void SetResolution(int w, int h, bool full) { sWidth = w; sHeight = h; fullScreen = full; }
		public static ScreenOrientation orientation { get; set; }
	}

	public struct Resolution
	{
		public int width, height, refreshRate;
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
}
