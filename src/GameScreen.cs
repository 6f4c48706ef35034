/*
 * Reports the view size from OT.view.worldRect with the left and top edges at 0. Update
 * reinitializes every scene and the scene fader whenever the width or height differs from the last
 * call, and it keeps Unity's fullscreen state in line with the saved data.
 */
using UnityEngine;

internal static class GameScreen
{
	private static int iLastWidth;
	private static int iLastHeight;

	private static int iOriginalResX;
	private static int iOriginalResY;

	public static int iResChangeOffsetX;
	public static int iResChangeOffsetY;

	public static void Initialize()
	{
		iOriginalResX = (int)OT.view.worldRect.width;
		iOriginalResY = (int)OT.view.worldRect.height;

		iResChangeOffsetX = 0;
		iResChangeOffsetY = 0;
	}

    public static int Width
    {
        get
        {
            // Abs keeps the reported width non-negative even if the world rect's width is
            // negative.
            return (int)System.Math.Abs(OT.view.worldRect.width);
        }
    }

    public static int Height
    {
        get
        {
            return (int)System.Math.Abs(OT.view.worldRect.height);
        }
    }

    public static int Left
    {
        get
        {
            return 0;
        }
    }

    public static int Right
    {
        get
        {
            return (int)System.Math.Abs(OT.view.worldRect.width);
        }
    }

    public static int Top
    {
        get
        {
            return 0;
        }
    }

    public static int Bottom
    {
        get
        {
            return (int)System.Math.Abs(OT.view.worldRect.height);
        }
    }

	public static void UpdateResolution()
	{
		Screen.SetResolution(GameDataManager.Data.iScreenWidth, GameDataManager.Data.iScreenHeight, GameDataManager.Data.bFullscreen);
	}

	public static void ToggleFullscreen()
	{
		Screen.SetResolution(GameDataManager.Data.iScreenWidth, GameDataManager.Data.iScreenHeight, GameDataManager.Data.bFullscreen);
	}

	public static void Update()
	{
		// The last size starts at 0, so the first Update with a non-zero view reinitializes all
		// scenes.
		if (iLastWidth != Width || iLastHeight != Height)
		{
			for (int iScene = 0; iScene < GameSceneManager.Scene.Count; iScene++)
				GameSceneManager.Scene[iScene].Initialize(SceneType._NOTHING, string.Empty);

			GameSceneFader.Initialize();
		}
		iLastWidth = Width;
		iLastHeight = Height;

		iResChangeOffsetX = (Width - iOriginalResX) / 2;
		iResChangeOffsetY = (Height + iOriginalResY) / 2;

		iResChangeOffsetX = iResChangeOffsetY = 0;

		// This is checked on every Update, but SetResolution is called only when the saved
		// fullscreen flag differs from Unity's current state.
		if (GameDataManager.Data.bFullscreen != Screen.fullScreen)
			ToggleFullscreen();
	}
}
