/*
 * Runs the main climbing gameplay scene. On first initialization it turns the scene's file
 * argument into either a decoded ghost run or a training tower's list of XML tiles, builds the
 * player, tower and every manager into the shared levelPacket, and puts the player on the first
 * grip. Each update runs the buttons, player, camera, tower and managers in a fixed order,
 * collects treasure, works out height and a lagging on-screen score, and awards achievements.
 * Drawing puts the sky, tower and managers first and the score, height and buttons last in
 * PostDraw. Initializing again only rebuilds the buttons and resizes the sky.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/*
 * Level.cs
 * Purpose: Main gameplay scene
 * */

class Level : GameScene
{
    const bool CLOUDS = false;
    const bool ZODIAC = false;
    /// <summary>
    /// Holds the player, tower, ghost data and every manager. It is passed by ref into their Update
    /// and load calls so that changes they make, such as Tower filling in grips, are seen here.
    /// </summary>
    LevelPacket levelPacket;
    GameSprite gsBackground;
    GameButtonManager gbmPause, gbmActions;
    int iBtnAction, iBtnPause;
    /// <summary>
    /// v2Target is the camera target while climbing; its Y only ever gets smaller, so the camera
    /// follows the player up and never back down.
    /// </summary>
    GameVector v2InitialDistance, v2Target;
    GameText text;
    int iFntTondu30ID, iFntTondu20ID;
    GameVector v2ScorePosition;
    /// <summary>
    /// The score shown on screen, which walks toward LevelStats.fScore a step at a time instead of
    /// jumping to it.
    /// </summary>
    float fScore;
    /// <summary>
    /// The number of frames left before pause input is read again; it is set to 10 each time a
    /// pause scene is pushed.
    /// </summary>
    int iPauseCounter;
    /// <summary>
    /// Makes the training pop-up check run only on the first update of this scene.
    /// </summary>
    bool bShowedPopUp;

    GameSprite[] gsZodiac;

    /// <summary>
    /// The camera's Y offset after the first camera update, which gives a height of zero at the
    /// start.
    /// </summary>
    bool bGotStartingHeight;
    float fStartingHeight;

    bool bIsTrialMode;

