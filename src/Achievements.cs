/*
 * Shows twelve achievements over four pages, three per page, each with an icon button, a localized
 * name and a wrapped description that can carry progress read from GameDataManager.Data.
 * InternalInitialize loads the board, fonts and title once, then on every call rebuilds the close
 * button and calls ResetButtons, which recreates the page's buttons and text for iPage.
 * InternalUpdate eases the board open, clamps paging, opens a display scene on click and, once the
 * board is nearly full size, fades names in and then descriptions. Escape, B, START or the close
 * button re-initializes the scene beneath and finishes this one.
 */
using System;
using System.Collections.Generic;

class Achievements : GameScene
{
    /// <summary>
    /// Vertical spacing between the three achievement buttons; with the -110 offset in ResetButtons
    /// they sit at -110, +20 and +150 from the screen center.
    /// </summary>
    private const int BUTTON_VERT = 130;
    /// <summary>
    /// Three achievements per page gives 12 / 3 = 4 pages, so the last page index used by the
    /// paging checks is 12 / 3 - 1 = 3.
    /// </summary>
    private const int ACHIEVEMENT_COUNT = 12;

    private GameSprite gsBoard;
    private GameSprite[] gsAchievement;

    private GameButtonManager gbmOptions;
    /// <summary>
    /// Button ids of the three achievement buttons on the current page, refilled by every
    /// ResetButtons call.
    /// </summary>
    private int[] iBtnID;

    private int iBtnPrevID;
    private int iBtnNextID;

    /// <summary>
    /// Current page, kept between 0 and 3 by the paging checks; it is not reset on
    /// re-initialization, so the same page is rebuilt.
    /// </summary>
    private int iPage;
    /// <summary>
    /// How many fade slots may fade in: slots whose index is at most iNext are eased toward 255.
    /// </summary>
    private int iNext;

    private GameText text;

    private string[] sAchievementName;
    /// <summary>
    /// Word-wrapped description lines for each of the three slots on the page, produced by
    /// GameText.ChopString at a width of 256.
    /// </summary>
    private List<string>[] sDesc;

    private int iFntTitleID;
    private int iFntButtonTitleID;
    private int iFntDescriptionID;

    private GameVector v2TitlePosition;

    private string sTitle;

    /// <summary>
    /// Title opacity as a 0 to 1 fraction, multiplied by 255 when drawn.
    /// </summary>
    private float fTitleAlpha;
    /// <summary>
    /// Opacities on a 0 to 255 scale: entries 0 to 2 belong to the three names, 3 to 5 to the three
    /// descriptions.
    /// </summary>
    private float[] fOptionAlpha;
    /// <summary>
    /// Value of GamePacket.TotalTime() after which iNext may advance by one more slot.
    /// </summary>
    private double dOptionAlphaTimer;

    /// <summary>
    /// Separate manager holding only the close button at the board's corner, rebuilt on every
    /// initialization.
    /// </summary>
    private GameButtonManager gbmX;
    private int iBtnX;

    public Achievements()
        : base()
    {
    }

    /*****************************************************************************
     * INTERNAL SETUP
     *****************************************************************************/

    protected override void InternalInitialize()
    {
        // On re-entry only the close button is discarded and the board's open animation restarts;
        // the sprite, fonts, arrays and title from the first call are reused.
        if (bInitialized)
        {
            if (gbmX != null) { gbmX.CleanUp(); gbmX = null; }
            gsBoard.v2Position = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2);
            gsBoard.v2Scale = new GameVector(0.97f, 0.97f);
            gsBoard.clr.fA = 64;
        }
        else
        {
            // First call only: create the board centered on screen, the per-page arrays, the three
            // fonts and the localized title.
            NextScene = SceneType._NOTHING;
            sNextFile = String.Empty;

            gsBoard = new GameSprite("achievement_board", 1);
            gsBoard.fDepth = 0.015f;
            // Putting the origin at the sprite's center makes v2Position the board's middle, which
            // the close button's corner position depends on.
            GameSprite.SetOrigin(ref gsBoard, gsBoard.fWidth / 2, gsBoard.fHeight / 2);
            gsBoard.v2Position = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2);
            // Start slightly shrunk and mostly transparent; InternalUpdate eases both values
            // toward 1.0 and 255 each frame.
            gsBoard.v2Scale = new GameVector(0.97f, 0.97f);
            gsBoard.clr.fA = 64;

