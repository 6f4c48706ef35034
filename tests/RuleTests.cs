/*
 * Checks play rules by driving the level's managers directly on a LevelPacket from
 * GameRun.NewLevelPacket, then reading back LevelStats, GameDataManager.Data and the OT sprite
 * list. Each test sets state fields by hand (player state, positions, tower type), then calls the
 * managers in the order a frame would: Add, then Update and Draw, or Collect followed by
 * AwardTreasures. LevelStats and GameDataManager hold static state shared across the run, so a
 * test sets the fields it later asserts on, such as fScore, before it acts.
 */
using System;
using UnityEngine;
using Xunit;

// The rules the play rests on, checked on the level's own parts.
public class RuleTests
{
	[Fact]
	public void TreasureScoresOnAGripAndWithABonusWhenCaughtInFlight()
	{
		using (GameRun game = new GameRun(false))
		{
			game.Run("wait 100");
			LevelPacket levelPacket = GameRun.NewLevelPacket();
			// fScore is static, so it starts from zero here and the totals below are exact sums of
			// this test's collections.
			LevelStats.fScore = 0;
			// While hanging from a grip, a collected garnet scores at once: 200 points and one
			// more in its saved count.
			levelPacket.player.state = PlayerState.HANGING;
			levelPacket.treasures.AddTreasure(ref levelPacket, TreasureType.GARNET, new GameVector(0, 0));
			levelPacket.treasures.Collect(0, ref levelPacket);
			Assert.Equal(200, LevelStats.fScore);
			Assert.Equal(1, GameDataManager.Data.iTreasure[(int)TreasureType.GARNET]);

			// While jumping, collected treasure is held back, so the score stays at 200 until
			// AwardTreasures runs.
			levelPacket.player.state = PlayerState.JUMPING;
			levelPacket.treasures.AddTreasure(ref levelPacket, TreasureType.RUBY, new GameVector(0, 0));
			levelPacket.treasures.AddTreasure(ref levelPacket, TreasureType.GARNET, new GameVector(0, 0));
			levelPacket.treasures.Collect(1, ref levelPacket);
			levelPacket.treasures.Collect(2, ref levelPacket);
			Assert.Equal(200, LevelStats.fScore);
			levelPacket.treasures.AwardTreasures(ref levelPacket);
			// Worked total: ruby 200*7 = 1400 plus garnet 200*2 = 400 gives 1800, doubled to 3600
			// for the in-flight catch, plus the earlier 200 gives 3800.
			Assert.Equal(200 + (200 * 7 + 200 * 2) * 2, LevelStats.fScore);
			Assert.Equal(2, GameDataManager.Data.iTreasure[(int)TreasureType.GARNET]);

			// Collected treasures stay in the list, so these two land at indices 3 and 4; a skull
			// added in an INFINITE tower becomes some other type, while in TRAINING it stays a
			// skull.
			levelPacket.type = TowerType.INFINITE;
			levelPacket.treasures.AddTreasure(ref levelPacket, TreasureType.SKULL, new GameVector(0, 0));
			levelPacket.type = TowerType.TRAINING;
			levelPacket.treasures.AddTreasure(ref levelPacket, TreasureType.SKULL, new GameVector(0, 0));
			Assert.NotEqual(TreasureType.SKULL, levelPacket.treasures.treasure[3].type);
			Assert.Equal(TreasureType.SKULL, levelPacket.treasures.treasure[4].type);
		}
	}

	[Fact]
	public void RoomsStackUpwardAndEveryTowerDrawsFromTheFirstSevenRooms()
	{
		using (GameRun game = new GameRun(false))
		{
			LevelPacket levelPacket = GameRun.NewLevelPacket();
			// With no name the call loads "base"; each load appends its room name to
			// grBuild.sTower.
			levelPacket.tower.LoadTowerTile(ref levelPacket);
			levelPacket.tower.LoadTowerTile(ref levelPacket, "grip_01");
			Assert.Equal(new[] { "base", "grip_01" }, levelPacket.grBuild.sTower);
			// Tile rows are 512 apart and rooms 1024, all at negative Y, so each new room sits
			// directly above the one before: room 0 row 1 at -512, room 1 rows at -1024 and -1536.
			Assert.Equal(-512f, levelPacket.tower.room[0].tile[0, 1].v2Position.fY);
			Assert.Equal(-1024f, levelPacket.tower.room[1].tile[0, 0].v2Position.fY);
			Assert.Equal(-1536f, levelPacket.tower.room[1].tile[0, 1].v2Position.fY);
			Assert.Equal(-896f, levelPacket.grips.grip[5].v2Position.fY);

			// A fixed seed makes the two unnamed picks repeatable; they are checked not to both be
			// grip_00 and to come from indices 0 to 7 of Tower.sInfinite, skipping "base" at
			// position 0.
			GamePacket.rnd = new Random(1);
			LevelPacket second = GameRun.NewLevelPacket();
			second.tower.LoadTowerTile(ref second);
			second.tower.LoadTowerTile(ref second);
			second.tower.LoadTowerTile(ref second);
			Assert.NotEqual(new[] { "base", "grip_00", "grip_00" }, second.grBuild.sTower);
			Assert.All(second.grBuild.sTower.GetRange(1, 2), s => Assert.Contains(s, Tower.sInfinite[0..8]));
		}
	}

