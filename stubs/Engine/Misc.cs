// Stand-in for the Unity engine's Debug, PlayerPrefs (in memory), Application and Screen.
using System.Collections.Generic;

namespace UnityEngine {

	public static class Debug {
		public static void Log(object message) { System.Console.WriteLine(message); }
		public static void LogError(object message) { System.Console.WriteLine("Error: " + message); }
	}

	public static class PlayerPrefs {
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Application {
		public static void OpenURL(string url) { System.Console.WriteLine("OpenURL: " + url); }
		public static void Quit() { Host.quit = true; }
	}

	public static class Screen {
		/// <summary>
		/// The screen size is fixed here, unlike Unity's Screen, which reports the real window or
		/// display size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}
}
