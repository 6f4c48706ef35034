/*
 * Presents end-of-level results read from LevelStats: a panel that grows and fades in, eased score
 * and height counters, a grid of treasure icons that fade in cell by cell, a fan of earned
 * achievement badges, and quit, post and next-or-replay buttons. The text in sCurrentFile selects
 * the third button and, when it is clicked, which file the second-to-last scene loads next.
 * Quitting and replaying finish this scene and set that second-to-last scene fading out, toward
 * the menu or a level. Once the panel is fully opaque, a death-specific reminder PopUp may be
 * queued, tracked through PopUp.bShowedThisMessage.
 */
using System;
using System.Text;
using UnityEngine;

class Stats : GameScene
{
    private GameSprite gsBackground;
    private GameText text;
    /// <summary>
    /// Holds the tondu font loaded at size 30 for the title; the next field holds size 20 for the
    /// counters.
    /// </summary>
    private int iFntTondu48ID;
    private int iFntTondu30ID;

    private GameVector v2TitlePosition;
    private GameVector v2ScorePosition, v2HeightPosition;
    
    private GameButtonManager gbmOptions;
    private int iBtnPostID, iBtnReplayID, iBtnQuitID;

    /// <summary>
    /// Indexed [column, row]; only the first iTreasureCount cells in row-major order hold icons.
    /// </summary>
    private GameSprite[,] gsTreasure;
    private int iTreasureCount;
    private int iTreasureWidth, iTreasureHeight;

    private GameSprite[] gsAchievement;
    private int iAchievementCount;

    private string sStats;
    private float fTitleAlpha;
    private float fScoreAlphas;
    /// <summary>
    /// Displayed score, eased toward LevelStats.fScore each update; fTempHeight does the same for
    /// the height.
    /// </summary>
    private float fTempScore;
    private float fTempHeight;

    private GameButtonManager gbmX;
    private int iBtnX;
    /// <summary>
    /// Quit inputs are ignored while this is above zero; posting a score sets it to 10 and each
    /// update decrements it.
    /// </summary>
    private int iQuitCounter;
	/// <summary>
	/// Set only on first initialization and cleared after the reminder check, so that check runs at
	/// most once per Stats instance.
	/// </summary>
	private bool bShowReminder;

    public Stats()
    {
    }

    protected override void InternalInitialize()
    {
        // Re-initialization releases the sprites and button managers built last time, using the
        // old counts, before everything is rebuilt below.
        if (bInitialized)
        {
            if (gbmX != null)
            {
                gbmX.CleanUp();
                gbmX = null;
            }
            GameSprite.CleanUp(ref gsBackground);
            
            gbmOptions.CleanUp();

            for (int i = 0; i < iTreasureHeight; i++)
            {
                for (int j = 0; j < iTreasureWidth; j++)
                {
                    if (i * iTreasureWidth + j >= iTreasureCount)
                    {
                        break;
                    }
                    GameSprite.CleanUp(ref gsTreasure[j, i]);
                }
            }

            for (int i = 0; i < iAchievementCount; i++)
            {
                GameSprite.CleanUp(ref gsAchievement[i]);
            }
        }
        else
        {
			bShowReminder = true;
        }

        // The panel is recreated on every initialization and starts at 97% scale and alpha 64 so
        // it grows and fades in.
        gsBackground = new GameSprite("stats", 1);
        gsBackground.v2Position = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2);
        GameSprite.SetOrigin(ref gsBackground, gsBackground.fWidth / 2, gsBackground.fHeight / 2);
        gsBackground.fDepth = 0.00f;
        gsBackground.v2Scale = new GameVector(.97f, .97f);
        gsBackground.clr.fA = 64;

        text = new GameText();
        iFntTondu48ID = text.LoadFont("tondu", 30);
        iFntTondu30ID = text.LoadFont("tondu", 20);

