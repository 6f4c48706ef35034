/*
 * Presents a menu overlay with three modes (training, infinite and ghost race), each with a title
 * and a word-wrapped description beside its button. InternalInitialize loads the background,
 * fonts, localized strings and wrapped descriptions once, and on every entry recreates the buttons
 * and resets the fade-in state. InternalUpdate grows and fades in the background; once it is
 * nearly full size, it fades in six text items one after another about 100 ms apart. Training and
 * ghost race hide this scene and add another over it, while infinite finishes this scene and sends
 * the bottom scene fading out toward LEVEL. Escape, Back, B or the close button finish the scene.
 */
using System.Collections.Generic;
using System.Text;

class TowerSelect : GameScene
{
    private GameSprite gsBackground;

    private GameText gtManager;
    private int iFntTitleID;
    private int iFntButtonTitleID;
    private int iFntDescriptionID;

    private string sTitle;
    private string sTraining;
    private string sInfinite;
    private string sGhost;

    private GameButtonManager gbmOptions;
    private int iBtnInfiniteID;
    private int iBtnTrainingID;
    private int iBtnGhostID;

    /// <summary>
    /// Vertical spacing in pixels between the three mode buttons.
    /// </summary>
    private const int BUTTON_VERT = 85;
    
    
    /// <summary>
    /// Description lines wrapped by ChopString to width 256 with the description font, built once
    /// on first initialization.
    /// </summary>
    private List<string> sTrainingDesc;
    private List<string> sInfiniteDesc;
    private List<string> sGhostDesc;
    
    
    private float fTitleAlpha;
    
    /// <summary>
    /// Alphas for six text items: 0–2 are the three mode titles and 3–5 their descriptions,
    /// matching the indices PostDraw reads.
    /// </summary>
    private float[] fOptionAlpha = new float[6];
    /// <summary>
    /// GamePacket.TotalTime value after which the next text item may start fading in.
    /// </summary>
    private double dOptionAlphaTimer;
    /// <summary>
    /// Highest fOptionAlpha index currently allowed to fade in.
    /// </summary>
    private int iNext;
    private const float fInMultiplier = 1f;

    private GameButtonManager gbmX;
    private int iBtnX;

    public TowerSelect()
        : base()
    {
    }

    protected override void InternalInitialize()
    {
        // On re-entry only the background's position, scale and alpha are reset and the button
        // managers released; strings, fonts and wrapped descriptions are kept from the first pass.
        if (bInitialized)
        {
            if (gbmX != null)
            {
                gbmX.CleanUp();
                gbmX = null;
            }
            gsBackground.v2Position = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2);
            gsBackground.v2Scale = new GameVector(0.97f, 0.97f);
            gsBackground.clr.fA = 0.25f * 256;
            if (gbmOptions != null)
            {
                gbmOptions.CleanUp();
                gbmOptions = null;
            }
        }
        else
        {

            gsBackground = new GameSprite("options", 1);
            gsBackground.v2Position = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2);
            gsBackground.fDepth = 0.01f;
            GameSprite.SetOrigin(ref gsBackground, gsBackground.fWidth / 2, gsBackground.fHeight / 2);

            gsBackground.v2Scale = new GameVector(0.97f, 0.97f);
            gsBackground.clr.fA = 0.25f * 256;

            GameLocalization.GetString(GameString.TOWER_SELECT_TITLE, out sTitle);
            GameLocalization.GetString(GameString.TOWER_SELECT_TRAINING, out sTraining);
            GameLocalization.GetString(GameString.TOWER_SELECT_INFINITE, out sInfinite);
            GameLocalization.GetString(GameString.TOWER_SELECT_GHOST_RACE, out sGhost);


            gtManager = new GameText();
            iFntTitleID = gtManager.LoadFont("tondu", 30);
            iFntButtonTitleID = gtManager.LoadFont("tondu", 20);
            iFntDescriptionID = gtManager.LoadFont("arial", 14);

