using System.Linq;
using Xunit;

namespace CurlingTests
{
	public class MainMenuTests
	{
		[Fact]
		public void MainMenuShowsItsButtons()
		{
			using (Game game = new Game())
			{
				var screen = game.Screen();
				Assert.Equal("scene MainMenu", screen[0]);
				Assert.Contains(screen, l => l.StartsWith("text \"Game\""));
				Assert.Equal(0, UnityEngine.Engine.Exceptions);
			}
		}
	}
}
