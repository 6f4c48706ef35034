/*
 * Checks the start of the game: the logo screen gives way to the menu, and both the menu's Quit
 * and a window close end the game, the latter only after confirmation.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void LogoGivesWayToTheMenuAndItsQuitEndsTheGame()
	{
		using (GameRun game = new GameRun(false))
		{
			// Menu items are spaced 66 apart, from Play at 410 down to Quit at 608.
			Assert.Contains("sprite logo_soldetix at 240,400", game.Run("wait 300", "look"));
			string sMenu = game.Run("click 240 400", "wait 2600", "look");
			Assert.Contains("text \"Play\" at 220,410", sMenu);
			Assert.Contains("text \"Options\" at 205,476", sMenu);
			Assert.Contains("text \"Extras\" at 210,542", sMenu);
			Assert.Contains("text \"Quit\" at 220,608", sMenu);
			Assert.EndsWith("quit\n", game.Run("click 240 618", "wait 3000"));
		}
	}

	[Fact]
	public void CloseAsksFirstAndCancelReturnsToTheMenu()
	{
		using (GameRun game = new GameRun())
		{
			// Closing the window first asks; cancelling returns to the menu, and confirming ends
			// with "quit".
			string sAsk = game.Run("close", "wait 1000", "look");
			Assert.Contains("text \"Tower\" at 33,190", sAsk);
			Assert.Contains("Do you really want to quit the game?", sAsk);
			Assert.DoesNotContain("quit\n", sAsk);
			string sBack = game.Run("click 200 450", "wait 500", "look");
			Assert.DoesNotContain("Do you really want", sBack);
			Assert.Contains("text \"Play\"", sBack);
			Assert.EndsWith("quit\n", game.Run("close", "wait 1000", "click 345 450", "wait 3000"));
		}
	}
}
