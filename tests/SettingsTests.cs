/*
 * Checks the GameSetting scene. It shows each option row with the current choice highlighted.
 * Changes go into Global, are saved to setting.bin and are read back by a new Game on the same
 * data folder, and an older, shorter settings file still loads. With a saved game present, an
 * option change asks for confirmation first, and dragging the volume sliders sets and saves the
 * gains. Highlighted buttons are read as the sorted names of drawn textures containing "ActiveTex
 * ".
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace CurlingTests
{
	public class SettingsTests
	{
		// Opens Setting from the main menu and lets its 0.1 s input delay pass.
		static void OpenSetting(Game game)
		{
			game.Tap("Setting");
			// 0.2 s is twice that delay, so the first tap afterwards counts.
			game.Run("wait 0.2");
		}

		static string[] Active(Game game)
		{
			// Sorting makes the comparisons independent of drawing order.
			return game.Screen().Where(l => l.Contains("ActiveTex ")).Select(l => l.Split(' ')[1]).OrderBy(s => s).ToArray();
		}

		[Fact]
		public void ShowsTheRowsWithTheCurrentValuesHighlighted()
		{
			using (Game game = new Game())
			{
				OpenSetting(game);
				var screen = game.Screen();
				Assert.Equal("scene GameSetting", screen[0]);
				foreach (string t in new[] { "Color", "Red", "Green", "Blue", "Yellow", "Ends", "10", "Stones", "Easy", "Normal", "Hard", "Music", "Sounds", "Back" })
					Assert.Contains(screen, l => l.StartsWith("text \"" + t + "\" "));
				Assert.Equal(2, screen.Count(l => l.StartsWith("text \"4\" ")));
				// The defaults are highlighted: ten ends, eight stones, easy level and red.
				Assert.Equal(new[] { "buttonEndTenActiveTex", "buttonLevelEasyActiveTex", "buttonRedActiveTex", "buttonStonesEightActiveTex" }, Active(game));
				Assert.Contains(screen, l => l.StartsWith("texture MusicScrollBarSlider "));
				Assert.Contains(screen, l => l.StartsWith("texture SfxScrollBarSlider "));
				Assert.Equal(0, Engine.Exceptions);
			}
		}

		[Fact]
		public void OptionsAreSetSavedAndUsedAfterARestart()
		{
			using (Game game = new Game())
			{
				OpenSetting(game);
				game.Tap("Green");
				Assert.Equal(StoneColor.Green, Global.firstColor);
				// Choosing Green for the first side moves the second side's colour off Green, so
				// the two sides differ.
				Assert.NotEqual(StoneColor.Green, Global.secondColor);
				Assert.Contains(game.Screen(), l => l.StartsWith("texture stoneGreen "));
				game.TapTexture("buttonEndFiveTex");
				game.TapTexture("buttonStonesSixTex");
				game.Tap("Hard");
				Assert.Equal(new[] { "buttonEndFiveActiveTex", "buttonGreenActiveTex", "buttonLevelHardActiveTex", "buttonStonesSixActiveTex" }, Active(game));
				game.Tap("Back");
				Assert.Equal("scene MainMenu", game.Screen()[0]);
				// Leaving with Back writes setting.bin.
				Assert.True(File.Exists(Path.Combine(game.DataDir, "setting.bin")));

				// A new run of the program on the same data reads them back (endCount and stoneCount
				// came back as 1 before SaveGameSetting wrote them).
				Game again = new Game(dataDir: game.DataDir);
				again.Run("wait 0.1");
				Assert.Equal(6, Global.endCount);
				Assert.Equal(6, Global.stoneCount);
				Assert.Equal(StoneColor.Green, Global.firstColor);
				Assert.Equal(DifficultyLevel.Hard, Global.difficultyLevel);
				OpenSetting(again);
				Assert.Equal(new[] { "buttonEndFiveActiveTex", "buttonGreenActiveTex", "buttonLevelHardActiveTex", "buttonStonesSixActiveTex" }, Active(again));
				Assert.Equal(0, Engine.Exceptions);

				// A file written before the demonstration flags and the rate count were saved loads too.
				using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(game.DataDir, "setting.bin"))))
				{
					// The older layout is five ints, with the third being the first colour as the
					// Blue check below shows, followed by two floats, and has nothing after them.
					foreach (int v in new[] { 4, 8, (int)StoneColor.Blue, (int)StoneColor.Red, (int)DifficultyLevel.Normal }) w.Write(v);
					w.Write(0.5f);
					w.Write(0.5f);
				}
				Game old = new Game(dataDir: game.DataDir);
				old.Run("wait 0.1");
				Assert.Equal(StoneColor.Blue, Global.firstColor);
				// Because the file holds no rate count, needShowRateDialogCount comes back as 3.
				Assert.Equal(3, Global.needShowRateDialogCount);
				Assert.Equal(0, Engine.Exceptions);
			}
		}

		[Fact]
		public void WithASavedGameAnOptionAsksFirst()
		{
			using (Game game = new Game())
			{
				// An empty game.bin is enough to count as a saved game.
				string save = Path.Combine(game.DataDir, "game.bin");
				File.WriteAllBytes(save, new byte[0]);
				OpenSetting(game);
				game.Tap("Blue");
				Assert.Contains(game.Screen(), l => l.StartsWith("text \"Changing the settings will"));
				game.Run("wait 0.6");
				game.Tap("Cancel");
				var screen = game.Screen();
				// Cancel closes the dialog, brings the rows back and keeps Red and the save, while
				// OK below applies Blue and deletes the save.
				Assert.DoesNotContain(screen, l => l.StartsWith("text \"OK\""));
				Assert.Contains(screen, l => l.StartsWith("text \"Green\""));
				Assert.Equal(StoneColor.Red, Global.firstColor);
				Assert.Contains("buttonRedActiveTex", Active(game));
				Assert.DoesNotContain("buttonBlueActiveTex", Active(game));
				Assert.True(File.Exists(save));

				game.Tap("Blue");
				game.Run("wait 0.6");
				game.Tap("OK");
				Assert.Equal(StoneColor.Blue, Global.firstColor);
				Assert.Contains("buttonBlueActiveTex", Active(game));
				Assert.False(File.Exists(save));
				Assert.Equal(0, Engine.Exceptions);
			}
		}

		[Fact]
		public void DraggingASliderSetsTheVolume()
		{
			using (Game game = new Game())
			{
				OpenSetting(game);
				Rect music = game.TextureAt("MusicScrollBarBack"), sfx = game.TextureAt("SfxScrollBarBack");
				// Each drag runs along the vertical middle of its bar, starting from the bar's
				// centre.
				float my = music.y + music.height / 2, sy = sfx.y + sfx.height / 2;
				// Invariant formatting keeps a dot as the decimal separator in the command under
				// any culture.
				game.Run(FormattableString.Invariant($"drag {music.x + music.width / 2} {my} {music.x + music.width * 0.3f} {my}"));
				// Releasing at 30 % of the bar's width from its left end sets 0.3 to two decimals,
				// and the playing background track takes the same volume.
				Assert.Equal(0.3f, Global.musicGain, 2);
				AudioSource track = GameObject.Find("SoundManager").GetComponents(typeof(AudioSource)).Cast<AudioSource>().First(a => a.clip != null && a.clip.name.StartsWith("background"));
				Assert.Equal(0.3f, track.volume, 2);
				// Releasing at 5 % of the width gives exactly 0, not 0.05, and the Back click then
				// plays at 0.
				game.Run(FormattableString.Invariant($"drag {sfx.x + sfx.width / 2} {sy} {sfx.x + sfx.width * 0.05f} {sy}"));
				Assert.Equal(0f, Global.sfxGain);
				Assert.Contains("sound: click (0)", game.Tap("Back"));

				// A new run on the same data reads both gains back.
				Game again = new Game(dataDir: game.DataDir);
				again.Run("wait 0.1");
				Assert.Equal(0.3f, Global.musicGain, 2);
				Assert.Equal(0f, Global.sfxGain);
			}
		}
	}
}
