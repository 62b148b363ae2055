// Issue 7: the computer opponent, the tutorial hand and the demo, played through the real scenes.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace CurlingTests
{
	public class ComputerTests
	{
		// A single game on the level, started from the team screen (the turn message still shown).
		static Game Single(DifficultyLevel level, string dataDir = null)
		{
			Game game = new Game(dataDir: dataDir);
			game.Run("wait 0.5");
			Global.difficultyLevel = level;
			game.TeamScreen();
			game.StartMatch();
			return game;
		}

		static float ToTee(GameObject stone) { return Vector2.Distance(new Vector2(stone.transform.position.x, stone.transform.position.z), new Vector2(2.375f, 39.62f)); }

		static bool InPlay(GameObject stone)
		{
			if (!stone) return false;
			Vector3 p = stone.transform.position;
			return p.z >= 33.225f && p.z <= 41.45f && p.x >= 0.14f && p.x <= 4.62f;
		}

		static string HelpText(List<string> screen)
		{
			string line = screen.FirstOrDefault(l => l.StartsWith("text \"") && l.EndsWith(" 320,34"));
			return line == null ? null : line.Substring(6, line.LastIndexOf('"') - 6);
		}

		// The human throws each of its stones short of the hog line (Normal) or into the house (Hard); the
		// computer throws without aiming or timer, the skip releases and the sweepers sweep; it draws into the
		// house on the free sheet and takes out the stone in the house.
		[Theory]
		[InlineData(DifficultyLevel.Normal, "drag 320 211 320 300 1")]
		[InlineData(DifficultyLevel.Hard, "drag 320 211 320 340 1")]
		public void ComputerThrowsItsOwnStones(DifficultyLevel level, string humanThrow)
		{
			using (Game game = Single(level))
			{
				GameManagerScript gm = Game.Manager();
				Assert.Equal(PlayerType.Computer, gm.secondPlayer.type);
				List<GameObject> thrown = new List<GameObject>();
				bool? struck = null;
				bool swept = false;
				for (int i = 0; i < 300 && thrown.Count < 4; i++)
				{
					if (gm.gameInterface.HaveInfo() || gm.gameInterface.IsShowInfo()) { game.Run("tap 320 500", "wait 0.5"); continue; }
					if (gm.currentPlayer.type == PlayerType.Human)
					{
						if (gm.shouldCallPerformShoot) game.Run(humanThrow);
						game.Run("wait 1");
						continue;
					}
					GameObject stone = gm.currentStone;
					GameObject house = gm.SManager.stones.Cast<GameObject>().FirstOrDefault(s => s != stone && ToTee(s) < 1.945f);
					Vector3 before = house ? house.transform.position : Vector3.zero;
					string text = "";
					for (int k = 0; k < 150 && gm.currentStone == stone; k++)
					{
						text += game.Run("wait 0.2");
						Assert.DoesNotContain(game.Screen(), l => l.StartsWith("texture timerBack"));
						Assert.False(gm.SManager.forceArrowScript.isVisible);
						swept |= gm.sweepPhase == SweepPhase.Sweep;
					}
					Assert.Contains("sound: shoot_men", text);
					if (struck == null && !ReferenceEquals(house, null))
						struck = !house || house.transform.position != before;
					thrown.Add(stone);
				}
				Assert.Equal(4, thrown.Count);
				Assert.True(swept);
				if (level == DifficultyLevel.Normal)
				{
					Assert.All(thrown, s => Assert.True(InPlay(s)));
					Assert.True(thrown.Count(s => ToTee(s) < 1.945f) >= 2);
				}
				else
					Assert.True(struck);
				Assert.Equal(0, Engine.Exceptions);
			}
		}

		// Easy: the hand throws the first stone step by step with the help texts, then that side is the
		// computer and the flag is saved; the next game asks first, and Cancel shows the hand again, OK does not.
		[Fact]
		public void TutorialHandShowsTheFirstThrowThenAsks()
		{
			using (Game game = Single(DifficultyLevel.Easy))
			{
				GameManagerScript gm = Game.Manager();
				Player tutored = gm.currentPlayer;
				game.Run("tap 320 500");
				List<string> texts = new List<string>();
				bool hand = false;
				bool swept = false;
				for (int i = 0; i < 300 && (tutored.stoneUsed == 0 || gm.currentPlayer == tutored); i++)
				{
					swept |= gm.sweepPhase == SweepPhase.Sweep;
					List<string> screen = game.Screen();
					hand |= screen.Any(l => l.StartsWith("texture helpHand "));
					string text = HelpText(screen);
					if (text != null && (texts.Count == 0 || texts.Last() != text)) texts.Add(text);
					game.Run("wait 0.2");
				}
				Assert.True(hand);
				Assert.True(swept);
				Assert.Equal(new[] { "Circle the stone counterclockwise to set the curl", "Circle the stone clockwise to set the curl",
					"Touch the stone and pull forward for more force", "Pull less for a softer throw",
					"Move sideways to aim, then lift your finger to throw", "Swipe just ahead of the moving stone to sweep" }, texts);
				Assert.Equal(PlayerType.Computer, tutored.type);
				Assert.Equal(PlayerType.Human, gm.currentPlayer.type);
				Assert.False(gm.showComputerHandHelp);
				Global.showFirstDemonstrationShoot = false;
				Global.LoadGameSetting();
				Assert.True(Global.showFirstDemonstrationShoot);

				foreach (string answer in new[] { "Cancel", "OK" })
				{
					Game next = Single(DifficultyLevel.Easy, game.DataDir);
					Assert.Contains(next.Screen(), l => l.StartsWith("text \"Skip the demonstration / throw?\""));
					next.Tap(answer);
					next.Run("wait 1", "tap 320 500", "wait 4");
					gm = Game.Manager();
					bool again = answer == "Cancel";
					Assert.Equal(again, gm.showComputerHandHelp);
					Assert.Equal(again, next.Screen().Any(l => l.StartsWith("texture helpHand ")));
					Assert.Equal(again ? PlayerType.Human : PlayerType.Computer, gm.secondPlayer.type);
				}
			}
		}

		// The demo button: the hand throws one stone, with no shot timer on any level, and the game goes back
		// to the Help scene.
		[Theory]
		[InlineData(DifficultyLevel.Easy)]
		[InlineData(DifficultyLevel.Normal)]
		public void DemoThrowsOneStoneAndReturnsToHelp(DifficultyLevel level)
		{
			using (Game game = new Game())
			{
				game.Run("wait 0.5");
				Global.difficultyLevel = level;
				game.Tap("Help");
				game.Run("wait 1");
				game.Tap("Demo");
				game.Run("wait 0.5");
				GameManagerScript gm = Game.Manager();
				Assert.Equal(LoadGameAction.ShowDemo, Global.gameAction);
				bool released = false;
				List<string> screen = game.Screen();
				for (int i = 0; i < 300 && screen[0] == "scene GameScene"; i++)
				{
					Assert.DoesNotContain(screen, l => l.StartsWith("texture timerBack") || l.StartsWith("text \"Time is up"));
					released |= gm.currentPlayerPushedStone;
					game.Run("wait 0.3");
					screen = game.Screen();
				}
				Assert.True(released);
				Assert.Equal(1, gm.totalPushStone);
				Assert.Equal("scene HelpScene", screen[0]);
				Assert.Equal(0, Engine.Exceptions);
			}
		}
	}
}
