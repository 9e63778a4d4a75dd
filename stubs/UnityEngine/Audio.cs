// Stands in for AudioSource (plays silently for the clip's length on the unscaled clock), AudioClip (length; 1 s for a placeholder) and AudioListener.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1f;
		public bool isReadyToPlay { get { return true; } }
		public int samples { get { return (int)(length * frequency); } }
		public int frequency { get { return 44100; } }
		public int channels { get { return 2; } }
	}

	public class AudioSource : Behaviour
	{
		float mStart = -1f, mPausedAt = -1f;
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public bool mute;
		public bool ignoreListenerVolume;
		public float minDistance = 1f, maxDistance = 500f, panLevel = 1f, pan;
		public int priority = 128;
		public AudioRolloffMode rolloffMode;

		public bool isPlaying { get { return clip != null && mStart >= 0f && mPausedAt < 0f && (loop || Elapsed < clip.length); } }
		float Elapsed { get { return (Time.realtimeSinceStartup - mStart) * pitch; } }
		public float time { get { return mStart < 0f || clip == null ? 0f : loop ? Elapsed % clip.length : Mathf.Min(Elapsed, clip.length); } set { mStart = Time.realtimeSinceStartup - value / pitch; } }
		public void Play() { mStart = Time.realtimeSinceStartup; mPausedAt = -1f; }
		/// <summary>
		/// The delay is ignored; the clip starts at once.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void Stop() { mStart = -1f; mPausedAt = -1f; }
		public void Pause() { if (isPlaying) mPausedAt = Time.realtimeSinceStartup; }
		public void UnPause() { if (mPausedAt >= 0f) { mStart += Time.realtimeSinceStartup - mPausedAt; mPausedAt = -1f; } }
		/// <summary>
		/// These four calls do nothing here.
		/// </summary>
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume) { }
		internal override void OnEnableInternal() { if (playOnAwake && clip != null && mStart < 0f) Play(); }
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; }
		public static bool pause { get; set; }
	}
}
