/*
 * Displays a modal message panel whose text arrives through sCurrentFile, wrapped into lines at
 * most 340 pixels wide. Each update grows the panel from 0.97 to full scale while fading it in,
 * and once it is nearly full size the lines fade in one at a time, spaced by a timer. OK, the
 * corner X, Escape, B or Start make the second-to-last scene visible again and finish this one.
 * The static bShowedThisMessage flags let other scenes, such as Stats, show a given reminder once.
 */
using System.Collections.Generic;

class PopUp : GameScene
{
    private GameSprite gsBackground;
    private GameText gtText;
    private int iFntTitleID;
    private int iFntMessageID;

    private string sTitle;
    private List<string> sMessage;
    private GameVector v2MessagePosition;

    /// <summary>
    /// Static, so the flags persist across every PopUp for the whole run; Stats sets indices 6, 9,
    /// 10 and 11 when it queues its reminders.
    /// </summary>
    public static bool[] bShowedThisMessage = new bool[12];

    private GameButtonManager gbmOptions;
    private int iBtnOK;

    /// <summary>
    /// One alpha per wrapped line, sized in InternalInitialize to match sMessage.
    /// </summary>
    private float[] fTextAlpha;
    /// <summary>
    /// Time, in GamePacket.TotalTime units, after which next may advance; each advance pushes it
    /// 100 units ahead.
    /// </summary>
    private double dOptionAlphaTimer;
    private int next; // Next text to be shown

    private GameButtonManager gbmX;
    private int iBtnX;

    public PopUp()
    {
    }

    protected override void InternalInitialize()
    {
        // Re-initialization releases both button managers and resets the panel to its small, faint
        // starting state so the grow and fade replay; the title fetched earlier is kept.
        if (bInitialized)
        {
            if (gbmX != null)
            {
                gbmX.CleanUp();
                gbmX = null;
            }
            gbmOptions.CleanUp();
            gbmOptions = null;

            gsBackground.v2Position = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2);
            gsBackground.v2Scale = new GameVector(.97f, .97f);
            gsBackground.clr.fA = 64;
        }
        else
        {
            gsBackground = new GameSprite("submit_score", 1);
            GameSprite.SetOrigin(ref gsBackground, gsBackground.fWidth / 2, gsBackground.fHeight / 2);
            gsBackground.v2Position = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2);
            gsBackground.fDepth = 0.01f;
            gsBackground.v2Scale = new GameVector(.97f, .97f);
            gsBackground.clr.fA = 64;
            GameLocalization.GetString(GameString.BASIC_TITLE, out sTitle);
        }

        gbmOptions = new GameButtonManager("button_down", "button_up", "browse", "tondu", 20, ButtonLayout.VERTICAL, 0.01f);
        
        iBtnOK = gbmOptions.AddButton(
            "btn_style", 
            new GameVector(GameScreen.Width / 2 + 105, GameScreen.Height / 2 + 50), 
            GameString.BTN_RESUME);

        gtText = new GameText();
        iFntTitleID = gtText.LoadFont("tondu", 20);
        iFntMessageID = gtText.LoadFont("arial", 14);
        // Rewraps the current message with the message font; fTextAlpha below is sized from the
        // resulting line count.
        GameText.ChopString(ref gtText, ref iFntMessageID, ref sCurrentFile, 340, out sMessage);

        fTextAlpha = new float[sMessage.Count];
        dOptionAlphaTimer = GamePacket.TotalTime();
        v2MessagePosition = new GameVector(GameScreen.Width / 2 - 170, GameScreen.Height / 2 - 125);
        next = 0;

        gbmX = new GameButtonManager("button_down", "button_up", "", "tondu", 20, ButtonLayout._NOTHING, 0.1f);
        // Places the X 7 pixels in from the panel's top-right corner, using the unscaled sprite
        // size.
        iBtnX = gbmX.AddButton("btn_x", new GameVector(gsBackground.v2Position.fX + gsBackground.fWidth / 2 - 7, gsBackground.v2Position.fY - gsBackground.fHeight / 2 + 7));
       
        base.InternalInitialize();
    }

    protected override void InternalUpdate()
    {
        GameSprite.Update(ref gsBackground);
        if (gbmX != null)
        {
            gbmX.Update(State == SceneState.FADING_OUT ? false : true);
        }

        // Text waits until the panel scale passes 0.99; from 0.97 with 10% easing the 0.03 gap
        // drops below 0.01 after about 11 updates.
        if (gsBackground.v2Scale.fX > .99f)
        {
            for (int i = 0; i < sMessage.Count; i++)
            {
                if (i <= next)
                {
                    fTextAlpha[i] += (255 - fTextAlpha[i]) * 0.05f;
                }
                // After next advances, the timer moves 100 ahead, so the rest of this pass can't
                // advance it again: at most one new line starts per update and per 100 time units.
                if (dOptionAlphaTimer < GamePacket.TotalTime())
                {
                    next++;
                    dOptionAlphaTimer = GamePacket.TotalTime() + 100;
                }
            }
        }
        
        gbmOptions.Update(State == SceneState.FADING_OUT ? false : true);

        if (gbmOptions.Clicked(iBtnOK))
        {
            GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].bVisible = true;
            State = SceneState.FINISHED;
        }

        if (
            GameInput.Clicked(ref GameInput.bhKeyboard[(int)GameKeyboardButtons.ESCAPE]) || 
            GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.B]) ||
            GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.START]) ||
            gbmX.Clicked(iBtnX))
        {
            GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].bVisible = true;
            State = SceneState.FINISHED;
        }

        // Panel scale eases toward 1 and alpha toward 255, each closing 10% of the gap per update.
        gsBackground.v2Scale.fX += (1f - gsBackground.v2Scale.fX) * 0.1f;
        gsBackground.v2Scale.fY += (1f - gsBackground.v2Scale.fY) * 0.1f;
        gsBackground.clr.fA += (255 - gsBackground.clr.fA) * 0.1f;

        base.InternalUpdate();
    }

    protected override void InternalDraw(bool bTop)
    {         
        GameSprite.BeginDraw(fBaseDepth);
        GameSprite.Draw(ref gsBackground, true, 1f);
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
        gbmOptions.PostDraw(bTop, fBaseDepth);

        GameSprite.BeginDraw(fBaseDepth);
        // Title and lines are drawn only on the top pass; lines step down 20 pixels each, starting
        // 40 below v2MessagePosition, in white with their own alpha.
        if (bTop)
        {
            gtText.Draw(sTitle, iFntTitleID, new GameVector(GameScreen.Width / 2 - 207, GameScreen.Height / 2 - 220), GameTextAlignment.LEFT, fBaseDepth, 0.03f, new GameColor(GameColorPalette.BLACK), bTop, 10);
            for (int i = 0; i < sMessage.Count; i++)
            {
                gtText.Draw(sMessage[i], iFntMessageID, new GameVector(v2MessagePosition.fX, v2MessagePosition.fY + 40 + (i * 20)), GameTextAlignment.LEFT, fBaseDepth, 0.03f, new GameColor(255, 255, 255, (int)fTextAlpha[i]), bTop, 10);
            }
        }
        GameSprite.EndDraw();

        base.PostDraw(bTop);
    }

    public override void CleanUp()
    {
        GameSprite.CleanUp(ref gsBackground);
        gbmOptions.CleanUp();
        if (gbmX != null)
        {
            gbmX.CleanUp();
        }

        base.CleanUp();
    }
}
