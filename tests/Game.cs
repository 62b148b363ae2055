// Test helper: a fresh run of the game in this process, driven by the host's own commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using CurlingHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CurlingTests
{
	public class Game : IDisposable
	{
		public readonly string DataDir;
		readonly StringWriter output = new StringWriter();
		public Session Session;

		public Game(string language = "English", string platform = "Android", string dataDir = null)
		{
			DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "curling-test-" + Guid.NewGuid().ToString("N"));
			ResetStatics();
			Options options = Options.Parse(new[] { "--language", language, "--platform", platform, "--data", DataDir, "--seed", "7" });
			Session = new Session(options, output);
		}

		static Dictionary<FieldInfo, object> initial;

		// Every static of the game and of the stand-in goes back to its first value, as in a new process.
		static void ResetStatics()
		{
			if (initial == null)
			{
				initial = new Dictionary<FieldInfo, object>();
				foreach (Type t in typeof(Global).Assembly.GetTypes())
				{
					if (t.IsGenericTypeDefinition) continue;
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly) initial[f] = f.GetValue(null);
				}
			}
			foreach (KeyValuePair<FieldInfo, object> pair in initial) pair.Key.SetValue(null, pair.Value);
		}

		// Runs commands and returns what they printed.
		public string Run(params string[] commands)
		{
			output.GetStringBuilder().Clear();
			foreach (string c in commands)
			{
				string error = Session.Run(c);
				Assert.Null(error);
			}
			return output.ToString();
		}

		public List<string> Screen()
		{
			string text = Run("screen");
			return text.Split('\n').Select(l => l.TrimEnd('\r')).SkipWhile(l => !l.StartsWith("scene ")).Where(l => l.Length > 0).ToList();
		}

		// The point of a text on the screen, as `screen` prints it.
		public Vector2 TextAt(string text)
		{
			string line = Screen().FirstOrDefault(l => l.StartsWith("text \"" + text + "\" "));
			Assert.True(line != null, "no text \"" + text + "\" on the screen");
			string[] xy = line.Substring(("text \"" + text + "\" ").Length).Split(' ')[0].Split(',');
			return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
		}

		// The rectangle of a texture as `screen` prints it: "texture NAME X,Y WxH".
		public Rect TextureAt(string name)
		{
			string[] p = Screen().First(l => l.StartsWith("texture " + name + " ")).Split(' ');
			float[] v = p[2].Split(',').Concat(p[3].Split('x')).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
			return new Rect(v[0], v[1], v[2], v[3]);
		}

		public string TapTexture(string name)
		{
			Rect r = TextureAt(name);
			return Run(FormattableString.Invariant($"tap {r.x + r.width / 2} {r.y + r.height / 2}"));
		}

		// Game on the main menu: the team screen.
		public void TeamScreen()
		{
			Tap("Game");
			Run("wait 1");
		}

		// Start on the team screen, after the tab of the mode if one is named ("double", "tournament").
		public void StartMatch(string tab = null)
		{
			if (tab != null) TapTexture(tab);
			Tap("Start");
			Run("wait 1");
		}

		// The stones that a screen lists, up to their world position: "stone NAME world X,Y,Z".
		public static string[] Stones(List<string> screen)
		{
			return screen.Where(l => l.StartsWith("stone ")).Select(l => string.Join(" ", l.Split(' ').Take(4))).ToArray();
		}

		public static GameManagerScript Manager() { return GameObject.Find("GameManager").GetComponent<GameManagerScript>(); }

		public string Tap(string text)
		{
			Vector2 p = TextAt(text);
			return Run("tap " + p.x.ToString(CultureInfo.InvariantCulture) + " " + p.y.ToString(CultureInfo.InvariantCulture));
		}

		public void Dispose()
		{
			try { Directory.Delete(DataDir, true); } catch (IOException) { }
		}
	}
}
