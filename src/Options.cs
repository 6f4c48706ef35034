/// <summary>
/// Runs the options panel. The Music and Sound rows each have a left and a right button that step
/// the shared GameDataManager.Data volumes by 10 while the value is inside 0 to 100, with the value
/// shown as a percentage between the buttons. A board sprite grows in and fades up, then the row
/// labels fade in one after another. Escape, gamepad B or BACK, or the close button finish the
/// scene. A repeat initialization rebuilds both button managers and only repositions the board,
/// while strings and fonts are fetched on every call.
/// </summary>
internal class Options : GameScene
{
    private const int BUTTON_VERT = 78;

    private GameSprite gsOverlay;

    private GameButtonManager gbmOptions;
    private int iBtnMusicDecr;
    private int iBtnMusicIncr;
    private int iBtnSoundDecr;
    private int iBtnSoundIncr;
    private int iBtnResDecr;
    private int iBtnResIncr;
    private int iBtnScreenDecr;
    private int iBtnScreenIncr;

    private GameText gtManager;
    private int iFntTitleID;
    private int iFntOptionID;
    private int iFntValueID;

    private string sOptions;
    private string sMusic;
    private string sSound;
    private string sResolution;
    private string sFullscreen;

    /// <summary>
    /// Fade level, 0 to 255, for each option row; rows 0 and 1 colour the Music and Sound text and
    /// their values.
    /// </summary>
    private float[] fOptionAlpha = new float[4];
    private double dOptionAlphaTimer;
    /// <summary>
    /// Highest row index allowed to fade in so far.
    /// </summary>
    private int iNext;
    private float fTitleAlpha;

    private GameButtonManager gbmX;
    private int iBtnX;

    protected override void InternalInitialize()
    {
        // Localized strings are fetched again on every initialization.
        GameLocalization.GetString(GameString.OPTIONS_TITLE, out sOptions);
        GameLocalization.GetString(GameString.OPTIONS_MUSIC, out sMusic);
        GameLocalization.GetString(GameString.OPTIONS_SOUND, out sSound);
        GameLocalization.GetString(GameString.OPTIONS_RESOLUTION, out sResolution);
        GameLocalization.GetString(GameString.OPTIONS_FULLSCREEN, out sFullscreen);

        if (bInitialized)
        {
            if (gbmX != null)
            {
                gbmX.CleanUp();
                gbmX = null;
            }

            // Both button managers are released before new ones are built below, so no earlier set
            // remains.
            gbmOptions.CleanUp();
            gbmOptions = null;

            gsOverlay.v2Position = new GameVector((GameScreen.Width / 2), (GameScreen.Height / 2));
        }
        else
        {
            gsOverlay = new GameSprite("options", 1);
            GameSprite.SetOrigin(ref gsOverlay, gsOverlay.fWidth / 2f, gsOverlay.fHeight / 2f);
            gsOverlay.v2Position = new GameVector((GameScreen.Width / 2), (GameScreen.Height / 2));
            gsOverlay.fDepth = 0;
            // Starts slightly small and faint; InternalUpdate eases it to scale 1 and alpha 255.
            gsOverlay.v2Scale = new GameVector(.97f, .97f);
            gsOverlay.clr.fA = 64.0f;
        }

        gbmOptions = new GameButtonManager("button_down", "button_up", "browse", "tondu", 20, ButtonLayout.VERTICAL, .01f);
        // Decrease buttons sit at centre x and increase buttons 160 to the right, with the value
        // text at +80 between them; buttons sit 14 below their row's label.
        iBtnMusicDecr = gbmOptions.AddButton("btn_left", new GameVector((GameScreen.Width / 2), (GameScreen.Height / 2 - 110) + 14));
        iBtnMusicIncr = gbmOptions.AddButton("btn_right", new GameVector((GameScreen.Width / 2 + 160), (GameScreen.Height / 2 - 110) + 14));
        iBtnSoundDecr = gbmOptions.AddButton("btn_left", new GameVector((GameScreen.Width / 2), (GameScreen.Height / 2 - 55) + 14));
        iBtnSoundIncr = gbmOptions.AddButton("btn_right", new GameVector((GameScreen.Width / 2 + 160), (GameScreen.Height / 2 - 55) + 14));

        gtManager = new GameText();
        iFntTitleID = gtManager.LoadFont("tondu", 30);
        iFntOptionID = gtManager.LoadFont("arial", 14);
        iFntValueID = gtManager.LoadFont("arial", 14);

        // The reveal timer starts now, but rows begin to fade only after the board passes scale
        // 0.99.
        dOptionAlphaTimer = GamePacket.TotalTime();

        gbmX = new GameButtonManager("button_down", "button_up", string.Empty, "tondu", 20, ButtonLayout._NOTHING, .10f);
        // Places the close button 7 in from the overlay's top-right corner.
        iBtnX = gbmX.AddButton("btn_x", new GameVector((gsOverlay.v2Position.fX + gsOverlay.fWidth / 2f) - 7f, (gsOverlay.v2Position.fY - gsOverlay.fHeight / 2f) + 7f));

        base.InternalInitialize();
    }