	[Fact]
	public void ClosestGripIsFoundAmongTheGripsThatRemain()
	{
		using (GameRun game = new GameRun(false))
		{
			LevelPacket levelPacket = GameRun.NewLevelPacket();
			levelPacket.player.v2Position = new GameVector(0, 0);
			levelPacket.grips.AddGrip(GripType.BRICK, new GameVector(0, -500));
			levelPacket.grips.AddGrip(GripType.BRICK, new GameVector(0, -300));
			levelPacket.grips.AddGrip(GripType.BRICK, new GameVector(0, -10));
			// Update drops the inactive grip, so two remain, and iClosestGrip is an index into
			// that shortened list; the grip at -10 is 10 units from the player at the origin
			// against 500 for the other.
			levelPacket.grips.grip[1].state = GripState.INACTIVE;
			levelPacket.grips.Update(ref levelPacket);
			Assert.Equal(2, levelPacket.grips.grip.Count);
			Assert.Equal(-10f, levelPacket.grips.grip[levelPacket.grips.iClosestGrip].v2Position.fY);
		}
	}

	[Fact]
	public void StatsNextLeadsToTheFollowingTowerAndStopsAfterArchers()
	{
		using (GameRun game = new GameRun())
		{
			// Three kinds of treasure leave the last cell of a 2x2 grid empty.
			LevelStats.iLevelTreasureStats = new int[25];
			for (int i = 0; i < 3; i++)
				LevelStats.iLevelTreasureStats[i] = 1;
			LevelStats.bLevelAchievements = new bool[12];
			// Each pass pushes a stats scene for one tower, clicks its button at 380,580, and
			// expects the next scene to be a LEVEL loading the matching file in sFiles.
			LevelStats.killedHow = KilledHow._NOTHING;
			string[] sTowers = { "Grips", "Autopterons", "Oil", "Birds", "Knives" };
			string[] sFiles = { "01_autopteron_tower", "02_oil_tower", "03_bird_tower", "04_knife_tower", "05_archer_tower" };
			for (int i = 0; i < sTowers.Length; i++)
			{
				GameSceneManager.AddScene(SceneType.STATS, sTowers[i]);
				game.Run("wait 300", "click 380 580");
				Assert.Equal(sFiles[i], GameSceneManager.Scene[0].sNextFile);
				Assert.Equal(SceneType.LEVEL, GameSceneManager.Scene[0].NextScene);
				// Resetting the scene to IDLE and clearing its file means the next pass only sees
				// values written by the new stats scene.
				GameSceneManager.Scene[0].State = SceneState.IDLE;
				GameSceneManager.Scene[0].sNextFile = "";
			}
			// After the last tower the same click leaves no next file, and two scenes remain.
			GameSceneManager.AddScene(SceneType.STATS, "Archers");
			game.Run("wait 300", "click 380 580", "wait 300");
			Assert.Equal("", GameSceneManager.Scene[0].sNextFile);
			Assert.Equal(2, GameSceneManager.Scene.Count);
		}
	}

