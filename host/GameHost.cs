// The engine player's part for the game: the scene table (host/Scenes/<index>.scene), real-time frame pacing, and the commands.
// API (tests use it as Program does): GameHost.Start(scene) or Start() (scene 0 if Zalvolio_Logo is built, else 10), RunFrames(n),
// Click(path) (a tap over one frame), Key(name), TypeText(path, text), Show(path) -> the screen as text, Find(path); Quit() at the end. Setting GAME_FAST=1: no pacing (a frame waits for the server's answer instead).
// A path is names separated by '/'; "Name#2" is the second object of that name at its level, "Name#3" the third.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;

public static class GameHost
{
	const double FrameSeconds = 1.0 / 30.0;
	static readonly Stopwatch s_Clock = new Stopwatch();
	static double s_NextFrame;

	/// <summary>Frames run as fast as they can, each once the server's answer the game waits on is in (setting GAME_FAST=1), else about 30 a second so the network can answer.</summary>
	public static bool Fast { get; set; } = Environment.GetEnvironmentVariable("GAME_FAST") == "1";

	public static int FirstScene
	{
		get { return Player.FindComponentType("Zalvolio_Logo") != null ? 0 : 10; }
	}

	/// <summary>host/Scenes beside the running assembly, or else the first one found walking up from the current directory.</summary>
	static string ScenesFolder
	{
		get
		{
			string here = Path.Combine(AppContext.BaseDirectory, "host", "Scenes");
			if (Directory.Exists(here)) return here;
			for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
			{
				string p = Path.Combine(d.FullName, "host", "Scenes");
				if (Directory.Exists(p)) return p;
			}
			return here;
		}
	}

	static List<GameObject> LoadScene(int index)
	{
		string file = Path.Combine(ScenesFolder, index + ".scene");
		if (!File.Exists(file)) return null;
		// a scene file holding only "= N" has the same roots as scene N
		string text = File.ReadAllText(file).Trim();
		int same;
		return text.StartsWith("=") && int.TryParse(text.Substring(1), out same) ? LoadScene(same) : PrefabFile.BuildScene(file);
	}

	public static void Start() { Start(FirstScene); }

	/// <summary>Starts afresh, as a new launch of the program: the game's static state as a new process has it, no
	/// objects, time 0, PlayerPrefs read again from the data folder; then scene N loaded.</summary>
	public static void Start(int scene)
	{
		ResetStatics();
		Player.Reset();
		PlayerPrefs.Reload();
		Player.SceneLoader = LoadScene;
		Player.LoadLevelNow(scene);
		s_Clock.Restart();
		s_NextFrame = 0;
	}

	static Dictionary<FieldInfo, object> s_InitialStatics;

	/// <summary>The statics are noted as the program loads, before any of the game's code has run.</summary>
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void NoteInitialStatics() { ResetStatics(); }

	/// <summary>
	/// The static fields of the game's classes (not the engine's, not the host's) back to the values a new process
	/// starts with: the first start keeps a copy of them, each later start puts a new copy of that back.
	/// </summary>
	static void ResetStatics()
	{
		if (s_InitialStatics != null)
		{
			foreach (KeyValuePair<FieldInfo, object> kv in s_InitialStatics)
			{
				object fresh = Copy(kv.Value, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
				if (!kv.Key.IsInitOnly) kv.Key.SetValue(null, fresh);
				else if (fresh != null && !fresh.GetType().IsValueType) CopyFields(fresh, kv.Key.GetValue(null));
			}
			return;
		}
		s_InitialStatics = new Dictionary<FieldInfo, object>();
		Assembly game = typeof(GameHost).Assembly;
		HashSet<Type> types = new HashSet<Type>();
		foreach (Type t in game.GetTypes())
		{
			if (t.Namespace == "UnityEngine" || t == typeof(GameHost) || t.Name.Contains("<")) continue;
			if (!t.ContainsGenericParameters) types.Add(t);
			for (Type b = t.BaseType; b != null; b = b.BaseType)
				if (b.IsConstructedGenericType && !b.ContainsGenericParameters && b.Assembly == game) types.Add(b);
		}
		foreach (Type t in types)
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral) s_InitialStatics[f] = Copy(f.GetValue(null), new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
		}
	}

