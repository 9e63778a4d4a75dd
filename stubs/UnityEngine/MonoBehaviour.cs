// Stands in for UnityEngine.MonoBehaviour and the coroutine yield types (WaitForSeconds on scaled time, WaitForEndOfFrame, Coroutine, AsyncOperation).
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Engine.CallForEnumerator(this, methodName, value);
			if (routine == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Engine.StartCoroutine(this, routine, methodName);
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		// As in the engine, only coroutines started by name stop.
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }
		public void Invoke(string methodName, float time) { StartCoroutine(Engine.InvokeLater(this, methodName, time, -1f)); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { StartCoroutine(Engine.InvokeLater(this, methodName, time, repeatRate)); }
		public static void print(object message) { Debug.Log(message); }
		public bool useGUILayout = true;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;
		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator mRoutine;
		internal MonoBehaviour mOwner;
		internal string mName;
		internal object mWait;
		internal int mWaitFrame;
		internal float mWaitUntil;
		internal bool mDone;
	}

	// Completes at the end of the frame it was made in.
	public class AsyncOperation : YieldInstruction
	{
		internal bool mDone;
		public bool isDone { get { return mDone; } }
		/// <summary>
		/// Progress is only 0 or 1 in this stub, unlike Unity, which reports fractional progress
		/// while an operation loads.
		/// </summary>
		public float progress { get { return mDone ? 1f : 0f; } }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; }
	}
}
