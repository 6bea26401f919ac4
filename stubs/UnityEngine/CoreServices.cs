// Stand-in for the Unity engine (UnityEngine): Time, Input, Screen, Application, PlayerPrefs, Resources, Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		internal static float s_Time, s_DeltaTime, s_FixedTime, s_FixedAccumulator, s_Realtime, s_TimeSinceLevelLoad;
		internal static int s_FrameCount;
		static float s_TimeScale = 1f;
		static float s_FixedDeltaTime = 0.02f;

		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		/// <summary>
		/// Returns the raw deltaTime; Unity's smoothDeltaTime is a smoothed average over recent
		/// frames.
		/// </summary>
		public static float smoothDeltaTime { get { return s_DeltaTime; } }
		public static float fixedTime { get { return s_FixedTime; } }
		public static float realtimeSinceStartup { get { return s_Realtime; } }
		public static float timeSinceLevelLoad { get { return s_TimeSinceLevelLoad; } }
		public static int frameCount { get { return s_FrameCount; } }
		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value; } }
		public static float fixedDeltaTime { get { return s_FixedDeltaTime; } set { s_FixedDeltaTime = value; } }

		internal static void Reset()
		{
			s_Time = s_DeltaTime = s_FixedTime = s_FixedAccumulator = s_Realtime = s_TimeSinceLevelLoad = 0f;
			s_FrameCount = 0; s_TimeScale = 1f; s_FixedDeltaTime = 0.02f;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		internal static Vector3 s_MousePosition;
		internal static readonly bool[] s_Mouse = new bool[3];
		static readonly bool[] s_MouseLast = new bool[3];
		internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_KeysLast = new HashSet<KeyCode>();
		/// <summary>Axis values the host sets, by name ("Mouse ScrollWheel"...).</summary>
		public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
		static Touch[] s_Touches = new Touch[0];

		public static Vector3 mousePosition { get { return s_MousePosition; } }
		public static bool GetMouseButton(int button) { return s_Mouse[button]; }
		public static bool GetMouseButtonDown(int button) { return s_Mouse[button] && !s_MouseLast[button]; }
		public static bool GetMouseButtonUp(int button) { return !s_Mouse[button] && s_MouseLast[button]; }
		public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key) && !s_KeysLast.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !s_Keys.Contains(key) && s_KeysLast.Contains(key); }
		/// <summary>
		/// An axis the host never set reads 0; Unity throws an ArgumentException for an axis not
		/// set up in the Input Manager.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return Axes.TryGetValue(axisName, out v) ? v : 0f; }
		public static Touch[] touches { get { return s_Touches; } set { s_Touches = value ?? new Touch[0]; } }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static bool multiTouchEnabled { get; set; }

		/// <summary>The host holds a key down or lets it go.</summary>
		public static void SetKey(KeyCode key, bool down) { if (down) s_Keys.Add(key); else s_Keys.Remove(key); }

		internal static void EndFrame()
		{
			Array.Copy(s_Mouse, s_MouseLast, 3);
			s_KeysLast.Clear();
			s_KeysLast.UnionWith(s_Keys);
		}

		internal static void Reset()
		{
			s_MousePosition = Vector3.zero;
			for (int i = 0; i < 3; i++) s_Mouse[i] = s_MouseLast[i] = false;
			s_Keys.Clear(); s_KeysLast.Clear(); Axes.Clear(); s_Touches = new Touch[0];
		}
	}

	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
		public static bool fullScreen;
		public static float dpi = 96f;
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4,
		WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11
	}

	public static class Application
	{
		internal static int s_LoadedLevel = -1;
		internal static string s_LoadedLevelName = "";

		/// <summary>
		/// Fixed values: Unity reports false for isPlaying in edit mode and true for isEditor
		/// inside the editor.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isLoadingLevel { get { return Engine.s_PendingLevel != null; } }
		public static RuntimePlatform platform = RuntimePlatform.WindowsWebPlayer;
		public static string dataPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
		public static int targetFrameRate = -1;
		public static bool runInBackground;
		public static int loadedLevel { get { return s_LoadedLevel; } }
		public static string loadedLevelName { get { return s_LoadedLevelName; } }
		public static int levelCount { get { return Engine.s_SceneOrder.Count; } }

		/// <summary>Like Unity, the load happens at the end of the frame.</summary>
		public static void LoadLevel(string name)
		{
			if (!Engine.HasScene(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			Engine.s_PendingLevel = name;
		}
		public static void LoadLevel(int index)
		{
			if (index < 0 || index >= Engine.s_SceneOrder.Count)
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			LoadLevel(Engine.s_SceneOrder[index]);
		}

		internal static void DoLoadLevel(string name)
		{
			if (!Engine.HasScene(name)) { LoadLevel(name); return; }
			s_LoadedLevel = Engine.s_SceneOrder.IndexOf(name);
			s_LoadedLevelName = name;
			Debug.Log("Loading scene " + name);
			Engine.LoadScene(name);
		}

		/// <summary>
		/// Only records and logs the URL; Unity opens it in the browser or the host page.
		/// </summary>
		public static void OpenURL(string url) { Engine.OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }
		public static void ExternalEval(string script) { Engine.ExternalCalls.Add(script); if (Engine.Page != null) Engine.Page(script); }
		/// <summary>
		/// Arguments are joined unquoted, so ExternalCall("f", "a b", 3) evaluates f(a b, 3); Unity
		/// passes string arguments as quoted JavaScript strings.
		/// </summary>
		public static void ExternalCall(string functionName, params object[] args)
		{
			ExternalEval(functionName + "(" + string.Join(", ", Array.ConvertAll(args, a => Convert.ToString(a))) + ")");
		}
		/// <summary>
		/// Writes no image file, only a log line; Unity saves the screenshot under that name.
		/// </summary>
		public static void CaptureScreenshot(string filename) { Debug.Log("CaptureScreenshot " + filename); }
		/// <summary>
		/// Only logs and the program keeps running, whereas Unity closes a built player.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); }
	}

	/// <summary>A real key/value store; Save writes it to a file (Engine sets the path; none: memory only).</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;
		static string s_Path = Path.Combine(Environment.CurrentDirectory, "game.prefs");

		/// <summary>The host points the store at a file (null: memory only) and empties it; it reloads from the file on next use.</summary>
		public static void Reset(string path) { s_Path = path; s_Values = null; }

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values != null) return s_Values;
				s_Values = new Dictionary<string, object>();
				if (s_Path != null && File.Exists(s_Path))
					foreach (string line in File.ReadAllLines(s_Path))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string key = Unescape(p[1]), value = Unescape(p[2]);
						if (p[0] == "i") s_Values[key] = int.Parse(value);
						else if (p[0] == "f") s_Values[key] = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
						else s_Values[key] = value;
					}
				return s_Values;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 >= s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			if (s_Path == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string value = kv.Value is float ? ((float)kv.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString();
				lines.Add(type + "\t" + Escape(kv.Key) + "\t" + Escape(value));
			}
			File.WriteAllLines(s_Path, lines.ToArray());
		}
	}

	public class TextAsset : Object
	{
		private string m_Text;
		private byte[] m_Bytes;
		public TextAsset(string name, byte[] bytes) { this.name = name; m_Bytes = bytes; m_Text = Encoding.UTF8.GetString(bytes); }
		public string text { get { return m_Text; } }
		public byte[] bytes { get { return m_Bytes; } }
		public override string ToString() { return m_Text; }
	}

	/// <summary>Objects the host registered under a path, else the files under Resources/ beside the program (as TextAssets).</summary>
	public static class Resources
	{
		static string Folder { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object registered;
			if (Engine.s_Resources.TryGetValue(path, out registered))
				return systemTypeInstance.IsInstanceOfType(registered) ? registered : null;
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
			string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
				return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
			return null;
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> found = new List<Object>();
			string prefix = path.Length == 0 ? "" : path.TrimEnd('/') + "/";
			foreach (KeyValuePair<string, Object> kv in Engine.s_Resources)
				if ((kv.Key == path || kv.Key.StartsWith(prefix)) && systemTypeInstance.IsInstanceOfType(kv.Value)) found.Add(kv.Value);
			string dir = Path.Combine(Folder, path);
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(dir))
			{
				string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string file in files)
					found.Add(new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file)));
			}
			return found.ToArray();
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Always true; Unity returns false in a non-development build.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		static void Write(string kind, object message)
		{
			string line = kind + Convert.ToString(message);
			Engine.Log.Add(line);
			if (Engine.Echo) Console.WriteLine(line);
		}
		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		/// <summary>
		/// Does nothing; Unity pauses the editor at this point.
		/// </summary>
		public static void Break() { }
	}
}
