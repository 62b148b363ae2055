/*
 * Each test builds a fresh Game, drives it with the host's commands and checks both the printed
 * screen lines and the live GameManagerScript state. TeamScreen leaves the game on the team screen
 * at Normal difficulty, and DoubleMatch builds on it to start a two-human match ready for the
 * first throw. The tests cover the team choice, a throw and its curl, sweeping, collisions and the
 * free guard zone, the turn order, the shot timer, the second view, the debug rows and the
 * players' heads.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace CurlingTests
{
	// Issue 5: the team choice and a match between two players, on Normal so that the shot timer runs.
	public class GameSceneTests
	{
		static Game TeamScreen()
		{
			Game game = new Game();
			// This is set after new Game because its constructor resets every static to its first
			// value, which would undo an earlier setting.
			Global.difficultyLevel = DifficultyLevel.Normal;
			game.TeamScreen();
			return game;
		}

		// Double mode, Start, and the turn message closed: the first player aims.
		static Game DoubleMatch()
		{
			Game game = TeamScreen();
			game.StartMatch("double");
			// The tap closes the turn message; until then the first player cannot aim.
			game.Run("tap 320 500", "wait 1");
			return game;
		}

		/// <summary>
		/// A stone line reads "stone NAME world X,Y,Z", so word 3 holds the position and its third
		/// number is z: "stone Stone(Clone) world 2.38,0.10,2.22" gives 2.22.
		/// </summary>
		static float Z(string stoneLine) { return float.Parse(stoneLine.Split(' ')[3].Split(',')[2], System.Globalization.CultureInfo.InvariantCulture); }

		[Fact]
		public void TeamChoiceSetsCountrySexAndModeThenStarts()
		{
			using (Game game = TeamScreen())
			{
				// An 80-pixel drag along the country row changes the first team's country, and the
				// variable, the name and the flag must all agree on UK.
				game.Run("drag 120 230 200 230 0.5", "wait 1");
				Assert.Equal(TeamCountry.UK, Global.firstCountry);
				Assert.Contains(game.Screen(), l => l.StartsWith("text \"Great Britain\""));
				Assert.Contains(game.Screen(), l => l.StartsWith("texture flagUK 147,921"));

				game.Tap("Women");
				game.Run("wait 1");
				Assert.Equal(TeamSexType.Female, Global.teamSexType);
				Assert.NotNull(GameObject.Find("WomenBody(Clone)"));
				Assert.Null(GameObject.Find("MenBody(Clone)"));

				// The two taps at y 348 switch the mode: the first turns the tournament on and
				// hides the country list, and the second goes back to Single.
				game.Run("tap 476 348", "wait 0.5");
				Assert.True(Global.playTournament);
				Assert.DoesNotContain(game.Screen(), l => l.StartsWith("text \"Canada\""));
				game.Run("tap 164 348", "wait 0.5");
				Assert.False(Global.playTournament);
				Assert.Equal(GameMode.Single, Global.gameMode);

				game.StartMatch();
				Assert.Single(Game.Stones(game.Screen()));
				Assert.Contains(game.Screen(), l => l.Contains("team's turn"));
			}
		}

		[Fact]
		public void HumanThrowCurlsTravelsAndReports()
		{
			using (Game game = DoubleMatch())
			{
				GameManagerScript gm = Game.Manager();
				Player thrower = gm.currentPlayer;
				// Dragging from the stone's side sets the curl: the angular force must be above 20
				// and its arrow must be shown.
				game.Run("drag 320 320 440 211 1");
				Assert.True(gm.SManager.angularForceArrowScript.isVisible);
				Assert.True(gm.angularForce > 20);
				game.Run("drag 320 211 320 340 1", "wait 6");
				// Six seconds after the release, the skip is stopping and has walked past z 7.6.
				Assert.Equal(SkipPhase.Stoping, gm.skipPhase);
				Assert.True(gm.SManager.playerSkip.transform.position.z > 7.6f);
				game.Run("wait 29");
				string stone = Game.Stones(game.Screen()).First();
				Assert.InRange(Z(stone), 33.225f, 41.45f);
				// The stone comes to rest within the house's z range and at x above 2.5, off the
				// 2.375 centre line, showing the curl.
				Assert.True(float.Parse(stone.Split(' ')[3].Split(',')[0], System.Globalization.CultureInfo.InvariantCulture) > 2.5f);
				Assert.Contains(game.Screen(), l => l.Contains("Distance to the center:") && l.Contains("team's turn"));
				Assert.Equal(1, thrower.stoneUsed);
			}
		}

		[Fact]
		public void SweepingCarriesTheStoneFurther()
		{
			float[] ends = new float[2];
			// Pass 0 throws without sweeping and pass 1 adds six pairs of sideways swipes; the
			// same drag starts both matches, so only the sweeping differs.
			for (int swept = 0; swept < 2; swept++)
				using (Game game = DoubleMatch())
				{
					game.Run("drag 320 211 320 331 1", "wait 8");
					for (int i = 0; i < 6 * swept; i++) game.Run("drag 240 560 400 560 0.3", "drag 400 560 240 560 0.3");
					if (swept == 1) Assert.True(Game.Manager().sweepCount > 10);
					game.Run("wait 30");
					// Lines ending in ",2.22" are the stone waiting at the hack, so this picks the
					// stone that was thrown.
					ends[swept] = Z(Game.Stones(game.Screen()).First(l => !l.EndsWith(",2.22")));
				}
			Assert.True(ends[1] > ends[0] + 1, "swept " + ends[1] + ", unswept " + ends[0]);
		}

		[Fact]
		public void StonesCollideLeavePlayAndKeepTheFreeGuardZone()
		{
			using (Game game = DoubleMatch())
			{
				// A guard short of the house; the other side knocks it out: it is put back, the thrower's stone goes.
				game.Run("drag 320 211 320 331 1", "wait 35", "tap 320 500", "wait 1");
				// The guard's position is kept so that, after the rule is broken, it can be
				// checked back at exactly the same coordinates.
				string guard = Game.Stones(game.Screen()).First(l => !l.EndsWith(",2.22")).Split(' ')[3];
				string text = game.Run("drag 320 211 320 370 1", "wait 35");
				Assert.Contains("sound: collision", text);
				Assert.Contains(game.Screen(), l => l.StartsWith("text \"Free guard zone rule broken"));
				Assert.Equal(guard, Game.Stones(game.Screen()).First(l => !l.EndsWith(",2.22")).Split(' ')[3]);
				game.Run("tap 320 500", "wait 1");

				// A stone short of the hog line leaves play.
				game.Run("drag 320 211 320 300 1", "wait 30");
				Assert.Contains(game.Screen(), l => l.StartsWith("text \"The stone is out of play"));
				// Only two stones stay listed after three throws, so neither the removed takeout
				// nor the short stone is among them.
				Assert.Equal(2, Game.Stones(game.Screen()).Length);
			}
		}

		[Fact]
		public void DoubleModeBothPlayersThrowInTurn()
		{
			using (Game game = DoubleMatch())
			{
				GameManagerScript gm = Game.Manager();
				Assert.Equal(PlayerType.Human, gm.firstPlayer.type);
				Assert.Equal(PlayerType.Human, gm.secondPlayer.type);
				Player first = gm.currentPlayer;
				game.Run("drag 320 211 320 340 1", "wait 35", "tap 320 500", "wait 1");
				Assert.NotSame(first, gm.currentPlayer);
				game.Run("drag 320 211 320 331 1", "wait 35");
				Assert.Equal(1, gm.firstPlayer.stoneUsed);
				Assert.Equal(1, gm.secondPlayer.stoneUsed);
			}
		}

		[Fact]
		public void ShotTimerPassesTheTurn()
		{
			using (Game game = DoubleMatch())
			{
				Assert.Contains(game.Screen(), l => l.StartsWith("texture timerBack"));
				Player first = Game.Manager().currentPlayer;
				// Waiting past the timer without a throw passes the turn and still counts one
				// stone as used.
				game.Run("wait 33");
				Assert.Contains(game.Screen(), l => l.StartsWith("text \"Time is up."));
				Assert.NotSame(first, Game.Manager().currentPlayer);
				Assert.Equal(1, first.stoneUsed);
			}
		}

		[Fact]
		public void SecondViewShowsDistancesAndShrinks()
		{
			using (Game game = DoubleMatch())
			{
				game.Run("drag 320 211 320 340 1", "wait 35", "tap 320 500", "wait 1");
				// The tap at 100,700 opens the full second view; a tap on a stone's view point
				// shows its distance, and a tap inside the close button's corner shrinks the
				// frame.
				game.Run("tap 100 700", "wait 0.5");
				Assert.Contains(game.Screen(), l => l.StartsWith("texture secondCameraFrame 96,0 448x826"));
				Assert.Contains(game.Screen(), l => l.StartsWith("text \"Distance to / the center:"));
				game.Run("tap 320 500", "wait 0.5");
				string view = game.Screen().First(l => l.StartsWith("stone ") && l.Contains(" view ")).Split(new[] { " view " }, System.StringSplitOptions.None)[1];
				game.Run("tap " + view.Replace(',', ' '), "wait 0.5");
				Assert.Contains(game.Screen(), l => l.StartsWith("text \"Distance to / the center:"));
				game.Run("tap 320 700", "wait 0.5");
				string close = game.Screen().First(l => l.StartsWith("texture secondCameraClose"));
				string[] at = close.Split(' ')[2].Split(',');
				game.Run("tap " + (int.Parse(at[0]) + 30) + " " + (int.Parse(at[1]) + 30), "wait 0.5");
				Assert.Contains(game.Screen(), l => l.StartsWith("texture secondCameraFrame 13,557 170x269"));
			}
		}

		[Fact]
		public void CornerPressTogglesTheDebugRows()
		{
			using (Game game = DoubleMatch())
			{
				game.Run("hold 10 10 0.1");
				Assert.Contains(game.Screen(), l => l.StartsWith("text \"Global.gameMode : Double\""));
				// The 0.3-second wait keeps the two holds apart, so the second one hides the rows
				// again.
				game.Run("wait 0.3", "hold 10 10 0.1");
				Assert.DoesNotContain(game.Screen(), l => l.StartsWith("text \"Global.gameMode"));
			}
		}

		[Fact]
		public void EachTeamKeepsTheHeadChosenOnTheTeamScreen()
		{
			for (int run = 0; run < 5; run++)
				using (Game game = TeamScreen())
				{
					// Each run drags 80 pixels further, giving five different country choices.
					game.Run("drag 120 230 " + (200 + 80 * run) + " 230 0.5", "wait 1");
					game.StartMatch();
					SceneManagerScript sm = Game.Manager().SManager;
					// Slots 0 and 4 of the head ids must match the heads chosen for the first and
					// second team.
					Assert.Equal(sm.firstPlayerHead0Id, sm.playersHeadId[0]);
					Assert.Equal(sm.secondPlayerHead0Id, sm.playersHeadId[4]);
				}
		}
	}
}