            iBtnID = new int[3];
            // Six fade slots: three names, then three descriptions.
            fOptionAlpha = new float[6];

            sAchievementName = new string[3];
            sDesc = new List<string>[3];

            text = new GameText();

            iFntTitleID = text.LoadFont("tondu", 30);
            iFntButtonTitleID = text.LoadFont("tondu", 20);
            iFntDescriptionID = text.LoadFont("arial", 14);

            GameLocalization.GetString(GameString.ACHIEVEMENTS_TITLE, out sTitle);
        }

        // The title sits 220 + 62.5 = 282.5 above the screen center.
        v2TitlePosition = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2 - 220 - 62.5f);
        // Setting the timer to the current time lets iNext advance on the first update after time
        // moves on.
        dOptionAlphaTimer = GamePacket.TotalTime();
        // ResetButtons also zeroes fOptionAlpha and iNext, so the page fades in again after each
        // initialization.
        ResetButtons();

        gbmX = new GameButtonManager("button_down", "button_up", String.Empty, "tondu", 20, ButtonLayout._NOTHING, 0.1f);
        // With the board's origin at its center, this places the close button 7 in from the
        // board's top-right corner, measured on the unscaled width and height.
        iBtnX = gbmX.AddButton("btn_x", new GameVector(gsBoard.v2Position.fX + gsBoard.fWidth / 2 - 7, gsBoard.v2Position.fY - gsBoard.fHeight / 2 + 7));

        base.InternalInitialize();
    }

    /*****************************************************************************
     * INTERNAL UPDATE
     *****************************************************************************/

    protected override void InternalUpdate()
    {
        GameSprite.Update(ref gsBoard);

        if (gbmX != null)
            gbmX.Update(true);

        // Paging limits are applied every frame: Previous is disabled on page 0 and Next on page
        // 3. On the pages between, neither branch runs, so the buttons keep the state ResetButtons
        // built them with.
        if (iPage == 0)
        {
            gbmOptions.Button[iBtnPrevID].Disable(false);
            gbmOptions.Button[iBtnNextID].Enable();
        }
        else if (iPage == ACHIEVEMENT_COUNT / 3 - 1)
        {
            gbmOptions.Button[iBtnNextID].Disable(false);
            gbmOptions.Button[iBtnPrevID].Enable();
        }

        gbmOptions.Update(true);

        // Each achievement button opens an ACHIEVEMENT_DISPLAY scene whose resource number is
        // iPage * 3 + i + 1; for example, page 2 with i = 1 gives achievement_08. Locked buttons
        // were disabled in ResetButtons.
        for (int i = 0; i < 3; i++)
        {
            if (gbmOptions.Clicked(iBtnID[i]))
            {
                // A page outside 0 to 3 matches no case and opens nothing.
                switch (iPage)
                {
                    case 0:
                        switch (i)
                        {
                            case 0: GameSceneManager.AddScene(SceneType.ACHIEVEMENT_DISPLAY, "achievement_01"); break;
                            case 1: GameSceneManager.AddScene(SceneType.ACHIEVEMENT_DISPLAY, "achievement_02"); break;
                            case 2: GameSceneManager.AddScene(SceneType.ACHIEVEMENT_DISPLAY, "achievement_03"); break;
                        }
                        break;
                    case 1:
                        switch (i)
                        {
                            case 0: GameSceneManager.AddScene(SceneType.ACHIEVEMENT_DISPLAY, "achievement_04"); break;
                            case 1: GameSceneManager.AddScene(SceneType.ACHIEVEMENT_DISPLAY, "achievement_05"); break;
                            case 2: GameSceneManager.AddScene(SceneType.ACHIEVEMENT_DISPLAY, "achievement_06"); break;
                        }
                        break;
                    case 2:
                        switch (i)
                        {
                            case 0: GameSceneManager.AddScene(SceneType.ACHIEVEMENT_DISPLAY, "achievement_07"); break;
                            case 1: GameSceneManager.AddScene(SceneType.ACHIEVEMENT_DISPLAY, "achievement_08"); break;
                            case 2: GameSceneManager.AddScene(SceneType.ACHIEVEMENT_DISPLAY, "achievement_09"); break;
                        }
                        break;
                    case 3:
                        switch (i)
                        {
                            case 0: GameSceneManager.AddScene(SceneType.ACHIEVEMENT_DISPLAY, "achievement_10"); break;
                            case 1: GameSceneManager.AddScene(SceneType.ACHIEVEMENT_DISPLAY, "achievement_11"); break;
                            case 2: GameSceneManager.AddScene(SceneType.ACHIEVEMENT_DISPLAY, "achievement_12"); break;
                        }
                        break;
                }
            }
        }

        // Paging clamps at 0 and 3 and then rebuilds the whole button manager, even when the page
        // did not change.
        if (gbmOptions.Clicked(iBtnPrevID))
        {
            if (iPage != 0)
                iPage--;

            ResetButtons();
        }
        if (gbmOptions.Clicked(iBtnNextID))
        {
            if (iPage != ACHIEVEMENT_COUNT / 3 - 1)
                iPage++;

            ResetButtons();
        }

        // The fade starts only once the board is nearly full size. Each pass eases every slot up
        // to iNext 5% of the way to 255, e.g. 0 -> 12.75 -> 24.86. When the timer has passed,
        // iNext advances once and the timer moves 100 ahead, so later iterations of the same pass
        // find it in the future. Names (slots 0-2) therefore appear before descriptions (3-5).
        if (gsBoard.v2Scale.fX > 0.99f)
        {
            for (int i = 0; i < 6; i++)
            {
                if (i <= iNext)
                    fOptionAlpha[i] += (255 - fOptionAlpha[i]) * 0.05f;

                if (dOptionAlphaTimer < GamePacket.TotalTime())
                {
                    iNext++;
                    dOptionAlphaTimer = GamePacket.TotalTime() + 100;
                }
            }
        }

        // Escape, gamepad B or START, or the close button leaves the screen. The scene second from
        // the end of GameSceneManager.Scene, which is the one beneath this scene when this scene
        // is last, is made visible and re-initialized with no next scene, and then this scene
        // finishes.
        if (GameInput.Clicked(ref GameInput.bhKeyboard[(int)GameKeyboardButtons.ESCAPE]) || GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.B]) || GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.START]) || gbmX.Clicked(iBtnX))
        {
            GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].bVisible = true;
            GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].Initialize(SceneType._NOTHING, String.Empty);

            State = SceneState.FINISHED;
        }

        // The title eases 10% of the remaining way to fully opaque each frame.
        fTitleAlpha += (1.0f - fTitleAlpha) * 0.1f;

        // The board grows from 0.97 toward 1.0 by 10% of the gap per frame, e.g. 0.97 -> 0.973 ->
        // 0.9757, and passes the 0.99 fade threshold after about 11 frames. Alpha rises the same
        // way, 64 -> 83.1 on the first frame.
        gsBoard.v2Scale.fX += (1.0f - gsBoard.v2Scale.fX) * 0.1f;
        gsBoard.v2Scale.fY += (1.0f - gsBoard.v2Scale.fY) * 0.1f;
        gsBoard.clr.fA += (255 - gsBoard.clr.fA) * 0.1f;

        base.InternalUpdate();
    }

    /*****************************************************************************
     * INTERNAL DRAW
     *****************************************************************************/

    protected override void InternalDraw(bool bTop)
    {
        // The board is drawn in its own sprite batch before the button managers draw theirs.
        GameSprite.BeginDraw(fBaseDepth);

        GameSprite.Draw(ref gsBoard, true, 1f);

        GameSprite.EndDraw();

        gbmOptions.Draw(bTop, fBaseDepth);
        if (gbmX != null)
            gbmX.Draw(bTop, fBaseDepth);

        base.InternalDraw(bTop);
    }

    /*****************************************************************************
     * POST DRAW
     *****************************************************************************/

    public override void PostDraw(bool bTop)
    {
        GameSprite.BeginDraw(fBaseDepth);

        // Text is drawn only on the top pass.
        if (bTop)
        {
            // fTitleAlpha is a 0 to 1 fraction, scaled to 0 to 255 here; the option alphas are
            // already on that scale.
            text.Draw(sTitle, iFntTitleID, v2TitlePosition, GameTextAlignment.CENTER, fBaseDepth, 0.01f, new GameColor(255, 255, 255, (int)(fTitleAlpha * 255)), bTop, 10);

            for (int i = 0; i < 3; i++)
            {
                // Names sit 50 right of and 60 above the positions of Button[0] to Button[2], each
                // faded by its own slot i.
                text.Draw(sAchievementName[i], iFntButtonTitleID, new GameVector(gbmOptions.Button[i].sprite.v2Position.fX + 50, gbmOptions.Button[i].sprite.v2Position.fY - 60), GameTextAlignment.LEFT, fBaseDepth, 0.03f, new GameColor(0, 0, 0, (int)fOptionAlpha[i]), bTop, 10);
            }
            for (int j = 0; j < 3; j++)
            {
                // Description lines start 30 above the button and step down 20 per line, faded by
                // slot j + 3. For example, the third line of the second description sits at y - 30
                // + 40 = y + 10 and uses fOptionAlpha[4].
                for (int i = 0; i < sDesc[j].Count; i++)
                {
                    text.Draw(sDesc[j][i], iFntDescriptionID, new GameVector(gbmOptions.Button[j].sprite.v2Position.fX + 50, gbmOptions.Button[j].sprite.v2Position.fY - 30 + i * 20), GameTextAlignment.LEFT, fBaseDepth, 0.03f, new GameColor(0, 0, 0, (int)fOptionAlpha[j + 3]), bTop, 10);
                }
            }
        }

        GameSprite.EndDraw();

        gbmOptions.PostDraw(bTop, fBaseDepth);

        base.PostDraw(bTop);
    }

    /*****************************************************************************
     * CLEANUP
     *****************************************************************************/

    public override void CleanUp()
    {
        // Releases the board and both managers; the options manager was created by ResetButtons
        // during initialization, while the close manager is checked for null.
        GameSprite.CleanUp(ref gsBoard);
        gbmOptions.CleanUp();

        if (gbmX != null)
            gbmX.CleanUp();

        base.CleanUp();
    }

    /*****************************************************************************
     * RESET BUTTONS
     *****************************************************************************/

    private void ResetButtons()
    {
        // The previous page's manager is discarded before a new one is built, so every call starts
        // from an empty button set.
        if (gbmOptions != null)
        {
            gbmOptions.CleanUp();
            gbmOptions = null;
        }

        gbmOptions = new GameButtonManager("button_down", "button_up", "browse", "tondu", 20, ButtonLayout.VERTICAL, 0.02f);

        string sTemp;
        int iCount = 0;

        string sBest;
        // The localized label placed before the best height and best score values.
        GameLocalization.GetString(GameString.MISC_BEST, out sBest);

        // Each page fills the three name slots and adds three icon buttons, showing the page's
        // icon if unlocked in bAchievement and achievement_locked otherwise. It then disables the
        // locked buttons and builds the three descriptions, some with progress appended. Page p
        // reads bAchievement[3p] to bAchievement[3p + 2].
        switch (iPage)
        {
            case 0:
                GameLocalization.GetString(GameString.ACHV_THIEF_OF_HEARTS, out sAchievementName[0]);
                GameLocalization.GetString(GameString.ACHV_SPARE_SPOILS, out sAchievementName[1]);
                GameLocalization.GetString(GameString.ACHV_BOAST, out sAchievementName[2]);

                // The post-increment of iCount (0, 1, 2) stacks the buttons at x = W/2 - 135 with
                // y = H/2 - 110, H/2 + 20 and H/2 + 150.
                iBtnID[0] = gbmOptions.AddButton((GameDataManager.Data.bAchievement[0] ? "achievement_01-sm" : "achievement_locked"),
                    new GameVector(GameScreen.Width / 2 - 135, GameScreen.Height / 2 + BUTTON_VERT * iCount++ - 110));
                iBtnID[1] = gbmOptions.AddButton((GameDataManager.Data.bAchievement[1] ? "achievement_02-sm" : "achievement_locked"),
                    new GameVector(GameScreen.Width / 2 - 135, GameScreen.Height / 2 + BUTTON_VERT * iCount++ - 110));
                iBtnID[2] = gbmOptions.AddButton((GameDataManager.Data.bAchievement[2] ? "achievement_03-sm" : "achievement_locked"),
                    new GameVector(GameScreen.Width / 2 - 135, GameScreen.Height / 2 + BUTTON_VERT * iCount++ - 110));

                if (!GameDataManager.Data.bAchievement[0])
                    gbmOptions.Button[iBtnID[0]].Disable(false);
                if (!GameDataManager.Data.bAchievement[1])
                    gbmOptions.Button[iBtnID[1]].Disable(false);
                if (!GameDataManager.Data.bAchievement[2])
                    gbmOptions.Button[iBtnID[2]].Disable(false);

                GameLocalization.GetString(GameString.ACHVDSC_THIEF_OF_HEARTS, out sTemp);
                GameText.ChopString(ref text, ref iFntDescriptionID, ref sTemp, 256, out sDesc[0]);

                GameLocalization.GetString(GameString.ACHVDSC_SPARE_SPOILS, out sTemp);

                // Progress is the largest count among the 25 treasure entries, shown out of 100
                // and capped: 42 shows (42/100), while 137 shows (100/100).
                int iMostCollected = 0;
                for (int i = 0; i < 25; i++)
                    if (GameDataManager.Data.iTreasure[i] > iMostCollected)
                        iMostCollected = GameDataManager.Data.iTreasure[i];

                if (iMostCollected <= 100)
                    sTemp = sTemp + " (" + iMostCollected + "/100)";
                else
                    sTemp += " (100/100)";

                GameText.ChopString(ref text, ref iFntDescriptionID, ref sTemp, 256, out sDesc[1]);

                GameLocalization.GetString(GameString.ACHVDSC_BOAST, out sTemp);
                GameText.ChopString(ref text, ref iFntDescriptionID, ref sTemp, 256, out sDesc[2]);
                break;
            case 1:
                GameLocalization.GetString(GameString.ACHV_FORTUNES_FOOL, out sAchievementName[0]);
                GameLocalization.GetString(GameString.ACHV_ONCE_UPON, out sAchievementName[1]);
                GameLocalization.GetString(GameString.ACHV_UNTO_THE_LADDER, out sAchievementName[2]);

                iBtnID[0] = gbmOptions.AddButton((GameDataManager.Data.bAchievement[3] ? "achievement_04-sm" : "achievement_locked"),
                    new GameVector(GameScreen.Width / 2 - 135, GameScreen.Height / 2 + BUTTON_VERT * iCount++ - 110));
                iBtnID[1] = gbmOptions.AddButton((GameDataManager.Data.bAchievement[4] ? "achievement_05-sm" : "achievement_locked"),
                    new GameVector(GameScreen.Width / 2 - 135, GameScreen.Height / 2 + BUTTON_VERT * iCount++ - 110));
                iBtnID[2] = gbmOptions.AddButton((GameDataManager.Data.bAchievement[5] ? "achievement_06-sm" : "achievement_locked"),
                    new GameVector(GameScreen.Width / 2 - 135, GameScreen.Height / 2 + BUTTON_VERT * iCount++ - 110));

                if (!GameDataManager.Data.bAchievement[3])
                    gbmOptions.Button[iBtnID[0]].Disable(false);
                if (!GameDataManager.Data.bAchievement[4])
                    gbmOptions.Button[iBtnID[1]].Disable(false);
                if (!GameDataManager.Data.bAchievement[5])
                    gbmOptions.Button[iBtnID[2]].Disable(false);

                GameLocalization.GetString(GameString.ACHVDSC_FORTUNES_FOOL, out sTemp);

                // Counts the set flags among six entries; three set shows (3/6). Towers and skulls
                // below follow the same pattern.
                int iDemiseCount = 0;
                for (int i = 0; i < 6; i++)
                {
                    if (GameDataManager.Data.bDemise[i])
                        iDemiseCount++;
                }
                sTemp = sTemp + " (" + iDemiseCount + "/6)";
                GameText.ChopString(ref text, ref iFntDescriptionID, ref sTemp, 256, out sDesc[0]);

                GameLocalization.GetString(GameString.ACHVDSC_ONCE_UPON, out sTemp);

                int iTowerCount = 0;
                for (int i = 0; i < 6; i++)
                {
                    if (GameDataManager.Data.bTowers[i])
                        iTowerCount++;
                }
                sTemp = sTemp + " (" + iTowerCount + "/6)";
                GameText.ChopString(ref text, ref iFntDescriptionID, ref sTemp, 256, out sDesc[1]);

                GameLocalization.GetString(GameString.ACHVDSC_UNTO_THE_LADDER, out sTemp);
                // fBestHeight is in feet, and the fraction is turned into inches. For example,
                // 12.5 shows as "12' 6\"". Inches are rounded down, so they stay 0 to 11.
                sTemp += " " + sBest + ": " + string.Format("{0:n0}", (int)GameDataManager.Data.fBestHeight) + "' " + Math.Floor((GameDataManager.Data.fBestHeight - (int)GameDataManager.Data.fBestHeight) * 12) + "\"";
                GameText.ChopString(ref text, ref iFntDescriptionID, ref sTemp, 256, out sDesc[2]);
                break;
            case 2:

                GameLocalization.GetString(GameString.ACHV_POOR_YORICK, out sAchievementName[0]);
                GameLocalization.GetString(GameString.ACHV_SUFFER_SLINGS, out sAchievementName[1]);
                GameLocalization.GetString(GameString.ACHV_GHOST_RACE, out sAchievementName[2]);

                iBtnID[0] = gbmOptions.AddButton((GameDataManager.Data.bAchievement[6] ? "achievement_07-sm" : "achievement_locked"),
                    new GameVector(GameScreen.Width / 2 - 135, GameScreen.Height / 2 + BUTTON_VERT * iCount++ - 110));
                iBtnID[1] = gbmOptions.AddButton((GameDataManager.Data.bAchievement[7] ? "achievement_08-sm" : "achievement_locked"),
                    new GameVector(GameScreen.Width / 2 - 135, GameScreen.Height / 2 + BUTTON_VERT * iCount++ - 110));
                iBtnID[2] = gbmOptions.AddButton((GameDataManager.Data.bAchievement[8] ? "achievement_09-sm" : "achievement_locked"),
                    new GameVector(GameScreen.Width / 2 - 135, GameScreen.Height / 2 + BUTTON_VERT * iCount++ - 110));

                if (!GameDataManager.Data.bAchievement[6])
                    gbmOptions.Button[iBtnID[0]].Disable(false);
                if (!GameDataManager.Data.bAchievement[7])
                    gbmOptions.Button[iBtnID[1]].Disable(false);
                if (!GameDataManager.Data.bAchievement[8])
                    gbmOptions.Button[iBtnID[2]].Disable(false);

                GameLocalization.GetString(GameString.ACHVDSC_POOR_YORICK, out sTemp);

                int iSkullCount = 0;
                for (int i = 0; i < 6; i++)
                {
                    if (GameDataManager.Data.bSkulls[i])
                        iSkullCount++;
                }
                sTemp = sTemp + " (" + iSkullCount + "/6)";
                GameText.ChopString(ref text, ref iFntDescriptionID, ref sTemp, 256, out sDesc[0]);

                GameLocalization.GetString(GameString.ACHVDSC_SUFFER_SLINGS, out sTemp);
                // The raw count is printed without a cap, so 130 shows as (130/100).
                sTemp = sTemp + " (" + GameDataManager.Data.iKnivesBlocked + "/100)";
                GameText.ChopString(ref text, ref iFntDescriptionID, ref sTemp, 256, out sDesc[1]);

                GameLocalization.GetString(GameString.ACHVDSC_GHOST_RACE, out sTemp);
                GameText.ChopString(ref text, ref iFntDescriptionID, ref sTemp, 256, out sDesc[2]);
                break;
            case 3:
                GameLocalization.GetString(GameString.ACHV_BIGGER_MOTE, out sAchievementName[0]);
                GameLocalization.GetString(GameString.ACHV_UNCONSIDERED_TRIFLES, out sAchievementName[1]);
                GameLocalization.GetString(GameString.ACHV_DAY_IN_THE_LIFE, out sAchievementName[2]);

                iBtnID[0] = gbmOptions.AddButton((GameDataManager.Data.bAchievement[9] ? "achievement_10-sm" : "achievement_locked"),
                    new GameVector(GameScreen.Width / 2 - 135, GameScreen.Height / 2 + BUTTON_VERT * iCount++ - 110));
                iBtnID[1] = gbmOptions.AddButton((GameDataManager.Data.bAchievement[10] ? "achievement_11-sm" : "achievement_locked"),
                    new GameVector(GameScreen.Width / 2 - 135, GameScreen.Height / 2 + BUTTON_VERT * iCount++ - 110));
                iBtnID[2] = gbmOptions.AddButton((GameDataManager.Data.bAchievement[11] ? "achievement_12-sm" : "achievement_locked"),
                    new GameVector(GameScreen.Width / 2 - 135, GameScreen.Height / 2 + BUTTON_VERT * iCount++ - 110));

                if (!GameDataManager.Data.bAchievement[9])
                    gbmOptions.Button[iBtnID[0]].Disable(false);
                if (!GameDataManager.Data.bAchievement[10])
                    gbmOptions.Button[iBtnID[1]].Disable(false);
                if (!GameDataManager.Data.bAchievement[11])
                    gbmOptions.Button[iBtnID[2]].Disable(false);

                GameLocalization.GetString(GameString.ACHVDSC_BIGGER_MOTE, out sTemp);
                // {0:n0} rounds to a whole number with the culture's group separators; 12345.6
                // shows as 12,346 in an en-US culture.
                sTemp = sTemp + " " + sBest + ": " + string.Format("{0:n0}", GameDataManager.Data.fBestScore);
                GameText.ChopString(ref text, ref iFntDescriptionID, ref sTemp, 256, out sDesc[0]);

                GameLocalization.GetString(GameString.ACHVDSC_UNCONSIDERED_TRIFLES, out sTemp);

                // Counts the entries with at least one item collected, out of 25, unlike page 0,
                // which uses the largest single count.
                int iTreasureCount = 0;
                for (int i = 0; i < 25; i++)
                {
                    if (GameDataManager.Data.iTreasure[i] > 0)
                        iTreasureCount++;
                }
                sTemp = sTemp + " (" + iTreasureCount + "/25)";
                GameText.ChopString(ref text, ref iFntDescriptionID, ref sTemp, 256, out sDesc[1]);

                GameLocalization.GetString(GameString.ACHVDSC_DAY_IN_THE_LIFE, out sTemp);
                GameText.ChopString(ref text, ref iFntDescriptionID, ref sTemp, 256, out sDesc[2]);
                break;
        }

        // Paging buttons are added after the achievement buttons, 75 to either side of the screen
        // middle and 247 below it, and are bound to gamepad X and Y.
        iBtnPrevID = gbmOptions.AddButton("btn_style", new GameVector(GameScreen.Width / 2 - 50 - 25, GameScreen.Height / 2 + 150 + 97), GameString.BTN_PREVIOUS, GamePadButtons.X, GameKeyboardButtons._NOTHING, 0.5f);
        iBtnNextID = gbmOptions.AddButton("btn_style", new GameVector(GameScreen.Width / 2 + 50 + 25, GameScreen.Height / 2 + 150 + 97), GameString.BTN_NEXT, GamePadButtons.Y, GameKeyboardButtons._NOTHING, 0.5f);

        // Zeroing the fades and iNext makes every page change or initialization fade the text in
        // again from nothing.
        for (int i = 0; i < 6; i++)
            fOptionAlpha[i] = 0f;
        iNext = 0;
    }
}