    protected override void InternalInitialize()
    {
        // Initializing again keeps the level state and only rebuilds the two button managers and
        // re-lays out the sky, so that anything tied to GameScreen edges uses the current screen
        // size.
        if (bInitialized)
        {
            gbmPause.CleanUp();
            gbmActions.CleanUp();
            gbmActions = null;
            gbmPause = null;
            
            gbmActions = new GameButtonManager("button_down", "button_up", "", "tondu", 20, ButtonLayout._NOTHING, 0.09f);
            gbmPause = new GameButtonManager("button_down", "button_up", "", "tondu", 20, ButtonLayout._NOTHING, 0.09f);

            iBtnAction = gbmActions.AddButton("btn_style", new GameVector(GameScreen.Left + 96, GameScreen.Bottom - 64), GameString.BTN_ACTION, GamePadButtons.X, GameKeyboardButtons.SPACE, 0.5f);
            iBtnPause = gbmPause.AddButton("btn_style", new GameVector(GameScreen.Right - 96, GameScreen.Top + 60), GameString.BTN_PAUSE, GamePadButtons.B, GameKeyboardButtons.ESCAPE, 0.5f);

            // fR is the distance from the bottom centre of the screen to a top corner,
            // sqrt((W/2)^2 + H^2); at 1280x720 that is sqrt(640^2 + 720^2) ≈ 963.
            float fR = (float)Math.Sqrt(Math.Pow(GameScreen.Width / 2f, 2) + Math.Pow(GameScreen.Height, 2));
            //Background sky
            gsBackground.fDepth = 0.0f;
            gsBackground.v2Position.fX = GameScreen.Width / 2f;
            gsBackground.v2Position.fY = GameScreen.Height;
            GameSprite.SetOrigin(ref gsBackground, gsBackground.fWidth / 2, gsBackground.fHeight / 2);
            // The sky is centred on the bottom centre and scaled so that its width equals 2*fR. As
            // it turns around that point it keeps reaching both top corners; a 512-wide sprite at
            // 1280x720 gets a scale of about 3.76.
            float fScale = fR * 2 / gsBackground.fWidth;
            gsBackground.v2Scale = new GameVector(fScale, fScale);
        }
        else
        {
            //Play gameplay music
            GameMusic.Play("gypsy_game");

            // Posting is allowed by default and turned off below only for training towers.
            LevelStats.bCanPost = true;
            //Loads towers from files
            if (sCurrentFile != null)
            {
                bool bIsThisGhostRun = false;

                //Tries to detect a GhostRun and load it
                if (sCurrentFile.Length >= 4 && sCurrentFile.Substring(0, 4) == "RUN+")
                {
                    levelPacket.type = TowerType.GHOST_RUN;
                    bIsThisGhostRun = true;
                    levelPacket.grRun = new GhostRun();
                    levelPacket.grRun.info = new List<GhostPlayerInfo>();
                    levelPacket.grRun.sTower = new List<string>();

                    // A ghost string after the "RUN+" prefix reads: count n, n tower names, count
                    // m, then m records of PosX, PosY, VelX, VelY, time, state, flip. Every field
                    // ends in a comma, the last one included. For example
                    // "1,A,1,10,20,0,0,0.5,2,1," gives tower "A" and one record at (10,20), time
                    // 0.5, state 2, flip true.
                    sCurrentFile = sCurrentFile.Replace("RUN+", "");
                    int i = 0;
                    string sBuff = "";
                    // Each loop gathers characters up to the next comma. If a field has no closing
                    // comma, Substring runs past the end and throws ArgumentOutOfRangeException.
                    while (sCurrentFile.Substring(i, 1) != ",")
                    {
                        sBuff += sCurrentFile.Substring(i, 1);
                        i++;
                    }
                    int n = Convert.ToInt16(sBuff);
                    sBuff = "";
                    i++;
                    for (int j = 0; j < n; j++)
                    {
                        while (sCurrentFile.Substring(i, 1) != ",")
                        {
                            sBuff += sCurrentFile.Substring(i, 1);
                            i++;
                        }
                        levelPacket.grRun.sTower.Add(sBuff);
                        sBuff = "";
                        i++;
                    }
                    while (sCurrentFile.Substring(i, 1) != ",")
                    {
                        sBuff += sCurrentFile.Substring(i, 1);
                        i++;
                    }
                    int m = Convert.ToInt16(sBuff);
                    sBuff = "";
                    i++;
                    // GhostPlayerInfo must be a struct, since this local is used without new once
                    // all its fields are set. Each Add stores a copy, so reusing one local across
                    // records is fine.
                    GhostPlayerInfo info;
                    for (int j = 0; j < m; j++)
                    {
                        while (sCurrentFile.Substring(i, 1) != ",")
                        {
                            sBuff += sCurrentFile.Substring(i, 1);
                            i++;
                        }
                        info.PosX = (float)Convert.ToDouble(sBuff);
                        sBuff = "";
                        i++;
                        while (sCurrentFile.Substring(i, 1) != ",")
                        {
                            sBuff += sCurrentFile.Substring(i, 1);
                            i++;
                        }
                        info.PosY = (float)Convert.ToDouble(sBuff);
                        sBuff = "";
                        i++;
                        while (sCurrentFile.Substring(i, 1) != ",")
                        {
                            sBuff += sCurrentFile.Substring(i, 1);
                            i++;
                        }
                        info.VelX = Convert.ToInt16(sBuff);
                        sBuff = "";
                        i++;
                        while (sCurrentFile.Substring(i, 1) != ",")
                        {
                            sBuff += sCurrentFile.Substring(i, 1);
                            i++;
                        }
                        info.VelY = (float)Convert.ToDouble(sBuff);
                        sBuff = "";
                        i++;
                        while (sCurrentFile.Substring(i, 1) != ",")
                        {
                            sBuff += sCurrentFile.Substring(i, 1);
                            i++;
                        }
                        info.time = (float)Convert.ToDouble(sBuff);
                        sBuff = "";
                        i++;
                        while (sCurrentFile.Substring(i, 1) != ",")
                        {
                            sBuff += sCurrentFile.Substring(i, 1);
                            i++;
                        }
                        info.state = (PlayerState)Convert.ToInt16(sBuff);
                        sBuff = "";
                        i++;
                        while (sCurrentFile.Substring(i, 1) != ",")
                        {
                            sBuff += sCurrentFile.Substring(i, 1);
                            i++;
                        }
                        // flip is stored as an integer; any value other than zero reads as true.
                        info.flip = Convert.ToBoolean(Convert.ToInt16(sBuff));
                        sBuff = "";
                        i++;
                        levelPacket.grRun.info.Add(info);
                    }
                    // Puts back the prefix that was taken off before parsing.
                    sCurrentFile = "RUN+" + sCurrentFile;
                }

                // Any other non-empty name is a training tower XML file under Towers/. A null or
                // empty name leaves levelPacket.type as it was.
                if (!bIsThisGhostRun && sCurrentFile != string.Empty)
                {
                    LevelStats.bCanPost = false;
                    levelPacket.type = TowerType.TRAINING;
                    levelPacket.sTrainingTiles = new List<string>();
                    levelPacket.iCurrentTrainingTile = 0;
                    System.Xml.XmlReader reader = null;
                    GameFileIO.OpenXML("Towers/", sCurrentFile, out reader);
                    // The first Read puts the reader on the first node. The loop then visits every
                    // node, acting only on those with attributes: a Tower node sets the tower
                    // name, and each File node adds a tile name in document order.
                    reader.Read();
                    while (!reader.EOF)
                    {
                        if (reader.AttributeCount != 0)
                        {
                            switch (reader.Name)
                            {
                                case "Tower": levelPacket.sTrainingTowerName = reader.GetAttribute("Name"); break;
                                case "File": levelPacket.sTrainingTiles.Add(reader.GetAttribute("Name")); break;
                            }
                        }
                        reader.Read();
                    }
                    reader.Close();
                    reader = null;
                }
            }
            // The cause of death stays FELL unless something changes it during play.
            LevelStats.killedHow = KilledHow.FELL;

            gbmActions = new GameButtonManager("button_down", "button_up", "", "tondu", 20, ButtonLayout._NOTHING, 0.09f);
            gbmPause = new GameButtonManager("button_down", "button_up", "", "tondu", 20, ButtonLayout._NOTHING, 0.09f);
            
            iBtnAction = gbmActions.AddButton("btn_style", new GameVector(GameScreen.Left + 96, GameScreen.Bottom - 64), GameString.BTN_ACTION, GamePadButtons.X, GameKeyboardButtons.SPACE, 0.5f);
            iBtnPause = gbmPause.AddButton("btn_style", new GameVector(GameScreen.Right - 96, GameScreen.Top + 60), GameString.BTN_PAUSE, GamePadButtons.B, GameKeyboardButtons.ESCAPE, 0.5f);
            levelPacket.grBuild = new GhostRun();
            levelPacket.grBuild.info = new List<GhostPlayerInfo>();
            levelPacket.grBuild.sTower = new List<string>();
            // The player is made at (0,0) and moved to the first grip once the tiles have loaded.
            levelPacket.player = new Player(false, 0, 0);
            if (levelPacket.grRun != null)
            {
                // The ghost starts at the first recorded position, so a ghost run needs at least
                // one record; with m = 0, info[0] throws.
                levelPacket.ghost = new Player(true, levelPacket.grRun.info[0].PosX, levelPacket.grRun.info[0].PosY);
            }
            NextScene = SceneType.LEVEL;

            sNextFile = ""; //Prevent problems with IOExceptions

            float fR = (float)Math.Sqrt(Math.Pow(GameScreen.Width / 2f, 2) + Math.Pow(GameScreen.Height, 2));
            //Background sky
            gsBackground = new GameSprite("sky_small", 1);
            gsBackground.fDepth = 0.0f;
            gsBackground.v2Position.fX = GameScreen.Width / 2f;
            gsBackground.v2Position.fY = GameScreen.Height;
            GameSprite.SetOrigin(ref gsBackground, gsBackground.fWidth / 2, gsBackground.fHeight / 2);
            float fScale = fR * 2 / gsBackground.fWidth;
            gsBackground.v2Scale = new GameVector(fScale, fScale);

            //Initializes
            levelPacket.treasures = new TreasureManager();
            levelPacket.grips = new GripManager();
            levelPacket.birds = new BirdManager();
            levelPacket.whip = new Whip();
            levelPacket.oil = new OilGuardManager();
            levelPacket.knives = new KnifeTrapManager();
            levelPacket.autopterons = new AutopteronManager();
            levelPacket.archers = new ArcherTrapManager();
            levelPacket.collapsibles = new CollapsibleGripManager();
            levelPacket.alerts = new GameAlertManager();
            levelPacket.tower = new Tower(ref levelPacket);
            // LoadTowerTile runs twice before play starts: first with null, then in the switch
            // either with the first training tile or with null again.
            levelPacket.tower.LoadTowerTile(ref levelPacket, null);

            switch (levelPacket.type)
            {
                case TowerType.TRAINING:
                    levelPacket.tower.LoadTowerTile(ref levelPacket, levelPacket.sTrainingTiles[levelPacket.iCurrentTrainingTile]);
                    // Moving the index on to 1 lets later tile loads carry on through the training
                    // list.
                    levelPacket.iCurrentTrainingTile++;
                    break;

                default:
                    levelPacket.tower.LoadTowerTile(ref levelPacket, null);
                    break;
            }

            // Needs the tile loads above to have filled grips.grip; otherwise index 0 throws.
            levelPacket.player.v2Position.fX = levelPacket.grips.grip[0].v2Position.fX;
            levelPacket.player.v2Position.fY = levelPacket.grips.grip[0].v2Position.fY;

            v2InitialDistance = new GameVector(GameScreen.Width, GameScreen.Height);

            LevelStats.fScore = 0;
            fScore = 0;
            LevelStats.bLevelAchievements = new bool[GameAchievement.ACHIEVEMENT_COUNT];
            for (int i = 0; i < 12; i++)
            {
                LevelStats.bLevelAchievements[i] = false;
            }

            v2Target = new GameVector(levelPacket.player.v2Position.fX, levelPacket.player.v2Position.fY);

            GameCamera.Initialize(new GameVector(GameScreen.Width / 2, GameScreen.Height / 2));
            GameCamera.SetTarget(v2Target);
            // Snapping means the first frame starts on the player rather than panning from the
            // screen centre.
            GameCamera.SnapToTarget();

            text = new GameText();
            iFntTondu30ID = text.LoadFont("tondu", 30);
            iFntTondu20ID = text.LoadFont("tondu", 20);
            v2ScorePosition = new GameVector(GameScreen.Left + 30, GameScreen.Top + 20);
        }

        // Reset on both paths so that pause input is read on the first update after each
        // initialization.
        iPauseCounter = 0;

        base.InternalInitialize();
    }

