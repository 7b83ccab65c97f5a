// Stand-in for the game engine's runtime services: Time, Input (set by the host), Application, Screen,
// Debug (the log the host prints), PlayerPrefs (kept in a file under persistentDataPath) and Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get { return scale; } set { if (value < 0) throw new ArgumentException("timeScale < 0"); scale = value; } }
		internal static void Reset() { scale = 1; time = deltaTime = unscaledDeltaTime = 0; }
		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * scale;
			time += deltaTime;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
	}

	/// <summary>
	/// Only these keys are declared, far fewer than Unity's KeyCode.
	/// </summary>
	public enum KeyCode { None, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Menu = 319 }

	/// <summary>Input as the host sets it for the coming frame; one-frame states clear after each frame.</summary>
	public static class Input
	{
		static readonly List<Touch> touches = new List<Touch>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly HashSet<string> buttonsDown = new HashSet<string>(), buttonsUp = new HashSet<string>();
		static readonly bool[] mouse = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		public static Vector3 mousePosition;
		public static Vector3 acceleration = new Vector3(0, 0, -1);

		internal static void Reset()
		{
			touches.Clear(); keysDown.Clear(); buttonsDown.Clear(); buttonsUp.Clear();
			for (int i = 0; i < 3; i++) mouse[i] = mouseDown[i] = mouseUp[i] = false;
			mousePosition = Vector3.zero; acceleration = new Vector3(0, 0, -1);
		}

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int i) { return touches[i]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetButtonDown(string name) { return buttonsDown.Contains(name); }
		public static bool GetButtonUp(string name) { return buttonsUp.Contains(name); }
		public static bool GetMouseButton(int b) { return mouse[b]; }
		public static bool GetMouseButtonDown(int b) { return mouseDown[b]; }
		public static bool GetMouseButtonUp(int b) { return mouseUp[b]; }

		// ---- set by the host for the next frame ----
		public static void SetTouch(Touch t) { touches.Clear(); touches.Add(t); }
		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		public static void PressButton(string name) { buttonsDown.Add(name); }
		public static void ReleaseButton(string name) { buttonsUp.Add(name); }
		public static void SetMouse(int button, bool held)
		{
			if (held && !mouse[button]) mouseDown[button] = true;
			if (!held && mouse[button]) mouseUp[button] = true;
			mouse[button] = held;
		}

		internal static void EndFrame()
		{
			touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < touches.Count; i++)
			{
				Touch t = touches[i];
				t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero;
				touches[i] = t;
			}
			keysDown.Clear(); buttonsDown.Clear(); buttonsUp.Clear();
			for (int i = 0; i < 3; i++) mouseDown[i] = mouseUp[i] = false;
		}
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android }

	public static class Application
	{
		/// <summary>
		/// A settable field fixed to Android by default; Unity reports the platform the game is
		/// actually running on.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
		public static int targetFrameRate = -1;
		public static bool quitRequested { get; private set; }
		internal static void Reset() { quitRequested = false; }
		public static void Quit() { quitRequested = true; Engine.SendToAll("OnApplicationQuit", null); PlayerPrefs.Flush(); }
		public static void LoadLevel(string name) { Engine.LoadLevel(name, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.LoadLevel(name, true); }
	}

	public static class Screen
	{
		/// <summary>
		/// Plain settable fields with fixed defaults; Unity's Screen size is read from the real
		/// display or window.
		/// </summary>
		public static int width = 960, height = 640;
		/// <summary>
		/// The refresh rate is always 60, and the size is the Screen fields; Unity reports the
		/// display's own values.
		/// </summary>
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	/// <summary>The engine's log: kept in order, and handed to Logged (the host prints it).</summary>
	public static class Debug
	{
		public static readonly List<KeyValuePair<LogType, string>> Entries = new List<KeyValuePair<LogType, string>>();
		public static Action<LogType, string> Logged;
		internal static void Reset() { Entries.Clear(); }
		static void Add(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Entries.Add(new KeyValuePair<LogType, string>(type, text));
			if (Logged != null) Logged(type, text);
		}
		public static void Log(object message) { Add(LogType.Log, message); }
		public static void LogWarning(object message) { Add(LogType.Warning, message); }
		public static void LogError(object message) { Add(LogType.Error, message); }
		public static void LogException(Exception e) { Add(LogType.Exception, e.ToString()); }
	}

	/// <summary>Settings kept as lines of key, kind and value in PlayerPrefs.txt under persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loadedFrom;
		static bool dirty;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		internal static void Reload() { values = null; }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null && loadedFrom == FilePath) return values;
				values = new Dictionary<string, object>();
				loadedFrom = FilePath;
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('\t');
						if (p.Length < 3) continue;
						string v = Uri.UnescapeDataString(p[2]), key = Uri.UnescapeDataString(p[0]);
						values[key] = p[1] == "i" ? (object)int.Parse(v, CultureInfo.InvariantCulture) : p[1] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
					}
				return values;
			}
		}

		public static void SetInt(string key, int value) { Values[key] = value; dirty = true; }
		public static void SetFloat(string key, float value) { Values[key] = value; dirty = true; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; dirty = true; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void DeleteAll() { Values.Clear(); dirty = true; }
		public static void Save() { dirty = true; Flush(); }

		internal static void Flush()
		{
			if (!dirty || values == null) return;
			dirty = false;
			Directory.CreateDirectory(Application.persistentDataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in values)
			{
				string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				lines.Add(Uri.EscapeDataString(kv.Key) + "\t" + kind + "\t" + Uri.EscapeDataString(v));
			}
			File.WriteAllLines(FilePath, lines);
		}
	}

	public static class Resources
	{
		/// <summary>
		/// Returns an already finished operation and unloads nothing, whereas Unity unloads unused
		/// assets over the following frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1 }; }
	}
}
