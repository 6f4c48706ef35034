using System;
using System.Collections.Generic;

// *************************************************************************************************
// * GameSceneManager.cs
// *
// * Initialize and update scenes.
// *************************************************************************************************
internal static class GameSceneManager
{
	/// <summary>
	/// Treated as a stack with the last element on top. Update runs only the top scene, then
	/// removes FINISHED scenes (save, CleanUp, push successor) and renumbers depths as index /
	/// count. With 4 scenes the depths are 0, 0.25, 0.5 and 0.75.
	/// </summary>
	public static List<GameScene> Scene;
	
	/// <summary>
	/// Start time for the scene timer, in TotalTime milliseconds.
	/// </summary>
	static double dStartTime;
	
	// *********************************************************************************************
	// * Initialize
	// *********************************************************************************************
	/// <summary>
	/// Initialize list to hold the scenes.
	/// </summary>
	public static void Initialize()
	{
		Scene = new List<GameScene>();
	}
	
	// *********************************************************************************************
	// * Update
	// *********************************************************************************************
	/// <summary>
	/// Update each scene in the list and check for any scene transitions.
	/// </summary>
	public static void Update()
	{
		// Only update if there are scenes in the list
		if(Scene.Count > 0)
			Scene[Scene.Count - 1].Update();

		// Check for any scene transitions
		for(int i = 0; i < Scene.Count; i++)
		{
			// If a scene has finished
			if(Scene[i].State == SceneState.FINISHED)
			{
				// Save any information before removing this scene
				GameDataManager.Save();
				
				// Perform any action required before removing the scene
				Scene[i].CleanUp();
				
				// Create the next scene
				if(Scene[i].NextScene != SceneType._NOTHING)
					AddScene(Scene[i].NextScene, Scene[i].sNextFile);
				
				// Remove this scene
				Scene.Remove(Scene[i]);
				i--;
				
				// Collect garbage
				GC.Collect();
			}
		}
		
		// Update each of the depths
		for(int i = 0; i < Scene.Count; i++)
			Scene[i].fBaseDepth = (float)i / Scene.Count;
		
		// Update music
		GameMusic.Update();
	}
	
	// *********************************************************************************************
	// * Draw
	// *********************************************************************************************
	public static void Draw()
	{
		// Drawn from the bottom up, so the top scene is drawn last. bTop is true only for it.
		for(int i = 0; i < Scene.Count; i++)
		{
			// Only draw if the scene is visible
			if(Scene[i].bVisible)
				Scene[i].Draw(i == Scene.Count - 1 ? true : false);
		}
	}


	// *********************************************************************************************
	// * PostDraw
	// *********************************************************************************************
	/// <summary>
	/// Draw each scene in the list to the screen.
	/// </summary>
	public static void PostDraw()
	{
		// PostDraw is reached from OnGUI. The fader is drawn even when the list is empty.
		if (Scene != null)
		{
			for(int i = 0; i < Scene.Count; i++)
			{
				// Only draw to the screen if the scene is initialized and visible
				if(Scene[i].bInitialized && Scene[i].bVisible)
					Scene[i].PostDraw(i == Scene.Count - 1 ? true : false);
			}
		}
		
		// Draw the scene fader
		GameSceneFader.Draw();
	}
	
	// *********************************************************************************************
	// * AddScene
	// *********************************************************************************************
	/// <summary>
	/// Add a scene to the list by specifying the id and file.
	/// </summary>
	/// <param name="type">The scene id.</param>
	/// <param name="sFile">The xml file to be parsed.</param>
	public static void AddScene(SceneType type, string sFile)
	{
		// Maps the type to its scene class. _NOTHING and unknown types get a plain GameScene that does
		// nothing.
		GameScene gs;
		
		// Determine the type of object to create
		switch(type)
		{
			case SceneType.LOGO:
				gs = new Logo();
				break;
			case SceneType.PAUSE:
				gs = new Pause();
				break;
			case SceneType.LEVEL:
				gs = new Level();
				break;
			case SceneType.MENU:
				gs = new Menu();
				break;
			case SceneType.OPTIONS:
				gs = new Options();
				break;
			case SceneType.ACHIEVEMENTS:
				gs = new Achievements();
				break;
			case SceneType.TREASURE_COLLECTION:
				gs = new TreasureCollection();
				break;
			case SceneType.STATS:
				gs = new Stats();
				break;
			case SceneType.HIGH_SCORES:
				gs = new HighScores();
				break;
			case SceneType.SUBMIT_SCORE:
				gs = new SubmitScore();
				break;
			case SceneType.EXTRAS:
				gs = new Extras();
				break;
			case SceneType.TOWER_SELECT:
				gs = new TowerSelect();
				break;
			case SceneType.TRAINING_TOWERS:
				gs = new TrainingTowers();
				break;
			case SceneType.POPUP:
				gs = new PopUp();
				break;
			case SceneType.ACHIEVEMENT_DISPLAY:
				gs = new AchievementDisplay();
				break;
            case SceneType.CONFIRM_QUIT:
                gs = new ConfirmQuit();
                break;
            case SceneType.FAUX_SCORES:
                gs = new FauxScores();
                break;
            case SceneType.NAG_SCREEN:
                gs = new NagScreen();
                break;
			default:
				gs = new GameScene();
				break;
		}
		
		// Initialized before it joins the list, so it enters already fading in. A scene added
		// during removal becomes the new top.
		gs.Initialize(type, sFile);
		
		// Add the scene to the list
		Scene.Add(gs);
	}
	
	// *********************************************************************************************
	// * Start
	// *********************************************************************************************
	/// <summary>
	/// Start the scene timer.
	/// </summary>
	public static void Start()
	{
		// Stop does not reset this time, so repeated Stop calls return growing values.
		dStartTime = GamePacket.TotalTime();
	}
	
	// *********************************************************************************************
	// * Stop
	// *********************************************************************************************
	/// <summary>
	/// Stop the scene timer.
	/// </summary>
	public static double Stop()
	{
		// Start at 10000 and Stop at 12500 returns 2500 ms.
		return GamePacket.TotalTime() - dStartTime;
	}
}
