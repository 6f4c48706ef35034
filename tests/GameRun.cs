using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game through the player, from the repo root, with its saved data in a folder of its own.
sealed class GameRun : IDisposable
{
	public readonly string sDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter output = new StringWriter();
	public UnityPlayer player;

	// The game's score URLs go through this proxy, where a test runs the score service stand-in.
	public static readonly int iScorePort;

	static GameRun()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		iScorePort = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + iScorePort);
	}

	// Asks the score service as the game does.
	public static string Ask(string sQuery)
	{
		using (HttpClient client = new HttpClient())
			return client.GetStringAsync("http://scores.example/ttt_service.aspx?" + sQuery).Result;
	}

	public GameRun(bool bToMenu = true)
	{
		string sRoot = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(sRoot, "Assets")))
			sRoot = Path.GetDirectoryName(sRoot);
		Directory.SetCurrentDirectory(sRoot);
		Directory.CreateDirectory(sDataPath);
		Application.persistentDataPath = sDataPath;
		Start(bToMenu);
	}

	// A new start of the player, on the saved data the last one left.
	public void Start(bool bToMenu = true)
	{
		OT.sprites.Clear();
		Input.keysHeld.Clear();
		Input.mouseButtons[0] = false;
		Application.openedURLs.Clear();
		AudioSource.started.Clear();
		ConfirmQuit.bConfirming = false;
		PopUp.bShowedThisMessage = new bool[12];
		player = new UnityPlayer(output);
		if (bToMenu)
			Run("wait 200", "click 240 400", "wait 2600");
	}

	public string SavedXml { get { return File.ReadAllText(Path.Combine(sDataPath, GamePacket.COMPANY_NAME, GamePacket.PRODUCT_NAME, "saved.xml")); } }

	// Runs the commands and gives back what they printed.
	public string Run(params string[] sLines)
	{
		output.GetStringBuilder().Clear();
		foreach (string sLine in sLines)
			player.Run(sLine);
		return output.ToString();
	}

	// Starts a training tower or a run as the menu does, and closes its tutorial pop-up.
	public void StartLevel(string sFile)
	{
		GameSceneManager.Scene[0].sNextFile = sFile;
		GameSceneManager.Scene[0].State = SceneState.FADING_OUT;
		GameSceneManager.Scene[0].NextScene = SceneType.LEVEL;
		Run("wait 3500", "click 345 450", "wait 300");
	}

	// Aims from the hanging player so that the leap tops out fUp above it and fX across, then
	// presses Space at the top to catch the grip there, and looks once the camera has caught up.
	public string Jump(float fX, float fUp, bool bCatch = true, int iSettle = 1200)
	{
		Match player = Regex.Match(Run("look"), "sprite player-\\d+ at (-?\\d+),(-?\\d+)");
		int iX = int.Parse(player.Groups[1].Value), iY = int.Parse(player.Groups[2].Value);
		// Launch speed is 0.06 of the pull; gravity adds 0.15 a step, and a frame runs two steps,
		// so the wait counts frames ("wait 1" runs one) whatever the machine's speed.
		double dUpSpeed = Math.Sqrt(2 * Player.GRAVITY * fUp);
		double dSteps = dUpSpeed / Player.GRAVITY;
		Run("down " + iX + " " + iY, "move " + (int)(iX - fX / dSteps / 0.06) + " " + (int)(iY + dUpSpeed / 0.06), "up");
		for (int i = 0; i < dSteps / 2 - 4; i++)
			Run("wait 1");
		return Run(bCatch ? "key Space" : "wait 1", "wait " + iSettle, "look");
	}

	// The parts of a level, as Level puts them together, for the rules tested on their own.
	public static LevelPacket NewLevelPacket()
	{
		LevelPacket levelPacket = new LevelPacket();
		levelPacket.grBuild = new GhostRun { info = new System.Collections.Generic.List<GhostPlayerInfo>(), sTower = new System.Collections.Generic.List<string>() };
		levelPacket.player = new Player(false, 0, 0);
		levelPacket.treasures = new TreasureManager();
		levelPacket.grips = new GripManager();
		levelPacket.birds = new BirdManager();
		levelPacket.whip = new Whip();
		levelPacket.oil = new OilGuardManager();
		levelPacket.knives = new KnifeTrapManager();
		levelPacket.autopterons = new AutopteronManager();
		levelPacket.archers = new ArcherTrapManager();
		levelPacket.collapsibles = new CollapsibleGripManager();
		levelPacket.alerts = new GameAlertManager();
		levelPacket.tower = new Tower(ref levelPacket);
		return levelPacket;
	}

	public void Dispose()
	{
		Assert.Empty(player.errors);
		Directory.Delete(sDataPath, true);
	}
}
