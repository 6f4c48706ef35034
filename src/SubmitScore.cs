/*
 * Shows a name-entry overlay above the previous scene, posts the player's score to a web service,
 * then uploads the recorded run in chunks. InternalInitialize builds the overlay sprite, Cancel
 * and Post buttons, name text box and close button, and rebuilds the controls on re-entry.
 * InternalUpdate handles input, advances the web requests and animates the overlay each frame. A
 * Post click creates gwSubmit; once it reaches FINISHED, its response text becomes the score_id
 * for the gwPerformance requests. When every performance request has ended, the BOAST achievement
 * is awarded and the scene closes, and every exit path makes the scene beneath visible again
 * first.
 */
using System;
using System.Text;

class SubmitScore : GameScene
{
    private GameSprite gsOverlay;
    private GameButtonManager gbmOptions;
    private int iBtnSubmitID;
    private int iBtnCancelID;

    private GameTextBox gtbName;

    private GameText gtManager;
    private int iFntTitleID;

    private string sTitle;

    /// <summary>
    /// Score submission request, null until the first Post click; while it exists and is not in the
    /// CRYING_LIKE_IT_DROPPED_ITS_ICE_CREAM state, further Post clicks are ignored.
    /// </summary>
    private GameWeb gwSubmit = null;
    /// <summary>
    /// One request per 1000-character chunk of LevelStats.sRun, created once after gwSubmit
    /// finishes and updated every frame after that.
    /// </summary>
    private GameWeb[] gwPerformance = null;

    private int iPerformanceTotal;
    private int iPerformanceCurrent;

    /// <summary>
    /// Title text alpha, eased toward 255 at 1/40 of the remaining gap per update and read by
    /// PostDraw.
    /// </summary>
    private float fTitleAlpha;
    /// <summary>
    /// Scales every easing rate; at 1 the overlay closes 10% of its remaining scale and alpha gap
    /// per update.
    /// </summary>
    private const float fInMultiplier = 1f;

    private GameButtonManager gbmX;
    private int iBtnX;

    public SubmitScore() : base()
    {
    }

    protected override void InternalInitialize()
    {
        GameLocalization.GetString(GameString.SUBMIT_SCORE_TITLE, out sTitle);

        // On re-entry the sprite and font are kept, the overlay's position, scale and alpha are
        // reset to their starting values, and the old buttons and text box are released so the
        // shared code below can recreate them.
        if (bInitialized)
        {
            if (gbmX != null)
            {
                gbmX.CleanUp();
                gbmX = null;
            }

            gbmOptions.CleanUp();
            gbmOptions = null;

            gsOverlay.v2Position = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2);
            gsOverlay.v2Scale = new GameVector(0.97f, 0.97f);
            // Starting alpha 64 (0.25 × 256) and scale 0.97 are where the fade and zoom of
            // InternalUpdate begin.
            gsOverlay.clr.fA = 0.25f * 256;

            gtbName.CleanUp();
            gtbName = null;
        }
        else
        {
            gsOverlay = new GameSprite("submit_score", 1);
            // Origin at the sprite's centre, so placing it at screen centre centres the overlay
            // and position ± half size gives its edges.
            GameSprite.SetOrigin(ref gsOverlay, gsOverlay.fWidth / 2, gsOverlay.fHeight / 2);
            gsOverlay.v2Position = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2);
            gsOverlay.fDepth = 0.0f;
            gsOverlay.v2Scale = new GameVector(0.97f, 0.97f);
            gsOverlay.clr.fA = 0.25f * 256;

