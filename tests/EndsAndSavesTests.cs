using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace CurlingTests
{
	// Issue 6: ends and their scores, the end of a match, leaving, saving and loading, as a player plays them:
	// 4 stones and 4 ends set in Setting, Double mode so that both sides throw by hand.
	public class EndsAndSavesTests
	{
		static SceneManagerScript Sheet() { return GameObject.Find("SceneManager").GetComponent<SceneManagerScript>(); }

		static bool Shows(List<string> screen, string texture) { return screen.Any(l => l.StartsWith("texture " + texture + " ")); }

		// Setting: 4 ends, 4 stones; then Game, the Double tab and Start.
		static Game NewMatch()
		{
			Game game = new Game();
			game.Tap("Setting");
			game.Run("wait 0.2");
			game.TapTexture("buttonEndThreeTex");
			game.TapTexture("buttonStonesFourTex");
			game.Tap("Back");
			game.Run("wait 0.5");
			game.TeamScreen();
			game.StartMatch("double");
			return game;
		}

		// Closes each message and score table with a touch until play goes on.
		static void Settle(Game game)
		{
			for (int i = 0; i < 40; i++)
			{
				List<string> screen = game.Screen();
				if (Shows(screen, "messageTop") || Shows(screen, "tableCell")) game.Run("tap 320 500", "wait 1");
				else if (Game.Manager().gameInterface.HaveInfo()) game.Run("wait 0.5");
				else break;
			}
		}

		// Throws the stone at the hack straight up the sheet and waits for the message that follows its stop.
		static void Throw(Game game)
		{
			Settle(game);
			game.Run("drag 320 211 320 340 1", "wait 20");
			Until(game, s => Shows(s, "messageTop"));
		}

		// Lets time pass until the screen shows what is looked for; touches each message away on the way if asked.
		static List<string> Until(Game game, Func<List<string>, bool> done, bool tapMessages = false)
		{
			for (int i = 0; i < 100; i++)
			{
				List<string> screen = game.Screen();
				if (done(screen)) return screen;
				if (tapMessages && Shows(screen, "messageTop")) game.Run("tap 320 500");
				game.Run("wait 0.5");
			}
			throw new Exception("not seen on the screen:\n" + string.Join("\n", game.Screen()));
		}

		// The score table's numbers, row by row (first player above), each row ordered left to right.
		static int[][] Table(List<string> screen)
		{
			var cells = screen.Where(l => l.StartsWith("text \"") && char.IsDigit(l[6]))
				.Select(l => l.Split(' ')).Select(w => new { n = int.Parse(w[1].Trim('"')), x = float.Parse(w[2].Split(',')[0], CultureInfo.InvariantCulture), y = float.Parse(w[2].Split(',')[1], CultureInfo.InvariantCulture) })
				.Where(c => c.y < 800).ToList();
			return cells.GroupBy(c => c.y).OrderByDescending(g => g.Key).Select(g => g.OrderBy(c => c.x).Select(c => c.n).ToArray()).ToArray();
		}

		[Fact]
		public void AnEndIsScoredShownAndTheScorerThrowsFirstInTheNext()
		{
			using (Game game = NewMatch())
			{
				SceneManagerScript sheet = Sheet();
				for (int i = 0; i < 7; i++) Throw(game);

				// The last stone: the stones as they lie when they stop, just before the end is scored.
				Settle(game);
				game.Run("drag 320 211 320 340 1", "wait 20");
				var lying = new List<KeyValuePair<PlayerName, float>>();
				while (Game.Manager().endPlayed == 0)
				{
					lying = Enumerable.Range(0, sheet.stones.length).Select(i => (GameObject)sheet.stones[i])
						.Select(s => new KeyValuePair<PlayerName, float>(s.GetComponent<StoneScript>().playerName, Vector3.Distance(s.transform.position, sheet.houseCenter))).ToList();
					game.Run("wait 0.2");
				}
				var house = lying.Where(s => s.Value < sheet.houseRadius + sheet.stoneRadius).OrderBy(s => s.Value).ToList();
				Assert.NotEmpty(house);
				PlayerName scorer = house[0].Key;
				float otherBest = house.Where(s => s.Key != scorer).Select(s => s.Value).DefaultIfEmpty(sheet.houseRadius + sheet.stoneRadius).Min();
				int points = house.Count(s => s.Key == scorer && s.Value < otherBest);

				// The score table comes after the message about the last stone: the end's points and the totals.
				Until(game, s => Shows(s, "tableCell"), true);
				game.Run("wait 1");
				List<string> screen = game.Screen();
				int[][] table = Table(screen);
				int[] scored = scorer == PlayerName.First ? new[] { points, 0 } : new[] { 0, points };
				Assert.Equal(new[] { scored[0], scored[0] }, new[] { table[0][0], table[0].Last() });
				Assert.Equal(new[] { scored[1], scored[1] }, new[] { table[1][0], table[1].Last() });

				// A touch closes it; the second end starts on a clear sheet, the side that scored throwing first.
				game.Run("tap 320 500", "wait 2");
				screen = game.Screen();
				Assert.False(Shows(screen, "tableCell"));
				Assert.Contains("text \"End 2\" 174,873", screen);
				string colour = scorer == PlayerName.First ? "Red" : "Green";
				Assert.Contains(screen, l => l.StartsWith("text \"" + colour + " team's turn\""));
				Assert.Equal(new[] { "stone Stone(Clone) world 2.38,0.10,2.22" }, Game.Stones(screen));
				Assert.Equal(0, Engine.Exceptions);
			}
		}

		[Fact]
		public void AfterTheLastEndTheHigherTotalWinsIsRecordedAndStatisticsFollow()
		{
			using (Game game = NewMatch())
			{
				while (Game.Manager().gameState != GameState.EndPlay) Throw(game);
				GameManagerScript manager = Game.Manager();
				string winner = manager.firstPlayer.win > manager.secondPlayer.win ? "red" : "green";
				Assert.NotEqual(manager.firstPlayer.win, manager.secondPlayer.win);
				Assert.True(manager.endPlayed >= 4);
				Assert.False(File.Exists(Path.Combine(game.DataDir, "game.bin")));

				// The table, then the winner's message; Menu after the match deletes a save (here one made by Save).
				Until(game, s => Shows(s, "tableCell"), true);
				game.Run("wait 1");
				game.Tap("Save");
				Assert.True(File.Exists(Path.Combine(game.DataDir, "game.bin")));
				Until(game, s => s.Contains("text \"The " + winner + " team wins!\" 320,274"));
				game.Tap("Menu");
				Assert.False(File.Exists(Path.Combine(game.DataDir, "game.bin")));
				List<string> screen = Until(game, s => s[0] == "scene Statistics", true);
				Assert.Contains(screen, l => l.StartsWith("text \"" + Math.Max(manager.firstPlayer.win, manager.secondPlayer.win) + "\" 504,"));
				Assert.True(File.Exists(Path.Combine(game.DataDir, "score.bin")));
				Assert.Equal(0, Engine.Exceptions);
			}
		}

		[Fact]
		public void MenuSavesDuringAMatchAndDeletesTheSaveOnTheTeamScreen()
		{
			using (Game game = new Game())
			{
				string save = Path.Combine(game.DataDir, "game.bin");
				game.TeamScreen();
				game.Tap("Save");
				Assert.True(File.Exists(save));
				game.Tap("Menu");
				Assert.False(File.Exists(save));
				List<string> menu = game.Screen();
				Assert.Equal("scene MainMenu", menu[0]);
				Assert.DoesNotContain(menu, l => l.StartsWith("text \"Load Game\""));

				game.TeamScreen();
				game.StartMatch("double");
				Settle(game);
				game.Tap("Menu");
				Assert.True(File.Exists(save));
				game.Run("wait 0.5");
				menu = game.Screen();
				Assert.Equal("scene MainMenu", menu[0]);
				Assert.Contains(menu, l => l.StartsWith("text \"Load Game\""));
				Assert.Equal(0, Engine.Exceptions);
			}
		}

		[Fact]
		public void LoadGameRestoresTheMatchAsItWasLeft()
		{
			using (Game game = NewMatch())
			{
				for (int i = 0; i < 9; i++) Throw(game);
				Settle(game);
				GameManagerScript before = Game.Manager();
				var state = new object[] { before.gamePhase, before.skipPhase, before.currentPlayer.name, before.endPlayed, before.totalPushStone, before.firstPlayer.win, before.secondPlayer.win };
				Assert.Equal(1, before.endPlayed);
				List<string> left = game.Screen();
				game.Tap("Menu");
				game.Run("wait 0.5");
				game.Tap("Load Game");
				game.Run("wait 0.5");
				List<string> loaded = game.Screen();

				Assert.Equal(left.OrderBy(l => l), loaded.OrderBy(l => l));
				Assert.Equal(2, Game.Stones(loaded).Length);
				GameManagerScript after = Game.Manager();
				Assert.Equal(state, new object[] { after.gamePhase, after.skipPhase, after.currentPlayer.name, after.endPlayed, after.totalPushStone, after.firstPlayer.win, after.secondPlayer.win });

				// Play goes on from there: the next stone is the other side's.
				string next = after.currentPlayer.name == PlayerName.First ? "Green team's turn" : "Red team's turn";
				Throw(game);
				Until(game, s => s.Any(l => l.Contains(next)));
				Assert.Equal(0, Engine.Exceptions);
			}
		}

		// LoadGame put the heads on the players before it had read their ids, so every loaded player had head 0.
		[Fact]
		public void LoadedPlayersKeepTheirHeads()
		{
			using (Game game = NewMatch())
			{
				Settle(game);
				Func<string[]> heads = () => new[] { Sheet().playerSkip, Sheet().playerFirst, Sheet().playerSecond }.Select(m => GFunc.GetChildByName(m, "Head").GetComponent<SkinnedMeshRenderer>().sharedMesh.name).ToArray();
				string[] saved = heads();
				Assert.Contains(Sheet().playersHeadId, id => id != 0);
				game.Tap("Menu");
				game.Run("wait 0.5");
				game.Tap("Load Game");
				game.Run("wait 0.5");
				Assert.Equal(saved, heads());
				Assert.Equal(0, Engine.Exceptions);
			}
		}

		[Fact]
		public void PausingSavesTheMatchButNotTheTeamScreen()
		{
			using (Game game = new Game())
			{
				string save = Path.Combine(game.DataDir, "game.bin");
				game.TeamScreen();
				game.Run("pause");
				Assert.False(File.Exists(save));
				game.StartMatch("double");
				Settle(game);
				game.Run("drag 320 211 320 340 1", "wait 10", "pause");
				Assert.True(File.Exists(save));
				game.Run("wait 30");
				string[] resting = Game.Stones(game.Screen());

				// The next start of the program offers the match, and the stone goes on from where it was to the same place.
				Game again = new Game(dataDir: game.DataDir);
				again.Tap("Load Game");
				again.Run("wait 30");
				Assert.Equal(resting, Game.Stones(again.Screen()));
				Assert.Equal(0, Engine.Exceptions);
			}
		}
	}
}
