/*
 * Drives the menu and its screens through GameRun.Run scripts and checks what "look" reports:
 * text, sprites, opened addresses and sounds with their volumes. Saved values are read from
 * game.SavedXml. Tests needing preset data write GameDataManager.Data, call Save, then
 * game.Start() so the restarted game reads them back.
 */
using Xunit;

// The screens reached from the menu, and what they keep in saved.xml.
public class ScreenTests
{
	[Fact]
	public void MenuLinksOpenTheirAddressesAndKeysPressTheButtons()
	{
		using (GameRun game = new GameRun())
		{
			// Two DownArrow presses then Return choose the third item, Extras, and Escape goes
			// back.
			Assert.Contains("text \"Extras\" at 195,190", game.Run("key DownArrow", "key DownArrow", "key Return", "wait 1000", "look"));
			Assert.Contains("text \"Play\" at 220,410", game.Run("key Escape", "wait 500", "look"));
			// Each of the three buttons along the bottom opens its own address, reported as a url
			// line.
			string s = game.Run("click 310 750", "click 370 750", "click 430 750", "look");
			Assert.Contains("url https://www.facebook.com/examplestudio\n", s);
			Assert.Contains("url https://www.twitter.com/examplestudio\n", s);
			Assert.Contains("url https://plus.google.com/100000000000000000000\n", s);
			Assert.Contains("text \"Endless Climb\"", game.Run("click 240 420", "wait 1000", "look"));
		}
	}

	[Fact]
	public void OptionsVolumesAreSavedReadBackAndHeard()
	{
		using (GameRun game = new GameRun())
		{
			// Each click steps a volume by 10: three on the music row take it from 100 to 70, one
			// on the effects row takes it to 90.
			game.Run("click 240 486", "wait 800", "click 240 304", "click 240 304", "click 240 304", "click 240 359", "key Escape", "wait 500");
			Assert.Contains("<iSoundEffectVolume>90</iSoundEffectVolume><iMusicVolume>70</iMusicVolume>", game.SavedXml);
			// After a restart both volumes come back from saved.xml and are applied as 0.7 and
			// 0.9.
			game.Start();
			string s = game.Run("click 240 486", "wait 1000", "look");
			Assert.Contains("text \"70%\" at 309,295", s);
			Assert.Contains("text \"90%\" at 309,350", s);
			Assert.Contains("sound gypsy_menu volume 0.7\n", s);
			Assert.Contains("sound button_up volume 0.9\n", s);
		}
	}

	[Fact]
	public void VolumesStayBetweenNoneAndFull()
	{
		using (GameRun game = new GameRun())
		{
			// The raise button leaves music at 100; then ten lowering clicks reach 0 and the
			// eleventh keeps it there.
			game.Run("click 240 486", "wait 800", "click 400 304");
			Assert.Equal(100, GameDataManager.Data.iMusicVolume);
			for (int i = 0; i < 11; i++)
				game.Run("click 240 304");
			Assert.Equal(0, GameDataManager.Data.iMusicVolume);
			Assert.Contains("text \"0%\" at 313,295", game.Run("look"));
		}
	}

	[Fact]
	public void ExtrasEntriesOpenAndReturn()
	{
		using (GameRun game = new GameRun())
		{
			// No service is running here, so the scores entry reports that it cannot connect; each
			// entry closes back to Extras with Escape.
			game.Run("click 240 552", "wait 800");
			Assert.Contains("text \"Cannot connect to the score server.", game.Run("click 105 320", "wait 2000", "look"));
			Assert.Contains("text \"Extras\" at 195,190", game.Run("key Escape", "wait 500", "look"));
			Assert.Contains("text \"0/25 (0%)\"", game.Run("click 105 405", "wait 1500", "look"));
			Assert.Contains("text \"Extras\" at 195,190", game.Run("key Escape", "wait 500", "look"));
			Assert.Contains("text \"Thief of Hearts\"", game.Run("click 105 490", "wait 1500", "look"));
			Assert.Contains("text \"Extras\" at 195,190", game.Run("key Escape", "wait 500", "look"));
		}
	}

