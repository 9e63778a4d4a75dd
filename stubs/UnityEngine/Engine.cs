// Stands in for the engine's player loop: the object registry, component life cycle, messages by reflection, coroutines, cloning, destroying and level loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		const BindingFlags kDeclared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		internal static GameObject sConstructingFor;
		internal static int sBuildingTemplate;
		static int sDefer;
		static List<Behaviour> sDeferred = new List<Behaviour>();
		static List<GameObject> sObjects = new List<GameObject>();
		static List<KeyValuePair<Object, float>> sDestroyQueue = new List<KeyValuePair<Object, float>>();
		static List<Coroutine> sCoroutines = new List<Coroutine>();
		static List<Behaviour> sStartQueue = new List<Behaviour>();
		static Dictionary<Type, Dictionary<string, List<MethodInfo>>> sMethods = new Dictionary<Type, Dictionary<string, List<MethodInfo>>>();
		static Dictionary<string, Type> sTypes = new Dictionary<string, Type>();
		// Level loads asked for this frame: name, additive, and the AsyncOperation to complete (or null).
		internal static List<KeyValuePair<string, KeyValuePair<bool, AsyncOperation>>> sPendingLoads = new List<KeyValuePair<string, KeyValuePair<bool, AsyncOperation>>>();
		internal static bool sQuitRequested;

		// Scene objects are marked destroyed (without messages) so that statics holding them see null.
		internal static void Reset()
		{
			foreach (GameObject go in sObjects)
			{
				foreach (Component c in go.mComponents) c.mDestroyed = true;
				go.mDestroyed = true;
			}
			sObjects.Clear(); sDeferred.Clear(); sDestroyQueue.Clear(); sCoroutines.Clear(); sStartQueue.Clear(); sPendingLoads.Clear();
			sDefer = 0; sBuildingTemplate = 0; sConstructingFor = null; sQuitRequested = false;
		}

		internal static void Register(GameObject go) { if (!go.mIsTemplate) sObjects.Add(go); }

		internal static IEnumerable<GameObject> SceneObjects()
		{
			for (int i = 0; i < sObjects.Count; i++) if (!sObjects[i].mDestroyed) yield return sObjects[i];
		}

		internal static Type FindType(string name)
		{
			Type t;
			if (sTypes.TryGetValue(name, out t)) return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				try { foreach (Type c in a.GetTypes()) if ((c.Name == name || c.FullName == name) && typeof(Component).IsAssignableFrom(c)) t = c; }
				catch (ReflectionTypeLoadException) { }
				if (t != null) break;
			}
			return sTypes[name] = t;
		}

		// ---- components and life cycle ----
		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid type " + type);
				return null;
			}
			if (type == typeof(Transform) && go.transform != null) return go.transform;
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new Type[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && go.GetComponent(req) == null) AddComponent(go, req);
			return AddComponentRaw(go, type);
		}

		static Component AddComponentRaw(GameObject go, Type type)
		{
			GameObject previous = sConstructingFor;
			sConstructingFor = go;
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
			finally { sConstructingFor = previous; }
			c.mGameObject = go;
			go.mComponents.Add(c);
			Behaviour b = c as Behaviour;
			if (b != null && !go.mIsTemplate)
			{
				if (sDefer > 0) sDeferred.Add(b);
				else Activate(b);
			}
			return c;
		}

		internal static void BeginDefer() { sDefer++; }
		internal static void EndDefer()
		{
			if (--sDefer > 0) return;
			List<Behaviour> list = new List<Behaviour>(sDeferred);
			sDeferred.Clear();
			foreach (Behaviour b in list) Activate(b);
		}

		// Awake (once), OnEnable, and a place in the Start queue, when the object is active.
		static void Activate(Behaviour b)
		{
			if (b.mDestroyed || b.mGameObject.mIsTemplate || !b.mGameObject.mActive) return;
			if (sDefer > 0 && sDeferred.Contains(b)) return;
			if (!b.mAwoken) { b.mAwoken = true; Call(b, "Awake"); }
			if (b.enabled && !b.mEnableSent && !b.mDestroyed && b.mGameObject.mActive) { b.mEnableSent = true; b.OnEnableInternal(); Call(b, "OnEnable"); }
			if (!b.mStarted && !sStartQueue.Contains(b)) sStartQueue.Add(b);
		}

		static void Deactivate(Behaviour b)
		{
			if (b.mEnableSent) { b.mEnableSent = false; Call(b, "OnDisable"); }
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.mAwoken || b.mDestroyed) return;
			if (b.enabled) Activate(b);
			else Deactivate(b);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.mActive == value) return;
			go.mActive = value;
			if (go.mIsTemplate) return;
			foreach (Component c in go.mComponents.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null) continue;
				if (value) Activate(b);
				else { Deactivate(b); if (b is MonoBehaviour) StopCoroutines((MonoBehaviour)b, null); }
			}
		}

		internal static void CollectInChildren(GameObject go, Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !go.mActive) return;
			foreach (Component c in go.mComponents) if (type.IsInstanceOfType(c)) found.Add(c);
			foreach (Transform t in go.transform.mChildren) CollectInChildren(t.gameObject, type, includeInactive, found);
		}

		// ---- messages ----
		static List<MethodInfo> Methods(Type type, string name)
		{
			Dictionary<string, List<MethodInfo>> byName;
			if (!sMethods.TryGetValue(type, out byName)) sMethods[type] = byName = new Dictionary<string, List<MethodInfo>>();
			List<MethodInfo> list;
			if (byName.TryGetValue(name, out list)) return list;
			list = new List<MethodInfo>();
			for (Type t = type; t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(kDeclared))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
			return byName[name] = list;
		}

		static MethodInfo Pick(Type type, string name, object value, bool hasValue)
		{
			MethodInfo none = null;
			foreach (MethodInfo m in Methods(type, name))
			{
				ParameterInfo[] p = m.GetParameters();
				if (p.Length == 0) { if (none == null) none = m; }
				else if (hasValue && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value))) return m;
			}
			return none;
		}

		internal static object Invoke(Component target, MethodInfo m, object value)
		{
			try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}

		// Calls a parameterless message; a Start that is a coroutine is started as one.
		internal static void Call(Behaviour b, string name)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null) return;
			MethodInfo m = Pick(b.GetType(), name, null, false);
			if (m == null) return;
			IEnumerator routine = Invoke(b, m, null) as IEnumerator;
			if (routine != null) StartCoroutine(mb, routine, null);
		}

		internal static void Call(Behaviour b, string name, object value)
		{
			if (!(b is MonoBehaviour)) return;
			MethodInfo m = Pick(b.GetType(), name, value, true);
			if (m != null) Invoke(b, m, value);
		}

		internal static IEnumerator CallForEnumerator(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = Pick(mb.GetType(), name, value, value != null);
			return m == null ? null : Invoke(mb, m, value) as IEnumerator;
		}

		// direction 0: the object; 1: the object and its parents; -1: the object and its active children.
		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options, int direction)
		{
			List<GameObject> targets = new List<GameObject>();
			if (direction >= 0) for (Transform t = go.transform; t != null; t = direction == 0 ? null : t.parent) targets.Add(t.gameObject);
			else { targets.Add(go); for (int i = 0; i < targets.Count; i++) foreach (Transform c in targets[i].transform.mChildren) if (c.gameObject.mActive) targets.Add(c.gameObject); }
			bool found = false;
			foreach (GameObject target in targets)
				foreach (Component c in target.mComponents.ToArray())
				{
					if (!(c is MonoBehaviour) || c.mDestroyed) continue;
					MethodInfo m = Pick(c.GetType(), name, value, hasValue);
					if (m == null) continue;
					found = true;
					Invoke(c, m, value);
				}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// An animation event passes the parameter its receiver takes.
		internal static void SendAnimationEvent(GameObject go, AnimationEvent e)
		{
			foreach (Component c in go.mComponents.ToArray())
			{
				if (!(c is MonoBehaviour) || c.mDestroyed) continue;
				foreach (MethodInfo m in Methods(c.GetType(), e.functionName))
				{
					ParameterInfo[] p = m.GetParameters();
					Type t = p.Length == 0 ? null : p[0].ParameterType;
					object v = t == null ? null : t == typeof(string) ? e.stringParameter : t == typeof(float) ? (object)e.floatParameter
						: t == typeof(int) ? (object)e.intParameter : t == typeof(AnimationEvent) ? e : (object)e.objectReferenceParameter;
					Invoke(c, m, v);
					break;
				}
			}
		}

		static void ForEach(string message)
		{
			foreach (GameObject go in sObjects.ToArray())
			{
				if (go.mDestroyed || !go.mActive) continue;
				foreach (Component c in go.mComponents.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.mDestroyed && mb.enabled && mb.mStarted && go.mActive) Call(mb, message);
				}
			}
		}

		internal static void SendToAll(string message, object value, bool hasValue)
		{
			foreach (GameObject go in sObjects.ToArray())
				if (!go.mDestroyed && go.mActive)
					foreach (Component c in go.mComponents.ToArray())
						if (c is MonoBehaviour && !c.mDestroyed)
						{
							if (hasValue) Call((Behaviour)c, message, value);
							else Call((Behaviour)c, message);
						}
		}

		static void RunStarts()
		{
			for (int i = 0; i < sStartQueue.Count; i++)
			{
				Behaviour b = sStartQueue[i];
				if (b.mDestroyed || b.mStarted) { sStartQueue.RemoveAt(i--); continue; }
				if (!b.enabled || !b.mGameObject.mActive) continue;
				sStartQueue.RemoveAt(i--);
				b.mStarted = true;
				Call(b, "Start");
			}
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.mGameObject.mActive)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { mRoutine = routine, mOwner = owner, mName = name };
			Step(co);
			if (!co.mDone) sCoroutines.Add(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			object current;
			try
			{
				if (!co.mRoutine.MoveNext()) { co.mDone = true; return; }
				current = co.mRoutine.Current;
			}
			catch (Exception e) { Debug.LogException(e); co.mDone = true; return; }
			co.mWait = current;
			co.mWaitFrame = Time.frameCount;
			if (current is WaitForSeconds) co.mWaitUntil = Time.time + ((WaitForSeconds)current).mSeconds;
			else if (current is IEnumerator) co.mWait = StartCoroutine(co.mOwner, (IEnumerator)current, null);
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.mWait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is Coroutine) return ((Coroutine)w).mDone;
			if (Time.frameCount <= co.mWaitFrame) return false;
			if (w is WaitForSeconds) return Time.time >= co.mWaitUntil;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in sCoroutines.ToArray())
			{
				if (co.mDone) continue;
				if (!co.mOwner || !co.mOwner.mGameObject || !co.mOwner.mGameObject.mActive) { co.mDone = true; continue; }
				if (Ready(co, endOfFrame)) Step(co);
			}
			// A parent whose nested coroutine ended in this pass goes on in the same frame.
			for (bool again = !endOfFrame; again;)
			{
				again = false;
				foreach (Coroutine co in sCoroutines.ToArray())
					if (!co.mDone && co.mWait is Coroutine && ((Coroutine)co.mWait).mDone && co.mOwner && co.mOwner.mGameObject.mActive) { Step(co); again = true; }
			}
			sCoroutines.RemoveAll(c => c.mDone);
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in sCoroutines)
				if (co.mOwner == owner && (name == null || co.mName == name)) co.mDone = true;
		}

		internal static IEnumerator InvokeLater(MonoBehaviour mb, string name, float time, float repeat)
		{
			yield return new WaitForSeconds(time);
			do
			{
				Call(mb, name);
				if (repeat >= 0) yield return new WaitForSeconds(repeat);
			} while (repeat >= 0);
		}

		// ---- clone ----
		internal static Object Clone(Object original, Transform parent)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (!(original is GameObject) && !(original is Component))
			{
				Object copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root;
			BeginDefer();
			try
			{
				root = CloneTree(src, parent, map);
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					if (!(pair.Key is Component)) continue;
					CopyFields(pair.Key, pair.Value, map);
					((Component)pair.Value).OnCloned();
				}
				root.name = src.name + "(Clone)";
				if (src.transform.parent != null && parent == null)
				{
					root.transform.localPosition = src.transform.position;
					root.transform.localRotation = src.transform.rotation;
					root.transform.localScale = src.transform.lossyScale;
				}
			}
			finally { EndDefer(); }
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name);
			dst.layer = src.layer;
			dst.tag = src.tag;
			dst.mActive = src.mActive;
			dst.transform.SetParentLocal(parent);
			map[src] = dst;
			map[src.transform] = dst.transform;
			foreach (Component c in src.mComponents)
				if (!(c is Transform)) map[c] = AddComponentRaw(dst, c.GetType());
			foreach (Transform child in src.transform.mChildren) CloneTree(child.gameObject, dst.transform, map);
			return dst;
		}

		// Engine components copy all their data; game scripts copy their public and [SerializeField] fields (not private ones), as Unity does.
		static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(kDeclared))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!engine && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Serializable(f.FieldType))) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}

		// The kinds Unity serializes: values, strings, engine objects, arrays and List<> of them, [Serializable] classes of the game.
		static bool Serializable(Type t)
		{
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsClass && !t.IsAbstract && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if ((object)o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Array a = v as Array;
			if (a != null)
			{
				Array c = (Array)a.Clone();
				if (typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
					for (int i = 0; i < c.Length; i++) c.SetValue(CopyValue(c.GetValue(i), map), i);
				return c;
			}
			if (v is IList && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList c = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) c.Add(CopyValue(e, map));
				return c;
			}
			return v;
		}

		// ---- destroy ----
		internal static void QueueDestroy(Object o, float at) { sDestroyQueue.Add(new KeyValuePair<Object, float>(o, at)); }

		internal static void DestroyNow(Object o)
		{
			if (o.mDestroyed) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.Children()) DestroyNow(child.gameObject);
				foreach (Component c in go.mComponents.ToArray()) DestroyComponent(c);
				go.mDestroyed = true;
				go.transform.SetParentLocal(null);
				return;
			}
			if (o is Transform) { Debug.LogError("Can't destroy Transform component of '" + o.name + "'."); return; }
			if (o is Component) { DestroyComponent((Component)o); ((Component)o).mGameObject.mComponents.Remove((Component)o); return; }
			o.mDestroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.mDestroyed) return;
			Behaviour b = c as Behaviour;
			if (b != null)
			{
				Deactivate(b);
				if (b.mAwoken) Call(b, "OnDestroy");
			}
			c.mDestroyed = true;
		}

		static void ProcessDestroys()
		{
			if (sDestroyQueue.Count == 0) return;
			List<KeyValuePair<Object, float>> due = sDestroyQueue.FindAll(p => p.Value <= Time.time);
			sDestroyQueue.RemoveAll(p => p.Value <= Time.time);
			foreach (KeyValuePair<Object, float> p in due) DestroyNow(p.Key);
		}

		// ---- levels ----
		internal static AsyncOperation QueueLoad(string name, bool additive)
		{
			AsyncOperation op = new AsyncOperation();
			sPendingLoads.Add(new KeyValuePair<string, KeyValuePair<bool, AsyncOperation>>(name, new KeyValuePair<bool, AsyncOperation>(additive, op)));
			return op;
		}

		internal static void LoadLevelNow(string name, bool additive, bool sendLoaded)
		{
			Action build;
			int index = Host.SceneIndex(name, out build);
			if (build == null)
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!additive)
			{
				foreach (GameObject go in sObjects.ToArray())
					if (!go.mDestroyed && go.transform.parent == null && !go.mDontDestroy) DestroyNow(go);
				sObjects.RemoveAll(g => g.mDestroyed);
				Resources.UnloadUnheld(sObjects);
				Application.sLoadedLevel = index;
				Application.sLoadedLevelName = name;
			}
			BeginDefer();
			try { build(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { EndDefer(); }
			if (sendLoaded) SendToAll("OnLevelWasLoaded", index, true);
		}

		// ---- the frame ----
		internal static void Frame()
		{
			Time.BeginFrame();
			Input.BeginFrame();
			RunStarts();
			ForEach("FixedUpdate");
			RunStarts();
			ForEach("Update");
			RunCoroutines(false);
			foreach (GameObject go in sObjects.ToArray())
				if (!go.mDestroyed && go.mActive)
					foreach (Component c in go.mComponents.ToArray())
						if (c is Animation && ((Animation)c).enabled) ((Animation)c).Tick(Time.deltaTime);
			ForEach("LateUpdate");
			Event.BeginGUI();
			ForEach("OnGUI");
			RunCoroutines(true);
			ProcessDestroys();
			foreach (KeyValuePair<string, KeyValuePair<bool, AsyncOperation>> load in sPendingLoads.ToArray())
			{
				sPendingLoads.Remove(load);
				LoadLevelNow(load.Key, load.Value.Key, true);
				if (load.Value.Value != null) load.Value.Value.mDone = true;
			}
			sObjects.RemoveAll(g => g.mDestroyed);
			if (sQuitRequested)
			{
				SendToAll("OnApplicationQuit", null, false);
				Host.HasQuit = true;
			}
		}
	}
}
