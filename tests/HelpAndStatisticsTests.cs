/*
 * Checks the Statistics and Help scenes through a Game harness that taps labels, runs scripted
 * input and reads the drawn screen back as text lines. The statistics test first sees an empty
 * list. It then adds six records through StatisticManager and checks their newest-first order, the
 * tournament panel, the snapping of a scroll and the way back to the menu. The help tests find the
 * page label by its trailing size and turn pages with arrow taps and swipes. They also check the
 * German pages against the localized help string and check that a release over an arrow does not
 * turn a page.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

namespace CurlingTests
{
	public class HelpAndStatisticsTests
	{
		/// <summary>
		/// Builds a player of the given type whose first ends.Length end scores are set in order,
		/// so Side(Human, 2, 0, 1) scores 2, 0 and 1, summing to the 3 that the statistics row is
		/// checked for.
		/// </summary>
		static Player Side(PlayerType type, params int[] ends)
		{
			Player p = new Player();
			p.type = type;
			for (int i = 0; i < ends.Length; i++) p.score[i] = ends[i];
			return p;
		}

		/// <summary>
		/// Returns the second word of each "texture flag..." line in drawing order, so each record
		/// row contributes its first side's flag followed by its opponent's.
		/// </summary>
		static string[] Flags(Game game)
		{
			return game.Screen().Where(l => l.StartsWith("texture flag")).Select(l => l.Split(' ')[1]).ToArray();
		}

		[Fact]
		public void StatisticsListsRecordsNewestFirstScrollsAndReturns()
		{
			using (Game game = new Game())
			{
				game.Tap("Statistics");
				var screen = game.Screen();
				Assert.Equal("scene Statistics", screen[0]);
				Assert.DoesNotContain(screen, l => l.StartsWith("texture panelTex"));
				game.Tap("Menu");
				Assert.Equal("scene MainMenu", game.Screen()[0]);

				// Six matches, oldest first; the sixth is a tournament game.
				TeamCountry[] first = { TeamCountry.Russia, TeamCountry.Canada, TeamCountry.China, TeamCountry.Denmark, TeamCountry.France, TeamCountry.Japan };
				for (int i = 0; i < 6; i++)
				{
					StatisticManager.GetInstance().AddNewRecord(DifficultyLevel.Easy, Side(PlayerType.Human, 2, 0, 1), first[i],
						Side(PlayerType.Computer, 0, 1, 0), TeamCountry.USA, i == 5);
					// Sleeping between records gives each a distinct creation time, so the
					// newest-first order checked below has only one answer.
					Thread.Sleep(15);
				}
				game.Tap("Statistics");
				screen = game.Screen();
				// Newest first: the Japan record leads and Canada is the fifth row, with each
				// row's flag pair ending in USA, the second side of every record.
				Assert.Equal(new[] { "flagJapan", "flagUSA", "flagFrance", "flagUSA", "flagDenmark", "flagUSA", "flagChina", "flagUSA", "flagCanada" }, Flags(game).Take(9));
				// Only the record added last was flagged as a tournament game, so only the top row
				// uses the tournament panel texture at 95,483.
				Assert.StartsWith("texture panelTexTournament 95,483 ", screen.First(l => l.StartsWith("texture panelTex")));
				Assert.Contains(screen, l => l.StartsWith("text \"Tournament\""));
				Assert.Contains(screen, l => l.StartsWith("texture humanLogoTex"));
				Assert.Contains(screen, l => l.StartsWith("texture computerLogoTex"));
				Assert.Contains(screen, l => l.StartsWith("text \"3\" 504,"));
				// The records were just added, so their date is today's in day.month.year form.
				Assert.Contains(screen, l => l.StartsWith("text \"" + DateTime.Now.ToString("dd.MM.yyyy") + "\""));

				// A drag up by 1.4 rows snaps back to one row: the second newest at the top.
				game.Run("drag 320 200 320 400", "wait 2");
				// After the snap the top panel at the same place is the plain one, and its first
				// flag is France, the second newest record.
				Assert.StartsWith("texture panelTex 95,483 ", game.Screen().First(l => l.StartsWith("texture panelTex")));
				Assert.Equal("flagFrance", Flags(game)[0]);
				game.Tap("Menu");
				Assert.Equal("scene MainMenu", game.Screen()[0]);
				Assert.Equal(0, Engine.Exceptions);
			}
		}

		// The help page's label (a GUI label, printed with its size) and its rectangle; the page in
		// view is drawn first, before any neighbour that is still a fraction of a pixel inside.
		static string Page(Game game)
		{
			// The regex keeps only labels that end in a "WxH" size, so plain texts such as "Demo"
			// are skipped.
			return game.Screen().First(l => l.StartsWith("text \"") && Regex.IsMatch(l, @" \d+x\d+$"));
		}

		/// <summary>
		/// Takes the text between the first pair of quotes and splits it at " / ", which the screen
		/// dump uses for line breaks.
		/// </summary>
		static string[] Lines(string page) { return page.Split('"')[1].Split(new[] { " / " }, StringSplitOptions.None); }

		[Fact]
		public void HelpTurnsPagesInTheDeviceLanguageAndStartsTheDemo()
		{
			using (Game game = new Game(language: "German"))
			{
				game.Tap("Hilfe");
				string first = Page(game);
				Assert.StartsWith("text \"Curling wird auf einer / langen Eisbahn", first);
				Assert.Equal(first, Page(game));
				Assert.Contains(game.Screen(), l => l.StartsWith("text \"Demo\""));
				// Page 1's last line ends above the Demo button's top; page 2 goes on from there.
				Rect demo = game.TextureAt("DemoButtonTex");
				// The rectangle after the closing quote and a space reads "x,y WxH", so area[1] is
				// y and area[3] is the height.
				string[] area = first.Substring(first.LastIndexOf('"') + 2).Split(',', ' ', 'x');
				float lineHeight = FontManager.GetInstance().CalcTextSize(FontManager.GetInstance().GetFont(FontSize.Big), "A").y;
				// For example, y 100, height 600 and ten lines of 30 give 400, which must be at
				// least the Demo button's y plus its height.
				Assert.True(int.Parse(area[1]) + int.Parse(area[3]) - Lines(first).Length * lineHeight >= demo.y + demo.height);

				// The arrow at x 576 turns forward to page 2, and the short wait lets the new page
				// be drawn.
				game.Run("tap 576 480", "wait 0.1");
				string second = Page(game);
				// Page 1's lines followed by page 2's must begin the whole localized help text, so
				// page 2 carries on exactly where page 1 stopped.
				Assert.StartsWith(string.Join(" ", Lines(first).Concat(Lines(second))), Localization.GetInstance().GetText("HelpScene_Text"));
				Assert.NotEqual(first.Split('"')[1], second.Split('"')[1]);
				Assert.DoesNotContain(game.Screen(), l => l.StartsWith("text \"Demo\""));
				// A leftward swipe turns forward to page 3, and the tap at x 63 and the rightward
				// swipe each turn one page back.
				game.Run("drag 400 480 100 480", "wait 2");
				string third = Page(game);
				Assert.NotEqual(second.Split('"')[1], third.Split('"')[1]);
				game.Run("tap 63 480", "wait 0.1");
				Assert.Equal(second, Page(game));
				game.Run("drag 150 480 450 480", "wait 2");
				Assert.Equal(first, Page(game));

				game.Tap("Zurück");
				Assert.Equal("scene MainMenu", game.Screen()[0]);
				Assert.Equal(0, Engine.Exceptions);
				game.Tap("Hilfe");
				game.Run("wait 0.1");
				game.Tap("Demo");
				Assert.Equal("GameScene", Engine.LoadedScene);
				// Demo loads GameScene with ShowDemo as the requested action.
				Assert.Equal(LoadGameAction.ShowDemo, Global.gameAction);
			}
		}

		// An arrow turns the page only when the press began on it, not on a later release over it.
		[Fact]
		public void ReleaseOverAnArrowTurnsOnlyAPressBegunThere()
		{
			using (Game game = new Game())
			{
				game.Tap("Help");
				// The tap at x 63 on page 1 is followed by the forward tap, which reaches page 2.
				game.Run("tap 63 480", "tap 576 480", "wait 0.1");
				string second = Page(game);
				// The press begins at y 920, away from the arrows, and is released over the back
				// arrow at 63,480, so the page must stay as it was.
				game.Run("drag 63 920 63 480", "wait 0.1");
				Assert.Equal(second, Page(game));
			}
		}
	}
}
