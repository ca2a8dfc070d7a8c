// Stand-in for Unity's run-time services the scripts call: Time, Input, Screen, Application,
// SystemInfo, Debug, PlayerPrefs (kept in a file under Application.persistentDataPath) and Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeSinceLevelLoad { get; private set; }
		internal static void Advance(float dt) { deltaTime = dt; time += dt; timeSinceLevelLoad += dt; }
		internal static void LevelLoaded() { timeSinceLevelLoad = 0; }
		internal static void Reset() { deltaTime = 0; time = 0; timeSinceLevelLoad = 0; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None, Escape }

	public struct Touch
	{
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
		public int fingerId { get; set; }
	}

	public static class Input
	{
		static bool wantDown, wasDown;
		static Vector2 wantPos, lastPos;
		static Touch current;
		static int count;
		static KeyCode pressed, keyThisFrame;

		internal static void SetFinger(bool down, Vector2 position) { wantDown = down; if (down) wantPos = position; }
		internal static void PressKey(KeyCode key) { pressed = key; }
		internal static void Reset() { wantDown = wasDown = false; count = 0; pressed = keyThisFrame = KeyCode.None; }

		internal static void BeginFrame()
		{
			keyThisFrame = pressed;
			pressed = KeyCode.None;
			if (wantDown)
			{
				TouchPhase phase = !wasDown ? TouchPhase.Began : (wantPos == lastPos ? TouchPhase.Stationary : TouchPhase.Moved);
				current = new Touch { phase = phase, position = wantPos };
				lastPos = wantPos;
				count = 1;
			}
			else if (wasDown)
			{
				current = new Touch { phase = TouchPhase.Ended, position = lastPos };
				count = 1;
			}
			else count = 0;
			wasDown = wantDown;
		}

		public static int touchCount { get { return count; } }
		public static Touch[] touches { get { return count > 0 ? new[] { current } : new Touch[0]; } }
		/// <summary>
		/// The index is ignored and the single simulated touch is returned; Unity gives the touch
		/// at that index.
		/// </summary>
		public static Touch GetTouch(int index) { return current; }
		public static Vector3 mousePosition { get { return lastPos; } }
		/// <summary>
		/// The button number is ignored here, so every button follows the one simulated finger;
		/// Unity reads each mouse button on its own.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return count > 0 && current.phase == TouchPhase.Began; }
		public static bool GetMouseButton(int button) { return count > 0 && current.phase != TouchPhase.Ended; }
		public static bool GetMouseButtonUp(int button) { return count > 0 && current.phase == TouchPhase.Ended; }
		public static bool GetKeyDown(KeyCode key) { return keyThisFrame == key; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1920 by 1080 in this stub; Unity reports the actual screen size.
		/// </summary>
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }

	public static class Application
	{
		public static bool isMobilePlatform { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static string version { get { return "1.0"; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate { get; set; }
		/// <summary>Tests may set it to NotReachable.</summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		static string dataPath;
		/// <summary>The PlayerPrefs folder: UNITY_PERSISTENT_DATA_PATH, else a folder under the user's local data.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null)
					dataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "one-touch-flyer");
				return dataPath;
			}
		}
		internal static void Reset(string path) { OpenedURLs.Clear(); dataPath = path; internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; targetFrameRate = 0; }
		/// <summary>Every URL opened, for tests.</summary>
		public static readonly List<string> OpenedURLs = new List<string>();
		public static void OpenURL(string url) { OpenedURLs.Add(url); Console.WriteLine("[url] " + url); }
		/// <summary>
		/// Only prints and sets Engine.QuitRequested; Unity's Quit shuts the player down.
		/// </summary>
		public static void Quit() { Console.WriteLine("[app] quit"); Engine.QuitRequested = true; }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("WARNING: " + message); }
		public static void LogError(object message)
		{
			// Besides printing, every error is added to Engine.Errors, a list Unity's Debug does
			// not keep.
			Engine.Errors.Add("" + message);
			Console.WriteLine("ERROR: " + message);
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static bool dirty;
		static string File { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null) Reload();
				return values;
			}
		}

		internal static void Reload()
		{
			values = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();
			dirty = false;
		}

		public static void Save()
		{
			if (!dirty) return;
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values));
			dirty = false;
		}

		static void Set(string key, string value) { Values[key] = value; dirty = true; }
		static string Get(string key, char kind) { return Values.TryGetValue(key, out string v) && v.Length > 0 && v[0] == kind ? v.Substring(2) : null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key) { string v = Get(key, 'i'); return v == null ? 0 : int.Parse(v, CultureInfo.InvariantCulture); }
		public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }
		public static float GetFloat(string key) { string v = Get(key, 'f'); return v == null ? 0 : float.Parse(v, CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture)); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
		public static void SetString(string key, string value) { Set(key, "s:" + value); }
	}

	public static class Resources
	{
		public static T[] LoadAll<T>(string path) where T : Object { return Engine.Assets<T>(path); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = Engine.Asset(path);
			return systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}
		/// <summary>
		/// Hands back an operation that is already done; Unity's unload finishes on a later frame.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { progress = 1, isDone = true }; }
	}
}