        v2TitlePosition = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2 - 220);
        v2ScorePosition = new GameVector(GameScreen.Width / 2 - 104, GameScreen.Height / 2 + 80);
        v2HeightPosition = new GameVector(GameScreen.Width / 2 + 104, GameScreen.Height / 2 + 80);

        gbmOptions = new GameButtonManager(
            "button_down", "button_up",
            "browse", "tondu", 20,
            ButtonLayout._NOTHING, 0.01f);

        // -1 marks a missing post button; the check before Disable and the click check in
        // InternalUpdate both test for it.
        iBtnPostID = -1;

        // Quit answers to B and Escape as well as clicks, post to Y, and the third button to A.
        iBtnQuitID = gbmOptions.AddButton(
            "btn_style",
            new GameVector(
                GameScreen.Width / 2 - 140,
                GameScreen.Height / 2 + 160 + 20),
            GameString.BTN_QUIT,
            GamePadButtons.B,
            GameKeyboardButtons.ESCAPE,
            .5f);
        
        iBtnPostID = gbmOptions.AddButton(
            "btn_style", 
            new GameVector(
                GameScreen.Width / 2,
                GameScreen.Height / 2 + 160 + 20), 
            GameString.BTN_POST, 
            GamePadButtons.Y, 
            GameKeyboardButtons._NOTHING, 
            1f);

        #region Choosing gbmOptions

        // With sCurrentFile equal to "back" no third button is added.
        if (this.sCurrentFile != "back")
        {
            // Tower names get a Next button, disabled for Archers; any other file gets Replay.
            switch (this.sCurrentFile)
            {
                case "Grips":
                case "Autopterons":
                case "Oil":
                case "Birds":
                case "Knives":
                    iBtnReplayID = gbmOptions.AddButton("btn_style", new GameVector(GameScreen.Width / 2 + 140, GameScreen.Height / 2 + 160 + 20), GameString.BTN_NEXT, GamePadButtons.A, GameKeyboardButtons._NOTHING, .5f);
                    break;
                case "Archers":
                    iBtnReplayID = gbmOptions.AddButton("btn_style", new GameVector(GameScreen.Width / 2 + 140, GameScreen.Height / 2 + 160 + 20), GameString.BTN_NEXT, GamePadButtons.A, GameKeyboardButtons._NOTHING, .5f);
                    gbmOptions.Button[iBtnReplayID].Disable(false);
                    break;
                default:
                    iBtnReplayID = gbmOptions.AddButton("btn_style", new GameVector(GameScreen.Width / 2 + 140, GameScreen.Height / 2 + 160 + 20), GameString.BTN_REPLAY, GamePadButtons.A, GameKeyboardButtons._NOTHING, .5f);
                    break;
            }
        }
        #endregion


        // Post is disabled when LevelStats.bCanPost is false.
        if (!LevelStats.bCanPost && iBtnPostID != -1)
        {
            gbmOptions.Button[iBtnPostID].Disable(false);
        }

        GameLocalization.GetString(GameString.STATS_TITLE, out sStats);
        
        #region Treasures

        // Counts treasure types with a positive stat; only these get icons.
        iTreasureCount = 0;
        for (int i = 0; i < (int)TreasureType._NOTHING; i++)
        {
            if (LevelStats.iLevelTreasureStats[i] > 0)
            {
                iTreasureCount++;
            }
        }
        // Picks the smallest grid from 1x1, 2x1, 2x2, 3x2, 3x3, 4x3, 4x4, 5x4, 5x5 that holds the
        // count: 5 treasures give 3x2 with one cell empty, and any count above 20 gives 5x5, so at
        // most 25 icons appear.
        if (iTreasureCount == 0)
        {
            iTreasureWidth = 0;
            iTreasureHeight = 0;
        }
        else if (iTreasureCount <= 1)
        {
            iTreasureWidth = 1;
            iTreasureHeight = 1;
        }
        else if (iTreasureCount <= 2)
        {
            iTreasureWidth = 2;
            iTreasureHeight = 1;
        }
        else if (iTreasureCount <= 4)
        {
            iTreasureWidth = 2;
            iTreasureHeight = 2;
        }
        else if (iTreasureCount <= 6)
        {
            iTreasureWidth = 3;
            iTreasureHeight = 2;
        }
        else if (iTreasureCount <= 9)
        {
            iTreasureWidth = 3;
            iTreasureHeight = 3;
        }
        else if (iTreasureCount <= 12)
        {
            iTreasureWidth = 4;
            iTreasureHeight = 3;
        }
        else if (iTreasureCount <= 16)
        {
            iTreasureWidth = 4;
            iTreasureHeight = 4;
        }
        else if (iTreasureCount <= 20)
        {
            iTreasureWidth = 5;
            iTreasureHeight = 4;
        }
        else
        {
            iTreasureWidth = 5;
            iTreasureHeight = 5;
        }
        if (iTreasureCount > 0)
        {
            gsTreasure = new GameSprite[iTreasureWidth, iTreasureHeight];
            // Top-left of a 225-pixel square; cell centers sit at (j+1)/(width+1) and
            // (i+1)/(height+1) of it, so a width of 3 puts them at 56.25, 112.5 and 168.75 pixels
            // across.
            GameVector v2 = new GameVector(GameScreen.Width / 2 - 220, GameScreen.Height / 2 - 160);
            // Carries across cells: each cell searches from just after the previous type, so icons
            // appear in TreasureType order, one per held type.
            int iType = -1;
            for (int i = 0; i < iTreasureHeight; i++)
            {
                for (int j = 0; j < iTreasureWidth; j++)
                {
                    int k = i * iTreasureWidth + j;
                    if (k >= iTreasureCount)
                    {
                        break;
                    }

                    for (int a = iType + 1; a < (int)TreasureType._NOTHING; a++)
                    {
                        if (LevelStats.iLevelTreasureStats[a] > 0)
                        {
                            iType = a;
                            break;
                        }
                    }
                    if (iType != -1)
                    {

                        string s;
                        s = Treasure.GetTreasureString((TreasureType)iType);
                        gsTreasure[j, i] = new GameSprite(s, 1);
                        gsTreasure[j, i].v2Position = new GameVector(v2.fX + 225f * ((float)(j + 1) / (iTreasureWidth + 1)), v2.fY + 225f * ((float)(i + 1) / (iTreasureHeight + 1)));
                        GameSprite.SetOrigin(ref gsTreasure[j, i], gsTreasure[j, i].fWidth / 2, gsTreasure[j, i].fHeight / 2);
                        gsTreasure[j, i].fDepth = 0.02f;
                        // Starts invisible; InternalUpdate fades the cells in one after another.
                        gsTreasure[j, i].clr.fA = 0;
                    }
                    else
                    {
                        string s = Treasure.GetTreasureString(TreasureType.AMETHYST);
                        gsTreasure[j, i] = new GameSprite(s, 1);
                        gsTreasure[j, i].v2Position = new GameVector(v2.fX + 225f * ((float)(j + 1) / (iTreasureWidth + 1)), v2.fY + 225f * ((float)(i + 1) / (iTreasureHeight + 1)));
                        GameSprite.SetOrigin(ref gsTreasure[j, i], gsTreasure[j, i].fWidth / 2, gsTreasure[j, i].fHeight / 2);
                        gsTreasure[j, i].fDepth = 0.02f;
                        gsTreasure[j, i].clr.fA = 0;
                    }
                }
            }
        }

        #endregion
        #region Achievements

        // Counts earned achievements so the badge array can be sized exactly.
        int iEarned = 0;
        for (int i = 0; i < GameAchievement.ACHIEVEMENT_COUNT; i++)
        {
            if (LevelStats.bLevelAchievements[i])
            {
                iEarned++;
            }
        }
        iAchievementCount = iEarned;
        if (iAchievementCount != 0)
        {
            gsAchievement = new GameSprite[iAchievementCount];
        }

        int iSlot = 0;
        for (int i = 0; i < GameAchievement.ACHIEVEMENT_COUNT; i++)
        {
            if (LevelStats.bLevelAchievements[i])
            {
                // Asset names use the 1-based number padded to two digits: index 2 gives
                // achievement_03-sm-1, index 11 gives achievement_12-sm-1.
                if (i + 1 < 10)
                {
                    gsAchievement[iSlot] = new GameSprite("achievement_0" + (i + 1) + "-sm-1", 1);
                }
                else
                {
                    gsAchievement[iSlot] = new GameSprite("achievement_" + (i + 1) + "-sm-1", 1);
                }

                // All badges share one position; the origin at 80% of their height makes the
                // rotations in InternalUpdate fan them around a point near their bottoms.
                gsAchievement[iSlot].v2Position = new GameVector(GameScreen.Width / 2 + 110, GameScreen.Height / 2 - 10);
                GameSprite.SetOrigin(ref gsAchievement[iSlot], gsAchievement[iSlot].fWidth / 2, gsAchievement[iSlot].fHeight * 0.8f);
                // Offset grows with the achievement index and stays below 0.1, separating
                // overlapping badges in depth.
                gsAchievement[iSlot].fDepth = 0.03f + ((float)i / GameAchievement.ACHIEVEMENT_COUNT / 10f);
                // Starts at alpha 64 and eases toward 255 in InternalUpdate.
                gsAchievement[iSlot].clr = new GameColor(255, 255, 255, 64);

                iSlot++;
            }
        }
        #endregion
        gbmX = new GameButtonManager("button_down", "button_up", "", "tondu", 20, ButtonLayout._NOTHING, 0.1f);

        // X sits 7 pixels in from the panel's top-right corner, using the unscaled sprite size.
        iBtnX = gbmX.AddButton("btn_x", new GameVector(gsBackground.v2Position.fX + gsBackground.fWidth / 2 - 7, gsBackground.v2Position.fY - gsBackground.fHeight / 2 + 7));
        
        iQuitCounter = 0;

        base.InternalInitialize();
    }

    protected override void InternalUpdate()
    {
        GameSprite.Update(ref gsBackground);

        // Waits for the panel to be nearly opaque; from alpha 64 with 10% easing, the gap of 191
        // falls below 1 after about 50 updates.
        if (bShowReminder && gsBackground.clr.fA > 254)
        {
            string sMessage = "";
            // Each reminder's flag is set as it is fetched, so it is queued at most once while the
            // static array lives; death causes without a case queue nothing.
            switch (LevelStats.killedHow)
            {
                case KilledHow.FELL:
                    if (!PopUp.bShowedThisMessage[6])
                    {
                        PopUp.bShowedThisMessage[6] = true;
                        GameLocalization.GetString(GameString.RMND_GRIPS_TOUCH, out sMessage);
                    }
                    break;
                case KilledHow.BIRD:
                    if (!PopUp.bShowedThisMessage[9])
                    {
                        PopUp.bShowedThisMessage[9] = true;
                        GameLocalization.GetString(GameString.RMND_BIRDS, out sMessage);
                    }
                    break;
                case KilledHow.KNIFE:
                    if (!PopUp.bShowedThisMessage[10])
                    {
                        PopUp.bShowedThisMessage[10] = true;
                        GameLocalization.GetString(GameString.RMND_KNIVES, out sMessage);
                    }
                    break;
                case KilledHow.ARCHER:
                    if (!PopUp.bShowedThisMessage[11])
                    {
                        PopUp.bShowedThisMessage[11] = true;
                        GameLocalization.GetString(GameString.RMND_ARCHERS, out sMessage);
                    }
                    break;
                default:
                    break;
            }

            // An empty message means no reminder applies or it was already shown.
            if (sMessage != "")
            {
                GameSceneManager.AddScene(SceneType.POPUP, sMessage);
            }

			// Cleared whatever the outcome, so the reminder is considered once.
			bShowReminder = false;
        }

        if (gbmX != null)
        {
            gbmX.Update(true);
        }

        for (int i = 0; i < iAchievementCount; i++)
        {
            GameSprite.Update(ref gsAchievement[i]);
            gsAchievement[i].clr.fA += (255 - gsAchievement[i].clr.fA) * 0.1f;

            // A single badge tilts to 10 degrees; several fan out to i/N*90-45 degrees, so three
            // badges settle at -45, -15 and 15.
            if (iAchievementCount == 1)
            {
                gsAchievement[i].fRotation += (10f * Mathf.Deg2Rad - gsAchievement[i].fRotation) * 0.1f;
            }
            else
            {
                float fMin = 45;
                float fMax = 90;
                gsAchievement[i].fRotation += ((((float)i/iAchievementCount) * fMax - fMin) *  Mathf.Deg2Rad - gsAchievement[i].fRotation) * 0.1f;
            }
        }

        // Counters close 25% of the gap to the final values per update, so the displayed numbers
        // run up quickly and settle.
        fTempScore += (LevelStats.fScore - fTempScore) * 0.25f;
        fTempHeight += (LevelStats.fHeight - fTempHeight) * 0.25f;

        // Cascading fade: the first cell fades at once, the first cell of each later row waits for
        // the cell above to pass alpha 128, and other cells wait for their left neighbor. At 10%
        // easing from 0 a cell passes 128 after 7 updates, so each starts about 7 updates after
        // its predecessor.
        for (int i = 0; i < iTreasureHeight; i++)
        {
            for (int j = 0; j < iTreasureWidth; j++)
            {
                if (j == 0 && i == 0)
                {
                    gsTreasure[j, i].clr.fA += (255.0f - gsTreasure[j, i].clr.fA) * 0.1f;
                }
                else if (j == 0 && i != 0)
                {
                    if (gsTreasure[j, i - 1].clr.fA > 128)
                    {
                        gsTreasure[j, i].clr.fA += (255.0f - gsTreasure[j, i].clr.fA) * 0.1f;
                    }
                }
                else
                {
                    if (gsTreasure[j - 1, i].clr.fA > 128)
                    {
                        gsTreasure[j, i].clr.fA += (255.0f - gsTreasure[j, i].clr.fA) * 0.1f;
                    }
                }
            }
        }

        gbmOptions.Update(State == SceneState.FADING_OUT ? false : true);

        if (gbmOptions.Clicked(iBtnReplayID))
        {
            // Picks the next tower file for the second-to-last scene; other files replay their
            // current file. In trial mode, Oil and Archers push a nag screen and return before any
            // state change.
            switch (this.sCurrentFile)
            {
                case "Grips":
                    GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].sNextFile = "01_autopteron_tower";
                    break;
                case "Autopterons":
                    GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].sNextFile = "02_oil_tower";
                    break;
                case "Oil":
                    if (GamePacket.IsTrialMode())
                    {
                        GameSceneManager.AddScene(SceneType.NAG_SCREEN, "");
                        return;
                    }
                    GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].sNextFile = "03_bird_tower";
                    break;
                case "Birds":
                    GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].sNextFile = "04_knife_tower";
                    break;
                case "Knives":
                    GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].sNextFile = "05_archer_tower";
                    break;
                case "Archers":
                    if (GamePacket.IsTrialMode())
                    {
                        GameSceneManager.AddScene(SceneType.NAG_SCREEN, "");
                        return;
                    }
                    break;
                default:
                    GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].sNextFile = GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].sCurrentFile;
                    break;
            }

            // This scene finishes and the second-to-last scene fades out toward LEVEL.
            State = SceneState.FINISHED;
            NextScene = SceneType._NOTHING;
            GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].State = SceneState.FADING_OUT;
            GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].NextScene = SceneType.LEVEL;
        }

        // Decremented every update, so after posting, quit inputs stay ignored for 10 updates.
        iQuitCounter--;
        if (iQuitCounter <= 0)
        {
            // Escape, B, Start, the X button or the quit button finish this scene and fade the
            // second-to-last scene to the menu.
            if (GameInput.Clicked(ref GameInput.bhKeyboard[(int)GameKeyboardButtons.ESCAPE]) ||
                GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.B]) ||
                GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.START]) ||
                gbmX.Clicked(iBtnX) ||
                gbmOptions.Clicked(iBtnQuitID))
            {
                State = SceneState.FINISHED;
                NextScene = SceneType._NOTHING;
                GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].State = SceneState.FADING_OUT;
                GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].NextScene = SceneType.MENU;
            }
        }

        if (iBtnPostID != -1)
        {
            if (gbmOptions.Clicked(iBtnPostID))
            {
                // Hides this results screen and pushes a score submission scene, then blocks the
                // quit inputs for 10 updates.
                this.bVisible = false;
                GameSceneManager.AddScene(SceneType.SUBMIT_SCORE, "");
                iQuitCounter = 10;
            }
        }

        // Only cells that hold icons are updated; the break stops the row at iTreasureCount.
        for (int i = 0; i < iTreasureHeight; i++)
        {
            for (int j = 0; j < iTreasureWidth; j++)
            {
                if (i * iTreasureWidth + j >= iTreasureCount)
                {
                    break;
                }
                GameSprite.Update(ref gsTreasure[j, i]);
            }
        }

        gsBackground.v2Scale.fX += (1f - gsBackground.v2Scale.fX) * 0.1f;
        gsBackground.v2Scale.fY += (1f - gsBackground.v2Scale.fY) * 0.1f;
        gsBackground.clr.fA += (255 - gsBackground.clr.fA) * 0.1f;

        // Title fades in at 2.5% of the gap per update and the counters at 2%, so both trail the
        // panel's 10%.
        fTitleAlpha += (255 - fTitleAlpha) * 0.025f;
        fScoreAlphas += (255 - fScoreAlphas) * 0.02f;
        base.InternalUpdate();
    }

    protected override void InternalDraw(bool bTop)
    {
        GameSprite.BeginDraw(fBaseDepth);
        GameSprite.Draw(ref gsBackground, true, 1f);

        for (int i = 0; i < iAchievementCount; i++)
        {
            GameSprite.Draw(ref gsAchievement[i], true, 1f);
        }

        for (int i = 0; i < iTreasureHeight; i++)
        {
            for (int j = 0; j < iTreasureWidth; j++)
            {
                if (i * iTreasureWidth + j >= iTreasureCount)
                {
                    break;
                }
                GameSprite.Draw(ref gsTreasure[j, i], true, 1f);
            }
        }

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
        GameSprite.BeginDraw(fBaseDepth);
        text.Draw(sStats, iFntTondu48ID, v2TitlePosition, GameTextAlignment.CENTER, fBaseDepth,  0.01f, new GameColor(255, 255, 255, (int)fTitleAlpha), bTop, 10);
        // The n0 format adds group separators and rounds to no decimals, so 12345.6 shows as
        // 12,346.
        text.Draw(string.Format("{0:n0}", fTempScore), iFntTondu30ID, v2ScorePosition, GameTextAlignment.CENTER, fBaseDepth, 0.01f,  new GameColor(0, 0, 0, (int)fScoreAlphas), bTop, 5);
        // Feet come from the eased height's whole part, inches from the final height's fractional
        // part times 12, floored: a final height of 12.75 reads 12' 9" once the counter settles.
        text.Draw(string.Format("{0:n0}", (int)fTempHeight) + "' " + System.Math.Floor((LevelStats.fHeight - (int)LevelStats.fHeight) * 12) + "\"", iFntTondu30ID, v2HeightPosition, GameTextAlignment.CENTER, fBaseDepth, 0.01f, new GameColor(0, 0, 0, (int)fScoreAlphas), bTop, 5);
        GameSprite.EndDraw();

        gbmOptions.PostDraw(bTop, fBaseDepth);
        base.PostDraw(bTop);
    }

    public override void CleanUp()
    {
        GameSprite.CleanUp(ref gsBackground);
        
        gbmOptions.CleanUp();

        // Releases only the cells that were filled, matching the loops in InternalInitialize.
        for (int i = 0; i < iTreasureHeight; i++)
        {
            for (int j = 0; j < iTreasureWidth; j++)
            {
                if (i * iTreasureWidth + j >= iTreasureCount)
                {
                    break;
                }
                GameSprite.CleanUp(ref gsTreasure[j, i]);
            }
        }

        for (int i = 0; i < iAchievementCount; i++)
        {
            GameSprite.CleanUp(ref gsAchievement[i]);
        }

        if (gbmX != null)
        {
            gbmX.CleanUp();
        }

        base.CleanUp();
    }
}