    protected override void InternalUpdate()
    {
        // Only the overlay follows the screen centre each update; the buttons keep the positions
        // set at initialization.
        gsOverlay.v2Position = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2);

        if (gbmX != null)
            gbmX.Update(true);

        // The timer is reset inside the loop, so iNext grows by at most one per update, adding one
        // more row every 100 TotalTime units.
        if (gsOverlay.v2Scale.fX > 0.99f)
        {
            for (int i = 0; i < 4; ++i)
            {
                if (i <= iNext)
                    fOptionAlpha[i] += (255f - fOptionAlpha[i]) * 0.05f;

                if (dOptionAlphaTimer < GamePacket.TotalTime())
                {
                    iNext += 1;

                    dOptionAlphaTimer = GamePacket.TotalTime() + 100;
                }
            }
        }

        // Disable or enable volume buttons
        if (GameDataManager.Data.iSoundEffectVolume == 0)
            gbmOptions.Button[iBtnSoundDecr].Disable(false);
        else
            gbmOptions.Button[iBtnSoundDecr].Enable();

        // At exactly 0 or 100 the matching decrease or increase button is disabled, and any other
        // value re-enables it.
        if (GameDataManager.Data.iSoundEffectVolume == 100)
            gbmOptions.Button[iBtnSoundIncr].Disable(false);
        else
            gbmOptions.Button[iBtnSoundIncr].Enable();

        if (GameDataManager.Data.iMusicVolume == 0)
            gbmOptions.Button[iBtnMusicDecr].Disable(false);
        else
            gbmOptions.Button[iBtnMusicDecr].Enable();

        if (GameDataManager.Data.iMusicVolume == 100)
            gbmOptions.Button[iBtnMusicIncr].Disable(false);
        else
            gbmOptions.Button[iBtnMusicIncr].Enable();

        // Disable buttons by taking away input
        gbmOptions.Update(State == SceneState.FADING_OUT ? false : true);

        // Clicks change the shared volume in steps of 10; the > 0 and < 100 checks refuse a step
        // when the value sits at a bound, so 100 ignores a further increase.
        if (gbmOptions.Clicked(iBtnMusicDecr) && GameDataManager.Data.iMusicVolume > 0)
            GameDataManager.Data.iMusicVolume -= 10;

        if (gbmOptions.Clicked(iBtnMusicIncr) && GameDataManager.Data.iMusicVolume < 100)
            GameDataManager.Data.iMusicVolume += 10;

        if (gbmOptions.Clicked(iBtnSoundDecr) && GameDataManager.Data.iSoundEffectVolume > 0)
            GameDataManager.Data.iSoundEffectVolume -= 10;

        if (gbmOptions.Clicked(iBtnSoundIncr) && GameDataManager.Data.iSoundEffectVolume < 100)
            GameDataManager.Data.iSoundEffectVolume += 10;

