// Stands in for Animation (clips by name; Play runs a clip for its length on scaled time and fires its AnimationEvents through SendMessage), AnimationClip, AnimationEvent and AnimationState.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public sealed class AnimationEvent
	{
		public string functionName = string.Empty;
		public string stringParameter = string.Empty;
		public float floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;
		public float time;
		public SendMessageOptions messageOptions;
	}

	public class AnimationClip : Object
	{
		internal List<AnimationEvent> mEvents = new List<AnimationEvent>();
		public float length = 1f;
		public float frameRate = 30f;
		public WrapMode wrapMode;
		public void AddEvent(AnimationEvent evt) { mEvents.Add(evt); }
		internal override Object CloneAsset() { AnimationClip c = (AnimationClip)base.CloneAsset(); c.mEvents = new List<AnimationEvent>(mEvents); return c; }
		// Runs until its last event when an event lies past its length.
		internal float Duration { get { float d = length; foreach (AnimationEvent e in mEvents) d = Math.Max(d, e.time); return d; } }
	}

	public class AnimationState
	{
		internal float mPrevTime = -1f;
		public AnimationClip clip;
		public string name;
		public float time;
		public float speed = 1f;
		public float weight = 1f;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip.Duration; } }
		public float normalizedTime { get { return length > 0 ? time / length : 1f; } set { time = value * length; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState>();
		AnimationClip mClip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		public bool animatePhysics;

		public AnimationClip clip { get { return mClip; } set { mClip = value; if (value != null && !mStates.ContainsKey(value.name)) AddClip(value, value.name); } }
		public AnimationState this[string name] { get { AnimationState s; return mStates.TryGetValue(name, out s) ? s : null; } }
		public bool isPlaying { get { foreach (AnimationState s in mStates.Values) if (s.enabled) return true; return false; } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }
		public void AddClip(AnimationClip c, string newName) { mStates[newName] = new AnimationState { clip = c, name = newName, wrapMode = c.wrapMode }; }
		public void RemoveClip(string name) { mStates.Remove(name); }
		public int GetClipCount() { return mStates.Count; }
		public bool Play() { return mClip != null && Play(mClip.name); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = this[name];
			if (s == null) { Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
			// Every state stops, whatever the mode, since this stub has no layers.
			foreach (AnimationState o in mStates.Values) o.enabled = false;
			s.enabled = true;
			s.time = 0f;
			s.mPrevTime = -1f;
			return true;
		}
		/// <summary>
		/// Both CrossFade forms jump straight to the clip with no fade, unlike Unity.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void Stop() { foreach (AnimationState s in mStates.Values) s.enabled = false; }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.enabled = false; }
		public void Rewind() { foreach (AnimationState s in mStates.Values) s.time = 0f; }
		/// <summary>
		/// Sample does nothing here, where Unity writes the current state into the object.
		/// </summary>
		public void Sample() { }
		public IEnumerator GetEnumerator() { return new List<AnimationState>(mStates.Values).GetEnumerator(); }
		internal override void OnEnableInternal() { if (playAutomatically && mClip != null && !isPlaying) Play(); }
		internal override void OnCloned() { Dictionary<string, AnimationState> s = new Dictionary<string, AnimationState>(); foreach (AnimationState a in mStates.Values) s[a.name] = new AnimationState { clip = a.clip, name = a.name, wrapMode = a.wrapMode }; mStates = s; }

		// Advances the playing states and fires the events whose time has come; a state that is not looping stops at its end.
		internal void Tick(float dt)
		{
			foreach (AnimationState s in new List<AnimationState>(mStates.Values))
			{
				if (!s.enabled) continue;
				float from = s.mPrevTime, length = s.length;
				// Only time advances and events fire; no curve ever moves the object, unlike
				// Unity.
				s.time += dt * s.speed;
				// PingPong loops forward like Loop here, where Unity plays it back and forth.
				bool loop = (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong) && length > 0;
				float to = loop ? s.time : Math.Min(s.time, length);
				foreach (AnimationEvent e in s.clip.mEvents.ToArray())
					if (e.time > from && e.time <= to && gameObject.mActive) Engine.SendAnimationEvent(gameObject, e);
				if (loop && s.time >= length) { s.time -= length; s.mPrevTime = -1f; if (s.time > 0) foreach (AnimationEvent e in s.clip.mEvents.ToArray()) if (e.time <= s.time) Engine.SendAnimationEvent(gameObject, e); }
				s.mPrevTime = loop ? s.time : to;
				if (!loop && s.time >= length && s.wrapMode != WrapMode.ClampForever) s.enabled = false;
			}
		}
	}
}
