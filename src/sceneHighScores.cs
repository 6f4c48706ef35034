/*
 * Shows an online high-score chart one page of six rows at a time, and lets the player download
 * the stored run behind a row. InternalInitialize builds the background, fonts and button managers
 * (or resets them when reopened), places every row, and starts the request for the current page.
 * InternalUpdate polls that request each frame and parses its comma-separated reply into names,
 * formatted scores and per-row download flags, then switches highScoreState to PRESENTING.
 * Previous and Next clear the rows, request the neighbouring page and return to WAITING. When a
 * run download finishes, the reply is handed to scene 0 as a "RUN+" file and this scene ends.
 */
using System.Xml.Serialization;
using UnityEngine;

class HighScores : GameScene
{
    /// <summary>
    /// Rows per page. It sizes every per-row array, and the row code calls Button[i] and Clicked(i)
    /// directly, so the six row buttons must be the first ones added to gbmDownload.
    /// </summary>
    const int MAX_ENTRIES = 6;

    /// <summary>
    /// Offsets are measured from the screen centre, and rows sit SCORE_SPACING apart. Row 0 text is
    /// 115 above the centre and row 5 is 225 lower, at 110 below it.
    /// </summary>
    const float SCORE_SPACING = 45;
    const float NUMBER_HORZ_OFFSET = -180.0f;
    const float NAME_HORZ_OFFSET = -135.0f;
    const float SCORE_HORZ_OFFSET = 40.0f;
    /// <summary>
    /// Besides placing the download buttons, this value is the widest a displayed name may measure
    /// before it is shortened.
    /// </summary>
    const float BUTTON_HORZ_OFFSET = 160.0f;
    const float SCORE_CHART_VERT_OFFSET = -115.0f;

    /// <summary>
    /// The buttons sit 10 below their row's text, since the text offset is -115.
    /// </summary>
    const float BUTTON_VERT_OFFSET = -105.0f;

    GameSprite gsBackground;
    GameText text;
    int iFntTitleID;
    int iFntEntryID;
    GameVector v2TitlePosition;
    GameVector[] v2EntryNumberPosition;
    GameVector[] v2EntryNamePosition;
    GameVector[] v2EntryScorePosition;

    string sTitle;
    string[] sNumber;
    /// <summary>
    /// sName holds the possibly shortened display name, and sFullName keeps the untouched name for
    /// the run request. sScore holds grouped text such as "1,200", and its commas are removed again
    /// before it is reused as a number.
    /// </summary>
    string[] sName;
    string[] sFullName;
    string[] sScore;
    string sMessage;

    HighScoreState highScoreState;

    /// <summary>
    /// webScores is set to null once a reply has been parsed, so the parsing block runs only once
    /// for each request.
    /// </summary>
    GameWeb webScores;
    GameWeb webRun;

    GameButtonManager gbmDownload;
    int[] iBtnDownloadID;
    int iBtnNextID;
    int iBtnPrevID;

    /// <summary>
    /// Zero-based page index; iScoreCount is the total count taken from the first field of the
    /// reply.
    /// </summary>
    int iListPosition;
    int iScoreCount;
   
    float fTitleAlpha;

    GameButtonManager gbmX;
    int iBtnX;

    public HighScores()
        : base()
    {
    }

    //-----------------------------------------------------
    protected override void InternalInitialize()
    {
        // On reopening, the sprite, fonts and strings are reused. Only the background's grow-in
        // animation is reset, and the old button managers are cleaned up before new ones are built
        // below.
        if (bInitialized)
        {
            gsBackground.v2Position = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2);
            gsBackground.v2Scale = new GameVector(0.97f, 0.97f);
            gsBackground.clr.fA = 64;

            gbmDownload.CleanUp();
            gbmDownload = null;

            if (gbmX != null)
            {
                gbmX.CleanUp();
                gbmX = null;
            }
        }
        else
        {
            gsBackground = new GameSprite("options", 1);
            gsBackground.v2Position = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2);
            // The origin is centred so the position marks the middle and scaling grows around it.
            GameSprite.SetOrigin(ref gsBackground, gsBackground.fWidth / 2, gsBackground.fHeight / 2);
            gsBackground.fDepth = 0.0f;
            gsBackground.v2Scale = new GameVector(0.97f, 0.97f);
            gsBackground.clr.fA = 64;