	[Fact]
	public void AchievementsShowTheSavedFiguresAndOpenOnlyUnlockedCards()
	{
		using (GameRun game = new GameRun())
		{
			GameDataManager.Data.bAchievement[0] = true;
			GameDataManager.Data.fBestHeight = 13.97f;
			GameDataManager.Data.fBestScore = 12345.6f;
			GameDataManager.Data.iKnivesBlocked = 42;
			GameDataManager.Save();
			game.Start();
			game.Run("click 240 552", "wait 800", "click 105 490", "wait 1000");
			Assert.Contains("sprite achievement_01 at 240,400", game.Run("click 105 290", "wait 800", "look"));
			Assert.DoesNotContain("sprite achievement_01 at", game.Run("key Escape", "wait 500", "look"));
			Assert.DoesNotContain("sprite achievement_02 at", game.Run("click 105 420", "wait 800", "look"));
			// Each click here turns the page: 13.97 shows as 13' 11", so the 11.64 inches are cut
			// down, not rounded; 12345.6 is rounded to 12,346.
			Assert.Contains("text \"13' 11\"\"", game.Run("click 315 647", "wait 800", "look"));
			Assert.Contains("(42/100)", game.Run("click 315 647", "wait 800", "look"));
			Assert.Contains("12,346", game.Run("click 315 647", "wait 800", "look"));
		}
	}

	[Fact]
	public void AchievementPagesStopAtBothEnds()
	{
		using (GameRun game = new GameRun())
		{
			game.Run("click 240 552", "wait 800", "click 105 490", "wait 1000");
			// Paging back from the first page stays put, and four forward clicks reach the last
			// page.
			Assert.Contains("Thief of Hearts", game.Run("click 165 647", "wait 300", "look"));
			game.Run("click 315 647", "click 315 647", "click 315 647", "click 315 647");
			Assert.Contains("A Day in the Life", game.Run("wait 300", "look"));
		}
	}

	[Fact]
	public void TreasureBookShowsCountsAndTheShareCollected()
	{
		using (GameRun game = new GameRun())
		{
			// Seven kinds now have one or more items; the book counts kinds, giving 7/25, which is
			// 28%, not the 28 items held.
			for (int i = 0; i < 7; i++)
				GameDataManager.Data.iTreasure[i] = i + 1;
			GameDataManager.Save();
			game.Start();
			string s = game.Run("click 240 552", "wait 800", "click 105 405", "wait 3000", "look");
			Assert.Contains("text \"7/25 (28%)\"", s);
			Assert.Contains("text \"7\" at 176,368", s);
			Assert.Contains("sprite ruby at 180,351", s);
		}
	}

	[Fact]
	public void QuitConfirmationShowsOverAnyScreen()
	{
		using (GameRun game = new GameRun())
		{
			game.Run("click 240 552", "wait 800");
			// A window close brings up the confirmation over Extras; cancel returns there, and
			// confirm ends the game.
			Assert.Contains("Do you really want to quit the game?", game.Run("close", "wait 800", "look"));
			Assert.Contains("text \"Extras\" at 195,190", game.Run("click 200 450", "wait 300", "look"));
			Assert.EndsWith("quit\n", game.Run("close", "wait 800", "click 345 450", "wait 3000"));
		}
	}

	[Fact]
	public void PopUpGivesAWordWiderThanItsBoxALineOfItsOwn()
	{
		using (GameRun game = new GameRun())
		{
			string sWord = "https://www.example.com/a/very/long/address/for/the/box";
			// Runs the scene setup off the main thread with a 5 second limit, so a text-wrapping
			// loop that never ends fails the test.
			Assert.True(System.Threading.Tasks.Task.Run(() => GameSceneManager.AddScene(SceneType.POPUP, "See " + sWord + " for more.")).Wait(5000));
			string s = game.Run("wait 1500", "look");
			Assert.Contains("text \"Tower\" at 33,190", s);
			Assert.Contains("text \"See\" at 70,325\ntext \"" + sWord + "\" at 70,345\ntext \"for more.\" at 70,365", s);
		}
	}

	[Fact]
	public void NagScreenPurchaseOpensTheStoreAndNoThanksCloses()
	{
		using (GameRun game = new GameRun())
		{
			GameSceneManager.AddScene(SceneType.NAG_SCREEN, "");
			// A click at 300 ms opens nothing; after a further 1300 ms the purchase button opens
			// the store and closes the screen, while "no thanks" closes it with no address.
			Assert.DoesNotContain("url", game.Run("wait 300", "click 315 585", "look"));
			string s = game.Run("wait 1300", "click 315 585", "wait 300", "look");
			Assert.Contains("url http://www.amazon.com/Example-Studio-Thieving-Tower/dp/B000000000\n", s);
			Assert.DoesNotContain("Full Version", s);
			GameSceneManager.AddScene(SceneType.NAG_SCREEN, "");
			s = game.Run("wait 1300", "click 165 585", "wait 300", "look");
			Assert.DoesNotContain("url", s);
			Assert.DoesNotContain("Full Version", s);
		}
	}
}
