// Stand-in for the Unity engine's static services: Time, Screen, Input, Application, PlayerPrefs,
// Resources, GUI, Debug, and the enums the scripts use. Settings come from environment variables:
// GAME_LOCALE (device locale, e.g. es_CO) and GAME_PREFS (the PlayerPrefs file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum SystemLanguage { English, Spanish, Indonesian, Unknown }
	public enum RuntimePlatform { Android }
	public enum KeyCode { Escape }

	public static class Time
	{
		public static float time;
		/// <summary>
		/// deltaTime is fixed at 1/60 s in this stub, unlike Unity, where it is the measured length
		/// of the last frame.
		/// </summary>
		public static float deltaTime { get { return 1f / 60f; } }
	}

	public static class Screen
	{
		/// <summary>
		/// These are plain writable fields here, so tests can resize the screen; in Unity, width
		/// and height are read-only properties.
		/// </summary>
		public static int width = 1280, height = 800;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseDown, mouseUp, backUp;

		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetKeyUp(KeyCode key) { return key == KeyCode.Escape && backUp; }

		internal static void Clear() { mouseDown = mouseUp = backUp = false; }
	}

	public static class Application
	{
		public static int targetFrameRate;
		/// <summary>
		/// This stub always reports Android, unlike Unity, which reports the platform actually
		/// running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		/// <summary>The device locale (GAME_LOCALE, language_COUNTRY), en_US when unset.</summary>
		public static string locale
		{
			get { string l = Environment.GetEnvironmentVariable("GAME_LOCALE"); return string.IsNullOrEmpty(l) ? "en_US" : l; }
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (locale.Split('_')[0])
				{
					case "en": return SystemLanguage.English;
					case "es": return SystemLanguage.Spanish;
					case "id": return SystemLanguage.Indonesian;
					default: return SystemLanguage.Unknown;
				}
			}
		}

		public static int loadedLevel { get { return Engine.sceneNames.IndexOf(Engine.loadedScene); } }
		public static void LoadLevel(string name) { Engine.pendingLoad = name; }
		public static void LoadLevel(int index) { Engine.pendingLoad = Engine.sceneNames[index]; }
		public static void LoadLevelAsync(string name) { Engine.pendingLoad = name; }

		public static void Quit()
		{
			Engine.quit = true;
			Engine.Out.WriteLine("quit");
		}

		/// <summary>
		/// This stub only writes a line to the host's output, unlike Unity, which hands the address
		/// to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Engine.Out.WriteLine("open " + url); }
	}

	/// <summary>Kept in the JSON file GAME_PREFS names (playerprefs.json by default), written on each change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;

		static string file
		{
			get { string f = Environment.GetEnvironmentVariable("GAME_PREFS"); return string.IsNullOrEmpty(f) ? "playerprefs.json" : f; }
		}

		internal static void Reload() { values = null; }

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new Dictionary<string, JsonElement>();
				return values;
			}
		}

		static void Set(string key, object value)
		{
			Values[key] = JsonSerializer.SerializeToElement(value);
			Save();
		}

		public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(Values)); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static void SetInt(string key, int value) { Set(key, value); }

		public static string GetString(string key)
		{
			JsonElement v;
			return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : string.Empty;
		}

		public static int GetInt(string key)
		{
			JsonElement v;
			return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : 0;
		}
	}

	/// <summary>Loads Resources/path.* beside the program: .txt as TextAsset, .wav as AudioClip, .png as Texture2D.</summary>
	public static class Resources
	{
		/// <summary>
		/// The type argument is ignored here, unlike Unity, which returns only an asset of the
		/// requested type.
		/// </summary>
		public static Object Load(string path, Type type) { return Load(path); }

		public static Object Load(string path)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string name = Path.GetFileName(path);
			if (File.Exists(full + ".txt"))
				return new TextAsset { name = name, text = File.ReadAllText(full + ".txt") };
			if (File.Exists(full + ".wav"))
			{
				// A plain 44-byte header: the data's size over the bytes a second.
				byte[] wav = File.ReadAllBytes(full + ".wav");
				return new AudioClip { name = name, length = BitConverter.ToInt32(wav, 40) / (float)BitConverter.ToInt32(wav, 28) };
			}
			if (File.Exists(full + ".png"))
				return new Texture2D(1, 1) { name = name };
			return null;
		}
	}

	/// <summary>Labels are kept for the host's show.</summary>
	public static class GUI
	{
		public static Color contentColor;
		public static void Label(Rect position, string text) { Engine.labels.Add(text); }
	}

	/// <summary>The player's log is standard error.</summary>
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }

		internal static void LogException(Exception e, string where)
		{
			Console.Error.WriteLine(e.GetType().Name + ": " + e.Message.Replace('\n', ' ') + " (in " + where + ")");
		}
	}
}
