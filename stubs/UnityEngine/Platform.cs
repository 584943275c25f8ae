// Stand-in for Unity's services and the phone: time, log, application, PlayerPrefs in a file, screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public static class Time {
		public static int frameCount { get; internal set; }
		public static float time => frameCount / 60f;
		/// <summary>
		/// deltaTime is fixed at one sixtieth of a second and time comes from frameCount, unlike
		/// Unity, which measures both in real time.
		/// </summary>
		public static float deltaTime => 1 / 60f;
	}

	public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

	public enum SystemLanguage { English, Russian }

	public enum KeyCode { None, Escape }

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Screen {
		public static int sleepTimeout;
		public const int width = 1080, height = 1920;
		public const float dpi = 420;
	}

	public static class Handheld { public static void Vibrate() => Console.WriteLine("vibrate"); }

	public static class Input {
		internal static KeyCode down;
		public static bool GetKeyDown(KeyCode key) => key == down;
	}

	public static class Application {
		public static SystemLanguage systemLanguage =>
			(Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ru") ? SystemLanguage.Russian : SystemLanguage.English;
		public static string persistentDataPath => Path.GetFullPath(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? "data");
		public static string temporaryCachePath => Path.Combine(persistentDataPath, "cache");
		public static void OpenURL(string url) => Console.WriteLine("open " + url);

		public static void Quit() {
			Console.WriteLine("quit");
			Player.quit = true;
		}
	}

	public static class PlayerPrefs {
		static readonly string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
		static readonly Dictionary<string, string> values =
			File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();

		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
		/// <summary>
		/// Each SetInt writes the file at once, whereas Unity keeps changes in memory until
		/// PlayerPrefs.Save or quit.
		/// </summary>
		public static void SetInt(string key, int value) {
			values[key] = value.ToString();
			Save();
		}

		public static void DeleteAll() {
			values.Clear();
			Save();
		}

		static void Save() {
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(file, JsonSerializer.Serialize(values));
		}
	}

	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class ContextMenuAttribute : Attribute { public ContextMenuAttribute(string itemName) { } }
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
