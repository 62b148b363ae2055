/*
 * Drives the main menu through the Game harness. It checks button labels for each device language,
 * platform and set of save files, the scene each button loads, and buttons that act only on a
 * release inside them. It also checks the confirmation before a new game replaces a save, the back
 * key and rate replies passed through the Java bridge, the alternation of background music at the
 * saved volume, and the upside-down screen on tilt. Each test that needs save files gets empty
 * ones in a fresh temporary folder.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace CurlingTests
{
	public class MainMenuTests
	{
		// A data folder holding the named (empty) save files.
		static string DataWith(params string[] files)
		{
			// A GUID-named temporary folder keeps each test's data apart, so the save and setting
			// files of one test never reach another.
			string dir = Path.Combine(Path.GetTempPath(), "curling-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			// Only the file names matter here, so each file is created empty.
			foreach (string f in files) File.WriteAllBytes(Path.Combine(dir, f), new byte[0]);
			return dir;
		}

		static string Labels(Game game)
		{
			// Joins the quoted text of every label in drawing order with "|".
			return string.Join("|", game.Screen().Where(l => l.StartsWith("text \"")).Select(l => l.Split('"')[1]));
		}

		[Theory]
		[InlineData("English", "Android", "", "Game|Statistics|Setting|Help|More Games")]
		[InlineData("Russian", "Android", "", "Игра|Статистика|Настройки|Помощь|Другие игры")]
		[InlineData("Klingon", "Android", "", "Game|Statistics|Setting|Help|More Games")]
		[InlineData("English", "IPhonePlayer", "game.bin", "Load Game|Game|Statistics|Setting|Help|More Games|Gift")]
		public void ButtonsAreLabelledInTheDeviceLanguage(string language, string platform, string save, string labels)
		{
			using (Game game = new Game(language: language, platform: platform, dataDir: DataWith(save == "" ? new string[0] : new[] { save })))
				Assert.Equal(labels, Labels(game));
		}

		[Theory]
		[InlineData("Game", "GameScene")]
		[InlineData("Statistics", "Statistics")]
		[InlineData("Setting", "GameSetting")]
		[InlineData("Help", "HelpScene")]
		public void ButtonsOpenTheirScenes(string button, string scene)
		{
			using (Game game = new Game())
			{
				game.Tap(button);
				Assert.Equal(scene, Engine.LoadedScene);
			}
		}

		[Fact]
		public void LoadGameMoreGamesAndGiftActOnReleaseInside()
		{
			using (Game game = new Game(platform: "IPhonePlayer", dataDir: DataWith("game.bin")))
			{
				// A press that starts at 292,349 and is released at 600,900 must leave the menu
				// where it is.
				game.Run("drag 292 349 600 900");
				Assert.Equal("MainMenu", Engine.LoadedScene);
				Assert.Contains("open: http://store.example/baners/moregames/iosportrait.html", game.Tap("More Games"));
				Assert.Contains("open: https://buy.itunes.apple.com/", game.Tap("Gift"));
				game.Tap("Load Game");
				Assert.Equal("GameScene", Engine.LoadedScene);
				Assert.Equal(LoadGameAction.LoadLastGame, Global.gameAction);
			}
			// With the default platform, More Games goes through the Java bridge's
			// openMoreGamesWindow instead of opening a page.
			using (Game game = new Game())
				Assert.Contains("java: openMoreGamesWindow(http://", game.Tap("More Games"));
		}

		[Theory]
		[InlineData("game.bin")]
		[InlineData("tournament.bin")]
		public void NewGameOverASaveAsksFirst(string save)
		{
			using (Game game = new Game(dataDir: DataWith(save)))
			{
				// The labels are kept from before the dialog so the menu can be compared after
				// Cancel.
				var labels = game.Screen().Where(l => l.StartsWith("text \"")).ToList();
				game.Tap("Game");
				var screen = game.Screen();
				// The dialog text wraps with " / " breaks, so replacing them with spaces lets it
				// match the localized confirmation string.
				Assert.Contains(screen, l => l.Replace(" / ", " ").Contains(Localization.GetInstance().GetText("MainMenu_ConfirmNewGame")));
				Assert.Contains(screen, l => l.StartsWith(labels[0] + " ("));
				game.Run("wait 1");
				game.Tap("Cancel");
				Assert.Equal(labels, game.Screen().Where(l => l.StartsWith("text \"")).ToList());
				// Cancel leaves the save in place, while OK below starts the game and deletes it.
				Assert.True(File.Exists(Path.Combine(game.DataDir, save)));
				game.Tap("Game");
				game.Run("wait 1");
				game.Tap("OK");
				Assert.Equal("GameScene", Engine.LoadedScene);
				Assert.False(File.Exists(Path.Combine(game.DataDir, save)));
			}
		}

		[Fact]
		public void BackKeyAsksJavaAndItsReplyQuits()
		{
			using (Game game = new Game())
			{
				// Escape does not quit by itself: it asks Java to show the exit query in the
				// current language, and only the NeedExitProgram reply quits and ends the session.
				Assert.Contains("java: showExitQuery(English)", game.Run("key escape"));
				Assert.Contains("quit", game.Run("java NeedExitProgram"));
				Assert.True(game.Session.Ended);
			}
		}

		[Fact]
		public void RateRepliesAreSaved()
		{
			using (Game game = new Game())
			{
				// Each in-memory value is cleared and the settings are reloaded, so the asserted
				// value must come from the saved file.
				game.Run("java RateOk");
				Global.isGameRated = false;
				Global.LoadGameSetting();
				Assert.True(Global.isGameRated);
				game.Run("java RateCancel");
				Global.needShowRateDialogCount = 0;
				Global.LoadGameSetting();
				Assert.Equal(2, Global.needShowRateDialogCount);
			}
		}

		[Fact]
		public void MusicTakesTurnsAtTheSavedVolumeInEveryScene()
		{
			using (Game game = new Game())
			{
				Global.musicGain = 0.8f;
				Global.sfxGain = 0.3f;
				Global.SaveGameSetting();
				// Memory is set to 0.5 after saving, yet the click plays at 0.3 and the music at
				// 0.8, so the sounds follow the saved values.
				Global.musicGain = Global.sfxGain = 0.5f;
				string output = game.Run("wait 1");
				output += game.Tap("Setting");
				Assert.Contains("sound: click (0.3)", output);
				// Over 200 s the background tracks alternate 1, 2 and then 1, each at 0.8, across
				// the menu and Setting scenes.
				output += game.Run("wait 200");
				var music = output.Split('\n').Where(l => l.StartsWith("sound: background"));
				Assert.Equal("sound: background1 (0.8)|sound: background2 (0.8)|sound: background1 (0.8)", string.Join("|", music));
			}
		}

		[Fact]
		public void TiltingTurnsTheScreenUpsideDownAndBack()
		{
			using (Game game = new Game())
			{
				// A positive y tilt flips the menu and a negative one turns it back.
				game.Run("tilt 0 1 0");
				Assert.Equal("scene MainMenu (upside-down)", game.Screen()[0]);
				game.Run("tilt 0 -1 0");
				Assert.Equal("scene MainMenu", game.Screen()[0]);
			}
		}
	}
}
