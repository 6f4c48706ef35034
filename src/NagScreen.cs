/*
 * Shows a purchase prompt over another scene. A board sprite grows from 0.97 to full scale while
 * fading in, and the wrapped message lines then fade in one after another. Purchase, Cancel, a
 * close button, Escape, gamepad B or gamepad BACK end the scene, but only after a delay from each
 * initialization. When sCurrentFile is "gameplay", ending the prompt either way also sends the
 * scene beneath to the menu. Buttons and message wrapping are rebuilt on every InternalInitialize,
 * while the board, fonts and title are loaded only once.
 */
using System.Collections.Generic;

internal class NagScreen : GameScene
{
    private GameSprite gsBoard;

    private GameButtonManager gbmOptions;
    private int iBtnPurchase;
    private int iBtnNoThanks;

    private GameText text;
    private int iFntTitleID;
    private int iFntTextID;
    private GameVector v2TitlePosition;
    private string sTitle;
    private float fTitleAlpha;
    private List<string> sMessage;
    /// <summary>
    /// Alpha per message line, 0 to 255, indexed like sMessage.
    /// </summary>
    private float[] fTextAlpha;
    /// <summary>
    /// TotalTime at which the next message line becomes eligible to fade in.
    /// </summary>
    private double dOptionAlphaTimer;
    /// <summary>
    /// Highest message line index allowed to fade in so far.
    /// </summary>
    private int iNext;

    private GameVector v2MessagePosition;

    private GameButtonManager gbmX;
    private int iBtnX;

    /// <summary>
    /// Earliest TotalTime at which purchase or dismiss input is accepted.
    /// </summary>
    private double dWaitFucker;

    protected override void InternalInitialize()
    {
        // On a repeat initialization only the close button is released, and the board goes back to
        // its starting scale and alpha so the grow-in plays again.
        if (bInitialized)
        {
            if (gbmX != null)
            {
                gbmX.CleanUp();
                gbmX = null;
            }


            gsBoard.v2Position = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2);
            gsBoard.v2Scale = new GameVector(0.97f);
            gsBoard.clr.fA = 64f;
        }
        else
        {
            NextScene = SceneType._NOTHING;
            sNextFile = string.Empty;

            gsBoard = new GameSprite("options", 1);
            gsBoard.fDepth = 0.015f;
            GameSprite.SetOrigin(ref gsBoard, gsBoard.fWidth / 2f, gsBoard.fHeight / 2f);
            gsBoard.v2Position = new GameVector((GameScreen.Width / 2), (GameScreen.Height / 2));
            gsBoard.v2Scale = new GameVector(0.97f);
            gsBoard.clr.fA = 64f;

            text = new GameText();
            iFntTitleID = text.LoadFont("tondu", 30);
            iFntTextID = text.LoadFont("arial", 14);

            GameLocalization.GetString(GameString.NAG_TITLE, out sTitle);
        }

