/// <summary>
/// Shows one achievement image over a darkening full-screen overlay until the player dismisses it.
/// InternalInitialize builds the sprites on first use; on later calls it only resizes the overlay
/// and re-centers the image, and it rebuilds the close button every time. InternalUpdate eases both
/// sprites in and finishes the scene on Escape, gamepad Back or B, or the close button.
/// InternalDraw batches the sprites and then draws the button.
/// </summary>
class AchievementDisplay : GameScene
{
    private GameSprite gsOverlay;
    private GameSprite gsAchievement;
    private GameButtonManager gbmX;
    private int iBtnX;

    // Constructors

    public AchievementDisplay()
    {

    }

    // Initializing

    protected override void InternalInitialize()
    {
        // On a repeat initialize only screen-dependent values change. The old button manager is
        // released because a new one is always created below.
        if (bInitialized)
        {
            // CleanUp
            if (gbmX != null)
            {
                gbmX.CleanUp();
                gbmX = null;
            }

            // Update
            gsOverlay.v2Scale = new GameVector(GameScreen.Width, GameScreen.Height);
            gsAchievement.v2Position = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2);
        }
        else
        {
            gsOverlay = new GameSprite("black", 1);
            GameSprite.SetOrigin(ref gsOverlay, 0, 0);
            gsOverlay.v2Position = new GameVector(0);
            gsOverlay.v2Scale = new GameVector(GameScreen.Width, GameScreen.Height);
            gsOverlay.fDepth = 0.0f;
            // Both sprites start fully transparent and fade in from InternalUpdate.
            gsOverlay.clr.fA = 0;

            gsAchievement = new GameSprite(sCurrentFile, 1);
            GameSprite.SetOrigin(ref gsAchievement, gsAchievement.fWidth / 2, gsAchievement.fHeight / 2);
            gsAchievement.v2Position = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2);
            gsAchievement.fDepth = 0.01f;
            gsAchievement.clr = new GameColor(255, 255, 255, 0);
            gsAchievement.v2Scale = new GameVector(0.95f, 0.95f);
        }

        gbmX = new GameButtonManager("button_down", "button_up", string.Empty, "tondu", 20, ButtonLayout._NOTHING, 0.1f);
        // The close button sits 7 units inside the image's top-right corner. Its x is the centre
        // plus half the width minus 7, and its y is the centre minus half the height plus 7.
        iBtnX = gbmX.AddButton("btn_x", new GameVector(gsAchievement.v2Position.fX + gsAchievement.fWidth / 2 - 7, gsAchievement.v2Position.fY - gsAchievement.fHeight / 2 + 7));

        base.InternalInitialize();
    }

    // Updating

    protected override void InternalUpdate()
    {
        GameSprite.Update(ref gsOverlay);
        GameSprite.Update(ref gsAchievement);

        if (gbmX != null)
        {
            gbmX.Update(true);
        }

        // Each update closes 10% of the remaining gap. Overlay alpha goes 0, 19.2, 36.48 toward
        // 192, and image scale goes 0.95, 0.955, 0.9595 toward 1.
        gsOverlay.clr.fA += (192 - gsOverlay.clr.fA) * 0.1f;
        gsAchievement.clr.fA += (255 - gsAchievement.clr.fA) * 0.1f;

        gsAchievement.v2Scale.fX += (1 - gsAchievement.v2Scale.fX) * 0.1f;
        gsAchievement.v2Scale.fY = gsAchievement.v2Scale.fX;

        if (GameInput.Clicked(ref GameInput.bhKeyboard[(int)GameKeyboardButtons.ESCAPE]) || GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.BACK]) || GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.B]) || gbmX.Clicked(iBtnX))
        {
            // Exit scene
            NextScene = SceneType._NOTHING;
            State = SceneState.FINISHED;
        }

        base.InternalUpdate();
    }

    // Drawing

    protected override void InternalDraw(bool bTop)
    {
        GameSprite.BeginDraw(fBaseDepth);

        GameSprite.Draw(ref gsOverlay, true, 1.0f);
        GameSprite.Draw(ref gsAchievement, true, 1.0f);

        // Buttons are drawn after the sprite batch ends, with their own call using the same base
        // depth.
        GameSprite.EndDraw();

        if (gbmX != null)
        {
            gbmX.Draw(bTop, fBaseDepth);
        }

        base.InternalDraw(bTop);
    }

    public override void PostDraw(bool bTop)
    {
        base.PostDraw(bTop);
    }

    // Cleanup

    public override void CleanUp()
    {
        // CleanUp
        GameSprite.CleanUp(ref gsOverlay);
        GameSprite.CleanUp(ref gsAchievement);

        if (gbmX != null)
        {
            gbmX.CleanUp();
        }

        base.CleanUp();
    }
}
