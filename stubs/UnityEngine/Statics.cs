// Stand-in for Unity's Time, Input, Touch, Screen, PlayerPrefs, Application, Debug, SystemInfo, RenderSettings, Physics.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class Time
	{
		const float Step = 1f / 30f;
		static float s_Time;
		static int s_Frame;
		static float s_Scale = 1f;
		static double s_FrameClock;

		/// <summary>A fixed step of 1/30 s a frame, scaled by timeScale.</summary>
		public static float deltaTime { get { return Step * s_Scale; } }
		public static float time { get { return s_Time; } }
		public static int frameCount { get { return s_Frame; } }

		/// <summary>Advances with the frames, 1/30 s each whatever timeScale is (the host's pacing keeps it in line with the wall clock).</summary>
		public static float realtimeSinceStartup { get { return (float)s_FrameClock; } }

		public static float timeScale
		{
			get { return s_Scale; }
			set { s_Scale = Math.Max(0f, value); }
		}

		internal static void Advance()
		{
			s_FrameClock += Step;
			s_Frame++;
			s_Time += deltaTime;
		}

		internal static void ResetClock()
		{
			s_Time = 0f;
			s_Frame = 0;
			s_Scale = 1f;
		}
	}

	public struct Touch
	{
		public Vector2 deltaPosition { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	/// <summary>Keys come from the host (a key is held down for one frame); a finger is on the screen while an NGUI press is held (UICamera.Press .. Release); the mouse stays put, the phone lies flat.</summary>
	public sealed class Input
	{
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Pending = new HashSet<KeyCode>();
		static readonly Touch[] s_NoTouches = new Touch[0];
		static Touch[] s_Touches = s_NoTouches;

		internal static void PressKey(KeyCode key) { s_Pending.Add(key); }

		/// <summary>One finger held still on the screen, or none.</summary>
		internal static void HoldTouch(bool down)
		{
			Touch touch = new Touch();
			touch.phase = TouchPhase.Stationary;
			s_Touches = down ? new Touch[] { touch } : s_NoTouches;
		}

		internal static void NextFrame()
		{
			s_Up.Clear();
			foreach (KeyCode k in s_Held) s_Up.Add(k);
			s_Held.Clear();
			foreach (KeyCode k in s_Pending) { s_Held.Add(k); s_Up.Remove(k); }
			s_Pending.Clear();
		}

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
		public static bool anyKey { get { return s_Held.Count > 0; } }

		public static Vector3 mousePosition { get; internal set; }
		public static Vector3 acceleration { get { return new Vector3(0f, 0f, -1f); } }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch[] touches { get { return s_Touches; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
	}

	public sealed class Screen
	{
		/// <summary>
		/// Starts at a fixed 1280 by 720 that only the host can change, where Unity reports the
		/// real size of the screen or window.
		/// </summary>
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
	}

	/// <summary>Kept in the file PlayerPrefs.txt in the data folder; written by Save and when the player stops.</summary>
	public sealed class PlayerPrefs
	{
		static Dictionary<string, object> s_Prefs;

		static string FilePath { get { return Path.Combine(Application.DataFolder, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (s_Prefs != null) return s_Prefs;
				s_Prefs = new Dictionary<string, object>();
				if (File.Exists(FilePath))
				{
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string key = Unescape(p[1]), v = Unescape(p[2]);
						if (p[0] == "i") s_Prefs[key] = int.Parse(v);
						else s_Prefs[key] = v;
					}
				}
				return s_Prefs;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		static T Get<T>(string key, T defaultValue)
		{
			lock (typeof(PlayerPrefs))
			{
				object v;
				return Prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
			}
		}

		static void Set(string key, object value) { lock (typeof(PlayerPrefs)) Prefs[key] = value; }

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static bool HasKey(string key) { lock (typeof(PlayerPrefs)) return Prefs.ContainsKey(key); }

		public static void Save()
		{
			lock (typeof(PlayerPrefs))
			{
				if (s_Prefs == null) return;
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, object> kv in s_Prefs)
				{
					sb.Append(kv.Value is int ? "i" : "s").Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value.ToString())).Append('\n');
				}
				Directory.CreateDirectory(Application.DataFolder);
				File.WriteAllText(FilePath, sb.ToString());
			}
		}

		/// <summary>Forgets what is in memory, so the next read loads the file again (for a new data folder).</summary>
		internal static void Reload() { lock (typeof(PlayerPrefs)) s_Prefs = null; }
	}

	public sealed class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static int m_LoadedLevel;
		internal static LogCallback s_LogCallback;

		/// <summary>The data folder: setting GAME_DATA_DIR, else the folder "data" in the current directory.</summary>
		internal static string DataFolder
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				return Path.GetFullPath(string.IsNullOrEmpty(dir) ? "data" : dir);
			}
		}

		static string Folder(string name)
		{
			string dir = Path.Combine(DataFolder, name);
			Directory.CreateDirectory(dir);
			return dir;
		}

		public static string persistentDataPath { get { return Folder("files"); } }
		public static string streamingAssetsPath { get { return Folder("StreamingAssets"); } }

		public static int loadedLevel { get { return m_LoadedLevel; } }

		public static void LoadLevel(int index) { Player.LoadLevel(index, false); }
		public static AsyncOperation LoadLevelAsync(int index) { return Player.LoadLevel(index, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return Player.LoadLevel(index, true); }

		public static int targetFrameRate { get; set; } = -1;

		/// <summary>Setting GAME_REACHABILITY (NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork); LAN by default.</summary>
		public static NetworkReachability internetReachability
		{
			get
			{
				NetworkReachability r;
				string s = Environment.GetEnvironmentVariable("GAME_REACHABILITY");
				return !string.IsNullOrEmpty(s) && Enum.TryParse(s, true, out r) ? r : NetworkReachability.ReachableViaLocalAreaNetwork;
			}
		}

		/// <summary>
		/// Only writes the URL to the log; Unity hands it to the system to open, for example in a
		/// browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

		public static void Quit() { Player.QuitRequested = true; }

		public static void RegisterLogCallback(LogCallback handler) { s_LogCallback = handler; }
	}

	public sealed class Debug
	{
		static readonly object s_Lock = new object();
		[ThreadStatic] static bool s_InCallback;

		public static void Log(object message) { Write(LogType.Log, message, null); }
		/// <summary>
		/// The context argument is dropped in every overload that takes one; in Unity it links the
		/// console message to that object in the Editor.
		/// </summary>
		public static void Log(object message, Object context) { Write(LogType.Log, message, null); }
		public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, null); }
		public static void LogError(object message) { Write(LogType.Error, message, null); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message, null); }

		public static void LogException(Exception exception)
		{
			Write(LogType.Exception, exception.GetType().FullName + ": " + exception.Message, exception.StackTrace ?? "");
		}

		/// <summary>To the console with the log type, then to the registered log callback with the stack trace.</summary>
		static void Write(LogType type, object message, string stack)
		{
			string text = message != null ? message.ToString() : "Null";
			lock (s_Lock) Console.WriteLine("[" + type + "] " + text + (type == LogType.Exception ? "\n" + stack : ""));
			Application.LogCallback cb = Application.s_LogCallback;
			if (cb == null || s_InCallback) return;
			if (stack == null) stack = new StackTrace(2, true).ToString();
			s_InCallback = true;
			try
			{
				cb(text, stack, type);
			}
			catch (Exception e)
			{
				lock (s_Lock) Console.WriteLine("[Exception] in log callback: " + e);
			}
			finally
			{
				s_InCallback = false;
			}
		}
	}

	/// <summary>A fixed description of a small phone-sized machine.</summary>
	public sealed class SystemInfo
	{
		/// <summary>
		/// Not fixed like the other two: GC.GetGCMemoryInfo gives the bytes available to the .NET
		/// runtime and the shift by 20 turns them into megabytes, so 8589934592 bytes gives 8192;
		/// Unity reports the device's system memory in megabytes.
		/// </summary>
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
		public static int graphicsMemorySize { get { return 256; } }
		public static string deviceModel { get { return "PC"; } }
	}

	public sealed class RenderSettings
	{
		public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static float fogDensity { get; set; } = 0.01f;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
	}

	/// <summary>No physics world: rays hit nothing, spheres overlap nothing.</summary>
	public sealed class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) { return new Collider[0]; }
	}
}