        // The title sits 220 above the screen centre.
        v2TitlePosition = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2 - 220);

        gbmOptions = new GameButtonManager("button_down", "button_up", "browse", "tondu", 20, ButtonLayout._NOTHING, .10f);
        // Cancel sits 75 left and Purchase 75 right of centre; each call also passes a gamepad
        // button, X and Y.
        iBtnNoThanks = gbmOptions.AddButton("btn_style", new GameVector(GameScreen.Width / 2 - 75, GameScreen.Height / 2 + 185), GameString.BTN_CANCEL, GamePadButtons.X, GameKeyboardButtons._NOTHING);
        iBtnPurchase = gbmOptions.AddButton("btn_style", new GameVector(GameScreen.Width / 2 + 75, GameScreen.Height / 2 + 185), GameString.BTN_PURCHASE, GamePadButtons.Y, GameKeyboardButtons._NOTHING);

        string sTemp;
        GameLocalization.GetString(GameString.NAG_MESSAGE, out sTemp);
        // Wraps the localized message into lines at most 340 wide in the text font; fTextAlpha is
        // then sized to match, one alpha per line.
        GameText.ChopString(ref text, ref iFntTextID, ref sTemp, 340, out sMessage);

        fTextAlpha = new float[sMessage.Count];

        dOptionAlphaTimer = GamePacket.TotalTime();

        // The left edge sits 170 left of centre, half the 340 wrap width, so the text block is
        // centred.
        v2MessagePosition = new GameVector(GameScreen.Width / 2 - 170, GameScreen.Height / 2 - 145);

        gbmX = new GameButtonManager("button_down", "button_up", string.Empty, "tondu", 20, ButtonLayout._NOTHING, .10f);
        // Places the close button 7 in from the board's top-right corner, using the board centre
        // and half its width and height.
        iBtnX = gbmX.AddButton("btn_x", new GameVector((gsBoard.v2Position.fX + gsBoard.fWidth / 2f) - 7f, (gsBoard.v2Position.fY - gsBoard.fHeight / 2f) + 7f));

        // Purchase and dismiss input are ignored until 1250 TotalTime units after each
        // initialization.
        dWaitFucker = GamePacket.TotalTime() + 1250;

        base.InternalInitialize();
    }

    protected override void InternalUpdate()
    {
        GameSprite.Update(ref gsBoard);

        if(gbmX != null)
            gbmX.Update(true);

        if (gbmOptions != null)
            gbmOptions.Update(true);

        // Lines reveal only once the board is nearly full size; from 0.97 the 10% easing passes
        // 0.99 after 11 updates (gap 0.03 × 0.9^11 ≈ 0.0094).
        if (gsBoard.v2Scale.fX > 0.99f)
        {
            for (int i = 0; i < sMessage.Count; ++i)
            {
                if (i <= iNext)
                    fTextAlpha[i] += (255f - fTextAlpha[i]) * 0.05f;

                // The check sits inside the loop, but resetting the timer makes later checks in
                // the same pass fail, so iNext rises by at most one per update and exposes one
                // more line every 100 units.
                if (dOptionAlphaTimer < GamePacket.TotalTime())
                {
                    iNext += 1;

                    dOptionAlphaTimer = GamePacket.TotalTime() + 100;
                }
            }
        }

        if (dWaitFucker < GamePacket.TotalTime() && gbmOptions.Clicked(iBtnPurchase))
        {
            GameWeb.OpenURL("http://www.amazon.com/Example-Studio-Thieving-Tower/dp/B000000000");

            if (sCurrentFile == "gameplay")
            {
                // Count - 2 is the scene directly beneath this prompt, so at least two scenes must
                // be present; it is told to fade out and go to the menu.
                GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].State = SceneState.FADING_OUT;
                GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].NextScene = SceneType.MENU;
            }

            // The prompt finishes at once, without a fade-out.
            State = SceneState.FINISHED;
        }

        // Every dismiss path is held back by the same delay as Purchase.
        if (dWaitFucker < GamePacket.TotalTime() && (GameInput.Clicked(ref GameInput.bhKeyboard[(int)GameKeyboardButtons.ESCAPE]) ||
                                                     GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.B]) ||
                                                     GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.BACK]) ||
                                                     gbmX.Clicked(iBtnX) ||
                                                     gbmOptions.Clicked(iBtnNoThanks)))
        {
            if (sCurrentFile == "gameplay")
            {
                GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].State = SceneState.FADING_OUT;
                GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].NextScene = SceneType.MENU;
            }

            State = SceneState.FINISHED;
        }

        // The title alpha runs 0 to 1 here and is multiplied by 255 when drawn.
        fTitleAlpha += (1f - fTitleAlpha) * 0.1f;

        // The board closes 10% of the gap to full scale and full alpha each update.
        gsBoard.v2Scale.fX += (1f - gsBoard.v2Scale.fX) * 0.1f;
        gsBoard.v2Scale.fY += (1f - gsBoard.v2Scale.fY) * 0.1f;
        gsBoard.clr.fA += (255f - gsBoard.clr.fA) * 0.1f;

        base.InternalUpdate();
    }
     
    protected override void InternalDraw(bool bTop)
    {
        GameSprite.BeginDraw(fBaseDepth);

        GameSprite.Draw(ref gsBoard, true);

        GameSprite.EndDraw();

        if(gbmOptions != null)
            gbmOptions.Draw(bTop, fBaseDepth);

        if (gbmX != null)
            gbmX.Draw(bTop, fBaseDepth);

        base.InternalDraw(bTop);
    }

    public override void PostDraw(bool bTop)
    {
        GameSprite.BeginDraw(fBaseDepth);

        // Title and message are drawn only on the top pass.
        if (bTop)
        {
            text.Draw(sTitle, iFntTitleID, v2TitlePosition, GameTextAlignment.CENTER, fBaseDepth, 0.01f, new GameColor(255, 255, 255, (int)(fTitleAlpha * 255f)), bTop, 10);
            
            for (int i = 0; i < sMessage.Count; i++)
            {
                // Message lines start 40 below v2MessagePosition and sit 22 apart, in black at
                // each line's own alpha.
                text.Draw(sMessage[i], iFntTextID, new GameVector(v2MessagePosition.fX, v2MessagePosition.fY + 40f + (i * 22)), GameTextAlignment.LEFT, fBaseDepth, 0.03f, new GameColor(0, 0, 0, (int)fTextAlpha[i]), bTop, 10);
            }
        }

        GameSprite.EndDraw();

        if (gbmOptions != null)
            gbmOptions.PostDraw(bTop, fBaseDepth);

        base.PostDraw(bTop);
    }

    public override void CleanUp()
    {
        // Releases the board sprite and, when present, the close-button manager.
        GameSprite.CleanUp(ref gsBoard);

        if (gbmX != null)
            gbmX.CleanUp();

        base.CleanUp();
    }
}
