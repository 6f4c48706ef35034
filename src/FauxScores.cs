using System;

/// <summary>
/// Sample high score table of six hard-coded entries. Choosing an entry loads that entry's ghost
/// run and starts a race against it.
/// </summary>
internal class FauxScores : GameScene
{
    private const Int32 MAX_ENTRIES = 6;
    /// <summary>
    /// Rows and their buttons are spaced 45 units apart. Buttons sit 10 units lower than the text
    /// rows (-105 against -115).
    /// </summary>
    private const Single SCORE_SPACING = 45;

    private const Single NUMBER_HORZ_OFFSET = -180;
    private const Single NAME_HORZ_OFFSET = -135;
    private const Single SCORE_HORZ_OFFSET = 40;
    private const Single BUTTON_HORZ_OFFSET = 160;

    private const Single SCORE_CHART_VERT_OFFSET = -115;
    private const Single BUTTON_VERT_OFFSET = -105;

    private GameSprite gsBackground;

    private GameText text;
    private Int32 iFntTitleID;
    private Int32 iFntEntryID;

    private GameVector v2TitlePosition;

    // Score chart text positions
    private GameVector[] v2EntryNumberPosition;
    private GameVector[] v2EntryNamePosition;
    private GameVector[] v2EntryScorePosition;

    private String sTitle;

    private String[] sNumber;
    private String[] sName;
    private String[] sScore;

    private String sMessage;

    private HighScoreState highScoreState;

    private GameButtonManager gbmDownload;
    private Int32[] iBtnDownloadID;
    private Int32 iBtnNextID;
    private Int32 iBtnPrevID;

    private Int32 iListPosition;
    private Int32 iScoreCount;

    private float fTitleAlpha;

    private GameButtonManager gbmX;
    private int iBtnX;

    public FauxScores()
        : base()
    {
    }

    protected override void InternalInitialize()
    {
        // Reset the state of the scene as part
        // of its initialization
        if (bInitialized)
        {
            // Create a semi-transparent background window for the high scores window using a sprite
            gsBackground.v2Position = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2);
            gsBackground.v2Scale = new GameVector(0.97f, 0.97f);
            gsBackground.clr.fA = 64;

            // gbmDownload is rebuilt below on every initialization, so the old one is released
            // here. This assumes a previous initialization always created it.
            gbmDownload.CleanUp();
            gbmDownload = null;

            if (gbmX != null)
            {
                gbmX.CleanUp();
                gbmX = null;
            }
        }
        // Initialize any assets loaded by the scene that
        // are re-used for the lifetime of the scene
        else
        {
            // Create a semi-transparent background window for the high scores window using a sprite
            gsBackground = new GameSprite("options", 1);
            gsBackground.v2Position = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2);
            GameSprite.SetOrigin(ref gsBackground, gsBackground.fWidth / 2, gsBackground.fHeight / 2);
            gsBackground.fDepth = 0f;
            gsBackground.v2Scale = new GameVector(0.97f, 0.97f);
            gsBackground.clr.fA = 64;


            // Allocate a text object for loading
            // and rendering fonts and text
            text = new GameText();
            iFntTitleID = text.LoadFont("tondu", 30);
            iFntEntryID = text.LoadFont("arial", 14);

            // Parse the string reference
            GameLocalization.GetString(GameString.HIGH_SCORES_TITLE, out sTitle);

            // Create the score chart arrays
            sName = new String[MAX_ENTRIES];
            sNumber = new String[MAX_ENTRIES];
            sScore = new String[MAX_ENTRIES];

            for (int i = 0; i < MAX_ENTRIES; i++)
            {
                // Rank labels "1" to "6" are set only on first initialization. The Prev and Next
                // handlers blank them, and they are not restored.
                sNumber[i] = string.Empty + (i + 1);
            }

