/*
 * A knife trap that springs once the player is within PROXIMITY of its trap position. It fades in
 * a knife and housing, fires the knife in a straight line, and sends it tumbling after it reaches
 * the player. State runs WAITING, SPRUNG, FLYING, HAYWIRE, FINISHED. KnifeTrapManager passes one
 * dTimer by reference to every trap, so one trap springing holds the others off for
 * SPRING_TIME_DELAY.
 */
using System;

class KnifeTrap
{

    GameSprite gsTrap;
    public GameSprite gsKnife;
    float fRotation;
    GameVector v2TrapPosition;
    GameVector v2Velocity;                                                                                  // knife flies off with this velocity after it hits the player

    public KnifeState state;

    int iSndHitID;
    int iSndActivateID;
    int iSndDischargeID;
    int iSndSwordID;

    public KnifeTrap(GameVector v2Position, GameVector v2TrapPosition, int iSndHitID, int iSndActivateID, int iSndDischargeID, int iSndSwordID)
    {

        // Angle from the trap position to the knife's start. FLYING subtracts along it, so the
        // knife travels toward and past the trap position.
        fRotation = (float)Math.Atan2((v2Position.fY - v2TrapPosition.fY), (v2Position.fX - v2TrapPosition.fX));

        gsKnife = new GameSprite("knife", 1);
        GameSprite.SetOrigin(ref gsKnife, gsKnife.fWidth / 2.0f, gsKnife.fHeight / 2.0f);
        gsKnife.v2Position = new GameVector(v2Position.fX, v2Position.fY);
        gsKnife.fRotation = fRotation;
        gsKnife.fDepth = 0.05f;
        // Knife and housing start fully transparent and appear only once the trap is sprung.
        gsKnife.clr.fA = 0.0f;

        gsTrap = new GameSprite("knife_trap", 1);
        GameSprite.SetOrigin(ref gsTrap, gsTrap.fWidth / 2.0f, gsTrap.fHeight / 2.0f);
        gsTrap.v2Position = new GameVector(v2Position.fX, v2Position.fY);
        gsTrap.fRotation = fRotation;
        gsTrap.fDepth = 0.04f;
        gsTrap.clr.fA = 0.0f;

        state = KnifeState.WAITING;

        this.iSndHitID = iSndHitID;
        this.iSndDischargeID = iSndDischargeID;
        this.iSndActivateID = iSndActivateID;
        this.iSndSwordID = iSndSwordID;

        this.v2TrapPosition = v2TrapPosition;

    }

    public void Update(ref LevelPacket levelPacket, ref double dTimer)
    {
        
        GameSprite.Update(ref gsKnife);
        GameSprite.Update(ref gsTrap);

        switch (state)
        {

            case KnifeState.WAITING:

                float fDistance = GameVector.Distance(ref v2TrapPosition, ref levelPacket.player.v2Position);

                if (fDistance < KnifeTrapManager.PROXIMITY && dTimer < GamePacket.TotalTime())
                {

                    GameAudio.PlaySFX(iSndActivateID);
                    state = KnifeState.SPRUNG;
                    dTimer = GamePacket.TotalTime() + KnifeTrapManager.SPRING_TIME_DELAY;

                }

                break;

            case KnifeState.SPRUNG:
                
                // Closes 7.5% of the gap to 255 per update: 0, 19.1, 36.8 and so on. The 72nd
                // update is the first above 254.
                gsKnife.clr.fA += (255.0f - gsKnife.clr.fA) * 0.075f;
                gsTrap.clr.fA = gsKnife.clr.fA;

                // the fade-in only approaches 255, so treat anything above 254 as fully faded in
                if (gsKnife.clr.fA > 254.0f)
                {

                    GameAudio.PlaySFX(iSndDischargeID);
                    gsKnife.clr.fA = gsTrap.clr.fA = 255.0f;
                    state = KnifeState.FLYING;

                }

                break;

            case KnifeState.FLYING: 
                
                // A step of 13 units per update along fRotation. The same fX and fY give each
                // alert half that step in the knife's direction of travel.
                float fX = (float)Math.Cos(fRotation) * 13.0f;
                float fY = (float)Math.Sin(fRotation) * 13.0f;

                gsKnife.v2Position.fX -= fX;
                gsKnife.v2Position.fY -= fY;

                // A hit is anything within 48 units of the player's position. Both branches end in
                // HAYWIRE, so each knife hits once.
                if (GameVector.Distance(ref gsKnife.v2Position, ref levelPacket.player.v2Position) < 48.0f)
                { 
                    // player properly sliced - abort mission
                    if (levelPacket.player.state != PlayerState.SWORDING && levelPacket.player.state != PlayerState.WINNING)
                    {

                        levelPacket.player.state = PlayerState.DYING;

                        // stop any strong upward motion
                        if (levelPacket.player.v2Velocity.fY < -5)
                            levelPacket.player.v2Velocity.fY = 0;

                        levelPacket.alerts.AddAlert(new GameVector(gsKnife.v2Position.fX, gsKnife.v2Position.fY), new GameVector(-fX / 2.0f, -fY / 2.0f));

                        levelPacket.player.AddPlayerInfoToGhostRun(ref levelPacket);
                        GameDataManager.Data.bDemise[(int)DemiseType.KNIFED] = true;
                        LevelStats.killedHow = KilledHow.KNIFE;

                        GameAudio.PlaySFX(iSndHitID);

                    }
                    else
                    {

                        GameAudio.PlaySFX(iSndSwordID);

                        // The blocked count stops at 100, and the award call is made whenever the
                        // count equals 100.
                        if (GameDataManager.Data.iKnivesBlocked < 100)
                            GameDataManager.Data.iKnivesBlocked++;

                        if (GameDataManager.Data.iKnivesBlocked == 100)
                            GameAchievement.Award(AchievementType.SUFFER_THE_SLINGS);

                        levelPacket.alerts.AddAlert(new GameVector(gsKnife.v2Position.fX, gsKnife.v2Position.fY), new GameVector(-fX / 2.0f, -fY / 2.0f));

                    }
                    state = KnifeState.HAYWIRE;

                    // The knife moved by minus cos * 13 in X, so plus cos * 10 reverses its X
                    // direction. With fRotation 0 it goes from -13 per update to +10, with an
                    // upward kick of 5 that HAYWIRE's gravity pulls down.
                    v2Velocity = new GameVector((float)Math.Cos(fRotation) * 10.0f, -5.0f);

                }

                break;

            case KnifeState.HAYWIRE:

                gsKnife.fRotation += 0.05f;

                gsKnife.v2Position.fX += v2Velocity.fX;
                gsKnife.v2Position.fY += v2Velocity.fY;
                v2Velocity.fY += Player.GRAVITY;

                break;

        }

        // clean up
        if (gsTrap.v2Position.fY - gsTrap.fHeight - GameScreen.Height > levelPacket.tower.fLowestPoint + 256)
        {
            // FINISHED needs the trap well below the tower's lowest point and the knife more than
            // two screen widths off to either side.
            if (gsKnife.v2Position.fX > GameScreen.Width * 2 || gsKnife.v2Position.fX < -GameScreen.Width * 2)
                state = KnifeState.FINISHED;
        }

    }

    public void Draw()
    {

        GameSprite.Draw(ref gsKnife, false);
        GameSprite.Draw(ref gsTrap, false);

    }

    public void CleanUp()
    {

        GameSprite.CleanUp(ref gsTrap);
        GameSprite.CleanUp(ref gsKnife);

    }

}
