// Stand-in for the Unity player loop: object registry, message methods in Unity's order, coroutines, Invoke,
// Instantiate/Destroy, scene loading by index. The host drives it: set SceneLoader, then call LoadLevelNow and Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		/// <summary>Builds the root objects of scene N (outside the scene; the player adds them), or null if there is no such scene.</summary>
		public static Func<int, List<GameObject>> SceneLoader;

		static readonly List<GameObject> s_Roots = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeCall> s_Invokes = new List<InvokeCall>();
		static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
		static readonly List<LevelLoad> s_Loads = new List<LevelLoad>();
		internal static readonly List<Animation> s_Animations = new List<Animation>();
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		static readonly Dictionary<string, Type> s_ComponentTypes = new Dictionary<string, Type>();

		class InvokeCall { public MonoBehaviour owner; public string method; public float time; public float rate; }
		class LevelLoad { public int index; public bool additive; public AsyncOperation op; }

		internal static bool QuitRequested;

		// ---- frames ----

		/// <summary>Runs one frame: Start, Update, Invoke, coroutines, animations, LateUpdate, destroys, level loads.</summary>
		public static void Frame()
		{
			// Unlike Unity's frame, there is no FixedUpdate, physics or OnGUI step; Start, Update
			// and LateUpdate are the only messages sent each frame to the scripts.
			Time.Advance();
			Input.NextFrame();
			AndroidJNI.DeliverQueued();
			RunStarts();
			CallAll("Update");
			RunInvokes();
			ResumeCoroutines();
			TickAnimations();
			RunStarts();
			CallAll("LateUpdate");
			RunDestroys();
			RunLoads();
		}

		/// <summary>Loads scene N now (as at the end of a frame), destroying what is not kept.</summary>
		public static void LoadLevelNow(int index)
		{
			LoadNow(index, false);
			RunDestroys();
		}

		/// <summary>Destroys every object (kept ones too) and forgets all pending work; time starts again.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_Roots.ToArray()) DestroyNow(go);
			s_Roots.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_Destroys.Clear();
			s_Loads.Clear();
			s_Animations.Clear();
			QuitRequested = false;
			Time.ResetClock();
			Resources.ClearCache();
		}

		/// <summary>Sends OnApplicationQuit and saves PlayerPrefs, as the player does when it stops.</summary>
		public static void Shutdown()
		{
			// Only OnApplicationQuit is sent and nothing is destroyed; when Unity's player stops
			// it goes on to disable and destroy every object, sending OnDisable and OnDestroy.
			foreach (MonoBehaviour b in s_Behaviours.ToArray()) CallMessage(b, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
			{
				if (b.m_Destroyed || b.m_Started || !b.m_EnabledState) continue;
				b.m_Started = true;
				CallMessage(b, "Start");
			}
		}

		static void CallAll(string message)
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
				if (!b.m_Destroyed && b.m_Started && b.m_EnabledState) CallMessage(b, message);
		}

		// ---- registry ----

		internal static void AddRoot(GameObject go) { if (!s_Roots.Contains(go)) s_Roots.Add(go); }

		internal static void RemoveRoot(GameObject go) { s_Roots.Remove(go); }

		internal static List<GameObject> Roots() { return new List<GameObject>(s_Roots); }

		internal static List<GameObject> AllSceneObjects()
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject root in s_Roots.ToArray()) AddTree(root.m_Transform, all);
			return all;
		}

		internal static List<GameObject> Subtree(GameObject go)
		{
			List<GameObject> all = new List<GameObject>();
			AddTree(go.m_Transform, all);
			return all;
		}

		static void AddTree(Transform t, List<GameObject> all)
		{
			all.Add(t.m_GameObject);
			foreach (Transform c in t.m_Children.ToArray()) AddTree(c, all);
		}

		internal static void MarkInScene(Transform t, bool inScene)
		{
			t.m_GameObject.m_InScene = inScene;
			foreach (Transform c in t.m_Children) MarkInScene(c, inScene);
		}

		/// <summary>Brings the message methods of a subtree in line with its active state: Awake/OnEnable when it comes alive, OnDisable when it goes.</summary>
		internal static void Refresh(GameObject go)
		{
			if (go.m_Destroyed) return;
			foreach (GameObject g in Subtree(go)) Sync(g);
		}

		static void Sync(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c.m_Destroyed || go.m_Destroyed || c.m_Awaking) continue;
				bool active = go.activeInHierarchy;
				if (active && !c.m_Awoken)
				{
					c.m_Awoken = true;
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null)
					{
						s_Behaviours.Add(mb);
						mb.m_Awaking = true;
						CallMessage(mb, "Awake");
						mb.m_Awaking = false;
						if (c.m_Destroyed || go.m_Destroyed) continue;
						active = go.activeInHierarchy;
					}
				}
				Behaviour b = c as Behaviour;
				if (b == null) continue;
				bool on = active && b.enabled;
				if (on && !b.m_EnabledState)
				{
					b.m_EnabledState = true;
					if (b is MonoBehaviour) CallMessage((MonoBehaviour)b, "OnEnable");
					else b.EngineEnable();
				}
				else if (!on && b.m_EnabledState)
				{
					b.m_EnabledState = false;
					if (b is MonoBehaviour) CallMessage((MonoBehaviour)b, "OnDisable");
					else b.EngineDisable();
				}
				if (!active && b is MonoBehaviour) StopCoroutines((MonoBehaviour)b, null, null);
			}
		}

		// ---- messages ----

		static MethodInfo FindMethod(Type type, string name, int argCount, Type argType)
		{
			string key = type.FullName + ":" + name + ":" + argCount + ":" + (argType != null ? argType.FullName : "");
			MethodInfo found;
			lock (s_Methods)
				if (s_Methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length != argCount) continue;
					if (argCount == 1 && argType != null && !ps[0].ParameterType.IsAssignableFrom(argType)) continue;
					if (argCount == 1 && argType == null && ps[0].ParameterType.IsValueType) continue;
					found = m;
					break;
				}
			}
			lock (s_Methods) s_Methods[key] = found;
			return found;
		}

		/// <summary>Calls a message method (any access level) if the script has it; an IEnumerator result runs as a coroutine.</summary>
		internal static bool CallMessage(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), name, args.Length, args.Length == 1 && args[0] != null ? args[0].GetType() : null);
			if (m == null) return false;
			Invoke(b, m, args);
			return true;
		}

		static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try
			{
				IEnumerator routine = m.Invoke(b, args) as IEnumerator;
				if (routine != null) StartCoroutine(b, routine, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
		}

		/// <summary>SendMessage on one object: every script with the method gets it; false when none has it.</summary>
		internal static bool Send(GameObject go, string name, object value)
		{
			if (!go.activeInHierarchy) return false;
			bool got = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.m_Destroyed) continue;
				if (value != null && CallMessage(b, name, value)) got = true;
				else if (CallMessage(b, name)) got = true;
				else if (value == null && CallMessage(b, name, new object[] { null })) got = true;
			}
			return got;
		}

		internal static IEnumerator CallForRoutine(MonoBehaviour b, string name)
		{
			MethodInfo m = FindMethod(b.GetType(), name, 0, null);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + name + "' couldn't be started!");
				return null;
			}
			try
			{
				return m.Invoke(b, null) as IEnumerator;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour b, string method, float time, float rate)
		{
			s_Invokes.Add(new InvokeCall { owner = b, method = method, time = Time.time + time, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour b, string method)
		{
			s_Invokes.RemoveAll(i => ReferenceEquals(i.owner, b) && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour b, string method)
		{
			return s_Invokes.Exists(i => ReferenceEquals(i.owner, b) && i.method == method);
		}

		static void RunInvokes()
		{
			foreach (InvokeCall call in s_Invokes.ToArray())
			{
				if (!s_Invokes.Contains(call) || call.time > Time.time) continue;
				if (call.owner.m_Destroyed) { s_Invokes.Remove(call); continue; }
				if (call.rate > 0f) call.time += call.rate;
				else s_Invokes.Remove(call);
				if (!CallMessage(call.owner, call.method))
				{
					s_Invokes.Remove(call);
					Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.method + " couldn't be called.");
				}
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine, m_Method = method };
			if (routine == null) { co.m_Done = true; return co; }
			if (!owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				co.m_Done = true;
				return co;
			}
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string method, IEnumerator routine)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (!ReferenceEquals(co.m_Owner, owner)) continue;
				if (method != null && co.m_Method != method) continue;
				if (routine != null && co.m_Routine != routine) continue;
				co.m_Done = true;
				s_Coroutines.Remove(co);
			}
		}

		static void Step(Coroutine co)
		{
			if (co.m_Done) return;
			if (co.m_Owner.m_Destroyed) { co.m_Done = true; s_Coroutines.Remove(co); return; }
			bool more;
			try
			{
				more = co.m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (co.m_Done) return;
			if (!more)
			{
				co.m_Done = true;
				s_Coroutines.Remove(co);
				foreach (Coroutine waiter in co.m_Waiters.ToArray()) { waiter.m_Wait = null; Step(waiter); }
				return;
			}
			object y = co.m_Routine.Current;
			co.m_WaitFrame = Time.frameCount;
			IEnumerator nested = y as IEnumerator;
			if (nested != null) y = StartCoroutine(co.m_Owner, nested, null);
			WaitForSeconds wait = y as WaitForSeconds;
			if (wait != null) co.m_WaitTime = Time.time + wait.m_Seconds;
			Coroutine child = y as Coroutine;
			if (child != null)
			{
				if (child.m_Done) y = null;
				else child.m_Waiters.Add(co);
			}
			co.m_Wait = y;
		}

		static void ResumeCoroutines()
		{
			int frame = Time.frameCount;
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done) continue;
				object y = co.m_Wait;
				if (y is Coroutine) continue;
				bool go;
				if (frame <= co.m_WaitFrame) go = false;
				else if (y is WaitForSeconds) go = Time.time >= co.m_WaitTime;
				else if (y is AsyncOperation) go = ((AsyncOperation)y).isDone;
				else if (y is WWW) go = ((WWW)y).isDone;
				else go = true;
				if (go) Step(co);
			}
		}

		static void TickAnimations()
		{
			foreach (Animation a in s_Animations.ToArray())
			{
				if (a.m_Destroyed) { s_Animations.Remove(a); continue; }
				if (a.enabled && a.m_GameObject.activeInHierarchy && !a.Tick(Time.deltaTime)) s_Animations.Remove(a);
			}
		}

		// ---- destroy ----

		internal static void ScheduleDestroy(Object obj, float t)
		{
			s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, float> d in s_Destroys.ToArray())
			{
				if (d.Value > Time.time) continue;
				s_Destroys.Remove(d);
				DestroyNow(d.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null) { DestroyTree(go); return; }
			Component c = obj as Component;
			if (c == null) { obj.m_Destroyed = true; return; }
			if (c is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			Kill(c);
			Finish(c);
			if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
		}

		static void DestroyTree(GameObject go)
		{
			if (go.m_Dying) return;
			List<GameObject> all = Subtree(go);
			foreach (GameObject g in all) g.m_Dying = true;
			foreach (GameObject g in all)
				foreach (Component c in g.m_Components.ToArray()) Kill(c);
			Transform t = go.m_Transform;
			if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
			t.m_Parent = null;
			s_Roots.Remove(go);
			foreach (GameObject g in all)
			{
				foreach (Component c in g.m_Components) Finish(c);
				g.m_Destroyed = true;
			}
		}

		static void Kill(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.m_EnabledState)
			{
				b.m_EnabledState = false;
				if (b is MonoBehaviour) CallMessage((MonoBehaviour)b, "OnDisable");
				else b.EngineDisable();
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.m_Awoken) CallMessage(mb, "OnDestroy");
		}

		static void Finish(Component c)
		{
			c.m_Destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			s_Behaviours.Remove(mb);
			StopCoroutines(mb, null, null);
			CancelInvoke(mb, null);
		}

		// ---- Instantiate ----

		internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (!original)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject src = original as GameObject;
			if (src == null && original is Component) src = ((Component)original).m_GameObject;
			if (src == null)
			{
				Object copy = original.CloneAsset();
				copy.m_Name = original.m_Name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(src, map, pairs);
			foreach (KeyValuePair<Component, Component> p in pairs) Serializer.CopyFields(p.Key, p.Value, map);
			root.m_Name = src.m_Name + "(Clone)";
			root.m_Transform.position = place ? position : src.m_Transform.position;
			root.m_Transform.rotation = place ? rotation : src.m_Transform.rotation;
			MarkInScene(root.m_Transform, true);
			AddRoot(root);
			Refresh(root);
			return original is Component ? map[original] : root;
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.m_Name, false);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			foreach (Component c in src.m_Components)
			{
				if (c.m_Destroyed) continue;
				Component copy = c is Transform ? go.m_Transform : (Component)Activator.CreateInstance(c.GetType(), true);
				if (!(c is Transform)) { copy.m_GameObject = go; go.m_Components.Add(copy); }
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in src.m_Transform.m_Children)
			{
				GameObject cc = CloneTree(child.m_GameObject, map, pairs);
				cc.m_Transform.m_Parent = go.m_Transform;
				go.m_Transform.m_Children.Add(cc.m_Transform);
			}
			return go;
		}

		// ---- scenes ----

		internal static AsyncOperation LoadLevel(int index, bool additive)
		{
			LevelLoad load = new LevelLoad { index = index, additive = additive, op = new AsyncOperation() };
			s_Loads.Add(load);
			return load.op;
		}

		static void RunLoads()
		{
			foreach (LevelLoad load in s_Loads.ToArray())
			{
				s_Loads.Remove(load);
				LoadNow(load.index, load.additive);
				load.op.m_Done = true;
			}
		}

		static void LoadNow(int index, bool additive)
		{
			List<GameObject> roots = SceneLoader != null ? SceneLoader(index) : null;
			if (roots == null)
			{
				Debug.LogError("Level '" + index + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!additive)
			{
				foreach (GameObject go in s_Roots.ToArray())
					if (!go.m_KeepOnLoad) DestroyNow(go);
				Application.m_LoadedLevel = index;
			}
			foreach (GameObject go in roots)
			{
				MarkInScene(go.m_Transform, true);
				AddRoot(go);
			}
			foreach (GameObject go in roots) Refresh(go);
			if (!additive)
				foreach (MonoBehaviour b in s_Behaviours.ToArray())
					if (!b.m_Destroyed) CallMessage(b, "OnLevelWasLoaded", index);
		}

		// ---- component types by name ----

		/// <summary>A component type by simple name: global namespace first, then UnityEngine, then any other; null if none.</summary>
		public static Type FindComponentType(string name)
		{
			lock (s_ComponentTypes)
			{
				Type found;
				if (s_ComponentTypes.TryGetValue(name, out found) && found != null) return found;
				int best = 99;
				foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
				{
					string an = asm.GetName().Name;
					if (asm.IsDynamic || an.StartsWith("System") || an.StartsWith("Microsoft") || an == "netstandard" || an == "mscorlib") continue;
					Type[] types;
					try { types = asm.GetTypes(); }
					catch (ReflectionTypeLoadException e) { types = e.Types; }
					foreach (Type t in types)
					{
						if (t == null || t.Name != name || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t.IsGenericTypeDefinition) continue;
						int rank = string.IsNullOrEmpty(t.Namespace) ? 0 : t.Namespace == "UnityEngine" ? 1 : 2;
						if (rank < best) { best = rank; found = t; }
					}
				}
				s_ComponentTypes[name] = found;
				return found;
			}
		}
	}
}