	[Fact]
	public void ArrowsKillUnlessTheSwordIsOutAndTheNockedArrowHidesWhileReloading()
	{
		using (GameRun game = new GameRun(false))
		{
			LevelPacket levelPacket = GameRun.NewLevelPacket();
			levelPacket.player.v2Position = new GameVector(0, 0);
			GameCamera.Initialize(new GameVector(240, 400));
			GameCamera.SetTarget(new GameVector(0, 0));
			GameCamera.SnapToTarget();
			// An arrow 20 units from the player strikes him; with the sword out his state is
			// unchanged, while hanging he goes to DYING with the kill put down to an archer.
			levelPacket.player.state = PlayerState.SWORDING;
			levelPacket.archers.arrow.Add(new Arrow(new GameVector(-20, 0), 0, 0, 0, 0, false));
			levelPacket.archers.Update(ref levelPacket);
			Assert.Equal(PlayerState.SWORDING, levelPacket.player.state);
			levelPacket.player.state = PlayerState.HANGING;
			levelPacket.archers.arrow.Add(new Arrow(new GameVector(-20, 0), 0, 0, 0, 0, false));
			levelPacket.archers.Update(ref levelPacket);
			Assert.Equal(PlayerState.DYING, levelPacket.player.state);
			Assert.Equal(KilledHow.ARCHER, LevelStats.killedHow);

			// An archer on either side aims at a climber a little above its arm, and the arrow
			// leaves rising toward him before it falls.
			foreach (float fSide in new[] { 1f, -1f })
			{
				// The old manager is cleaned up and replaced so each side starts with no archers
				// or arrows left over.
				levelPacket.archers.CleanUp();
				levelPacket.archers = new ArcherTrapManager();
				levelPacket.player.state = PlayerState.HANGING;
				// Player and archer mirror each other 300 units apart, the player 25 above, since
				// negative Y is up here.
				levelPacket.player.v2Position = new GameVector(150 * fSide, -25);
				levelPacket.archers.AddArcher(new GameVector(-150 * fSide, 0));
				for (int i = 0; i < 3; i++)
				{
					// Three updates 20 ms apart are enough for the archer to fire and be left
					// RELOADING.
					System.Threading.Thread.Sleep(20);
					levelPacket.archers.Update(ref levelPacket);
					levelPacket.archers.Draw();
				}
				Assert.Equal(ArcherState.RELOADING, levelPacket.archers.archers[0].state);
				// Only one visible arrow sprite may exist: the one in flight, as the nocked arrow
				// stays hidden while reloading; `s &&` skips destroyed sprites.
				OTSprite flying = Assert.Single(OT.sprites.FindAll(s => s && s.visible && s.image != null && s.image.name == "arrow"));
				float fY = flying.position.y;
				levelPacket.archers.Update(ref levelPacket);
				levelPacket.archers.Draw();
				// A larger sprite y after one more update shows the arrow is still rising at this
				// point.
				Assert.True(flying.position.y > fY);
			}
		}
	}

	[Fact]
	public void CollapsibleGripShowsWholeUntilItSnaps()
	{
		using (GameRun game = new GameRun(false))
		{
			LevelPacket levelPacket = GameRun.NewLevelPacket();
			GameCamera.Initialize(new GameVector(240, 400));
			// AddGrip's result ties the collapsible to the grip at the same place, which it later
			// deactivates.
			levelPacket.collapsibles.AddCollapsibleGrip(new GameVector(240, 400), false, levelPacket.grips.AddGrip(GripType._NOTHING, new GameVector(240, 400)));
			// Joins the names of visible collapsible sprites in list order, so the asserts check
			// both which parts show and their order.
			System.Func<string> visible = () => string.Join(",", OT.sprites.FindAll(s => s && s.visible && s.image != null && s.image.name.StartsWith("collapsible")).ConvertAll(s => s.image.name));
			for (int i = 0; i < 3; i++)
			{
				levelPacket.collapsibles.Update(ref levelPacket);
				levelPacket.collapsibles.Draw();
			}
			Assert.Equal("collapsible_whole", visible());
			// Attaching to grip 0 for one update, then jumping off, is enough for it to snap
			// within two updates: base and debris show and the grip is INACTIVE.
			levelPacket.player.iGripID = 0;
			levelPacket.player.state = PlayerState.ATTACHING;
			levelPacket.collapsibles.Update(ref levelPacket);
			levelPacket.player.state = PlayerState.JUMPING;
			for (int i = 0; i < 2; i++)
			{
				levelPacket.collapsibles.Update(ref levelPacket);
				levelPacket.collapsibles.Draw();
			}
			Assert.Equal("collapsible_base,collapsible_debris", visible());
			Assert.Equal(GripState.INACTIVE, levelPacket.grips.grip[0].state);
		}
	}

	[Fact]
	public void AlertsGoOnceFaded()
	{
		using (GameRun game = new GameRun(false))
		{
			GameAlertManager alerts = new GameAlertManager();
			alerts.AddAlert(new GameVector(0, 0), new GameVector(5, 0));
			// Keeps the alert's GameObject, the last sprite added, so the test can check it is
			// destroyed.
			GameObject alert = OT.sprites[OT.sprites.Count - 1].gameObject;
			for (int i = 0; i < 100; i++)
			{
				alerts.Update();
				alerts.Draw();
			}
			// After 100 rounds the alert has faded and its object is destroyed, which Unity's bool
			// conversion reports as false.
			Assert.Empty(OT.sprites.FindAll(s => s && s.image != null && s.image.name == "alert"));
			Assert.False(alert);
		}
	}
}