            gtManager = new GameText();
            iFntTitleID = gtManager.LoadFont("tondu", 20);
        }

        gbmOptions = new GameButtonManager("button_down", "button_up", "browse", "tondu", 20, ButtonLayout._NOTHING, 0.01f);
        // Both buttons sit 61 pixels below screen centre; Cancel is 33 pixels left of centre and
        // Post 110 pixels right of it.
        iBtnCancelID = gbmOptions.AddButton("btn_style", new GameVector((GameScreen.Width / 2) - 83 + 50, (GameScreen.Height / 2) + 46 + 15), GameString.BTN_CANCEL);
        iBtnSubmitID = gbmOptions.AddButton("btn_style", new GameVector((GameScreen.Width / 2) + 60 + 50, (GameScreen.Height / 2) + 46 + 15), GameString.BTN_POST);


        gtbName = new GameTextBox("textbox", new GameVector((GameScreen.Width / 2) - 190, (GameScreen.Height / 2) - 65), "arial", 14, fBaseDepth, 0.01f, sTitle, GameLocalization.sText[(int)GameString.SUBMIT_SCORE_PLAYER_NAME], false, "*");
        gtbName.sForbidden.Add("&");
        gtbName.sForbidden.Add(",");
        gtbName.sForbidden.Add("<");
        gtbName.sForbidden.Add(">");
        gtbName.sForbidden.Add("\\");
        gtbName.sForbidden.Add("^");
        gtbName.sForbidden.Add("%");
        gtbName.sForbidden.Add("$");

        gbmX = new GameButtonManager("button_down", "button_up", string.Empty, "tondu", 20, ButtonLayout._NOTHING, 0.1f);
        // Close button sits 7 pixels in from the overlay's top-right corner, derived from the
        // centred origin.
        iBtnX = gbmX.AddButton("btn_x", new GameVector(gsOverlay.v2Position.fX + (gsOverlay.fWidth / 2) - 7, gsOverlay.v2Position.fY - (gsOverlay.fHeight / 2) + 7));

        base.InternalInitialize();
    }

    protected override void InternalUpdate()
    {
        // Re-centred every update, so the overlay follows the current GameScreen size.
        gsOverlay.v2Position = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2);

        if (gbmX != null)
        {
            gbmX.Update(true);
        }
        gtbName.Update();
        // Button input gets false while the scene is fading out.
        gbmOptions.Update((State != SceneState.FADING_OUT));

        // Posting is allowed only when no submission exists or the last one ended in
        // CRYING_LIKE_IT_DROPPED_ITS_ICE_CREAM, so a pending or finished submission is not sent
        // twice.
        bool bCanSubmit = false;
        if (gwSubmit == null)
        {
            bCanSubmit = true;
        }
        if (gwSubmit != null && gwSubmit.state == GameWebState.CRYING_LIKE_IT_DROPPED_ITS_ICE_CREAM) { bCanSubmit = true; }

        if (bCanSubmit && 
            gbmOptions.Clicked(iBtnSubmitID))
        {
            // The name is percent-escaped for the query string; the score is truncated to int, so
            // 1234.9 is sent as 1234.
            gwSubmit = new GameWeb("http://scores.example/ttt_service.aspx?action=submit_score_1_0&name="
                + Uri.EscapeDataString(gtbName.sText) + "&score=" + (int)LevelStats.fScore);
        }
        if (gbmOptions.Clicked(iBtnCancelID))
        {
            // Scene[Count - 2] is the scene below this overlay; it is made visible again before
            // this one finishes.
            GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].bVisible = true;
            State = SceneState.FINISHED;
            NextScene = SceneType._NOTHING;
        }
        if (GameInput.Clicked(ref GameInput.bhKeyboard[(int)GameKeyboardButtons.ESCAPE]) ||
            GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.B]) || 
            GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.START]) ||
            gbmX.Clicked(iBtnX))
        {
            GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].bVisible = true;
            State = SceneState.FINISHED;
            NextScene = SceneType._NOTHING;
        }

        GameSprite.Update(ref gsOverlay);

        if(gwSubmit != null)
        {
            gwSubmit.Update();

            if (gwSubmit.state == GameWebState.FINISHED)
            {

                // The null check starts the chunked upload only once, on the first update where
                // gwSubmit is FINISHED, and gwSubmit's response text is sent as score_id.
                if (gwPerformance == null)
                {
                    // Package count is Length / 1000 + 1: a 2500-character run gives 3 packages
                    // covering characters 0–999, 1000–1999 and the last 500 (2500 % 1000). The
                    // final package always takes the remainder, which is empty when the length is
                    // an exact multiple of 1000.
                    gwPerformance = new GameWeb[(LevelStats.sRun.Length / 1000) + 1];
                    for (int k = 0; k < gwPerformance.Length; k++)
                    {
                        gwPerformance[k] = new GameWeb("http://scores.example/ttt_service.aspx?action=submit_performance_1_0&score_id=" + gwSubmit.sText + "&package_id=" + (k + 1) + "&total_packages=" + gwPerformance.Length + "&data="
                            + (k == gwPerformance.Length - 1 ? LevelStats.sRun.Substring(k * 1000, LevelStats.sRun.Length % 1000) : LevelStats.sRun.Substring(k * 1000, 1000)));
                    }
                }
                // A package counts as done in either FINISHED or
                // CRYING_LIKE_IT_DROPPED_ITS_ICE_CREAM, so the achievement and close happen once
                // every request has ended, whichever way each ended.
                int iFinished = 0;
                for (int k = 0; k < gwPerformance.Length; k++)
                {
                    if (gwPerformance[k].state == GameWebState.FINISHED || gwPerformance[k].state == GameWebState.CRYING_LIKE_IT_DROPPED_ITS_ICE_CREAM)
                    {
                        iFinished++;
                    }
                }

                if (iFinished == gwPerformance.Length)
                {
                    GameAchievement.Award(AchievementType.BOAST);
                    GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].bVisible = true;
                    State = SceneState.FINISHED;
                    NextScene = SceneType._NOTHING;
                }

            }

        }
        // Performance requests are advanced after the completion count, so their state changes are
        // counted on the following update.
        if (gwPerformance != null)
        {
            for (int k = 0; k < gwPerformance.Length; k++)
            {
                gwPerformance[k].Update();
            }
        }

        // Exponential ease-in closing 10% of the gap per update: scale goes 0.97, 0.973, 0.9757
        // toward 1, and alpha goes 64, 83.1, 100.3 toward 255.
        gsOverlay.v2Scale.fX = gsOverlay.v2Scale.fX + (1.0f - gsOverlay.v2Scale.fX) * (fInMultiplier / 10);
        gsOverlay.v2Scale.fY = gsOverlay.v2Scale.fY + (1.0f - gsOverlay.v2Scale.fY) * (fInMultiplier / 10);

        gsOverlay.clr.fA = gsOverlay.clr.fA + ((1.0f * 255) - gsOverlay.clr.fA) * (fInMultiplier / 10);
        fTitleAlpha = fTitleAlpha + ((1.0f * 255) - fTitleAlpha) * (fInMultiplier / 40);

        base.InternalUpdate();
    }

    protected override void InternalDraw(bool bTop)
    {
        // Overlay and text box share one sprite batch at fBaseDepth; the button managers draw
        // afterwards on their own.
        GameSprite.BeginDraw(fBaseDepth);
        GameSprite.Draw(ref gsOverlay, true);

        gtbName.Draw();

        GameSprite.EndDraw();

        gbmOptions.Draw(bTop, fBaseDepth);
        if (gbmX != null)
        {
            gbmX.Draw(bTop, fBaseDepth);
        }

        base.InternalDraw(bTop);
    }

    public override void PostDraw(bool bTop)
    {
        // Returns early while bInitialized is false, when the fonts and text box drawn below may
        // not exist yet.
        if (!bInitialized)
        {
            return;
        }
        
        GameSprite.BeginDraw(fBaseDepth);

        // Title is centred 90 pixels above screen centre, white, with the eased fTitleAlpha.
        gtManager.Draw(sTitle, iFntTitleID, 
            new GameVector(GameScreen.Width / 2, (GameScreen.Height / 2) - 90),
            GameTextAlignment.CENTER,
            fBaseDepth, 0.03f, new GameColor(255, 255, 255, (int)fTitleAlpha), bTop);

        gtbName.PostDraw(bTop);

        GameSprite.EndDraw();

        gbmOptions.PostDraw(bTop, fBaseDepth);

        base.PostDraw(bTop);
    }

    public override void CleanUp()
    {
        GameSprite.CleanUp(ref gsOverlay);

        gbmOptions.CleanUp();
        gtbName.CleanUp();

        if (gbmX != null)
        {
            gbmX.CleanUp();
        }


        base.CleanUp();
    }
}
