/*
 * Forwards every Unity log message, scene load, frame update and quit event from one MonoBehaviour
 * to a list of Logger implementations. Awake adds a FileLogger, which resets a per-run text file
 * and writes a hardware summary. After that it appends each message with its time of day and, for
 * types other than Log, an indented stack trace. Start removes the GUIText console objects from
 * the scene and then registers the log callback. The OnScreen class shows the newest ten messages
 * and free-memory and texture-memory figures on GUIText labels, using GetTextureMemory to estimate
 * texture bytes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class OnScreenLog : MonoBehaviour
{
	/// <summary>
	/// Mirrors the MonoBehaviour callbacks that OnScreenLog fans out; every logger in the list
	/// receives each call, in list order.
	/// </summary>
	private interface Logger
	{
		void HandleLog(string logString, string stackTrace, LogType type);
		void OnLevelWasLoaded(int level);
		void Update();
		void OnApplicationQuit();
	}

	private class OnScreen : Logger
	{
		/// <summary>
		/// Each label has a shadow twin that is always given the same text; OnLevelWasLoaded
		/// colours the main labels yellow and the shadows black.
		/// </summary>
		private GUIText label;
		private GUIText labelShadow;
		private GUIText labelStat;
		private GUIText labelStatShadow;

		/// <summary>
		/// Running extremes of free memory in MB across Update calls; minMemory starts at
		/// Double.MaxValue so the first reading always replaces it, while maxMemory starts at zero.
		/// </summary>
		private double maxMemory;
		private int maxTexMem;
		private double minMemory = Double.MaxValue;

		/// <summary>
		/// Holds at most ten formatted messages, oldest first; HandleLog enqueues and then trims.
		/// </summary>
		Queue<string> lines = new Queue<string>();

		/// <summary>
		/// Requires a GUIText on the OnScreenLog's own object and scene objects named
		/// LogConsoleShadow, LogStats and LogStatsShadow, each with a GUIText; all four labels
		/// start empty.
		/// </summary>
		public OnScreen(OnScreenLog osl)
		{
			label = osl.gameObject.GetComponent<GUIText>();
			labelShadow = GameObject.Find("LogConsoleShadow").GetComponent<GUIText>();
			labelStat = GameObject.Find("LogStats").GetComponent<GUIText>();
			labelStatShadow = GameObject.Find("LogStatsShadow").GetComponent<GUIText>();
			labelShadow.text = labelStat.text = labelStatShadow.text = label.text = string.Empty;
		}

		public void HandleLog(string logString, string stackTrace, LogType type)
		{
			// Errors, warnings and plain logs get fixed markers, and any other type, such as
			// Assert or Exception, is shown by its enum name in brackets.
			switch (type)
			{
				case LogType.Error:
					logString = "### " + logString;
					break;
				case LogType.Warning:
					logString = "!!! " + logString;
					break;
				case LogType.Log:
					logString = "--- " + logString;
					break;
				default:
					logString = "[" + type + "] " + logString;
					break;
			}

			lines.Enqueue(logString);

			// Keeps the newest ten: the eleventh message pushes the count to 11 and the oldest is
			// dropped.
			if (lines.Count > 10)
			{
				lines.Dequeue();
			}

			// The whole text is rebuilt from the queue on every message, each line ending with a
			// newline, and copied to both the label and its shadow.
			StringBuilder sb = new StringBuilder();

			foreach (string line in lines)
			{
				sb.AppendLine(line);
			}

			label.text = labelShadow.text = sb.ToString();
		}

		public void OnLevelWasLoaded(int level)
		{
			label.material.color = Color.yellow;
			labelShadow.material.color = Color.black;
			labelStat.material.color = Color.yellow;
			labelStatShadow.material.color = Color.black;
		}

		public void Update()
		{
			// Dividing AvailableMemory by 1024 * 1024 gives the MB figure shown, so 52428800
			// displays as 50.000.
			double memory = MemoryBinding.AvailableMemory / (1024.0 * 1024.0);
			maxMemory = Math.Max(memory, maxMemory);
			minMemory = Math.Min(memory, minMemory);

			// Texture memory stays in bytes until display; only its peak is kept, not a minimum.
			int texMem = GetTextureMemory();
			maxTexMem = Math.Max(texMem, maxTexMem);

			// The {0,8:0.000} form right-aligns each value in eight characters with three
			// decimals, so the columns line up.
			labelStat.text = labelStatShadow.text = string.Format(
				"Current Free Memory: {0,8:0.000} MB\n" +
				" Lowest Free Memory: {1,8:0.000} MB\n" +
				"Highest Free Memory: {2,8:0.000} MB\n" +
				"\n" +
				"Current Texture Memory: {3,8:0.0} MB\n" +
				"Highest Texture Memory: {4,8:0.0} MB\n",
				memory,
				minMemory,
				maxMemory,
				texMem / (1024.0 * 1024.0),
				maxTexMem / (1024.0 * 1024.0)
			);
		}

		public void OnApplicationQuit()
		{
			// Nothing here
		}
	}

	/// <summary>
	/// Writes to one file under PlatformConfig.GameSavePath, with a separate name in the editor so
	/// editor and player runs do not overwrite each other's log.
	/// </summary>
	private class FileLogger : Logger
	{
		private static readonly string fileName =
			PlatformConfig.GameSavePath + (Application.isEditor ? "/output_log_editor.txt" : "/output_log.txt");

		public FileLogger()
		{
			// Deleting first makes each run start a new log; if deletion fails, the exception is
			// swallowed and new text is appended to the old file.
			if (System.IO.File.Exists(fileName))
			{
				try
				{
					System.IO.File.Delete(fileName);
				}
				catch (System.Exception)
				{
				}
			}

			// The machine summary becomes the first entry, ahead of any message the log callback
			// delivers.
			LogMachine();
		}

		private void LogMachine()
		{
			var sb = new StringBuilder(200);
			sb.Append("Starts: " + System.DateTime.Now.ToString());
			sb.Append("\noperatingSystem: ");
			sb.Append(SystemInfo.operatingSystem);
			sb.Append("\nsystemMemorySize: ");
			sb.Append(SystemInfo.systemMemorySize);
			sb.Append("\nprocessorCount: ");
			sb.Append(SystemInfo.processorCount);
			sb.Append("\ngraphicsDeviceVendor: ");
			sb.Append(SystemInfo.graphicsDeviceVendor);
			sb.Append("\ngraphicsDeviceName: ");
			sb.Append(SystemInfo.graphicsDeviceName);
			sb.Append("\ngraphicsDeviceID: ");
			sb.Append(SystemInfo.graphicsDeviceID);
			sb.Append("\ngraphicsMemorySize: ");
			sb.Append(SystemInfo.graphicsMemorySize);
			sb.Append("\ngraphicsPixelFillrate: ");
			sb.Append(SystemInfo.graphicsPixelFillrate);
			sb.Append("\ngraphicsShaderLevel: ");
			sb.Append(SystemInfo.graphicsShaderLevel);
			sb.Append("\nsupportsImageEffects: ");
			sb.Append(SystemInfo.supportsImageEffects);
			sb.Append("\nsupportsRenderTextures: ");
			sb.Append(SystemInfo.supportsRenderTextures);
			sb.Append("\nsupportsShadows: ");
			sb.Append(SystemInfo.supportsShadows);
			sb.Append("\nsupportsVertexPrograms: ");
			sb.Append(SystemInfo.supportsVertexPrograms);
			// The dashed line and blank line separate the header from the message entries that
			// follow.
			sb.Append("\n-------------------------------------\n\n");

			AppendText(sb.ToString());
		}

		public void HandleLog(string logString, string stackTrace, LogType type)
		{
			string content = string.Empty;

			// Plain Log messages get the message and time of day followed by a blank line; other
			// types also get the stack trace on the following lines.
			if (type == LogType.Log)
			{
				content = string.Format("{0}: {1} at {2}\n\n", type, logString, DateTime.Now.TimeOfDay);
			}
			else
			{
				// Here {3} is the time and {2} the stack trace; replacing each newline with
				// newline plus tab indents every trace line, so a two-line trace A, B is written
				// as tab A, newline, tab B.
				content = string.Format("{0}: {1} at {3}\n\t{2}\n", type, logString, stackTrace.Replace("\n", "\n\t"), DateTime.Now.TimeOfDay);
			}

			AppendText(content);
		}

		public void OnLevelWasLoaded(int level)
		{
			// Nothing here
		}

		public void Update()
		{
			// Nothing here
		}

		/// <summary>
		/// File.AppendAllText opens, writes and closes the file on each call and creates it if
		/// missing; the catch-all keeps any write error from propagating out of the log callback.
		/// </summary>
		private void AppendText(string text)
		{
			try
			{
				System.IO.File.AppendAllText(fileName, text);
			}
			catch (System.Exception)
			{
				// An exception might be thrown in case two applications try to write to the debug log at almost the same time: Continue for now.
			}
		}

		public void OnApplicationQuit()
		{
			// Do nothing here
		}
	}

	/// <summary>
	/// Awake fills this list before Start registers the log callback, so every callback reaches the
	/// loggers already added.
	/// </summary>
	private List<Logger> mLogger = new List<Logger>();

	/// <summary>
	/// Destroy only takes effect at the end of the frame, so the GUIText component and the three
	/// named console objects disappear from the scene after Start returns.
	/// </summary>
	void InitLoggers()
	{
		// remove logConsole
		Destroy(this.gameObject.GetComponent<GUIText>());
		Destroy(GameObject.Find("LogConsoleShadow"));
		Destroy(GameObject.Find("LogStats"));
		Destroy(GameObject.Find("LogStatsShadow"));
	}

	void Awake()
	{
		// Adding the logger in Awake means the file is reset and the header written before Start
		// hooks the log callback.
		mLogger.Add(new FileLogger());
	}

	// Use this for initialization
	void Start()
	{
		InitLoggers();

		// With no loggers the object destroys itself instead of registering a callback that would
		// do nothing.
		if (mLogger.Count == 0)
		{
			Destroy(gameObject);
		}
		else
		{
			// From here on, every Debug.Log, warning, error and exception message reaches
			// HandleLog, which passes it to each logger.
			Application.RegisterLogCallback(HandleLog);
		}
	}

	void HandleLog(string logString, string stackTrace, LogType type)
	{
		foreach (Logger l in mLogger)
		{
			l.HandleLog(logString, stackTrace, type);
		}
	}

	public void OnLevelWasLoaded(int level)
	{
		foreach (Logger l in mLogger)
		{
			l.OnLevelWasLoaded(level);
		}
	}

	// Update is called once per frame
	void Update()
	{
		foreach (Logger l in mLogger)
		{
			l.Update();
		}
	}

	void OnApplicationQuit()
	{
		foreach (Logger l in mLogger)
		{
			l.OnApplicationQuit();
		}
	}

	/// <summary>
	/// Estimates texture memory in bytes, held in a variable named bits, from the _MainTex of every
	/// enabled renderer's materials; disabled renderers and materials without _MainTex are skipped.
	/// </summary>
	static int GetTextureMemory()
	{
		UnityEngine.Object[] renderers = GameObject.FindObjectsOfType(typeof(Renderer));

		// Sets count a texture shared by several materials or renderers only once.
		HashSet<Texture2D> textures = new HashSet<Texture2D>();
		HashSet<RenderTexture> renderTextures = new HashSet<RenderTexture>();

		int bits = 0;

		foreach (UnityEngine.Object o in renderers)
		{
			Renderer r = o as Renderer;
			if (!r.enabled)
			{
				continue;
			}
			foreach (Material m in r.materials)
			{
				if (!m.HasProperty("_MainTex"))
				{
					continue;
				}

				Texture t = m.GetTexture("_MainTex");

				Texture2D tex2d = t as Texture2D;
				RenderTexture rt = t as RenderTexture;

				if (tex2d != null)
				{
					textures.Add(tex2d);
				}
				if (rt != null)
				{
					renderTextures.Add(rt);
				}
			}
		}

		foreach (Texture2D t in textures)
		{
			// Pixels times bits per pixel, rounded up to whole bytes: a 256x256 DXT1 texture at 4
			// bits gives 262144 bits, or 32768 bytes; a format GetBitsPerPixel does not list adds
			// 0.
			int pixels = t.width*t.height;
			int totalBits = pixels * GetBitsPerPixel(t.format);
			int totalBytes = (totalBits + 7) / 8;
			bits += totalBytes;
		}
		foreach (RenderTexture rt in renderTextures)
		{
			int pixels = rt.width * rt.height;
			int totalBits = pixels * GetBitsPerPixel(rt.format);
			int totalBytes = (totalBits + 7) / 8;
			bits += totalBytes;
		}

		// Add roughly a third to include mipmaps
		bits += bits / 3;

		// The mipmap step uses integer division, so 32768 bytes becomes 32768 + 10922 = 43690.
		return bits;
	}

	/// <summary>
	/// Only ARGB32 and ARGBHalf render textures are sized; Depth and every other format log an
	/// error and count as zero.
	/// </summary>
	private static int GetBitsPerPixel(RenderTextureFormat format)
	{
		switch (format)
		{
			case RenderTextureFormat.ARGB32:
				return 32;
			case RenderTextureFormat.ARGBHalf:
				return 64;
			case RenderTextureFormat.Depth:
				Debug.LogError("Can't handle Depth render texture");
				return 0;
			default:
				Debug.LogError("Unknown texture format: " + format);
				return 0;
		}
	}

	/// <summary>
	/// Bits per pixel for the listed formats, with compressed ones at their per-pixel rates, such
	/// as 4 for DXT1 and 8 for DXT5; any other format logs an error and returns 0.
	/// </summary>
	private static int GetBitsPerPixel(TextureFormat format)
	{
		if (format == TextureFormat.RGBA32)
		{
			return 32;
		}

		switch (format)
		{
			case TextureFormat.ARGB32:
				return 32;
			case TextureFormat.RGB24:
				return 24;
			case TextureFormat.RGB565:
				return 16;
			case TextureFormat.ARGB4444:
				return 16;
			case TextureFormat.Alpha8:
				return 8;
			case TextureFormat.PVRTC_RGBA4:
				return 4;
			case TextureFormat.PVRTC_RGB4:
				return 4;
			case TextureFormat.PVRTC_RGBA2:
				return 2;
			case TextureFormat.PVRTC_RGB2:
				return 2;
			case TextureFormat.DXT5:
				return 8;
			case TextureFormat.DXT1:
				return 4;
			case TextureFormat.ETC_RGB4:
				return 4;
			default:
				Debug.LogError("Unknown texture format: " + format);
				return 0;
		}
	}
}