	/// <summary>A deep copy of plain data; engine objects, types, delegates and strings are shared.</summary>
	static object Copy(object v, Dictionary<object, object> done)
	{
		if (v == null || v is string || v is Type || v is Delegate || v is Object || v is Pointer || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
		object copy;
		if (done.TryGetValue(v, out copy)) return copy;
		Array a = v as Array;
		if (a != null)
		{
			Array c = (Array)a.Clone();
			done[v] = c;
			if (!a.GetType().GetElementType().IsPrimitive)
				for (int i = 0; i < a.Length; i++) c.SetValue(Copy(a.GetValue(i), done), i);
			return c;
		}
		copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType());
		done[v] = copy;
		for (Type t = v.GetType(); t != null; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				f.SetValue(copy, Copy(f.GetValue(v), done));
		return copy;
	}

	/// <summary>A read-only static's own object given the fields (or items) of a fresh copy.</summary>
	static void CopyFields(object from, object to)
	{
		if (to == null) return;
		Array a = to as Array;
		if (a != null)
		{
			Array.Copy((Array)from, a, Math.Min(a.Length, ((Array)from).Length));
			return;
		}
		for (Type t = to.GetType(); t != null; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				f.SetValue(to, f.GetValue(from));
	}

	/// <summary>Runs n frames (fewer if the game quits).</summary>
	public static void RunFrames(int n)
	{
		for (int i = 0; i < n && !Player.QuitRequested; i++)
		{
			if (!Fast)
			{
				double now = s_Clock.Elapsed.TotalSeconds;
				if (s_NextFrame > now) Thread.Sleep(TimeSpan.FromSeconds(s_NextFrame - now));
				s_NextFrame = Math.Max(s_NextFrame, now) + FrameSeconds;
			}
			else AwaitServer();
			Player.Frame();
		}
	}

	static bool s_GaveUp;

	/// <summary>
	/// What a fast frame waits for instead of the clock, so that the game's time does not run ahead of the server: while
	/// the game waits on the server and nothing has come. A server silent for a minute is not waited for again until
	/// something comes or the game waits no more.
	/// </summary>
	public static void AwaitServer()
	{
		Stopwatch waited = Stopwatch.StartNew();
		while (AwaitingServer && !ServerMoved())
		{
			if (s_GaveUp || waited.Elapsed.TotalSeconds > 60) { s_GaveUp = true; return; }
			Thread.Sleep(1);
		}
		s_GaveUp = false;
	}

	const BindingFlags Own = BindingFlags.Instance | BindingFlags.NonPublic;

	static TConndSocket Connection()
	{
		return (TConndSocket)typeof(Network).GetField("m_Socket", Own).GetValue(Network.Instance);
	}

	/// <summary>The game waits on the server: its connection is being made, or a request of it is unanswered.</summary>
	public static bool AwaitingServer
	{
		get
		{
			SocketState state = Connection().State;
			return state == SocketState.StateConnecting || state == SocketState.StateConnected
				&& ((System.Collections.ICollection)typeof(Network).GetField("m_Pending", Own).GetValue(Network.Instance)).Count > 0;
		}
	}

	/// <summary>The connect attempt has ended, or something has come in.</summary>
	static bool ServerMoved()
	{
		TConndSocket conn = Connection();
		if (conn.State == SocketState.StateConnecting) return ((IAsyncResult)typeof(TConndSocket).GetField("m_Connect", Own).GetValue(conn)).IsCompleted;
		return ((System.Net.Sockets.Socket)typeof(TConndSocket).GetField("m_Socket", Own).GetValue(conn)).Poll(0, System.Net.Sockets.SelectMode.SelectRead);
	}

	public static bool QuitRequested { get { return Player.QuitRequested; } }

	/// <summary>Sends OnApplicationQuit and saves PlayerPrefs.</summary>
	public static void Quit() { Player.Shutdown(); }

	/// <summary>The object at a hierarchy path "Root/Child#2/...", active or not; null if none.</summary>
	public static GameObject Find(string path)
	{
		string[] parts = path.Trim('/').Split('/');
		string name;
		int nth = Nth(parts[0], out name), seen = 0;
		foreach (GameObject root in Player.Roots())
		{
			if (root.name != name || (nth > 0 && ++seen != nth)) continue;
			Transform t = root.transform;
			for (int i = 1; i < parts.Length && t != null; i++) t = Child(t, parts[i]);
			if (t != null) return t.gameObject;
		}
		return null;
	}

	/// <summary>"Name#N" gives Name and N (from 1); a plain name gives itself and 0.</summary>
	static int Nth(string part, out string name)
	{
		int cut = part.LastIndexOf('#'), n;
		name = part;
		if (cut <= 0 || !int.TryParse(part.Substring(cut + 1), out n) || n < 1) return 0;
		name = part.Substring(0, cut);
		return n;
	}

	static Transform Child(Transform parent, string part)
	{
		string name;
		int n = Math.Max(Nth(part, out name), 1);
		foreach (Transform c in parent)
			if (c.name == name && --n == 0) return c;
		return null;
	}

	/// <summary>
	/// An NGUI tap on an active object as a finger makes it: UICamera.Press(go), one frame run with the press held,
	/// then UICamera.Release(go) (when NGUI is built; else OnPress(true), OnPress(false), OnClick at once).
	/// </summary>
	public static bool Click(string path)
	{
		GameObject go = Find(path);
		if (go == null || !go.activeInHierarchy) return false;
		Type camera = Player.FindComponentType("UICamera");
		if (camera != null)
		{
			try
			{
				if ((bool)camera.GetMethod("Press").Invoke(null, new object[] { go }))
				{
					RunFrames(1);
					camera.GetMethod("Release").Invoke(null, new object[] { go });
				}
			}
			catch (TargetInvocationException e) { UnityEngine.Debug.LogException(e.InnerException ?? e); }
			return true;
		}
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}

	/// <summary>Holds a key (a KeyCode name) down for the next frame.</summary>
	public static bool Key(string name)
	{
		KeyCode key;
		if (!Enum.TryParse(name, true, out key)) return false;
		// an open web page takes the back key before the game sees it
		if (key == KeyCode.Escape && Android.SSGamePluginManager.BackKey()) return true;
		Input.PressKey(key);
		return true;
	}

	/// <summary>Sets the text of the UIInput on the object at path, or picks that item of its UIPopupList.</summary>
	public static bool TypeText(string path, string text)
	{
		GameObject go = Find(path);
		Component input = go != null ? go.GetComponent("UIInput") : null;
		Component list = go != null ? go.GetComponent("UIPopupList") : null;
		return input != null ? SetMember(input, "text", text) : list != null && SetMember(list, "selection", text);
	}

	/// <summary>
	/// What is on the screen: the web page over the game if one is open, then the active hierarchy below path (or all
	/// roots), indented: names (the second and later of a name with "#N"), enabled labels' text and sprites' names.
	/// </summary>
	public static string Show(string path = null)
	{
		StringBuilder sb = new StringBuilder();
		if (string.IsNullOrEmpty(path))
		{
			if (Android.SSGamePluginManager.WebPage != null) sb.Append("web page: ").Append(Android.SSGamePluginManager.WebPage).Append('\n');
			List<Transform> roots = new List<Transform>();
			foreach (GameObject root in Player.Roots()) roots.Add(root.transform);
			PrintLevel(roots, 0, sb);
		}
		else
		{
			GameObject go = Find(path);
			if (go == null) sb.Append("no object at ").Append(path).Append('\n');
			else Print(go.transform, "", 0, sb);
		}
		return sb.ToString();
	}

	static void PrintLevel(System.Collections.IEnumerable level, int depth, StringBuilder sb)
	{
		Dictionary<string, int> seen = new Dictionary<string, int>();
		foreach (Transform t in level)
		{
			int n;
			seen.TryGetValue(t.name, out n);
			seen[t.name] = ++n;
			Print(t, n > 1 ? "#" + n : "", depth, sb);
		}
	}

	static void Print(Transform t, string nth, int depth, StringBuilder sb)
	{
		if (!t.gameObject.activeInHierarchy) return;
		sb.Append(' ', depth * 2).Append(t.name).Append(nth);
		foreach (Component c in t.GetComponents<Component>())
		{
			Behaviour b = c as Behaviour;
			if (b != null && !b.enabled) continue;
			string kind = c.GetType().Name;
			if (kind == "UILabel") sb.Append("  \"").Append(GetMember(c, "text")).Append('"');
			else if (kind == "UISprite" || kind == "UISlicedSprite" || kind == "UIFilledSprite") sb.Append("  [").Append(GetMember(c, "spriteName")).Append(']');
		}
		sb.Append('\n');
		PrintLevel(t, depth + 1, sb);
	}

	static object GetMember(object o, string name)
	{
		PropertyInfo p = o.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		if (p != null) return p.GetValue(o);
		FieldInfo f = o.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		return f != null ? f.GetValue(o) : null;
	}

	static bool SetMember(object o, string name, object value)
	{
		PropertyInfo p = o.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		if (p != null && p.CanWrite) { p.SetValue(o, value); return true; }
		FieldInfo f = o.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		if (f != null) { f.SetValue(o, value); return true; }
		return false;
	}
}
