/*
 * Plays the game through GameRun's player and checks three things after each step: what look
 * prints, the game's static state, and the saved XML. Each test starts a fresh run with its own
 * data folder. It reaches a level either through menu clicks or through StartLevel, then leaps
 * with Jump. The tests share static game state such as GameDataManager.Data, LevelStats and
 * OT.sprites, so they run one at a time.
 */
using System.Linq;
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
			// One more garnet is Spoils to Spare, and one more kind of death is Fortune's Fool.
			GameDataManager.Data.iTreasure[1] = 99;
			// Kinds 1 to 5 are marked here and kind 0 is not. The saved XML checked at the end
			// shows kind 0 true, so the missed catch later in this run is what records it.
			for (int i = 1; i < 6; i++)
				GameDataManager.Data.bDemise[i] = true;
			// The data is saved and the player started again, so the climb begins from these
			// values.
			GameDataManager.Save();
			game.Start();
			// Two menu clicks start the endless climb. The HUD shows score 0 at 30,20 and height
			// 0' 0" at 30,60, and the hanging player sits centred at 240,400.
			string s = game.Run("click 240 420", "wait 800", "click 105 415", "wait 3500", "look");
			Assert.Contains("text \"0\" at 30,20", s);
			Assert.Contains("text \"0' 0\"\" at 30,60", s);
			Assert.Contains("sprite player-2 at 240,400", s);
			Assert.Contains("sprite garnet at 240,", s);
			// The two halves of the cape hang from the same height on the shoulders.
			Assert.Single(OT.sprites.FindAll(sprite => sprite && sprite.visible && sprite.image != null && sprite.image.name.StartsWith("cape-")).ConvertAll(sprite => sprite.pivotPoint.y).Distinct());
			// A straight 256-unit leap with a catch collects the garnet (score 400, no garnet
			// sprite). It also lifts the camera, so the tower base is no longer at 240,272.
			s = game.Jump(0, 256);
			Assert.Contains("text \"400\" at 30,20", s);
			Assert.DoesNotContain("sprite tower_base at 240,272", s);
			Assert.DoesNotContain("garnet", s);
			Assert.Matches("text \"1[0-9]' [0-9]+\"\" at 30,60", s);
			// The height is the camera's climb, 18 units a foot: at 13.97 feet the HUD shows 13' 11".
			GameCamera.v2Offset.fY += (LevelStats.fHeight - 13.97f) * 18;
			// Inches are cut down, not rounded: 0.97 feet is 11.64 inches, shown as 11.
			Assert.Contains("text \"13' 11\"\" at 30,60", game.Run("wait 100", "look"));
			// Without a Space press the player misses the catch and dies, and the aiming hint
			// appears two seconds later.
			s = game.Jump(100, 100, false);
			Assert.Contains("text \"Touch yourself and drag back to aim.", game.Run("wait 2000", "look"));
			// Closing the hint reveals Stats with this run's score and Fortune's Fool, the sixth
			// kind of death.
			s = game.Run("click 345 450", "wait 300", "look");
			Assert.Contains("text \"Stats\"", s);
			Assert.Contains("text \"400\" at 121,485", s);
			Assert.Contains("text \"Fortune's Fool\"", s);
			// The height is set directly to check how the Stats screen formats 13.97 feet.
			LevelStats.fHeight = 13.97f;
			Assert.Contains("text \"13' 11\"\" at 309,485", game.Run("wait 1000", "look"));
			// Clicking 380 580 starts a new climb from score 0. Escape then Replay (240 532)
			// restarts it again, and no achievement sprite shows.
			s = game.Run("click 380 580", "wait 3500", "look");
			Assert.Contains("text \"0\" at 30,20", s);
			Assert.Contains("sprite player-2 at 240,400", s);
			Assert.DoesNotContain("sprite achievement_", game.Run("key Escape", "wait 500", "click 240 532", "wait 3000", "look"));
			// The garnet raised the count from 99 to 100, the first demise flag is now true, and
			// the best score and height were kept.
			Assert.Contains("<iTreasure><int>0</int><int>100</int>", game.SavedXml);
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
			// The first training entry opens a screen naming Grips and Oil. A second click there
			// starts the tower with its tutorial, after which no live btn_grips sprite is left.
			string s = game.Run("click 240 420", "wait 800", "click 105 330", "wait 800", "look");
			Assert.Contains("text \"Grips\"", s);
			Assert.Contains("text \"Oil\"", s);
			Assert.Contains("text \"Press on yourself, drag back to aim, then let\"", game.Run("click 105 330", "wait 3500", "look"));
			Assert.Empty(OT.sprites.FindAll(sprite => sprite && sprite.image != null && sprite.image.name.StartsWith("btn_grips")));
			game.Run("click 345 450", "wait 300");
			// Two caught 1024-unit leaps and a third without a catch reach the top, where the
			// princess and tower_top show.
			game.Jump(0, 1024);
			game.Jump(0, 1024);
			s = game.Jump(0, 1024, false);
			Assert.Contains("sprite princess at", s);
			Assert.Contains("sprite tower_top at", s);
			// After nine seconds the end screen is up, with the style button half see-through
			// (alpha 128). The first tower, skull and achievement flags are saved.
			s = game.Run("wait 9000", "look");
			Assert.Contains("text \"Next\" at 360,570", s);
			Assert.Contains("sprite btn_style-1 at 240,580 alpha 128", s);
			Assert.Contains("text \"Thief of Hearts\"", s);
			Assert.Contains("sprite skull at", s);
			Assert.Contains("<bTowers><boolean>true</boolean>", game.SavedXml);
			Assert.Contains("<bSkulls><boolean>true</boolean>", game.SavedXml);
			Assert.Contains("<bAchievement><boolean>true</boolean>", game.SavedXml);
			// Next (380 580) opens the following tower's tutorial. The run then closes it, quits
			// from pause (240 598) and opens the tower list again.
			Assert.Contains("text \"Autopterons fly across the tower.", game.Run("click 380 580", "wait 4500", "look"));
			game.Run("click 345 450", "wait 300", "key Escape", "wait 500", "click 240 598", "wait 3500", "click 240 420", "wait 800", "click 105 330", "wait 800");
			s = game.Run("look");
			// The trailing newline proves full opacity, since look adds an alpha suffix only below
			// 255. The finished tower shows princess and skull icons; the next row shows a dimmed
			// princess at alpha 92.
			Assert.Contains("sprite icon_princess at 405,305\n", s);
			Assert.Contains("sprite icon_skull at 385,305\n", s);
			Assert.Contains("sprite icon_princess at 405,390 alpha 92", s);
		}
	}

	/// <summary>
	/// Each row gives the tower file and the sideways reach of the first caught leap. It also gives
	/// the height of a second uncaught leap (0 skips it), the expected KilledHow as a number, the
	/// demise index it sets, and a text shown after the death.
	/// </summary>
	[Theory]
	[InlineData("01_autopteron_tower", 0f, 256f, 2, 1, "text \"Stats\"")]
	[InlineData("02_oil_tower", 200f, 0f, 3, 5, "text \"Stats\"")]
	[InlineData("03_bird_tower", 0f, 0f, 4, 4, "fend off the birds.")]
	[InlineData("04_knife_tower", 0f, 0f, 5, 2, "block the knives.")]
	[InlineData("05_archer_tower", 0f, 0f, 6, 3, "block the arrows.")]
	public void HazardKillsAndTheDeathIsRecorded(string sTower, float fX, float fThenUp, int iKilledHow, int iDemise, string sShown)
	{
		using (GameRun game = new GameRun())
		{
			game.StartLevel(sTower);
			game.Jump(fX, 1024);
			if (fThenUp > 0)
				game.Jump(0, fThenUp, false);
			Assert.Contains(sShown, game.Run("wait 4000", "look"));
			Assert.Equal((KilledHow)iKilledHow, LevelStats.killedHow);
			Assert.True(GameDataManager.Data.bDemise[iDemise]);
		}
	}

	[Theory]
	[InlineData("03_bird_tower")]
	[InlineData("04_knife_tower")]
	public void SwordBlocksBirdsAndKnives(string sTower)
	{
		using (GameRun game = new GameRun())
		{
			game.StartLevel(sTower);
			// A 300 ms settle lets the sword swings begin soon after the catch.
			game.Jump(0, 1024, true, 300);
			// Twelve Space presses a quarter second apart keep the sword swinging. Afterwards
			// there must be no Stats screen, and killedHow must be FELL rather than a hazard's
			// kind.
			for (int i = 0; i < 12; i++)
				game.Run("key Space", "wait 250");
			string s = game.Run("wait 1000", "look");
			Assert.DoesNotContain("text \"Stats\"", s);
			Assert.Contains("sprite player-2 at 240,", s);
			Assert.Equal(KilledHow.FELL, LevelStats.killedHow);
			// Only the knife tower counts a blocked knife.
			Assert.Equal(sTower == "04_knife_tower" ? 1 : 0, GameDataManager.Data.iKnivesBlocked);
			game.Run("key Escape", "wait 500", "click 240 598", "wait 3500");
			// Once the run has quit to the menu, no knife sprite is left undestroyed.
			Assert.Empty(OT.sprites.FindAll(sprite => sprite && sprite.image != null && sprite.image.name.StartsWith("knife")));
		}
	}

	[Fact]
	public void JumpIsCancelledNearTheAnchorAndCatchesOnlyAGripInReach()
	{
		using (GameRun game = new GameRun())
		{
			game.Run("click 240 420", "wait 800", "click 105 415", "wait 3500");
			// A 40-pixel drag from the player's own place gives no leap, so the player stays
			// centred.
			Assert.Contains("sprite player-2 at 240,400", game.Run("down 240 400", "move 240 440", "up", "wait 1500", "look"));
			// A leap 250 across and 200 up finds no grip at its top, so the player falls and the
			// aiming hint shows again.
			game.Jump(250, 200);
			Assert.Contains("text \"Touch yourself and drag back to aim.", game.Run("wait 3000", "look"));
		}
	}

	[Fact]
	public void PauseResumesOpensOptionsReplaysAndQuits()
	{
		using (GameRun game = new GameRun())
		{
			game.StartLevel("00_grip_tower");
			game.Jump(0, 256);
			// Labels are printed at their top left, so clicks land inside them: 240 400 hits
			// Resume, 240 466 Options, 240 532 Replay and 240 598 Quit.
			string s = game.Run("key Escape", "wait 500", "look");
			Assert.Contains("text \"Resume\" at 210,390", s);
			Assert.Contains("text \"Options\" at 205,456", s);
			Assert.Contains("text \"Replay\" at 210,522", s);
			Assert.Contains("text \"Quit\" at 220,588", s);
			Assert.Contains("text \"Music\"", game.Run("click 240 466", "wait 800", "look"));
			// Escape from Options goes back to the pause menu.
			Assert.Contains("text \"Resume\" at 210,390", game.Run("key Escape", "wait 500", "look"));
			// Resume keeps the climb: the Pause button returns and the camera is still above the
			// base.
			s = game.Run("click 240 400", "wait 500", "look");
			Assert.Contains("text \"Pause\" at 359,50", s);
			Assert.DoesNotContain("sprite tower_base at 240,272", s);
			// Replay restarts the tower from the bottom, and Quit returns to the main menu's Play.
			s = game.Run("key Escape", "wait 500", "click 240 532", "wait 3500", "look");
			Assert.Contains("sprite tower_base at 240,272", s);
			Assert.Contains("text \"Play\" at 220,410", game.Run("key Escape", "wait 500", "click 240 598", "wait 3500", "look"));
		}
	}
}
