// One run of the game: the options, the scenes, and the typed commands turned into frames of input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace CurlingHost
{
	/// <summary>
	/// The defaults apply unless overridden; the seed comes from the tick count, so runs differ
	/// unless --seed is given.
	/// </summary>
	public class Options
	{
		public SystemLanguage language = SystemLanguage.English;
		public RuntimePlatform platform = RuntimePlatform.Android;
		public string dataDir = "curling-data";
		public int seed = Environment.TickCount;
		public string commandFile;

		public static Options Parse(string[] args)
		{
			Options o = new Options();
			for (int i = 0; i < args.Length; i++)
			{
				string a = args[i];
				// An option that comes last, with no value after it, makes parsing fail. This
				// includes an unknown "--" word at the end.
				if (a.StartsWith("--") && i + 1 >= args.Length) return null;
				switch (a)
				{
					case "--language":
						SystemLanguage l;
						// An unrecognized language name becomes Unknown rather than failing,
						// unlike a bad platform or seed, which makes Parse return null.
						o.language = Enum.TryParse(args[++i], true, out l) ? l : SystemLanguage.Unknown;
						break;
					case "--data": o.dataDir = args[++i]; break;
					case "--platform":
						RuntimePlatform p;
						if (!Enum.TryParse(args[++i], true, out p)) return null;
						o.platform = p;
						break;
					case "--seed":
						if (!int.TryParse(args[++i], out o.seed)) return null;
						break;
					default:
						// An unknown option or a second file name makes Parse return null.
						if (a.StartsWith("--") || o.commandFile != null) return null;
						o.commandFile = a;
						break;
				}
			}
			return o;
		}
	}

	public class Session
	{
		/// <summary>
		/// This is the last pointer position. Release and idle frames reuse it, so the pointer
		/// stays where the previous command left it.
		/// </summary>
		float x, y;

		public Session(Options options, TextWriter output)
		{
			// The engine is reset and given its output before anything else. The platform,
			// language and data path are then set before any scene is registered or loaded.
			Engine.Reset();
			Engine.Out = output;
			Engine.Seed(options.seed);
			Application.platform = options.platform;
			Application.systemLanguage = options.language;
			Directory.CreateDirectory(options.dataDir);
			Application.persistentDataPath = Path.GetFullPath(options.dataDir);
			Engine.ResourcesRoot = FindResources();
			Screen.orientation = ScreenOrientation.Portrait;
			Scenes.Register();
			Engine.LoadLevelNow("MainMenu");
		}

		public bool Ended { get { return Engine.QuitRequested; } }

		static string FindResources()
		{
			// Walks up from the current directory, then from the application's base directory, and
			// returns the first "Resources" folder that contains "Languages". Otherwise it falls
			// back to a relative "Resources".
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string r = Path.Combine(d.FullName, "Resources");
					if (Directory.Exists(Path.Combine(r, "Languages"))) return r;
				}
			return "Resources";
		}

		void Frame(bool touching, float px, float py)
		{
			x = px; y = py;
			Engine.Touch(touching, x, y);
			Engine.Frame();
		}

		void Idle(float seconds)
		{
			// The frame count is the seconds divided by the frame time, rounded, so a wait under
			// half a frame runs no frames.
			int frames = (int)Math.Round(seconds / Engine.frameTime);
			for (int i = 0; i < frames && !Ended; i++) Frame(false, x, y);
		}

		static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		// Runs one command; returns an error text, or null.
		public string Run(string line)
		{
			// Splitting on spaces and tabs with empty entries removed means repeated whitespace
			// never creates empty words.
			string[] w = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) return null;
			try
			{
				switch (w[0])
				{
					case "tap":
						Frame(true, Num(w[1]), Num(w[2]));
						Frame(false, x, y);
						return null;
					case "drag":
					{
						float x1 = Num(w[1]), y1 = Num(w[2]), x2 = Num(w[3]), y2 = Num(w[4]);
						float seconds = w.Length > 5 ? Num(w[5]) : 0.5f;
						// At least two steps are used. The loop runs n+1 touching frames from the
						// start point to the end point inclusive; with n=2, they fall at the
						// start, the midpoint and the end. A release frame at the end point
						// follows.
						int n = Math.Max(2, (int)Math.Round(seconds / Engine.frameTime));
						for (int i = 0; i <= n && !Ended; i++) Frame(true, x1 + (x2 - x1) * i / n, y1 + (y2 - y1) * i / n);
						Frame(false, x2, y2);
						return null;
					}
					case "hold":
					{
						// At least one touching frame runs, even for a zero duration.
						int n = Math.Max(1, (int)Math.Round(Num(w[3]) / Engine.frameTime));
						for (int i = 0; i < n && !Ended; i++) Frame(true, Num(w[1]), Num(w[2]));
						Frame(false, x, y);
						return null;
					}
					case "key":
						if (w[1] != "escape") return "unknown key " + w[1];
						Engine.PressKey(KeyCode.Escape);
						Frame(false, x, y);
						return null;
					case "wait":
						Idle(Num(w[1]));
						return null;
					case "screen":
						Frame(false, x, y);
						foreach (string l in ScreenListing.Lines()) Engine.Print(l);
						return null;
					case "java":
					{
						GameObject receiver = GameObject.Find("PluginMessageReciever");
						// The words after "java" are joined with single spaces, so runs of
						// whitespace in the message collapse to one space.
						if (receiver) receiver.SendMessage("ProcessMessageFromJava", string.Join(" ", w, 1, w.Length - 1));
						Frame(false, x, y);
						return null;
					}
					case "pause":
						Engine.Broadcast("OnApplicationPause", true);
						Frame(false, x, y);
						return null;
					case "tilt":
						Engine.Tilt(new Vector3(Num(w[1]), Num(w[2]), Num(w[3])));
						Frame(false, x, y);
						return null;
					case "quit":
						Application.Quit();
						return null;
					default:
						return "unknown command " + w[0];
				}
			}
			catch (IndexOutOfRangeException) { return "missing argument: " + line.Trim(); }
			catch (FormatException) { return "not a number: " + line.Trim(); }
		}
	}
}
