using UnityEngine;
using System;
using System.Text;
using System.Threading;
using System.Globalization;

/// <summary>
/// Start brings subsystems up in order. Data is loaded before audio, which reads its volumes, and
/// the screen is set up before the fader, which reads its size. Update runs logic at a fixed rate
/// but draws every frame.
/// </summary>
public class GameCore: MonoBehaviour
{
	// *********************************************************************************************
	// * Times
	// *********************************************************************************************
	double dLastStartTime;
	double dLastUpdatedTime;
	
	bool bCanPostDraw;
	
	// *********************************************************************************************
	// * Start
	// *********************************************************************************************
	void Start()
	{
		// Set the current culture
		Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
		// Fixes number and text formatting to one culture whatever the device locale is.
		Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
		
		// Localization
		if (!GameLocalization.bInitialized)
			GameLocalization.Initialize();
		
		// Game Data
		GameDataManager.Initialize();
		
		// Encapsulate Screen Rendering
		GameScreen.Initialize();
		
		// Scene Fader
		GameSceneFader.Initialize();
		
		// Input
		GameInput.Initialize();
		
		// Audio
		GameAudio.Initialize();
		
		// Music
		GameMusic.Initialize();
		
		// Achievements
		GameAchievement.Initialize();
		
		// Static Camera
		GameCamera.Initialize(new GameVector(0));
		
		// Initialize the scenes
		GameSceneManager.Initialize();
		
		// Goto Logo scene
		GameSceneManager.AddScene(SceneType.LOGO, "logo_soldetix");
		
		// Set the update timer
		dLastUpdatedTime = GamePacket.TotalTime();
	}
	
	// *********************************************************************************************
	// * Update
	// *********************************************************************************************
	void Update()
	{
		// If the game packet is not yet initialized
		if (!GamePacket.bInitialized)
			InitializeGamePacket();

		// Do not allow it to draw until the render screen has completed updating
		bCanPostDraw = false;

		// If it is time to update
		if(GamePacket.TotalTime() - dLastUpdatedTime >= (1000.0 / (GamePacket.HIGH_DEF ? 90.0 : 45.0)))
		{
			// Get the time of the last update
			double dTime = GamePacket.TotalTime() - dLastStartTime;
			// dTime is the gap between this logic step and the previous one. At 45 steps a second
			// a step is 1000 / 45 ≈ 22.2 ms.
			dLastStartTime = GamePacket.TotalTime();
			
			// The screen is updated before input, which uses GameScreen.Height to flip the mouse
			// Y. Input is updated before scenes, so scenes see this step's presses.
			GameScreen.Update();
			GameInput.Update();
			GameDebug.Update();
			GameAchievement.Update();
			GameSceneManager.Update();
			
			// Check to see if the last update took a long time
			if(dTime > (1000.0 / (GamePacket.HIGH_DEF ? 90.0 : 45.0)))
			{
				// A slow gap earns one catch-up pass, never more. For example, a 40 ms gap with a
				// 22.2 ms step runs input and scenes twice.
				GameInput.Update();
				GameDebug.Update();
				GameSceneManager.Update();
			}
			bCanPostDraw = true;
			
			// Save the time of the update
			dLastUpdatedTime = GamePacket.TotalTime();
		}

		// Draw the scenes
		GameSceneManager.Draw();
		
        // An empty stack means the last scene finished with no successor, so the game ends.
        if (GameSceneManager.Scene.Count == 0)
            Application.Quit();
	}

	// *********************************************************************************************
	// * OnGUI
	// *********************************************************************************************
	void OnGUI()
	{
		// The scene manager draws the fader last, so the black overlay covers achievements, debug
		// text and scene UI.
		GameAchievement.Draw();
		GameDebug.Draw();
		GameSceneManager.PostDraw();
	}
	
	// *********************************************************************************************
	// * InitializeGamePacket
	// *********************************************************************************************
	void InitializeGamePacket()
	{
		GamePacket.rnd = new System.Random();

		// Runs once, on the first Update, so rnd is null until then.
		GamePacket.bInitialized = true;
	}

    void OnApplicationQuit()
    {
        // While any scene remains, the quit is cancelled and a confirm scene is pushed instead.
        // The quit issued by Update always passes, because it happens only with an empty stack.
        if (GameSceneManager.Scene.Count != 0)
        {
            string s;
            GameLocalization.GetString(GameString.ERROR_QUIT, out s);

            Application.CancelQuit();
            GameSceneManager.AddScene(SceneType.CONFIRM_QUIT, s);
        }
    }
}
