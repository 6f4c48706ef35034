using System.Text.RegularExpressions;
using Xunit;

// Playing: the endless climb, the training towers, the hazards, pause and stats.
public class PlayTests
{
	[Fact]
	public void EndlessClimbScoresTreasureAndKeepsTheBests()
	{
		using (GameRun game = new GameRun())
		{
			string s = game.Run("click 240 420", "wait 800", "click 105 415", "wait 3500", "look");
			Assert.Contains("text \"0\" at 30,20", s);
			Assert.Contains("text \"0' 0\"\" at 30,60", s);
			Assert.Contains("sprite player-2 at 240,400", s);
			Assert.Contains("sprite garnet at 240,", s);
			s = game.Jump(0, 256);
			Assert.Contains("text \"400\" at 30,20", s);
			Assert.DoesNotContain("garnet", s);
			Assert.Matches("text \"1[0-9]' [0-9]+\"\" at 30,60", s);
			s = game.Jump(100, 100, false);
			Assert.Contains("text \"Touch yourself and drag back to aim.", game.Run("wait 2000", "look"));
			s = game.Run("click 345 450", "wait 300", "look");
			Assert.Contains("text \"Stats\"", s);
			Assert.Contains("text \"400\" at 121,485", s);
			game.Run("key Escape", "wait 3000");
			Assert.Contains("<iTreasure><int>0</int><int>1</int>", game.SavedXml);
			Assert.Contains("<bDemise><boolean>true</boolean>", game.SavedXml);
			Assert.Contains("<fBestScore>400</fBestScore>", game.SavedXml);
			Assert.DoesNotContain("<fBestHeight>0</fBestHeight>", game.SavedXml);
		}
	}

	[Fact]
	public void TrainingTowerEndsWithThePrincessAndNextOpensTheFollowingTower()
	{
		using (GameRun game = new GameRun())
		{
			string s = game.Run("click 240 420", "wait 800", "click 105 330", "wait 800", "look");
			Assert.Contains("text \"Grips\"", s);
			Assert.Contains("text \"Oil\"", s);
			Assert.Contains("text \"Press on yourself, drag back to aim, then let\"", game.Run("click 105 330", "wait 3500", "look"));
			game.Run("click 345 450", "wait 300");
			game.Jump(0, 1024);
			game.Jump(0, 1024);
			s = game.Jump(0, 1024, false);
			Assert.Contains("sprite princess at", s);
			Assert.Contains("sprite tower_top at", s);
			s = game.Run("wait 9000", "look");
			Assert.Contains("text \"Next\" at 360,570", s);
			Assert.Contains("text \"Thief of Hearts\"", s);
			Assert.Contains("sprite skull at", s);
			Assert.Contains("<bTowers><boolean>true</boolean>", game.SavedXml);
			Assert.Contains("<bSkulls><boolean>true</boolean>", game.SavedXml);
			Assert.Contains("<bAchievement><boolean>true</boolean>", game.SavedXml);
			Assert.Contains("text \"Autopterons fly across the tower.", game.Run("click 380 580", "wait 4500", "look"));
			game.Run("click 345 450", "wait 300", "key Escape", "wait 500", "click 240 598", "wait 3500", "click 240 420", "wait 800", "click 105 330", "wait 800");
			s = game.Run("look");
			Assert.Contains("sprite icon_princess at 405,305\n", s);
			Assert.Contains("sprite icon_skull at 385,305\n", s);
			Assert.Contains("sprite icon_princess at 405,390 alpha 92", s);
		}
	}
}