        // Any of these inputs finishes the panel at once, with no next scene and no fade-out.
        if (GameInput.Clicked(ref GameInput.bhKeyboard[(int)GameKeyboardButtons.ESCAPE]) ||
            GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.B]) ||
            GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.BACK]) ||
            gbmX.Clicked(iBtnX))
        {
            State = SceneState.FINISHED;
            NextScene = SceneType._NOTHING;
        }

        GameSprite.Update(ref gsOverlay);

        // The overlay closes 10% of the gap to full scale and full alpha each update.
        gsOverlay.v2Scale.fX += (1f - gsOverlay.v2Scale.fX) * 0.1f;
        gsOverlay.v2Scale.fY += (1f - gsOverlay.v2Scale.fY) * 0.1f;
        gsOverlay.clr.fA += (255f - gsOverlay.clr.fA) * 0.1f;

        // Unlike the row alphas, the title alpha eases straight toward 255, at 2.5% per update.
        fTitleAlpha += (255f - fTitleAlpha) * 0.025f;

        base.InternalUpdate();
    }
     
    protected override void InternalDraw(bool bTop)
    {
        GameSprite.BeginDraw(fBaseDepth);

        GameSprite.Draw(ref gsOverlay, true);

        GameSprite.EndDraw();

        if (gbmOptions != null)
            gbmOptions.Draw(bTop, fBaseDepth);

        // The close button is drawn after the options buttons at the same base depth.
        gbmX.Draw(bTop, fBaseDepth);

        base.InternalDraw(bTop);
    }

    public override void PostDraw(bool bTop)
    {
        // The fonts and strings are set up in InternalInitialize, so nothing is drawn before the
        // scene reports it is initialized.
        if (!bInitialized)
            return;

        GameSprite.BeginDraw(fBaseDepth);

        gtManager.Draw(sOptions, iFntTitleID, new GameVector((GameScreen.Width / 2), (GameScreen.Height / 2 - 220)), GameTextAlignment.CENTER, fBaseDepth, 0.03f, new GameColor(255, 255, 255, (int)fTitleAlpha), bTop, 10);
        gtManager.Draw(sMusic, iFntOptionID, new GameVector((GameScreen.Width / 2 - 180), (GameScreen.Height / 2 - 110)), GameTextAlignment.LEFT, fBaseDepth, 0.03f, new GameColor(0, 0, 0, (int)fOptionAlpha[0]), bTop, 5);
        gtManager.Draw(sSound, iFntOptionID, new GameVector((GameScreen.Width / 2 - 180), (GameScreen.Height / 2 - 55)), GameTextAlignment.LEFT, fBaseDepth, 0.03f, new GameColor(0, 0, 0, (int)fOptionAlpha[1]), bTop, 5);

        // The values come straight from GameDataManager.Data each frame, so a click shows on the
        // next draw.
        gtManager.Draw(GameDataManager.Data.iMusicVolume + "%", iFntValueID, new GameVector((GameScreen.Width / 2 + 80), (GameScreen.Height / 2 - 110)), GameTextAlignment.CENTER, fBaseDepth, 0.03f, new GameColor(0, 0, 0, (int)fOptionAlpha[0]), bTop, 5);
        gtManager.Draw(GameDataManager.Data.iSoundEffectVolume + "%", iFntValueID, new GameVector((GameScreen.Width / 2 + 80), (GameScreen.Height / 2 - 55)), GameTextAlignment.CENTER, fBaseDepth, 0.03f, new GameColor(0, 0, 0, (int)fOptionAlpha[1]), bTop, 5);

        GameSprite.EndDraw();

        base.PostDraw(bTop);
    }

    public override void CleanUp()
    {
        // Releases the overlay sprite, both button managers and then the base scene.
        GameSprite.CleanUp(ref gsOverlay);

        gbmOptions.CleanUp();

        if (gbmX != null)
            gbmX.CleanUp();

        base.CleanUp();
    }
}