            // Retrieve the connecting message
            GameLocalization.GetString(GameString.HIGH_SCORES_WAIT, out sMessage);
        }

        // Add the return button
        gbmX = new GameButtonManager("button_down", "button_up", string.Empty,
    "tondu", 20, ButtonLayout._NOTHING, 0.1f);

        // Places the close button 7 units inside the background's top-right corner, using the
        // unscaled sprite size.
        iBtnX = gbmX.AddButton("btn_x", new GameVector(gsBackground.v2Position.fX + gsBackground.fWidth / 2 - 7, gsBackground.v2Position.fY - gsBackground.fHeight / 2 + 7));

        // Create a Button Manager to handle menu button presentation
        // and state manipulation
        this.gbmDownload = new GameButtonManager("button_down", "button_up", "browse",
            "tondu", 20, ButtonLayout.VERTICAL, 0.02f);

        // Create the buttons one up to MAX_ENTRIES
        iBtnDownloadID = new Int32[MAX_ENTRIES];

        // The download buttons are the first six buttons added, so their IDs equal the indices 0
        // to 5 used by Clicked(i) and Button[i] later.
        for (int i = 0; i < MAX_ENTRIES; i++)
        {
            iBtnDownloadID[i] = gbmDownload.AddButton("btn_right",
                new GameVector(GameScreen.Width / 2 + BUTTON_HORZ_OFFSET, GameScreen.Height / 2 +
                    BUTTON_VERT_OFFSET + i * SCORE_SPACING));
        }
        iBtnPrevID = gbmDownload.AddButton("btn_style", new GameVector(GameScreen.Width / 2 - 75, GameScreen.Height / 2 + 185), GameString.BTN_PREVIOUS);
        iBtnNextID = gbmDownload.AddButton("btn_style", new GameVector(GameScreen.Width / 2 + 75, GameScreen.Height / 2 + 185), GameString.BTN_NEXT);

        // Create the score chart positions.  Center the title position
        v2TitlePosition = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2 - 220);

        // The Score positions are based off of the maximum possible number of scores
        v2EntryNumberPosition = new GameVector[MAX_ENTRIES];
        for (int i = 0; i < MAX_ENTRIES; i++)
        {
            v2EntryNumberPosition[i] = new GameVector(GameScreen.Width / 2 + NUMBER_HORZ_OFFSET,
                GameScreen.Height / 2 + SCORE_CHART_VERT_OFFSET + i * SCORE_SPACING);
        }

        v2EntryNamePosition = new GameVector[MAX_ENTRIES];
        for (int i = 0; i < MAX_ENTRIES; i++)
        {
            v2EntryNamePosition[i] = new GameVector(GameScreen.Width / 2 + NAME_HORZ_OFFSET,
                GameScreen.Height / 2 + SCORE_CHART_VERT_OFFSET + i * SCORE_SPACING);
        }

        v2EntryScorePosition = new GameVector[MAX_ENTRIES];
        for (int i = 0; i < MAX_ENTRIES; i++)
        {
            v2EntryScorePosition[i] = new GameVector(GameScreen.Width / 2 + SCORE_HORZ_OFFSET,
                GameScreen.Height / 2 + SCORE_CHART_VERT_OFFSET + i * SCORE_SPACING);
        }

        // The names and scores are rewritten on every initialization, restoring any entries
        // blanked by paging.
        sName[0] = "AAA";
        sName[1] = "BBB";
        sName[2] = "CCC";
        sName[3] = "DDD";
        sName[4] = "EEE";
        sName[5] = "FFF";

        sScore[0] = "600,000";
        sScore[1] = "500,000";
        sScore[2] = "400,000";
        sScore[3] = "300,000";
        sScore[4] = "200,000";
        sScore[5] = "100,000";

        // Only PRESENTING draws the table rows. WAITING and ALERTING show the connecting message
        // instead.
        highScoreState = HighScoreState.PRESENTING;


        // Invoke the base method
        base.InternalInitialize();
    }

    protected override void InternalUpdate()
    {
        // Update the background sprite
        GameSprite.Update(ref gsBackground);

        // Update the x button
        if (gbmX != null)
        {
            gbmX.Update(true);
        }

        // Update the button manager
        gbmDownload.Update(State == SceneState.FADING_OUT ? false : true);

        // Update the high scores functionality
        if (highScoreState == HighScoreState.PRESENTING)
        {
            // Update the previous button
            if (iListPosition != 0)
            {
                this.gbmDownload.Button[iBtnPrevID].Enable();
            }

            // Update the next button
            if (iScoreCount > iListPosition * MAX_ENTRIES + MAX_ENTRIES)
            {
                this.gbmDownload.Button[iBtnNextID].Enable();
            }

        }
        // Disable all of the switch buttons when not presenting scores
        else
        {
            this.gbmDownload.Button[iBtnPrevID].Disable(false);
            this.gbmDownload.Button[iBtnNextID].Disable(false);
        }

        // Check for each score down load buttons
        for (Int32 i = 0; i < MAX_ENTRIES; i++)
        {
            // Scene[0] is treated as the level that runs the race and Scene[1] as the menu parent
            // beneath this scene.
            if (this.gbmDownload.Clicked(i))
            {
                // Update the score
                LevelStats.fScoreToBeat = (float)Convert.ToDouble(sScore[i].Replace(",", string.Empty));

                // open up the level and load the ghost of this user
                string sGhostFile = string.Empty;
                // The path adds the strings "0" and i, so entry 3 reads
                // "Assets/Resources/GhostRaces/03.txt". A missing file throws here.
                System.IO.StreamReader Reader = new System.IO.StreamReader(
                    "Assets/Resources/GhostRaces/" + 0 + i + ".txt");
                // Only the first line of the file is used. It is prefixed with "RUN+" to form the
                // level file name.
                sGhostFile = Reader.ReadLine();
                Reader.Close();

                // Add a new level
                GameSceneManager.Scene[0].sNextFile = "RUN+" + sGhostFile;
                GameSceneManager.Scene[0].State = SceneState.FADING_OUT;
                GameSceneManager.Scene[0].NextScene = SceneType.LEVEL;

                // Send the message to the parent scenes to kill themselves
                GameSceneManager.Scene[1].State = SceneState.FINISHED;
                GameSceneManager.Scene[1].NextScene = SceneType._NOTHING;

                State = SceneState.FINISHED;
                NextScene = SceneType._NOTHING;
            }
        }

        // Update the previous screen of scores
        if (this.gbmDownload.Clicked(iBtnPrevID))
        {
            // Clear the button
            this.gbmDownload.Reset();

            // Decrement the list position
            if (iListPosition > 0)
            {
                iListPosition--;
            }

            for (int i = 0; i < sName.Length; i++)
            {
                sName[i] = string.Empty;
            }

            for (int i = 0; i < sScore.Length; i++)
            {
                sScore[i] = string.Empty;
            }

            for (int i = 0; i < sNumber.Length; i++)
            {
                sNumber[i] = string.Empty;
            }

            // Reset the buttons
            for (int i = 0; i < MAX_ENTRIES; i++)
            {
                this.gbmDownload.Button[i].Disable(false);
                this.gbmDownload.Button[i].sprite.bVisible = false;
            }

            // Reset the search mode
            highScoreState = HighScoreState.WAITING;
        }

        // Update the next screen of scores
        if (this.gbmDownload.Clicked(iBtnNextID))
        {
            // Clear the button
            this.gbmDownload.Reset();

            // Increment the list position
            iListPosition++;

            for (int i = 0; i < sName.Length; i++)
            {
                sName[i] = string.Empty;
            }

            for (int i = 0; i < sScore.Length; i++)
            {
                sScore[i] = string.Empty;
            }

            for (int i = 0; i < sNumber.Length; i++)
            {
                sNumber[i] = string.Empty;
            }

            // Reset the buttons
            for (int i = 0; i < MAX_ENTRIES; i++)
            {
                this.gbmDownload.Button[i].Disable(false);
                this.gbmDownload.Button[i].sprite.bVisible = false;
            }

            // Reset the search mode
            highScoreState = HighScoreState.WAITING;
        }

        // Interpolate the sprite toward the
        // correct dimensions
        gsBackground.v2Scale.fX += (1f - gsBackground.v2Scale.fX) * 0.1f;
        gsBackground.v2Scale.fY += (1f - gsBackground.v2Scale.fY) * 0.1f;
        gsBackground.clr.fA += (255 - gsBackground.clr.fA) * 0.1f;

        // Interpolate the elements
        fTitleAlpha += (255 - fTitleAlpha) * 0.025f;

        // If the user has returned
        if (GameInput.Clicked(ref GameInput.bhKeyboard[(int)GameKeyboardButtons.ESCAPE]) ||
            GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.BACK]) ||
            GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.B]) ||
            gbmX.Clicked(iBtnX))
        {
            // The scene just below this one is made visible and re-initialized, matching the way
            // Extras hid itself before adding this scene.
            GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].bVisible = true;
            GameSceneManager.Scene[GameSceneManager.Scene.Count - 2].Initialize(SceneType._NOTHING, string.Empty);

            // Finish this scene
            State = SceneState.FINISHED;
        }

        // Invoke the base method
        base.InternalUpdate();
    }

    protected override void InternalDraw(Boolean bTop)
    {
        GameSprite.BeginDraw(fBaseDepth);

        // Draw the background sprite
        GameSprite.Draw(ref gsBackground);

        // End the sprite drawing
        GameSprite.EndDraw();

        // Draw the button manager
        gbmDownload.Draw(bTop, fBaseDepth);

        // Draw the x
        if (gbmX != null)
        {
            gbmX.Draw(bTop, fBaseDepth);
        }

        // Invoke the base method
        base.InternalDraw(bTop);
    }

    // Overrides the GameScene.PostDraw() method and is 
    // required to draw any text after the primary
    // GameScene.InternalDraw() call
    public override void PostDraw(Boolean bTop)
    {
        GameSprite.BeginDraw(fBaseDepth);

        // Draw the scene title
        text.Draw(sTitle, iFntTitleID, v2TitlePosition, GameTextAlignment.CENTER, fBaseDepth, 0.01f, new GameColor(255, 255, 255, (int)fTitleAlpha), bTop, 10);

        switch (highScoreState)
        {
            case (HighScoreState.WAITING):
            case (HighScoreState.ALERTING):
                {
                    // While waiting, only the message is drawn, at the first row's number
                    // position.
                    text.Draw(sMessage, iFntEntryID, v2EntryNumberPosition[0],
                        GameTextAlignment.LEFT, fBaseDepth, 0.01f, new GameColor(0, 0, 0, (int)fTitleAlpha), bTop, 0);
                    break;
                }
            case (HighScoreState.PRESENTING):
                {
                    for (int i = 0; i < MAX_ENTRIES; i++)
                    {
                        // Each row takes its alpha from its button sprite, so a hidden or fading
                        // button fades its row with it.
                        text.Draw(sNumber[i], iFntEntryID, v2EntryNumberPosition[i],
                            GameTextAlignment.LEFT, fBaseDepth, 0.01f, new GameColor(0, 0, 0, (int)this.gbmDownload.Button[i].sprite.clr.fA), bTop, 0);

                        text.Draw(sName[i], iFntEntryID, v2EntryNamePosition[i],
                            GameTextAlignment.LEFT, fBaseDepth, 0.01f, new GameColor(0, 0, 0, (int)this.gbmDownload.Button[i].sprite.clr.fA), bTop, 0);

                        text.Draw(sScore[i], iFntEntryID, v2EntryScorePosition[i],
                            GameTextAlignment.LEFT, fBaseDepth, 0.01f, new GameColor(0, 0, 0, (int)this.gbmDownload.Button[i].sprite.clr.fA), bTop, 0);
                    }
                    break;
                }
        }

        GameSprite.EndDraw();

        // Draw the button manager
        gbmDownload.PostDraw(bTop, fBaseDepth);

        // Invoke the base method
        base.PostDraw(bTop);
    }

    public override void CleanUp()
    {
        // Clean up the background sprite
        GameSprite.CleanUp(ref gsBackground);

        gbmDownload.CleanUp();

        if (gbmX != null)
        {
            gbmX.CleanUp();
        }

        // Invoke the base method
        base.CleanUp();
    }
}
