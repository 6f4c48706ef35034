/*
 * Shows a quit confirmation whose message is the file string passed to the scene, word-wrapped,
 * with Cancel, Quit and close buttons. A static flag allows only one active instance: a second
 * instance finishes as soon as it is initialized, and each exit path in InternalUpdate clears the
 * flag. Quit finishes every scene in GameSceneManager.Scene with no next scene, while Cancel,
 * Escape, B, START or the close button end only this one. The background eases open and the
 * message lines fade in one after another.
 */
using System;
using System.Collections.Generic;

internal class ConfirmQuit : GameScene
{
    private GameSprite gsBackground;

    private GameText gtText;
    private int iFntTitleID;
    private int iFntMessageID;

    private string sTitle;
    private List<string> sMessage;

    private GameVector v2MessagePosition;

    private GameButtonManager gbmOptions;

    private int iBtnCancel;
    private int iBtnQuit;

    /// <summary>
    /// One opacity per wrapped message line, on a 0 to 255 scale, sized in InternalInitialize to
    /// the line count.
    /// </summary>
    private float[] fTextAlpha;
    private double dOptionAlphaTimer;
    /// <summary>
    /// Number of message lines allowed to fade in, advanced each time the timer passes.
    /// </summary>
    private int iNext;

    /// <summary>
    /// Shared by all instances; it is true while a confirmation is open.
    /// </summary>
    public static bool bConfirming;

    private GameButtonManager gbmX;
    private int iBtnX;

    public ConfirmQuit()
        : base()
    {
    }

    protected override void InternalInitialize()
    {

        // An instance created while another confirmation is open finishes at once without loading
        // anything or touching the flag.
        if (ConfirmQuit.bConfirming)
        {
            State = SceneState.FINISHED;
            NextScene = SceneType._NOTHING;
            return;
        }
        // Cleared again on each exit path in InternalUpdate.
        ConfirmQuit.bConfirming = true;

        // On re-entry the old managers are discarded before being rebuilt below; the background
        // sprite and title are created only on the first call.
        if (bInitialized)
        {
            if (gbmX != null)
            {
                gbmX.CleanUp();
                gbmX = null;
            }

            gbmOptions.CleanUp();
            gbmOptions = null;
        }
        else
        {
            gsBackground = new GameSprite("submit_score", 1);
            GameSprite.SetOrigin(ref gsBackground, gsBackground.fWidth / 2, gsBackground.fHeight / 2);
            gsBackground.v2Position = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2);
            gsBackground.fDepth = 0.01f;
            gsBackground.v2Scale = new GameVector(0.97f, 0.97f);
            gsBackground.clr.fA = 64;
            GameLocalization.GetString(GameString.BASIC_TITLE, out sTitle);
        }

        gbmOptions = new GameButtonManager("button_down", "button_up", "browse", "tondu", 20, ButtonLayout.VERTICAL, 0.01f);

        // Cancel sits at W/2 - 40 and Quit at W/2 + 105, both 50 below the screen center.
        iBtnCancel = gbmOptions.AddButton("btn_style", new GameVector(GameScreen.Width / 2 - 50 + 10, GameScreen.Height / 2 + 50), GameString.BTN_CANCEL);
        iBtnQuit = gbmOptions.AddButton("btn_style", new GameVector(GameScreen.Width / 2 + 105, GameScreen.Height / 2 + 50), GameString.BTN_QUIT);

        gtText = new GameText();
        iFntTitleID = gtText.LoadFont("tondu", 20);
        iFntMessageID = gtText.LoadFont("arial", 14);

        // The message comes from base.sCurrentFile, wrapped to a width of 345, and each line gets
        // its own fade slot.
        GameText.ChopString(ref gtText, ref iFntMessageID, ref base.sCurrentFile, 345, out sMessage);

        fTextAlpha = new float[sMessage.Count];
        // Lines are drawn from this point plus 40, 20 apart, so the first line sits at H/2 - 145 +
        // 20 + 40 = H/2 - 85.
        v2MessagePosition = new GameVector(GameScreen.Width / 2 - 170, GameScreen.Height / 2 - 145 + 20);

        gbmX = new GameButtonManager("button_down", "button_up", String.Empty, "tondu", 20, ButtonLayout._NOTHING, 0.1f);
        iBtnX = gbmX.AddButton("btn_x", new GameVector(gsBackground.v2Position.fX + gsBackground.fWidth / 2 - 7, gsBackground.v2Position.fY - gsBackground.fHeight / 2 + 7));

