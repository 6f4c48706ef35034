using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game through the player, from the repo root, with its saved data in a folder of its own.
sealed class GameRun : IDisposable
{
	public readonly string sDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter output = new StringWriter();
	public UnityPlayer player;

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

	public void Dispose()
	{
		Assert.Empty(player.errors);
		Directory.Delete(sDataPath, true);
	}
}