            string sTemp;
            GameLocalization.GetString(GameString.TOWER_SELECT_TRAINING_DESC, out sTemp);
            GameText.ChopString(ref gtManager, ref iFntDescriptionID, ref sTemp, 256, out sTrainingDesc);
            GameLocalization.GetString(GameString.TOWER_SELECT_INFINITE_DESC, out sTemp);
            GameText.ChopString(ref gtManager, ref iFntDescriptionID, ref sTemp, 256, out sInfiniteDesc);
            GameLocalization.GetString(GameString.TOWER_SELECT_GHOST_RACE_DESC, out sTemp);
            GameText.ChopString(ref gtManager, ref iFntDescriptionID, ref sTemp, 256, out sGhostDesc);
        }
        
        // The post-increment of i spaces the buttons BUTTON_VERT apart, giving y offsets from
        // centre of -70, 15 and 100, all 135 pixels left of centre.
        int i = 0;
        gbmOptions = new GameButtonManager("button_down", "button_up", "browse", "tondu", 20, ButtonLayout.VERTICAL, 0.02f);
        iBtnTrainingID = gbmOptions.AddButton("btn_training", new GameVector((GameScreen.Width / 2) - 135, GameScreen.Height / 2 + (BUTTON_VERT * i++) - 70));
        iBtnInfiniteID = gbmOptions.AddButton("btn_infinite", new GameVector((GameScreen.Width / 2) - 135, GameScreen.Height / 2 + (BUTTON_VERT * i++) - 70));
        iBtnGhostID = gbmOptions.AddButton("btn_scores", new GameVector((GameScreen.Width / 2) - 135, GameScreen.Height / 2 + (BUTTON_VERT * i++) - 70));
        
        // Restarting the timer and iNext here, together with zeroing the alphas below, replays the
        // staggered fade on each entry.
        dOptionAlphaTimer = GamePacket.TotalTime();
        iNext = 0;
        
        gbmX = new GameButtonManager("button_down", "button_up", string.Empty, "tondu", 20, ButtonLayout._NOTHING, 0.1f);
        iBtnX = gbmX.AddButton("btn_x", new GameVector(gsBackground.v2Position.fX + (gsBackground.fWidth / 2) - 7, gsBackground.v2Position.fY - (gsBackground.fHeight / 2) + 7));

        for (int k = 0; k < 6; k++)
        {
            fOptionAlpha[k] = 0.0f;
        }
        fTitleAlpha = 0.0f;

        base.InternalInitialize();
    }

    protected override void InternalUpdate()
    {
        GameSprite.Update(ref gsBackground);
        if (gbmX != null)
        {
            gbmX.Update(true);
        }

        // The text fade waits until the background scale, easing up from 0.97, exceeds 0.99; at
        // 10% of the gap per update that takes 11 updates, since 0.03 × 0.9^11 ≈ 0.0094.
        if (gsBackground.v2Scale.fX > 0.99f)
        {
            // Every index up to iNext closes 5% of its gap to 255 per update. The timer check
            // fires inside the loop but moves the deadline 100 ms ahead, so the later iterations
            // see the new deadline and iNext rises about once every 100 ms: titles first, then
            // descriptions.
            for (int k = 0; k < 6; k++)
            {
                if (k <= iNext)
                {
                    fOptionAlpha[k] = fOptionAlpha[k] + ((1.0f * 255) - fOptionAlpha[k]) * (fInMultiplier / 20);
                }
                if (dOptionAlphaTimer < GamePacket.TotalTime())
                {
                    iNext++;
                    dOptionAlphaTimer = GamePacket.TotalTime() + (1000.0 / 10);
                }
            }
        }

        // Button input gets false while the scene is fading out.
        gbmOptions.Update((State == SceneState.FADING_OUT ? false : true));

        if (gbmOptions.Clicked(iBtnTrainingID))
        {
            // Hides this overlay and pushes the training scene over it without finishing this one.
            bVisible = false;
            GameSceneManager.AddScene(SceneType.TRAINING_TOWERS, string.Empty);
        }
        if (gbmOptions.Clicked(iBtnInfiniteID))
        {
            // Finishes this overlay and drives the bottom scene, Scene[0], to fade out with LEVEL
            // as its next scene.
            bVisible = false;
            NextScene = SceneType._NOTHING;
            State = SceneState.FINISHED;
            GameSceneManager.Scene[0].State = SceneState.FADING_OUT;
            GameSceneManager.Scene[0].NextScene = SceneType.LEVEL;
        }
        if (gbmOptions.Clicked(iBtnGhostID))
        {
            bVisible = false;
            // Same pattern as training: hide this overlay and push the high scores scene over it.
            GameSceneManager.AddScene(SceneType.HIGH_SCORES, string.Empty);
        }
        if (GameInput.Clicked(ref GameInput.bhKeyboard[(int)GameKeyboardButtons.ESCAPE]) ||
            GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.BACK]) ||
            GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.B]) ||
            gbmX.Clicked(iBtnX))
        {
            // Closing only finishes this scene, with no next scene.
            State = SceneState.FINISHED;
            NextScene = SceneType._NOTHING;
        }

        // Background eases 10% of the remaining gap per update toward full scale and alpha 255,
        // e.g. alpha 64 to 83.1 on the first update.
        gsBackground.v2Scale.fX = gsBackground.v2Scale.fX + (1.0f - gsBackground.v2Scale.fX) * (fInMultiplier / 10);
        gsBackground.v2Scale.fY = gsBackground.v2Scale.fY + (1.0f - gsBackground.v2Scale.fY) * (fInMultiplier / 10);

        gsBackground.clr.fA = gsBackground.clr.fA + ((1.0f * 255) - gsBackground.clr.fA) * (fInMultiplier / 10);
        // Title fades more slowly, at 1/40 of the gap: 0 becomes 6.375 on the first update.
        fTitleAlpha = fTitleAlpha + ((1.0f * 255) - fTitleAlpha) * (fInMultiplier / 40);

        base.InternalUpdate();
    }

    protected override void InternalDraw(bool bTop)
    {
        GameSprite.BeginDraw(fBaseDepth);
        GameSprite.Draw(ref gsBackground, true);
        GameSprite.EndDraw();

        if (gbmOptions != null)
        {
            gbmOptions.Draw(bTop, fBaseDepth);
        }

        if (gbmX != null)
        {
            gbmX.Draw(bTop, fBaseDepth);
        }

        base.InternalDraw(bTop);
    }

    public override void PostDraw(bool bTop)
    {
        if (!bInitialized)
        {
            return;
        }

        GameSprite.BeginDraw(fBaseDepth);

        // All text is drawn only in the bTop pass.
        if (bTop)
        {

            gtManager.Draw(sTitle, iFntTitleID,
                new GameVector(GameScreen.Width / 2, (GameScreen.Height / 2) - 220),
                GameTextAlignment.CENTER,
                fBaseDepth, 0.03f, new GameColor(255, 255, 255, (int)fTitleAlpha), bTop);

            // Labels pair with Button[0], [1] and [2] by index, so the AddButton order in
            // InternalInitialize decides which text sits by which button. Titles go 50 pixels
            // right of and 40 above each button position.
            gtManager.Draw(sTraining, iFntButtonTitleID,
                new GameVector(gbmOptions.Button[0].sprite.v2Position.fX + 50, gbmOptions.Button[0].sprite.v2Position.fY - 40),
                GameTextAlignment.LEFT,
                fBaseDepth, 0.03f, new GameColor(0, 0, 0, (int)fOptionAlpha[0]), bTop);

            gtManager.Draw(sInfinite, iFntButtonTitleID,
                new GameVector(gbmOptions.Button[1].sprite.v2Position.fX + 50, gbmOptions.Button[1].sprite.v2Position.fY - 40),
                GameTextAlignment.LEFT,
                fBaseDepth, 0.03f, new GameColor(0, 0, 0, (int)fOptionAlpha[1]), bTop);
            
            gtManager.Draw(sGhost, iFntButtonTitleID,
                new GameVector(gbmOptions.Button[2].sprite.v2Position.fX + 50, gbmOptions.Button[2].sprite.v2Position.fY - 40),
                GameTextAlignment.LEFT,
                fBaseDepth, 0.03f, new GameColor(0, 0, 0, (int)fOptionAlpha[2]), bTop);

            for (int k = 0; k < sTrainingDesc.Count; k++)
            {
                // Description lines start 15 pixels above the button and step 20 pixels, so a
                // three-line description lands at -15, +5 and +25. Using alpha index 3 makes them
                // appear only after all three titles have begun fading.
                gtManager.Draw(sTrainingDesc[k], iFntDescriptionID,
                    new GameVector(gbmOptions.Button[0].sprite.v2Position.fX + 50, gbmOptions.Button[0].sprite.v2Position.fY - 15 + (k * 20)),
                    GameTextAlignment.LEFT,
                    fBaseDepth, 0.03f, new GameColor(0, 0, 0, (int)fOptionAlpha[3]), bTop, 7);
            }

            for (int k = 0; k < sInfiniteDesc.Count; k++)
            {
                gtManager.Draw(sInfiniteDesc[k], iFntDescriptionID,
                    new GameVector(gbmOptions.Button[1].sprite.v2Position.fX + 50, gbmOptions.Button[1].sprite.v2Position.fY - 15 + (k * 20)),
                    GameTextAlignment.LEFT,
                    fBaseDepth, 0.03f, new GameColor(0, 0, 0, (int)(fOptionAlpha[4] / 1)), bTop, 7);
            }

            for (int k = 0; k < sGhostDesc.Count; k++)
            {
                gtManager.Draw(sGhostDesc[k], iFntDescriptionID,
                    new GameVector(gbmOptions.Button[2].sprite.v2Position.fX + 50, gbmOptions.Button[2].sprite.v2Position.fY - 15 + (k * 20)),
                    GameTextAlignment.LEFT,
                    fBaseDepth, 0.03f, new GameColor(0, 0, 0, (int)(fOptionAlpha[5] / 1)), bTop, 7);
            }
        }
        
        GameSprite.EndDraw();

        gbmOptions.PostDraw(bTop, fBaseDepth);

        base.PostDraw(bTop);
    }

    public override void CleanUp()
    {
        GameSprite.CleanUp(ref gsBackground);
        if (gbmX != null)
        {
            gbmOptions.CleanUp();
        }
        if (gbmX != null)
        {
            gbmX.CleanUp();
        }
        base.CleanUp();
    }
}
