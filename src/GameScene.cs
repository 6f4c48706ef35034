using System;

// *************************************************************************************************
// * SceneState
// *
// * Used to finish scene or fade in / out
// *************************************************************************************************
public enum SceneState
{
	/// <summary>
	/// IDLE is 0, the state before Initialize sets FADING_IN.
	/// </summary>
	IDLE,
	FADING_IN,
	FADING_OUT,
	/// <summary>
	/// The manager removes a FINISHED scene on its next Update.
	/// </summary>
	FINISHED,
	
	NUM_STATES,
};

// *************************************************************************************************
// * GameScene.cs
// *
// * Definition for a scene.
// *************************************************************************************************
internal class GameScene
{
	public SceneType Type;
	public SceneType NextScene;
	public SceneState State;
	
	public string sFile;
	public string sNextFile;
	
	public bool bEnding;
	public bool bVisible;
	/// <summary>
	/// Set only by the base InternalInitialize. An override that skips base never updates, draws or
	/// post-draws.
	/// </summary>
	public bool bInitialized;
	
	// Maintained in the base for performance
	public string sCurrentFile;
	public string sCurrentPath;
	
	// The base depth for all scene objects
	public float fBaseDepth;
	
	// *********************************************************************************************
	// * GameScene
	// *********************************************************************************************
	public GameScene()
	{
	}

	// *********************************************************************************************
	// * Initialize
	// *********************************************************************************************
	/// <summary>
	/// Initialize the scene if it has not been initialized yet.
	/// </summary>
	/// <param name="type">The scene id.</param>
	/// <param name="sFile">The file to be parsed.</param>
	public void Initialize(SceneType type, string sFile)
	{
		// Only perform these if this is the first time this is initialized
		if (!bInitialized)
		{
			// Only on the first call. Later calls keep the file and state and just rerun
			// InternalInitialize.
			sCurrentFile = sFile;
			State = SceneState.FADING_IN;
			bVisible = true;
		}

		// Runs on every call, not just the first.
		InternalInitialize();
	}
	
	// *********************************************************************************************
	// * Update
	// *********************************************************************************************
	/// <summary>
	/// Update the scene.
	/// </summary>
	public void Update()
	{
		// Only the top scene gets Update, so the fader always tracks the top scene's state after
		// its logic ran.
		if(bInitialized)
			InternalUpdate();
		
		if (bInitialized)
            GameSceneFader.Update();
	}
	
	// *********************************************************************************************
	// * Draw
	// *********************************************************************************************
	/// <summary>
	/// Draw the sprites.
	/// </summary>
	/// <param name="bTop">True if this is the scene on top.</param>
	public void Draw(bool bTop)
	{
		if(bInitialized)
			InternalDraw(bTop);
	}
	
	// *********************************************************************************************
	// * CleanUp
	// *********************************************************************************************
	/// <summary>
	/// Clean up the current scene.
	/// </summary>
	public virtual void CleanUp()
	{
	}
	
	// *********************************************************************************************
	// * InternalUpdate
	// *********************************************************************************************
	/// <summary>
	/// Update the internal scene.
	/// </summary>
	protected virtual void InternalUpdate()
	{
	}
	
	// *********************************************************************************************
	// * InternalDraw
	// *********************************************************************************************
	/// <summary>
	/// Draw the sprites.
	/// </summary>
	/// <param name="bTop">True if this is the scene on top.</param>
	protected virtual void InternalDraw(bool bTop)
	{
	}

	// *********************************************************************************************
	// * PostDraw
	// *********************************************************************************************
	/// <summary>
	/// Draw any UI elements.
	/// </summary>
	/// <param name="bTop">True if this is the scene on top.</param>
	public virtual void PostDraw(bool bTop)
	{
	}

	// *********************************************************************************************
	// * InternalInitialize
	// *********************************************************************************************
	/// <summary>
	/// Internal scene Initialize.
	/// </summary>
	protected virtual void InternalInitialize()
	{
		// Collects garbage only on the first initialization.
		if (!bInitialized)
			GC.Collect();
		
		bInitialized = true;
	}
}
