/// <summary>
/// Fades a full-screen black sprite to drive scene transitions, reading and writing the State of
/// the top scene in GameSceneManager.Scene, which must hold at least one scene when Update runs. In
/// FADING_IN, the alpha is multiplied by 0.95 each step, and once it falls below 1 it is set to 0
/// and the scene goes IDLE. In FADING_OUT, the alpha closes 5% of its gap to 255 each step, and
/// once it passes 254 it is set to 255 and the scene goes FINISHED, which GameSceneManager then
/// acts on. Starting from full black or from clear, either fade takes 109 steps, since 255 ×
/// 0.95^109 is just under 1. Initialize creates the sprite and must run before Update or Draw, and
/// Update rescales the sprite to the current screen size.
/// </summary>
public static class GameSceneFader
{
	const float FADE_IN_RATE = 0.95f;
	const float FADE_OUT_RATE = 0.05f;
	
	const float MIN_ALPHA = 1;
	const float MAX_ALPHA = 254;
	
	public static GameSprite sprBlack;
	
	static bool bInitialized;

	// *********************************************************************************************
	// * Initialize
	// *********************************************************************************************
	/// <summary>
	/// Initialize the sprite for the black overlay.
	/// </summary>
	public static void Initialize()
	{
		if (!bInitialized)
		{
			sprBlack = new GameSprite("black", 1);
			sprBlack.v2Position = new GameVector(0);
			sprBlack.v2Origin = new GameVector(0);
			sprBlack.fDepth = 0.0f;
			sprBlack.clr.fA = 0;
		}
		
		sprBlack.v2Scale = new GameVector(GameScreen.Width, GameScreen.Height);
		
		bInitialized = true;
		
		GameSprite.Update(ref sprBlack);
	}

	// *********************************************************************************************
	// * Update
	// *********************************************************************************************
	/// <summary>
	/// Handle the fade in and fade out sequences.
	/// </summary>
	public static void Update()
	{
		sprBlack.v2Scale = new GameVector(GameScreen.Width, GameScreen.Height);
		
		switch(GameSceneManager.Scene[GameSceneManager.Scene.Count - 1].State)
		{
			// Fade in from black
			case SceneState.FADING_IN:
				sprBlack.clr.fA *= FADE_IN_RATE;
				if(sprBlack.clr.fA < MIN_ALPHA)
				{
					sprBlack.clr.fA = 0.0f;
					GameSceneManager.Scene[GameSceneManager.Scene.Count - 1].State = SceneState.IDLE;
				}
				
				break;
			
			// Fade out to black
			case SceneState.FADING_OUT:
				sprBlack.clr.fA += (255 - sprBlack.clr.fA) * FADE_OUT_RATE;
				if(sprBlack.clr.fA > MAX_ALPHA)
				{
					sprBlack.clr.fA = 255.0f;
					GameSceneManager.Scene[GameSceneManager.Scene.Count - 1].State = SceneState.FINISHED;
				}
				
				break;
		}
	}
	
	// *********************************************************************************************
	// * Draw
	// *********************************************************************************************
	/// <summary>
	/// Handle the draw order of the scene fader sprites.
	/// </summary>
	public static void Draw()
	{
		GameSprite.BeginDraw(1f);
		
		GameSprite.Draw(ref sprBlack, true, 1f);
		
		GameSprite.EndDraw();
	}
}
