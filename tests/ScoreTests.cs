/*
 * Checks online high scores against a local ScoreService on GameRun.iScorePort. Tests seed the
 * service through GameRun.Ask with submit actions, drive the game with scripted clicks and waits,
 * and read "look" output, which lists drawn text and sprites with their positions. Ask also
 * queries the service directly, so tests can check what the game itself posted.
 */
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;
using Xunit;

// The online scores, against the score service stand-in.
public class ScoreTests
{
	/// <summary>
	/// First line of a ghost race file, with separators made native; it is uploaded as a run's
	/// performance data.
	/// </summary>
	static readonly string sRun = File.ReadAllLines("Assets/Resources/GhostRaces/05.txt".Replace('/', Path.DirectorySeparatorChar))[0];

	/// <summary>
	/// Submits a score, then, if asked, uploads sRun as a single package under the score ID the
	/// service returned.
	/// </summary>
	static void Post(string sName, int iScore, bool bWithRun)
	{
		string sID = GameRun.Ask("action=submit_score_1_0&name=" + sName + "&score=" + iScore);
		if (bWithRun)
			GameRun.Ask("action=submit_performance_1_0&score_id=" + sID + "&package_id=1&total_packages=1&data=" + sRun);
	}

	[Fact]
	public void HighScoresArePagedBestFirstWithStoredRunsDownloadable()
	{
		using (GameRun game = new GameRun())
		using (WebApplication service = ScoreService.Start(GameRun.iScorePort))
		{
			// P1 to P8 score 100 to 800; only the even-numbered players carry a run.
			for (int i = 1; i <= 8; i++)
				Post("P" + i, i * 100, i % 2 == 0);
			// Best first and 45 apart: rank 1 P8 at y 285, rank 6 P3 at 285 + 5*45 = 510. P8 has a
			// run, so its button at 295 is full; P7 has none, so its button at 340 is dimmed to
			// alpha 128.
			string s = game.Run("click 240 552", "wait 800", "click 105 320", "wait 2500", "look");
			Assert.Contains("text \"1\" at 60,285\ntext \"P8\" at 105,285\ntext \"800\" at 280,285", s);
			Assert.Contains("text \"6\" at 60,510\ntext \"P3\" at 105,510\ntext \"300\" at 280,510", s);
			Assert.Contains("sprite btn_right-1 at 400,295\n", s);
			Assert.Contains("sprite btn_right-1 at 400,340 alpha 128", s);
			Assert.Contains("sprite btn_style-1 at 165,585 alpha 128", s);
			// The next page holds ranks 7 and 8, so six rows fit a page; the page button on the
			// last page is dimmed, and the other one goes back to P8.
			s = game.Run("click 315 585", "wait 2000", "look");
			Assert.Contains("text \"7\" at 60,285\ntext \"P2\" at 105,285\ntext \"200\" at 280,285", s);
			Assert.Contains("text \"P1\" at 105,330", s);
			Assert.Contains("sprite btn_style-1 at 315,585 alpha 128", s);
			Assert.Contains("text \"P8\" at 105,285", game.Run("click 165 585", "wait 2000", "look"));
		}
	}

	[Fact]
	public void PostedScoreAndRunReachTheHighScores()
	{
		using (GameRun game = new GameRun())
		using (WebApplication service = ScoreService.Start(GameRun.iScorePort))
		{
			game.Run("click 240 420", "wait 800", "click 105 415", "wait 3500");
			game.Jump(0, 256);
			game.Jump(100, 100, false);
			game.Run("wait 2000", "click 345 450", "wait 300", "click 240 580", "wait 800", "click 240 365", "type Ann B", "click 350 461", "wait 2000");
			// The played run is listed at rank 1 with 400 points and can be fetched back by the
			// URL-escaped name.
			Assert.Contains("1,Ann B,400,1,", GameRun.Ask("action=list_1_2&low=0&high=7"));
			Assert.StartsWith("2,base,", GameRun.Ask("action=retrieve_run_1_0&name=Ann%20B&score=400"));
			Assert.Contains("<boolean>false</boolean><boolean>false</boolean><boolean>true</boolean>", game.SavedXml);
		}
	}