        base.InternalInitialize();
    }

    /*****************************************************************************
	 * INTERNAL UPDATE
	 *****************************************************************************/
    protected override void InternalUpdate()
    {
        if (gbmX != null)
            GameSprite.Update(ref gsBackground);
        gbmX.Update(true);

        // Once the background is nearly full size, lines up to iNext ease 5% of the way toward
        // 255. iNext advances at most once per 100 of GamePacket.TotalTime(), so the lines appear
        // from top to bottom.
        if (gsBackground.v2Scale.fX > 0.99f)
        {
            for (int i = 0; i < sMessage.Count; i++)
            {
                if (i <= iNext)
                    fTextAlpha[i] += (255 - fTextAlpha[i]) * 0.05f;

                if (dOptionAlphaTimer < GamePacket.TotalTime())
                {
                    iNext++;
                    dOptionAlphaTimer = GamePacket.TotalTime() + 100;
                }
            }
        }

        gbmOptions.Update(State == SceneState.FADING_OUT ? false : true);

        if (gbmOptions.Clicked(iBtnCancel)) { ConfirmQuit.bConfirming = false; State = SceneState.FINISHED; }

        if (gbmOptions.Clicked(iBtnQuit))
        {
            ConfirmQuit.bConfirming = false;
            // Quit ends every scene, this one included, with no next scene to load.
            for (int i = 0; i < GameSceneManager.Scene.Count; i++)
            {
                GameSceneManager.Scene[i].State = SceneState.FINISHED;
                GameSceneManager.Scene[i].NextScene = SceneType._NOTHING;
            }
            State = SceneState.FINISHED;
        }
        if (GameInput.Clicked(ref GameInput.bhKeyboard[(int)GameKeyboardButtons.ESCAPE]) || GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.B]) || GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.START]) || gbmX.Clicked(iBtnX))
        {
            ConfirmQuit.bConfirming = false;
            State = SceneState.FINISHED;
        }

        // Eases 10% of the gap per frame; on the first update scale goes 0.97 -> 0.973 and alpha
        // 64 -> 83.1.
        gsBackground.v2Scale.fX += (1.0f - gsBackground.v2Scale.fX) * 0.1f;
        gsBackground.v2Scale.fY += (1.0f - gsBackground.v2Scale.fY) * 0.1f;
        gsBackground.clr.fA += (255 - gsBackground.clr.fA) * 0.1f;

        base.InternalUpdate();
    }

    /*****************************************************************************
     * INTERNAL DRAW
     *****************************************************************************/

    protected override void InternalDraw(bool bTop)
    {
        GameSprite.BeginDraw(fBaseDepth);

        GameSprite.Draw(ref gsBackground, true, 1f);

        GameSprite.EndDraw();

        if (gbmX != null)
            gbmOptions.Draw(bTop, fBaseDepth);
        gbmX.Draw(bTop, fBaseDepth);

        base.InternalDraw(bTop);
    }

    /*****************************************************************************
     * POST DRAW
     *****************************************************************************/

    public override void PostDraw(bool bTop)
    {
        // Buttons post-draw before the text batch. Text is drawn only on the top pass: the title
        // in black at a fixed offset, and each message line in white with its own alpha.
        gbmOptions.PostDraw(bTop, fBaseDepth);

        GameSprite.BeginDraw(fBaseDepth);

        if (bTop)
        {
            gtText.Draw(sTitle, iFntTitleID, new GameVector(GameScreen.Width / 2 - 207, GameScreen.Height / 2 - 220), GameTextAlignment.LEFT, fBaseDepth, 0.03f, new GameColor(GameColorPalette.BLACK), bTop, 10);
            for (int i = 0; i < sMessage.Count; i++)
                gtText.Draw(sMessage[i], iFntMessageID, new GameVector(v2MessagePosition.fX, v2MessagePosition.fY + 40 + i * 20), GameTextAlignment.LEFT, fBaseDepth, 0.03f, new GameColor(255, 255, 255, (int)fTextAlpha[i]), bTop, 10);
        }

        GameSprite.EndDraw();

        base.PostDraw(bTop);
    }

    /*****************************************************************************
	 * CLEANUP
	 *****************************************************************************/

    public override void CleanUp()
    {
        if (gbmX != null)
            GameSprite.CleanUp(ref gsBackground);

        if (gbmX != null)
            gbmX.CleanUp();

        if (gbmOptions != null)
            gbmOptions.CleanUp();

        base.CleanUp();
    }
}
