// Stand-in for the game engine's scripting API (UnityEngine): time, screen, platform, input,
// the log and PlayerPrefs. The frame loop in Engine sets what the scripts read here.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public static class Application
	{
		public static RuntimePlatform platform { get; internal set; }
		public static int targetFrameRate { get; set; }
	}

	/// <summary>
	/// Only these keys exist here, and their numbers differ from Unity's KeyCode values.
	/// </summary>
	public enum KeyCode { A, B, D, F, G, H, J, K, L, P, Q, R, S, Semicolon, Quote, UpArrow, DownArrow }

	public enum TouchPhase { Began }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static bool mouseDown;
		internal static readonly List<Touch> touches = new List<Touch>();
		internal static readonly List<KeyCode> keysDown = new List<KeyCode>();

		// Pixels from the bottom left, as the engine gives them.
		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount { get { return touches.Count; } }

		/// <summary>
		/// Only button 0 can report a press here; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			System.Console.WriteLine(message);
		}
	}

	// Kept in PlayerPrefs.txt in the working folder, a "key value" line each, so that a second run
	// sees what the first saved.
	public static class PlayerPrefs
	{
		const string path = "PlayerPrefs.txt";

		static Dictionary<string, string> Read()
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			if (File.Exists(path))
				foreach (string line in File.ReadAllLines(path))
					values[line.Substring(0, line.LastIndexOf(' '))] = line.Substring(line.LastIndexOf(' ') + 1);
			return values;
		}

		static void Set(string key, string value)
		{
			Dictionary<string, string> values = Read();
			values[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values)
				lines.Add(pair.Key + " " + pair.Value);
			File.WriteAllLines(path, lines);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string value;
			// A key saved with SetFloat that does not parse as an int throws here, where Unity
			// returns the default instead.
			return Read().TryGetValue(key, out value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string value;
			return Read().TryGetValue(key, out value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void DeleteAll() { File.Delete(path); }
	}
}
