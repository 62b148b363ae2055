// Stand-in for Unity's Application, Screen, Time, Input, Debug, SystemInfo and Resources. Unity is not on
// these machines: the host sets the platform, language, data folder and each frame's input, and Resources
// reads the game's data from the Resources/ folder (text, blank textures, fonts and silent sounds).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown }
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4 }
	public enum KeyCode { None = 0, Escape = 27 }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string persistentDataPath = ".";

		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
		public static void LoadLevel(int index) { Engine.RequestLevel(index); }
		public static void Quit() { Engine.Print("quit"); Engine.QuitRequested = true; }
		public static void OpenURL(string url) { Engine.Print("open: " + url); }
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 960;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
	}

	public static class Time
	{
		public static float deltaTime { get { return Engine.deltaTime; } }
		public static float time { get { return Engine.time; } }
		public static float timeScale = 1;
	}

	public static class SystemInfo
	{
		public static string deviceModel = "Stand-in Android device";
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print("log: " + message); }
	}

	public static class Input
	{
		public static bool anyKey;
		public static Vector3 mousePosition;
		public static int touchCount;
		public static Vector3 acceleration = new Vector3(0, -1, 0);
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		internal static void Set(bool touching, float x, float y)
		{
			anyKey = touching;
			touchCount = touching ? 1 : 0;
			mousePosition = new Vector3(x, y, 0);
		}
		internal static void PressKey(KeyCode key) { down.Add(key); }
		internal static void EndFrame() { down.Clear(); }
		internal static void Reset() { anyKey = false; touchCount = 0; mousePosition = Vector3.zero; acceleration = new Vector3(0, -1, 0); down.Clear(); }
	}

	// Reads Resources/<path>.<ext>: .txt as TextAsset, .png as Texture2D, .wav as AudioClip and .fontsettings
	// as Font. A missing file gives null, as in Unity. Assets registered by the host (prefabs) come first.
	public static class Resources
	{
		internal static string root = "Resources";
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

		internal static void Register(string path, Object asset) { registered[path] = asset; }
		internal static void Reset() { cache.Clear(); registered.Clear(); }

		public static Object Load(string path, Type type)
		{
			Object o = Load(path);
			return o != null && type.IsInstanceOfType(o) ? o : null;
		}

		public static Object Load(string path)
		{
			Object asset;
			if (registered.TryGetValue(path, out asset)) return asset;
			if (cache.TryGetValue(path, out asset)) return asset;
			string file = Path.Combine(root, path);
			string name = Path.GetFileName(path);
			if (File.Exists(file + ".txt"))
				asset = new TextAsset { text = File.ReadAllText(file + ".txt") };
			else if (File.Exists(file + ".png"))
				asset = new Texture2D();
			else if (File.Exists(file + ".wav"))
				asset = new AudioClip { length = WavLength(file + ".wav") };
			else if (File.Exists(file + ".fontsettings"))
				asset = new Font { size = float.Parse(File.ReadAllText(file + ".fontsettings").Trim(), CultureInfo.InvariantCulture) };
			else
				return null;
			asset.name = name;
			cache[path] = asset;
			return asset;
		}

		// The length of a PCM wave file from its header: data bytes over bytes per second.
		static float WavLength(string file)
		{
			byte[] b = File.ReadAllBytes(file);
			int byteRate = BitConverter.ToInt32(b, 28);
			for (int i = 12; i + 8 <= b.Length;)
			{
				string id = System.Text.Encoding.ASCII.GetString(b, i, 4);
				int size = BitConverter.ToInt32(b, i + 4);
				if (id == "data") return byteRate > 0 ? (float)size / byteRate : 0;
				i += 8 + size;
			}
			return 0;
		}
	}
}
