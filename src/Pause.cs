/// <summary>
/// Shows a pause menu over the running game: a full-screen black overlay fades in toward partial
/// opacity, with a centered vertical stack of resume, options, an optional replay, and quit
/// buttons. Resume, Escape, B or Start finish this scene with no follow-up scene, and options
/// pushes an options scene on top. Replay and quit reach the second-to-last entry of
/// GameSceneManager.Scene and set it fading out toward a level or the menu. InternalInitialize
/// builds the button manager that every other method uses, so it must run first.
/// </summary>
class Pause : GameScene
{
    /// <summary>
    /// Vertical pixel gap between stacked buttons; button n, counting from 0, sits at screen center
    /// y plus 66 times n.
    /// </summary>
    private const int BUTTON_VERT = 66;
    private GameSprite gsOverlay;

    private GameButtonManager gbmOptions;
    private int iBtnResumeID;
    private int iBtnOptionsID;
    private int iBtnQuitID;
    /// <summary>
    /// Holds -2 whenever InternalInitialize doesn't add the replay button.
    /// </summary>
    private int iBtnReplayID;

    public Pause()
    {
    }

    protected override void InternalInitialize()
    {
        // On re-initialization the old button manager is released and rebuilt below, while the
        // overlay keeps its current alpha and only has its scale refreshed to the current screen
        // size.
        if (bInitialized)
        {
            gbmOptions.CleanUp();
            gbmOptions = null;

            gsOverlay.v2Scale = new GameVector(GameScreen.Width, GameScreen.Height);
        }
        else
        {
            gsOverlay = new GameSprite("black", 1);
            GameSprite.SetOrigin(ref gsOverlay, 0, 0);
            gsOverlay.v2Position = new GameVector(0f);
            gsOverlay.v2Scale = new GameVector(GameScreen.Width, GameScreen.Height);
            gsOverlay.fDepth = 0f;
            // Starts fully transparent; InternalUpdate eases it toward 192.
            gsOverlay.clr.fA = 0;
        }

        gbmOptions = new GameButtonManager(
            "button_down", "button_up",
            "browse", "tondu", 20,
            ButtonLayout.VERTICAL, 0.01f);

        iBtnReplayID = -2;
        // Post-incremented per button, giving offsets 0, 66, 132 and 198 with the replay button
        // present, or 0, 66 and 132 without it.
        int buttonCount = 0;

        iBtnResumeID = gbmOptions.AddButton(
            "btn_style", 
            new GameVector(
                GameScreen.Width / 2, 
                GameScreen.Height / 2 + BUTTON_VERT * buttonCount++), 
            GameString.BTN_RESUME, 
            GamePadButtons._NOTHING, 
            GameKeyboardButtons._NOTHING, 
            0.5f);
        iBtnOptionsID = gbmOptions.AddButton(
            "btn_style",
            new GameVector(
                GameScreen.Width / 2, 
                GameScreen.Height / 2 + BUTTON_VERT * buttonCount++), 
            GameString.BTN_OPTIONS, 
            GamePadButtons._NOTHING, 
            GameKeyboardButtons._NOTHING, 
            0.5f);
        // Replay is offered only when the first scene in the list has a non-empty current file.
        if (GameSceneManager.Scene[0].sCurrentFile != "")
        {
            iBtnReplayID = gbmOptions.AddButton(
                "btn_style",
                new GameVector(
                    GameScreen.Width / 2, 
                    GameScreen.Height / 2 + BUTTON_VERT * buttonCount++), 
                GameString.BTN_REPLAY, 
                GamePadButtons._NOTHING, 
                GameKeyboardButtons._NOTHING, 
                0.5f);
        }
        iBtnQuitID = gbmOptions.AddButton(
            "btn_style",
            new GameVector(
                GameScreen.Width / 2, 
                GameScreen.Height / 2 + BUTTON_VERT * buttonCount++), 
            GameString.BTN_QUIT, 
            GamePadButtons._NOTHING, 
            GameKeyboardButtons._NOTHING, 
            0.5f);

        base.InternalInitialize();
    }

    protected override void InternalUpdate()
    {
        GameSprite.Update(ref gsOverlay);
        // Closes 10% of the remaining gap to 192 each update: 0, 19.2, 36.5 and so on, approaching
        // 192 without passing it.
        gsOverlay.clr.fA += (192 - gsOverlay.clr.fA) * 0.1f;

        // Button input is turned off while this scene fades out.
        gbmOptions.Update(State == SceneState.FADING_OUT ? false : true);

        if (gbmOptions.Clicked(iBtnResumeID))
        {
            NextScene = SceneType._NOTHING;
            State = SceneState.FINISHED;
        }
        if (gbmOptions.Clicked(iBtnOptionsID))
        {
            GameSceneManager.AddScene(SceneType.OPTIONS, "");
        }

        if (gbmOptions.Clicked(iBtnReplayID))
        {
			State = SceneState.FINISHED;
			NextScene = SceneType._NOTHING;
            // The second-to-last scene is set fading out toward a fresh LEVEL, and its own current
            // file is copied into sNextFile when it has one.
            GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].State = SceneState.FADING_OUT;
            GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].NextScene = SceneType.LEVEL;
			if (GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].sCurrentFile != "")
			{
				GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].sNextFile = GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].sCurrentFile;
			}
        }

        if (gbmOptions.Clicked(iBtnQuitID))
        {
            // Quit fades the second-to-last scene toward the menu and also fades this scene out,
            // instead of finishing it at once as resume does.
            GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].State = SceneState.FADING_OUT;
            GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].NextScene = SceneType.MENU;
            State = SceneState.FADING_OUT;
            NextScene = SceneType._NOTHING;
        }

        // These inputs behave like the resume button.
        if (GameInput.Clicked(ref GameInput.bhKeyboard[(int)GameKeyboardButtons.ESCAPE]) ||
            GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.B]) ||
            GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.START]))
        {
            NextScene = SceneType._NOTHING;
            State = SceneState.FINISHED;
        }

        base.InternalUpdate();
    }

    protected override void InternalDraw(bool bTop)
    {
        GameSprite.BeginDraw(fBaseDepth);
        GameSprite.Draw(ref gsOverlay, true, 1f);
        GameSprite.EndDraw();

        gbmOptions.Draw(bTop, fBaseDepth);

        base.InternalDraw(bTop);
    }

    public override void PostDraw(bool bTop)
    {
        gbmOptions.PostDraw(bTop, fBaseDepth);

        base.PostDraw(bTop);
    }

    public override void CleanUp()
    {
        GameSprite.CleanUp(ref gsOverlay);
        gbmOptions.CleanUp();

        base.CleanUp();
    }
}