            text = new GameText();
            iFntTitleID = text.LoadFont("tondu", 30);
            iFntEntryID = text.LoadFont("arial", 14);

            GameLocalization.GetString(GameString.HIGH_SCORES_TITLE, out sTitle);

            sName = new string[MAX_ENTRIES];
            sFullName = new string[MAX_ENTRIES];
            sNumber = new string[MAX_ENTRIES];
            sScore = new string[MAX_ENTRIES];
            // These 1 to 6 labels are renumbered for the real page once a reply is parsed.
            for (int i = 0; i < MAX_ENTRIES; i++)
                sNumber[i] = "" + (i + 1);
            GameLocalization.GetString(GameString.HIGH_SCORES_WAIT, out sMessage);
        }

        // The close button goes 7 units inside the background's top-right corner, worked out from
        // its centre position and size.
        gbmX = new GameButtonManager("button_down", "button_up", "", "tondu", 20, ButtonLayout._NOTHING, 0.1f);
        iBtnX = gbmX.AddButton("btn_x",
                               new GameVector(gsBackground.v2Position.fX + gsBackground.fWidth / 2.0f - 7.0f,
                                              gsBackground.v2Position.fY - gsBackground.fHeight / 2.0f + 7.0f));

        // For page p the request sends low=p*6 and high=p*6+7, the same bounds the Previous/Next
        // requests use. Page 2, for example, sends low=12 and high=19.
        webScores = new GameWeb("http://scores.example/ttt_service.aspx?action=list_1_2&low=" + iListPosition * MAX_ENTRIES + "&high=" + (iListPosition * 6 + 7));
        gbmDownload = new GameButtonManager("button_down", "button_up", "browse", "tondu", 20, ButtonLayout.VERTICAL, 0.02f);
        iBtnDownloadID = new int[MAX_ENTRIES];
        for (int i = 0; i < MAX_ENTRIES; i++)
        {
            // Row buttons start disabled, and each is enabled only when its row's flag in the
            // reply is 1.
            iBtnDownloadID[i] = gbmDownload.AddButton("btn_right",
                                           new GameVector(GameScreen.Width / 2 + BUTTON_HORZ_OFFSET,
                                                          GameScreen.Height / 2 + BUTTON_VERT_OFFSET + i * SCORE_SPACING));
            gbmDownload.Button[i].Disable(false);
        }
        iBtnPrevID = gbmDownload.AddButton("btn_style", new GameVector(GameScreen.Width / 2 - 75, GameScreen.Height / 2 + 185), GameString.BTN_PREVIOUS);
        iBtnNextID = gbmDownload.AddButton("btn_style", new GameVector(GameScreen.Width / 2 + 75, GameScreen.Height / 2 + 185), GameString.BTN_NEXT);
        // Previous and Next start disabled too, in case the list arrives before the first update.
        gbmDownload.Button[iBtnPrevID].Disable(false);
        gbmDownload.Button[iBtnNextID].Disable(false);

        v2TitlePosition = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2 - 220);

        v2EntryNumberPosition = new GameVector[MAX_ENTRIES];
        for (int i = 0; i < MAX_ENTRIES; i++)
            v2EntryNumberPosition[i] = new GameVector(GameScreen.Width / 2 + NUMBER_HORZ_OFFSET,
                                                      GameScreen.Height / 2 + SCORE_CHART_VERT_OFFSET + i * SCORE_SPACING);
        v2EntryNamePosition = new GameVector[MAX_ENTRIES];
        for (int i = 0; i < MAX_ENTRIES; i++)
            v2EntryNamePosition[i] = new GameVector(GameScreen.Width / 2 + NAME_HORZ_OFFSET,
                                                    GameScreen.Height / 2 + SCORE_CHART_VERT_OFFSET + i * SCORE_SPACING);
        v2EntryScorePosition = new GameVector[MAX_ENTRIES];
        for (int i = 0; i < MAX_ENTRIES; i++)
            v2EntryScorePosition[i] = new GameVector(GameScreen.Width / 2 + SCORE_HORZ_OFFSET,
                                                     GameScreen.Height / 2 + SCORE_CHART_VERT_OFFSET + i * SCORE_SPACING);

        base.InternalInitialize();
    }

    //-----------------------------------------------------
    protected override void InternalUpdate()
    {
        // Buttons are updated before the Clicked checks below, and the download buttons get false
        // while this scene fades out.
        GameSprite.Update(ref gsBackground);
        if (gbmX != null)
            gbmX.Update(true);
        gbmDownload.Update(State != SceneState.FADING_OUT);
        if (webScores != null)
            webScores.Update();
        if (webRun != null)
            webRun.Update();

        // An empty reply holds no list, so it is taken as a failed request.
        if (webScores != null && webScores.state == GameWebState.FINISHED && webScores.sText == "")
            webScores.state = GameWebState.CRYING_LIKE_IT_DROPPED_ITS_ICE_CREAM;
        // The reply is a count followed by name,score,flag triples, each field ending in a comma.
        // For example, "14,Ann,1200,1,Bob,900,0," gives a count of 14, Ann at "1,200" with her
        // button enabled, and Bob at "900" with his disabled.
        if (webScores != null && webScores.state == GameWebState.FINISHED)
        {
            int iM = 0;
            string sNum = "";
            // The count loop stops at the first comma or at the end of the text.
            while (webScores.sText.Substring(iM, 1) != ",")
            {
                sNum += webScores.sText.Substring(iM, 1);
                iM++;
                if (iM >= webScores.sText.Length)
                    break;
            }
            iScoreCount = System.Convert.ToInt16(sNum);
            sNum = "";
            // This step passes over the comma that ends the field.
            iM++;

            for (int i = 0; i < MAX_ENTRIES; i++)
            {
                // If the reply has fewer than six rows, parsing stops here. The remaining rows
                // keep their earlier strings, and their buttons stay disabled.
                if (iM >= webScores.sText.Length)
                    break;
                while (webScores.sText.Substring(iM, 1) != ",")
                {
                    sNum += webScores.sText.Substring(iM, 1);
                    iM++;
                    if (iM >= webScores.sText.Length)
                        break;
                }
                sName[i] = sNum;
                sFullName[i] = sNum;
                int iCount = 0;
                // Each pass removes iCount more characters from the already shortened name, so the
                // cuts total 1, then 3, then 6. A 20-character name that needs three passes ends
                // at 14 characters before "..." is added, and the ellipsis is not part of the
                // width test.
                while (text.Width(sName[i], iFntEntryID) > BUTTON_HORZ_OFFSET)
                {
                    iCount++;
                    sName[i] = sName[i].Substring(0, sName[i].Length - iCount);
                }
                if (iCount > 0)
                    sName[i] = sName[i] + "...";

                sNum = "";
                iM++;
                // Unlike the name loop, the score and flag loops have no end-of-text check, so
                // they depend on every field ending in a comma.
                while (webScores.sText.Substring(iM, 1) != ",")
                {
                    sNum += webScores.sText.Substring(iM, 1);
                    iM++;
                }
                // "{0:n0}" formats the number with no decimals and with group separators, which is
                // how "1,200" is produced.
                sScore[i] = string.Format("{0:n0}", System.Convert.ToDouble(sNum));

                sNum = "";
                iM++;
                while (webScores.sText.Substring(iM, 1) != ",")
                {
                    sNum += webScores.sText.Substring(iM, 1);
                    iM++;
                }
                // Only a flag of exactly 1 enables the row's download button.
                if (System.Convert.ToInt16(sNum) != 1)
                {
                    gbmDownload.Button[i].Disable(false);
                }
                else
                {
                    gbmDownload.Button[i].Enable();
                }

                sNum = "";
                iM++;
            }
            highScoreState = HighScoreState.PRESENTING;

            // Rows are renumbered for the page, so page 1 shows 7 to 12.
            for (int i = 0; i < MAX_ENTRIES; i++)
                sNumber[i] = "" + (iListPosition * MAX_ENTRIES + i + 1);
            // This shows the row buttons again after Previous or Next hid them.
            for (int i = 0; i < MAX_ENTRIES; i++)
                gbmDownload.Button[i].sprite.bVisible = true;

            webScores.Dispose();
            webScores = null;
        }

        // Buttons are only enabled here, and the else branch disables both. Next needs more scores
        // than the current page ends at: with 14 scores, page 0 has 14 > 6, but page 2 has 14 > 18
        // false.
        if (highScoreState == HighScoreState.PRESENTING)
        {
            if (iListPosition != 0)
                gbmDownload.Button[iBtnPrevID].Enable();
            if (iScoreCount > iListPosition * MAX_ENTRIES + 6)
                gbmDownload.Button[iBtnNextID].Enable();
        }
        else
        {
            gbmDownload.Button[iBtnPrevID].Disable(false);
            gbmDownload.Button[iBtnNextID].Disable(false);
        }

        for (int i = 0; i < MAX_ENTRIES; i++)
        {
            // The displayed score, with commas removed, becomes the score to beat. Any pending run
            // request is replaced by one for the full name and that score.
            if (gbmDownload.Clicked(i))
            {
                LevelStats.fScoreToBeat = (float)System.Convert.ToDouble(sScore[i].Replace(",", ""));
                if (webRun != null)
                    webRun.Dispose();
                webRun = new GameWeb("http://scores.example/ttt_service.aspx?action=retrieve_run_1_0&name=" + System.Uri.EscapeDataString(sFullName[i]) + "&score=" + sScore[i].Replace(",", ""));
            }
        }
        // The page is cleared and requested again, staying at 0 if it is already 0. WAITING then
        // disables Previous and Next until the next reply is parsed.
        if (gbmDownload.Clicked(iBtnPrevID))
        {
            gbmDownload.Reset();
            if (iListPosition > 0)
                iListPosition--;
            for (int i = 0; i < sName.Length; i++)
                sName[i] = "";
            for (int i = 0; i < sScore.Length; i++)
                sScore[i] = "";
            for (int i = 0; i < sNumber.Length; i++)
                sNumber[i] = "";
            webScores = new GameWeb("http://scores.example/ttt_service.aspx?action=list_1_2&low=" + (iListPosition * MAX_ENTRIES) + "&high=" + (iListPosition * MAX_ENTRIES + 7));
            for (int i = 0; i < MAX_ENTRIES; i++)
            {
                gbmDownload.Button[i].Disable(false);
                gbmDownload.Button[i].sprite.bVisible = false;
            }
            highScoreState = HighScoreState.WAITING;
        }
        if (gbmDownload.Clicked(iBtnNextID))
        {
            gbmDownload.Reset();
            iListPosition++;
            for (int i = 0; i < sName.Length; i++)
                sName[i] = "";
            for (int i = 0; i < sScore.Length; i++)
                sScore[i] = "";
            for (int i = 0; i < sNumber.Length; i++)
                sNumber[i] = "";
            webScores = new GameWeb("http://scores.example/ttt_service.aspx?action=list_1_2&low=" + (iListPosition * MAX_ENTRIES) + "&high=" + (iListPosition * MAX_ENTRIES + 7));
            for (int i = 0; i < MAX_ENTRIES; i++)
            {
                gbmDownload.Button[i].Disable(false);
                gbmDownload.Button[i].sprite.bVisible = false;
            }
            highScoreState = HighScoreState.WAITING;
        }

        // An "ERROR" reply is ignored, and webRun stays finished, so this test fails again on
        // every later frame.
        if (webRun != null && webRun.state == GameWebState.FINISHED && webRun.sText != "ERROR")
        {
            // The level scene receives the run text as its next file, scene 1 is finished, and
            // this scene ends without choosing a next scene.
            GameSceneManager.Scene[0].sNextFile = "RUN+" + webRun.sText;
            GameSceneManager.Scene[0].State = SceneState.FADING_OUT;
            GameSceneManager.Scene[0].NextScene = SceneType.LEVEL;
            GameSceneManager.Scene[1].State = SceneState.FINISHED;
            GameSceneManager.Scene[1].NextScene = SceneType._NOTHING;
            State = SceneState.FINISHED;
            NextScene = SceneType._NOTHING;
        }

        // Each frame closes 10% of the remaining gap, so the scale goes 0.97, 0.973 and so on, and
        // the alpha goes 64, about 83.1 and so on. The title fades in at 2.5% per frame.
        gsBackground.v2Scale.fX += (1.0f - gsBackground.v2Scale.fX) * 0.1f;
        gsBackground.v2Scale.fY += (1.0f - gsBackground.v2Scale.fY) * 0.1f;
        gsBackground.clr.fA += (255 - gsBackground.clr.fA) * 0.1f;
        fTitleAlpha += (255 - fTitleAlpha) * 0.025f;
        // A failed or empty reply switches the message to the alert. webScores is not set to null,
        // so this state holds.
        if (webScores != null && webScores.state == GameWebState.CRYING_LIKE_IT_DROPPED_ITS_ICE_CREAM)
        {
            highScoreState = HighScoreState.ALERTING;
            GameLocalization.GetString(GameString.HIGH_SCORES_ALERT, out sMessage);
        }

        // Escape, Back, B or the close button makes the scene second from the top visible,
        // reinitializes it, and finishes this one.
        if (GameInput.Clicked(ref GameInput.bhKeyboard[(int)GameKeyboardButtons.ESCAPE])
            ||  GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.BACK]) 
            ||  GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.B]) 
            ||  gbmX.Clicked(iBtnX))
        {
            GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].bVisible = true;     
            GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].Initialize(SceneType._NOTHING, "");
            State = SceneState.FINISHED;
        }
        base.InternalUpdate();
    }

    //-----------------------------------------------------
    protected override void InternalDraw(bool bTop)
    {
        GameSprite.BeginDraw(fBaseDepth);
        GameSprite.Draw(ref gsBackground, true, 1);
        GameSprite.EndDraw();

        gbmDownload.Draw(bTop, fBaseDepth);
        if (gbmX != null)
            gbmX.Draw(bTop, fBaseDepth);

        base.InternalDraw(bTop);
    }

    //-----------------------------------------------------
    public override void PostDraw(bool bTop)
    {
        GameSprite.BeginDraw(fBaseDepth);
        text.Draw(sTitle, iFntTitleID, v2TitlePosition, GameTextAlignment.CENTER, fBaseDepth, 0.01f, new GameColor(255, 255, 255, (int)(fTitleAlpha)), bTop, 10);

        switch (highScoreState)
        {
            case HighScoreState.WAITING:
            case HighScoreState.ALERTING:
                // The waiting or alert message is drawn at row 0's number position.
                text.Draw(sMessage, iFntEntryID, v2EntryNumberPosition[0], GameTextAlignment.LEFT, fBaseDepth, 0.01f, new GameColor(0, 0, 0, (int)(fTitleAlpha)), bTop, 0);
                break;
            case HighScoreState.PRESENTING:
                for (int i = 0; i < MAX_ENTRIES; i++)
                {
                    // The row text takes its alpha from the row button's sprite, so each row fades
                    // along with its button.
                    text.Draw(sNumber[i], iFntEntryID, v2EntryNumberPosition[i], GameTextAlignment.LEFT, fBaseDepth, 0.01f, new GameColor(0, 0, 0, (int)(gbmDownload.Button[i].sprite.clr.fA)), bTop, 0);
                    text.Draw(sName[i], iFntEntryID, v2EntryNamePosition[i], GameTextAlignment.LEFT, fBaseDepth, 0.01f, new GameColor(0, 0, 0, (int)(gbmDownload.Button[i].sprite.clr.fA)), bTop, 0);
                    text.Draw(sScore[i], iFntEntryID, v2EntryScorePosition[i], GameTextAlignment.LEFT, fBaseDepth, 0.01f, new GameColor(0, 0, 0, (int)(gbmDownload.Button[i].sprite.clr.fA)), bTop, 0);
                }
                break;
        }

        GameSprite.EndDraw();
        gbmDownload.PostDraw(bTop, fBaseDepth);
        base.PostDraw(bTop);
    }

    //-----------------------------------------------------
    public override void CleanUp()
    {
        // Requests that are still pending are disposed together with the sprite and buttons.
        GameSprite.CleanUp(ref gsBackground);
        gbmDownload.CleanUp();
        if (gbmX != null)
            gbmX.CleanUp();
        if (webScores != null)
            webScores.Dispose();
        if (webRun != null)
            webRun.Dispose();
        base.CleanUp();
    }
}
