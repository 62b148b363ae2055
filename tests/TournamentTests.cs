/*
 * Plays the tournament bracket through the Game harness with one end of one stone per match and no
 * demonstration shot. PlayMatch makes the opponent human and throws for both sides, giving a
 * longer drag to the side meant to win. It then taps through the result screens until the bracket
 * shows again. The tests cover the opening bracket, winning through to the winner's title with
 * difficulty rising at each level, a loss ending the player's run, and the bracket being saved
 * when the player leaves after the first level.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace CurlingTests
{
	// Issue 8: the tournament bracket. Matches are one end of one stone each; the test throws for both sides.
	public class TournamentTests
	{
		static Game Bracket()
		{
			Game game = new Game();
			// These values are set after the Game is created and before the team screen, so the
			// bracket's matches use them.
			Global.endCount = 1;
			Global.stoneCount = 1;
			Global.showDemonstrationShoot = false;
			game.TeamScreen();
			game.StartMatch("tournament");
			return game;
		}

		// Plays the match offered by the bracket: the player's side draws to the tee and the other throws short,
		// or the other way round; then the table and the messages are closed.
		static void PlayMatch(Game game, bool win)
		{
			game.Tap("Play");
			GameManagerScript gm = Game.Manager();
			// Making the opponent human lets the test throw its stones instead of the computer.
			gm.secondPlayer.type = PlayerType.Human;
			// The loop allows at most six rounds and stops as soon as the match leaves Playing.
			for (int i = 0; i < 6 && gm.gameState == GameState.Playing; i++)
			{
				game.Run("tap 320 500", "wait 1");
				if (gm.gameState != GameState.Playing) break;
				bool first = gm.currentPlayer == gm.firstPlayer;
				// first == win picks 340: when win is true the first player drags to 340 and the
				// second to 300, and when it is false the lengths are swapped.
				game.Run("drag 320 211 320 " + (first == win ? 340 : 300) + " 1", "wait 35");
			}
			// Taps close the result screens until the bracket shows, with at most six tries.
			for (int i = 0; i < 6 && gm.gameState != GameState.ShowTournament; i++) game.Run("tap 320 500", "wait 1");
			Assert.Equal(GameState.ShowTournament, gm.gameState);
			game.Run("wait 4");
		}

		/// <summary>
		/// A bracket title holds " vs " for a pending match or " - " for a result such as the
		/// winner's title.
		/// </summary>
		static string Title(Game game) { return game.Screen().FirstOrDefault(l => l.Contains(" vs ") || l.Contains(" - ")); }

		[Fact]
		public void BracketShowsEightCountriesAndPlayStartsTheMatch()
		{
			using (Game game = Bracket())
			{
				var screen = game.Screen();
				Assert.Equal(8, screen.Count(l => l.StartsWith("texture flag")));
				Assert.Contains(screen, l => l.StartsWith("texture flagUSA 74,755"));
				// The opponent's name is taken from the title before Play so it can be matched
				// against the second country afterwards.
				string opponent = Title(game).Split(new[] { " vs " }, System.StringSplitOptions.None)[1].Split('"')[0];
				Assert.StartsWith("text \"USA vs ", Title(game));
				game.Tap("Play");
				GameManagerScript gm = Game.Manager();
				Assert.Equal(GameState.Playing, gm.gameState);
				Assert.Equal(opponent, gm.SManager.GetCountryName(Global.secondCountry));
				Assert.Equal(PlayerType.Computer, gm.secondPlayer.type);
			}
		}

		[Fact]
		public void WinsAdvanceToTheFinalAndTheWinnersTitle()
		{
			using (Game game = Bracket())
			{
				PlayMatch(game, true);
				// The next level's flags are revealed at the game's pace: 4 s on, a pair still blinks.
				Assert.Contains(game.Screen(), l => l.StartsWith("texture flag") && l.Contains(" alpha "));
				Assert.Equal(2, Game.Manager().tournamentManager.currentPairLevel);
				Assert.StartsWith("text \"USA vs ", Title(game));
				Assert.Contains(game.Screen(), l => l.StartsWith("text \"Play\""));
				PlayMatch(game, true);
				// Difficulty rises by level, reaching Normal after two wins and Hard after three.
				Assert.Equal(DifficultyLevel.Normal, Global.difficultyLevel);
				PlayMatch(game, true);
				Assert.Equal(DifficultyLevel.Hard, Global.difficultyLevel);
				Assert.StartsWith("text \"USA - Winner\"", Title(game));
				game.Tap("Play");
				game.Run("wait 0.5");
				// Play on the winner's title returns to the menu, leaves no save and has recorded
				// three statistics, one for each match.
				Assert.Equal("scene MainMenu", game.Screen()[0]);
				Assert.False(Global.ExistSave());
				Assert.Equal(3, StatisticManager.GetInstance().statCount);
			}
		}

		[Fact]
		public void ALossHidesPlayAndDecidesTheOtherLevels()
		{
			using (Game game = Bracket())
			{
				PlayMatch(game, false);
				Assert.DoesNotContain(game.Screen(), l => l.StartsWith("text \"Play\""));
				Assert.DoesNotContain(game.Screen(), l => l.StartsWith("texture tournamentButton"));
				// After 20 s the other levels are decided without the player, the current level is
				// 0 and the first pair holds its data.
				game.Run("wait 20");
				TournamentManager tm = Game.Manager().tournamentManager;
				Assert.Equal(0, tm.currentPairLevel);
				Assert.True(tm.pairs[0].setData);
				game.Tap("Menu");
				// Leaving after a loss keeps no save.
				Assert.False(Global.ExistSave());
			}
		}

		[Fact]
		public void LeavingKeepsTheBracketOnlyAfterTheFirstLevel()
		{
			using (Game game = Bracket())
			{
				PlayMatch(game, true);
				string title = Title(game);
				game.Tap("Menu");
				game.Run("wait 0.5");
				// Leaving after a first-level win keeps both tournament.bin and game.bin, and Load
				// Game returns to the same level and title.
				Assert.True(File.Exists(Path.Combine(game.DataDir, "tournament.bin")));
				Assert.True(File.Exists(Path.Combine(game.DataDir, "game.bin")));
				game.Tap("Load Game");
				game.Run("wait 1");
				Assert.Equal(GameState.ShowTournament, Game.Manager().gameState);
				Assert.Equal(2, Game.Manager().tournamentManager.currentPairLevel);
				Assert.Equal(title, Title(game));
				Assert.Contains(game.Screen(), l => l.StartsWith("text \"Play\""));
			}
		}
	}
}