	[Fact]
	public void LongRunsGoInPackagesOfAThousand()
	{
		using (GameRun game = new GameRun())
		using (WebApplication service = ScoreService.Start(GameRun.iScorePort))
		{
			// 2500 characters need three packages of 1000, 1000 and 500, and 2000 exactly two;
			// either way retrieval must rebuild the same string.
			foreach (int iLength in new[] { 2500, 2000 })
			{
				LevelStats.bLevelAchievements = new bool[12];
				// The run is exactly iLength characters, and the score equals it, so each run is
				// stored and fetched under its own score.
				LevelStats.sRun = new string('7', iLength - 1) + ",";
				LevelStats.fScore = iLength;
				GameSceneManager.AddScene(SceneType.SUBMIT_SCORE, "");
				game.Run("wait 300", "click 350 461", "wait 1500");
				Assert.Equal(LevelStats.sRun, GameRun.Ask("action=retrieve_run_1_0&name=Your%20name&score=" + iLength));
			}
		}
	}

	[Fact]
	public void GhostRaceReplaysTheRunAndBeatingItIsAnAchievement()
	{
		using (GameRun game = new GameRun())
		using (WebApplication service = ScoreService.Start(GameRun.iScorePort))
		{
			// A name too long for its cell, with a "+" that the game escapes when it posts.
			Post("ABCDEFGHIJKLMNOPQRS%2BUVWXYZ", 10, true);
			// The name shows as its first 20 characters plus "...", with %2B decoded to "+".
			Assert.Contains("text \"ABCDEFGHIJKLMNOPQRS+...\" at 105,285", game.Run("click 240 420", "wait 800", "click 105 500", "wait 2500", "look"));
			// The download button at rank 1 starts a ghost race; the ghost player is drawn at
			// alpha 128.
			string s = game.Run("click 400 295", "wait 3500", "look");
			Assert.Matches("sprite player-\\d+ at \\d+,\\d+ alpha 128", s);
			Assert.Contains("text \"Ghost Race Winner\"", game.Jump(0, 256));
			Assert.Contains("<boolean>false</boolean><boolean>false</boolean><boolean>true</boolean><boolean>false</boolean><boolean>false</boolean><boolean>false</boolean></bAchievement>", game.SavedXml);
		}
	}

	[Fact]
	public void AnEmptyListReplyIsTakenAsNoConnection()
	{
		// This service answers every request with an empty body, which the scores screen must
		// treat as a lost connection.
		WebApplicationBuilder builder = WebApplication.CreateBuilder();
		builder.WebHost.UseUrls("http://127.0.0.1:" + GameRun.iScorePort);
		using (WebApplication service = builder.Build())
		using (GameRun game = new GameRun())
		{
			service.MapGet("/ttt_service.aspx", () => "");
			service.Start();
			Assert.Contains("text \"Cannot connect to the score server.", game.Run("click 240 552", "wait 800", "click 105 320", "wait 2000", "look"));
		}
	}

	[Fact]
	public void SampleScoresStartTheChosenGhostRace()
	{
		using (GameRun game = new GameRun())
		{
			// The sample list is fixed; clicking row 2's button at y 340 races BBB and sets the
			// score to beat to 500000.
			GameSceneManager.AddScene(SceneType.FAUX_SCORES, "");
			string s = game.Run("wait 1000", "look");
			Assert.Contains("text \"BBB\" at 105,330", s);
			Assert.Contains("text \"500,000\" at 280,330", s);
			s = game.Run("click 400 340", "wait 3500", "look");
			Assert.Equal(500000f, LevelStats.fScoreToBeat);
			Assert.Matches("sprite player-\\d+ at \\d+,\\d+ alpha 128", s);
		}
	}
}
