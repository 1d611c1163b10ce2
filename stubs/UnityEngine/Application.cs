// Stands in for Unity's engine: Application (an Android phone), Debug (printed as "[log] ..."),
// PlayerPrefs (a JSON file in persistentDataPath) and Handheld.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { Android = 11 }

	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isMobilePlatform => true;
		public static bool isEditor => false;
		public static string version => "1.0";
		public static string unityVersion => "2019.4.0f1";
		public static int targetFrameRate { get; set; } = -1;
		public static string persistentDataPath { get; internal set; } = Path.GetTempPath();

		public static void Quit()
		{
			Engine.Broadcast("OnApplicationQuit");
			PlayerPrefs.Save();
			Host.Print("[app] quit");
			Host.QuitRequested = true;
		}

		/// <summary>
		/// Unity opens the link in the device's browser, but this stub only prints it.
		/// </summary>
		public static void OpenURL(string url) => Host.Print("[url] " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Host.Print("[log] " + message);
		/// <summary>
		/// Warnings here, and errors on the next line, print exactly like Log, while Unity records
		/// each with its own log type.
		/// </summary>
		public static void LogWarning(object message) => Log(message);
		public static void LogError(object message) => Log(message);
	}

	public static class Handheld
	{
		public static void Vibrate() => Host.Print("[vibrate]");
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		internal static void Load() =>
			ints = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, int>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, int>();

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllText(File, JsonSerializer.Serialize(ints));
		}

		public static bool HasKey(string key) => ints.ContainsKey(key);
		public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) => ints[key] = value;
	}
}