    protected override void InternalUpdate()
    {
        // The pause button stays active unless the scene is fading out.
        gbmPause.Update(State != SceneState.FADING_OUT);
        // The action button is active only while a bird flock or knife trap is in play. The same
        // condition decides whether a click starts swording and whether the button is drawn.
        gbmActions.Update(levelPacket.birds.state != FlockState._NOTHING || levelPacket.knives.state != KnifeTrapManagerState.IDLE);
        if ((levelPacket.birds.state != FlockState._NOTHING || levelPacket.knives.state != KnifeTrapManagerState.IDLE) && gbmActions.Clicked(iBtnAction))
        {
            levelPacket.player.StartSwording(ref levelPacket);
        }
        LevelStats.iLevelTreasureStats = levelPacket.treasures.iLevelTreasureStats;

        levelPacket.player.Update(ref levelPacket, false);
        levelPacket.whip.Update(ref levelPacket);

        //Camera focuses on top of character
        v2Target.fX = levelPacket.player.v2Position.fX;
        // The target Y only moves to a smaller player Y, so falling doesn't pull the camera down.
        if (v2Target.fY > levelPacket.player.v2Position.fY)
            v2Target.fY = levelPacket.player.v2Position.fY;
        if (levelPacket.player.state != PlayerState.WINNING && levelPacket.player.state != PlayerState.KISSING)
        {
            GameCamera.SetTarget(v2Target);
        }
        else
        {
            // When the player is winning or kissing, the camera aims at the tile in column 0 and
            // the last row of the last room, 512 units up from it.
            int i = levelPacket.tower.room.Count - 1;
            int iOutWidth = 0;
            int iOutHeight = levelPacket.tower.room[i].iHeight - 1;
            GameVector v2Pos = new GameVector(levelPacket.tower.room[i].tile[iOutWidth, iOutHeight].v2Position.fX, levelPacket.tower.room[i].tile[iOutWidth, iOutHeight].v2Position.fY - 512);
            GameCamera.SetTarget(v2Pos);
        }
        GameCamera.Update();

        // The baseline is taken after the first GameCamera.Update, so height is measured from
        // where the camera settled.
        if (!bGotStartingHeight)
        {
            fStartingHeight = GameCamera.v2Offset.fY;
            bGotStartingHeight = true;
        }

        levelPacket.tower.Update(ref levelPacket);

        // Height is the camera's Y movement divided by 18. A move of 1800 units gives 100, and the
        // 1000 check below needs 18000 units.
        LevelStats.fHeight = Math.Abs(GameCamera.v2Offset.fY - fStartingHeight) / 18;
        if (LevelStats.fHeight > GameDataManager.Data.fBestHeight)
        {
            GameDataManager.Data.fBestHeight = LevelStats.fHeight;
        }

        if (LevelStats.fHeight > 1000)
        {
            GameAchievement.Award(AchievementType.UNTO_THE_LADDER);
        }

        levelPacket.birds.Update(ref levelPacket);
        levelPacket.knives.Update(ref levelPacket);
        levelPacket.autopterons.Update(ref levelPacket);
        levelPacket.archers.Update(ref levelPacket);
        levelPacket.collapsibles.Update(ref levelPacket);
        if (levelPacket.fireworks != null)
        {
            levelPacket.fireworks.Update();
        }
        if (levelPacket.grRun != null)
        {
            levelPacket.ghost.Update(ref levelPacket, false);
        }

        // The sky turns with the camera offset. fRotation is in radians, and multiplying by
        // 57.2958 gives degrees, so the award needs fRotation < -2π ≈ -6.283, which is a camera Y
        // offset below about -31416.
        gsBackground.fRotation = GameCamera.v2Offset.fY / 5000;
        GameSprite.Update(ref gsBackground);
        if (gsBackground.fRotation * 57.29577951308232 < -360)
        {
            GameAchievement.Award(AchievementType.A_DAY_IN_THE_LIFE);
        }

        levelPacket.treasures.Update(ref levelPacket);
        levelPacket.grips.Update(ref levelPacket);
        levelPacket.oil.Update(ref levelPacket);
        levelPacket.alerts.Update();

        //Collect treasure
        if (levelPacket.player.state != PlayerState.DYING)
            for (int i = 0; i < levelPacket.treasures.treasure.Count; i++)
            {
                // Treasure is collected within 45 units of the player, and never while the player
                // is dying.
                if (GameVector.Distance(ref levelPacket.treasures.treasure[i].v2Position, ref levelPacket.player.v2Position) < 45f)
                {
                    levelPacket.treasures.Collect(i, ref levelPacket);
                }
            }

        //Check if we press pause

        iPauseCounter--;

        // After a pause scene is pushed, the next 10 updates skip the pause check; the counter
        // keeps counting below zero after that.
        if (iPauseCounter <= 0)
        {
            if (GameInput.Clicked(ref GameInput.bhKeyboard[(int)GameKeyboardButtons.ESCAPE])
                || GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.START])
                || GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.B])
                || GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.BACK])
                || gbmPause.Clicked(iBtnPause))
            {
                //Adds a "pause" scene on top
                GameSceneManager.AddScene(SceneType.PAUSE, "");
                iPauseCounter = 10;
            }
        }

        // The shown score catches up by 100 per frame while the gap is over 250, then by 10 while
        // the gap is 10 or more. A gap under 10 stays. Going from 0 to 1000 takes eight +100 steps
        // to reach 800, then twenty +10 steps.
        if (LevelStats.fScore - fScore > 250)
        {
            fScore += 100;
        }
        else if (LevelStats.fScore - fScore >= 10)
        {
            fScore += 10;
        }

        if (LevelStats.fScore > GameDataManager.Data.fBestScore)
        {
            GameDataManager.Data.fBestScore = LevelStats.fScore;
        }

        if (LevelStats.fScore >= 100000)
        {
            GameAchievement.Award(AchievementType.A_BIGGER_MOTE);
        }

        // FORTUNES_FOOL needs all six bDemise flags, and the award is called again on every frame
        // while they are set.
        bool bDemisedAll = true;
        for (int i = 0; i < 6; i++)
        {
            if (!GameDataManager.Data.bDemise[i])
            {
                bDemisedAll = false;
            }
        }
        if (bDemisedAll)
        {
            GameAchievement.Award(AchievementType.FORTUNES_FOOL);
        }

        if (levelPacket.player.state == PlayerState.WINNING)
        {     
            // Only training towers have a name here. Any other name, null included, matches no
            // case and marks no tower. The bTowers order differs from the pop-up order below: Oil
            // is 2 here and 3 there.
            switch (levelPacket.sTrainingTowerName)
            {
                case "Grips": GameDataManager.Data.bTowers[0] = true; break;

                case "Autopterons": GameDataManager.Data.bTowers[1] = true; break;

                case "Oil": GameDataManager.Data.bTowers[2] = true; break;

                case "Birds": GameDataManager.Data.bTowers[3] = true; break;

                case "Knives": GameDataManager.Data.bTowers[4] = true; break;

                case "Archers": GameDataManager.Data.bTowers[5] = true; break;
            }
            int iTcount = 0;
            for (int i = 0; i < 6; i++)
            {
                if (GameDataManager.Data.bTowers[i])
                {
                    iTcount++;
                }
            }
            // All six towers must be marked true.
            if (iTcount == 6)
            {
                GameAchievement.Award(AchievementType.ONCE_UPON_A_CRIME);
            }
        }

        // Called on every frame that a ghost run's score is above fScoreToBeat.
        if (levelPacket.type == TowerType.GHOST_RUN 
            && LevelStats.fScore > LevelStats.fScoreToBeat)
        {
            GameAchievement.Award(AchievementType.GHOST_RACE_WINNER);
        }

        // bShowedPopUp limits this to one check per scene, and PopUp.bShowedThisMessage keeps each
        // tower's message from showing again once shown. Indexes are Grips 0, Autopterons 1, Birds
        // 2, Oil 3, Knives 4, Archers 5.
        if (levelPacket.type == TowerType.TRAINING && !bShowedPopUp)
        {
            bShowedPopUp = true;
            string sBuff;
            switch (levelPacket.sTrainingTowerName)
            {
                case "Grips": 
                    if (!PopUp.bShowedThisMessage[0])
                    {
                        PopUp.bShowedThisMessage[0] = true;
                        // Grips has separate text for keyboard and gamepad players.
                        if (!GameInput.bUsingGamepad)
                        {
                            GameLocalization.GetString(GameString.TRAIN_GRIP, out sBuff);
                        }
                        else
                        {
                            GameLocalization.GetString(GameString.TRAIN_GRIP_XBOX, out sBuff);
                        }
                        GameSceneManager.AddScene(SceneType.POPUP, sBuff);
                    }
                    break;

                case "Autopterons": 
                    if (!PopUp.bShowedThisMessage[1])
                    {
                        PopUp.bShowedThisMessage[1] = true;
                        GameLocalization.GetString(GameString.TRAIN_AUTOPTERON, out sBuff);
                        GameSceneManager.AddScene(SceneType.POPUP, sBuff);
                    }
                    break;
                    
                case "Birds": 
                    if (!PopUp.bShowedThisMessage[2])
                    {
                        PopUp.bShowedThisMessage[2] = true;
                        GameLocalization.GetString(GameString.TRAIN_BIRD, out sBuff);
                        GameSceneManager.AddScene(SceneType.POPUP, sBuff);
                    }
                    break;

                case "Oil":
                    if (!PopUp.bShowedThisMessage[3])
                    {
                        PopUp.bShowedThisMessage[3] = true;
                        GameLocalization.GetString(GameString.TRAIN_OIL, out sBuff);
                        GameSceneManager.AddScene(SceneType.POPUP, sBuff);
                    }
                    break;

                case "Knives":
                    if (!PopUp.bShowedThisMessage[4])
                    {
                        PopUp.bShowedThisMessage[4] = true;
                        GameLocalization.GetString(GameString.TRAIN_KNIFE, out sBuff);
                        GameSceneManager.AddScene(SceneType.POPUP, sBuff);
                    }
                    break;

                case "Archers":
                    if (!PopUp.bShowedThisMessage[5])
                    {
                        PopUp.bShowedThisMessage[5] = true;
                        GameLocalization.GetString(GameString.TRAIN_ARCHER, out sBuff);
                        GameSceneManager.AddScene(SceneType.POPUP, sBuff);
                    }
                    break;
            }
        }

        base.InternalUpdate();
    }

    protected override void InternalDraw(bool bTop)
    {
        // The sky is drawn first, the managers next, and the player, ghost, oil and whip last
        // within the same batch.
        GameSprite.BeginDraw(fBaseDepth);
        GameSprite.Draw(ref gsBackground);

        levelPacket.tower.Draw();
        levelPacket.treasures.Draw();
        levelPacket.grips.Draw();
        levelPacket.birds.Draw();
        levelPacket.knives.Draw();
        levelPacket.autopterons.Draw();
        levelPacket.archers.Draw();
        levelPacket.alerts.Draw();
        levelPacket.collapsibles.Draw();
        if (levelPacket.fireworks != null)
        {
            levelPacket.fireworks.Draw();
        }
        levelPacket.player.Draw();
        if (levelPacket.grRun != null)
        {
            levelPacket.ghost.Draw();
        }
        levelPacket.oil.Draw();
        levelPacket.whip.Draw();

        GameSprite.EndDraw();

        // Drawn under the same condition that makes the action button active in InternalUpdate.
        if (levelPacket.birds.state != FlockState._NOTHING || levelPacket.knives.state != KnifeTrapManagerState.IDLE)
        {
            gbmActions.Draw(bTop, fBaseDepth);
        }
        gbmPause.Draw(bTop, fBaseDepth);

        base.InternalDraw(bTop);
    }
    public override void PostDraw(bool bTop)
    {
        GameSprite.BeginDraw(fBaseDepth);

        // "{0:n0}" adds group separators and drops decimals, so 12345 shows as "12,345" in an
        // en-US culture. Alpha is 255 minus the fader's black alpha, so the text fades with the
        // screen.
        text.Draw(string.Format("{0:n0}", fScore), iFntTondu30ID, v2ScorePosition, GameTextAlignment.LEFT, fBaseDepth, 0.03f, new GameColor(255, 255, 255, 255 - (int)GameSceneFader.sprBlack.clr.fA), bTop);
        // The fraction of a unit is shown as twelfths, like feet and inches: 100.5 shows as 100'
        // 6".
        text.Draw(string.Format("{0:n0}", (int)LevelStats.fHeight) + "' " + Math.Floor((LevelStats.fHeight - (int)LevelStats.fHeight) * 12) + "\"", iFntTondu20ID, new GameVector(v2ScorePosition.fX, v2ScorePosition.fY + 40), GameTextAlignment.LEFT, fBaseDepth, 0.03f, new GameColor(255, 255, 255, 255 - (int)GameSceneFader.sprBlack.clr.fA), bTop);

        GameSprite.EndDraw();

        if (levelPacket.birds.state != FlockState._NOTHING || levelPacket.knives.state != KnifeTrapManagerState.IDLE)
        {
            gbmActions.PostDraw(bTop, fBaseDepth);
        }
        gbmPause.PostDraw(bTop, fBaseDepth);

        base.PostDraw(bTop);
    }

    public override void CleanUp()
    {
        GameSprite.CleanUp(ref gsBackground);
        
        levelPacket.autopterons.CleanUp();
        levelPacket.birds.CleanUp();        
        levelPacket.grips.CleanUp();
        levelPacket.knives.CleanUp();
        levelPacket.oil.CleanUp();
        levelPacket.player.CleanUp();
        levelPacket.tower.CleanUp();
        levelPacket.treasures.CleanUp();
        levelPacket.whip.CleanUp();
        levelPacket.alerts.CleanUp();
        levelPacket.archers.CleanUp();
        levelPacket.collapsibles.CleanUp();
        // Fireworks and the ghost are released only when they exist, matching the null checks in
        // update and draw.
        if (levelPacket.fireworks != null)
        {
            levelPacket.fireworks.CleanUp();
        }
        if (levelPacket.grRun != null)
        {
            levelPacket.ghost.CleanUp();
        }
        gbmActions.CleanUp();
        gbmPause.CleanUp();
        base.CleanUp();
    }
}
