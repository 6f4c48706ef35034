/*
 * A grapple point whose token slides out from the grip toward the player while they angle or jump,
 * then grows and glows as they come near. Each Update re-aims the token on a timer and places it
 * on the grip-to-player line. It then sets alpha, scale and state from one of three distance
 * bands, and a final switch on state overrides alpha for attaching or hanging players. GripManager
 * assigns iID after construction, and other code can set state to INACTIVE, which stops all
 * updating.
 */
using System;

class Grip
{

    // constants
    const float FLASH_CUTOFF = 0.01f;                                               // whether to completely flash the grip, dependent on percentage of the string between player and grip
    const float FLASH_FADE_RATE = 0.75f;                                            // how quickly to end the intense flash
    /// <summary>
    /// Beyond OUTER_RADIUS from the grip the token is hidden. Inside INNER_RADIUS it flashes.
    /// Between the two it shows at full size without flashing.
    /// </summary>
    const float OUTER_RADIUS = 600.0f;
    const float INNER_RADIUS = 150.0f;

    // sprites
    GameSprite gsGrip;
    GameSprite gsGripToken;
    GameSprite gsGripGlow;

    public GameVector v2Position;                                                                            // true position, not tied to the gsToken - is static
    public bool bHasBirds;                                                          // should it have birds flying around it

    float fFlash;                                                                   // how intensely the token is flashing

    public GripState state;                                                         // grip is either flashing or idle
    public int iID;                                                                 // unique ID of the grip

    /// <summary>
    /// Eased toward 0.5 while the player angles or jumps, and reset to 0 otherwise.
    /// </summary>
    float fPercentDistance;                                                         // the percentage of the string - which represents the angle of the player to the grip
    float fAngle;                                                                   // angle of the player to the grip
    double dAngleTimer;                                                             // timer so the angle updates only 10 times per second

    /// <summary>
    /// Set only by the default case of the type switch. When true, gsGrip is never created, so
    /// every use of gsGrip is guarded by this flag.
    /// </summary>
    bool bHasNoIcon;

    int iSndProximity;

    /// <summary>
    /// Latches once the proximity sound has played and is cleared in the middle band, so the sound
    /// plays once per entry into the inner radius.
    /// </summary>
    bool bHasFlashed;

    public Grip(GripType type, GameVector v2Position, bool bHasBirds = false, bool bFlipped = false)
    {

        this.v2Position = new GameVector(0);
        this.v2Position.fX = v2Position.fX;
        this.v2Position.fY = v2Position.fY;

        gsGripToken = new GameSprite("grip", 1);
        gsGripToken.v2Position = v2Position;
        GameSprite.SetOrigin(ref gsGripToken, gsGripToken.fWidth / 2.0f, gsGripToken.fHeight / 2.0f);
        gsGripToken.fDepth = 0.045f;

        gsGripGlow = new GameSprite("grip_glow", 1);
        gsGripGlow.v2Position = v2Position;
        GameSprite.SetOrigin(ref gsGripGlow, gsGripGlow.fWidth / 2.0f, gsGripGlow.fHeight / 2.0f);
        gsGripGlow.fDepth = 0.046f;

        this.bHasBirds = bHasBirds;

        fPercentDistance = 0;

        dAngleTimer = GamePacket.TotalTime();

        // Each type picks its icon and origin. For BEAM (0.66/0.33), LEDGE (0.5/0.1) and the trees
        // (0.7/0.3), the X pivot differs between mirrored and unmirrored sprites.
        switch (type)
        {

            case GripType.BANNER_TORN_1: 
                gsGrip = new GameSprite("grip_banner_torn-1", 1);
                GameSprite.SetOrigin(ref gsGrip, gsGrip.fWidth / 2.0f, gsGrip.fHeight / 2.0f);
                break;

            case GripType.BANNER_TORN_2:
                gsGrip = new GameSprite("grip_banner_torn-2", 1);
                GameSprite.SetOrigin(ref gsGrip, gsGrip.fWidth / 2.0f, gsGrip.fHeight / 2.0f);
                break;

            case GripType.BANNER_1:
                gsGrip = new GameSprite("grip_banner-1", 1);
                GameSprite.SetOrigin(ref gsGrip, gsGrip.fWidth / 2.0f, gsGrip.fHeight / 2.0f);
                break;

            case GripType.BANNER_2:
                gsGrip = new GameSprite("grip_banner-2", 1);
                GameSprite.SetOrigin(ref gsGrip, gsGrip.fWidth / 2.0f, gsGrip.fHeight / 2.0f);
                break;

            case GripType.BEAM: 
                gsGrip = new GameSprite("grip_beam", 1);
                GameSprite.SetOrigin(ref gsGrip, !bFlipped ? gsGrip.fWidth * 0.66f : gsGrip.fWidth * 0.33f, gsGrip.fHeight / 2.0f);
                break;

            case GripType.BRICK:
                gsGrip = new GameSprite("grip_brick", 1);
                GameSprite.SetOrigin(ref gsGrip, !bFlipped ? gsGrip.fWidth * 0.5f : gsGrip.fWidth * 0.5f, gsGrip.fHeight / 2.0f);
                break;

            case GripType.GARGOYLE:
                gsGrip = new GameSprite("grip_gargoyle", 1);
                GameSprite.SetOrigin(ref gsGrip, !bFlipped ? gsGrip.fWidth * 0.5f : gsGrip.fWidth * 0.5f, gsGrip.fHeight / 3.0f);
                break;

            case GripType.HOLE_1:
                gsGrip = new GameSprite("grip_hole-1", 1);
                GameSprite.SetOrigin(ref gsGrip, !bFlipped ? gsGrip.fWidth * 0.5f : gsGrip.fWidth * 0.5f, gsGrip.fHeight / 2.0f);
                break;

            case GripType.HOLE_2:
                gsGrip = new GameSprite("grip_hole-2", 1);
                GameSprite.SetOrigin(ref gsGrip, !bFlipped ? gsGrip.fWidth * 0.5f : gsGrip.fWidth * 0.5f, gsGrip.fHeight / 2.0f);
                break;

            case GripType.LEDGE:
                gsGrip = new GameSprite("grip_ledge", 1);
                GameSprite.SetOrigin(ref gsGrip, !bFlipped ? gsGrip.fWidth * 0.5f : gsGrip.fWidth * 0.1f, gsGrip.fHeight / 2.0f);
                break;

            case GripType.TREE_1:
                gsGrip = new GameSprite("grip_tree-1", 1);
                GameSprite.SetOrigin(ref gsGrip, !bFlipped ? gsGrip.fWidth * 0.7f : gsGrip.fWidth * 0.3f, gsGrip.fHeight * 0.7f);
                break;

            case GripType.TREE_2:
                gsGrip = new GameSprite("grip_tree-2", 1);
                GameSprite.SetOrigin(ref gsGrip, !bFlipped ? gsGrip.fWidth * 0.7f : gsGrip.fWidth * 0.3f, gsGrip.fHeight * 0.7f);
                break;

            case GripType.TREE_3:
                gsGrip = new GameSprite("grip_tree-3", 1);
                GameSprite.SetOrigin(ref gsGrip, !bFlipped ? gsGrip.fWidth * 0.7f : gsGrip.fWidth * 0.3f, gsGrip.fHeight * 0.7f);
                break;

            case GripType.VINES_1:
                gsGrip = new GameSprite("grip_vines-1", 1);
                GameSprite.SetOrigin(ref gsGrip, !bFlipped ? gsGrip.fWidth * 0.5f : gsGrip.fWidth * 0.5f, gsGrip.fHeight / 2.0f);
                break;

            case GripType.VINES_2:
                gsGrip = new GameSprite("grip_vines-2", 1);
                GameSprite.SetOrigin(ref gsGrip, !bFlipped ? gsGrip.fWidth * 0.5f : gsGrip.fWidth * 0.5f, gsGrip.fHeight / 2.0f);
                break;

            case GripType.VINES_3:
                gsGrip = new GameSprite("grip_vines-3", 1);
                GameSprite.SetOrigin(ref gsGrip, !bFlipped ? gsGrip.fWidth * 0.5f : gsGrip.fWidth * 0.5f, gsGrip.fHeight / 2.0f);
                break;

            case GripType.WINDOW_1:
                gsGrip = new GameSprite("grip_window-1", 1);
                GameSprite.SetOrigin(ref gsGrip, !bFlipped ? gsGrip.fWidth * 0.5f : gsGrip.fWidth * 0.5f, gsGrip.fHeight * 0.9f);
                break;

            case GripType.WINDOW_2:
                gsGrip = new GameSprite("grip_window-2", 1);
                GameSprite.SetOrigin(ref gsGrip, !bFlipped ? gsGrip.fWidth * 0.5f : gsGrip.fWidth * 0.5f, gsGrip.fHeight * 0.9f);
                break;

            case GripType.WOOD: 
                gsGrip = new GameSprite("grip_wood", 1);
                GameSprite.SetOrigin(ref gsGrip, !bFlipped ? gsGrip.fWidth * 0.5f : gsGrip.fWidth * 0.5f, gsGrip.fHeight / 2.0f);
                break;

            default: 
                bHasNoIcon = true;
                break;
        }

        if (!bHasNoIcon)
        {
            gsGrip.v2Position = new GameVector(v2Position.fX, v2Position.fY);
            gsGrip.fDepth = 0.031f;
            gsGrip.bFlipped = bFlipped;
        }

        // Played from Update when a jumping player first enters the inner radius.
        iSndProximity = GameAudio.LoadSFX("proximity");

    }

    public void Update(ref LevelPacket levelPacket)
    {

        // GripManager cleans up and removes inactive grips at the start of its next Update, so
        // returning here only skips the frames in between.
        if (state == GripState.INACTIVE)
            return;

        // Re-aims at most once per 100 units of TotalTime. Between refreshes fAngle is stale, and
        // that also affects the 45-unit push-out below.
        if (dAngleTimer < GamePacket.TotalTime())
        {

            // Atan2 gives the grip-to-player angle in radians from -pi to pi. A player straight to
            // the right gives 0, so both sprites turn to -pi/4.
            fAngle = (float)Math.Atan2(levelPacket.player.v2Position.fY - v2Position.fY, levelPacket.player.v2Position.fX - v2Position.fX);
            gsGripToken.fRotation = gsGripGlow.fRotation = fAngle - (float)Math.PI / 4.0f;
            
            dAngleTimer = GamePacket.TotalTime() + 100;

        }

        // Puts the token fPercentDistance of the way from the grip to the player. For example,
        // grip (100,100), player (300,100) and 0.5 give (200,100).
        gsGripToken.v2Position.fX = v2Position.fX - (v2Position.fX - levelPacket.player.v2Position.fX) * fPercentDistance;
        gsGripToken.v2Position.fY = v2Position.fY - (v2Position.fY - levelPacket.player.v2Position.fY) * fPercentDistance;

        // A token closer than 45 units to the grip is pushed out to the 45-unit circle along
        // fAngle, and the glow moves with it. Otherwise the glow is not moved here.
        if (GameVector.Distance(ref gsGripToken.v2Position, ref v2Position) < 45.0f)
        {
            gsGripToken.v2Position.fX = gsGripGlow.v2Position.fX = v2Position.fX + (float)Math.Cos(fAngle) * 45.0f;
            gsGripToken.v2Position.fY = gsGripGlow.v2Position.fY = v2Position.fY + (float)Math.Sin(fAngle) * 45.0f;
        }

        if (levelPacket.player.state == PlayerState.ANGLING || levelPacket.player.state == PlayerState.JUMPING)
        {

            // Skipped for the grip the player holds, so its alpha, scale and state carry over from
            // earlier frames.
            if (levelPacket.player.iGripID != iID)
            {

                // Closes a tenth of the gap per update: 0, 0.05, 0.095, 0.1355, approaching but
                // never reaching 0.5.
                if (fPercentDistance < 0.5f)
                    fPercentDistance += (0.5f - fPercentDistance) * 0.1f;
                
                float fDistance = GameVector.Distance(ref v2Position, ref levelPacket.player.v2Position);

                if (fDistance < INNER_RADIUS)
                {
                    gsGripToken.clr.fA = 255.0f;
                    // Alpha was just set to 255, so the scale is 1 + 0.5 * 1 = 1.5 for both token
                    // and glow.
                    gsGripToken.v2Scale.fX = gsGripGlow.v2Scale.fX = 1.0f + 0.5f * (gsGripToken.clr.fA / 255.0f);
                    gsGripToken.v2Scale.fY = gsGripGlow.v2Scale.fY = 1.0f + 0.5f * (gsGripToken.clr.fA / 255.0f);
                    state = GripState.FLASHING;

                    // The glow is below the cutoff only after the switch below cleared it, either
                    // in IDLE or in FLASHING while attaching or hanging. The flash therefore fires
                    // once per entry, not every frame.
                    if ((levelPacket.player.state == PlayerState.JUMPING) && (gsGripGlow.clr.fA < FLASH_CUTOFF))
                    {
                        gsGripGlow.clr.fA = 255;

                        // No sound plays for the grip the player last left, and none plays again
                        // until the middle band clears bHasFlashed.
                        if (levelPacket.player.iLastGripID != iID && !bHasFlashed)
                            GameAudio.PlaySFX(iSndProximity);

                        bHasFlashed = true;

                    }

                }
                else if (fDistance > OUTER_RADIUS)
                {

                    gsGripToken.clr.fA = 0.0f;
                    gsGripToken.v2Scale.fX = gsGripGlow.v2Scale.fX = 1.0f;
                    gsGripToken.v2Scale.fY = gsGripGlow.v2Scale.fY = 1.0f;
                    state = GripState.IDLE;

                }
                else
                {

                    // Same 1.5 scale as the inner band, but the grip stays IDLE and the sound
                    // latch is reset for the next approach.
                    gsGripToken.clr.fA = 255.0f;
                    gsGripToken.v2Scale.fX = gsGripGlow.v2Scale.fX = 1.0f + 0.5f * (gsGripToken.clr.fA / 255.0f);
                    gsGripToken.v2Scale.fY = gsGripGlow.v2Scale.fY = 1.0f + 0.5f * (gsGripToken.clr.fA / 255.0f);
                    state = GripState.IDLE;
                    bHasFlashed = false;

                }

            }

        }
        else
        {
            // Hides the token and collapses it back onto the grip, ready for the next swing.
            gsGripToken.clr.fA = 0.0f;
            fPercentDistance = 0.0f;
        }
        
        // Runs after the distance bands, so it has the last word on alpha. An attaching or hanging
        // player hides the token in IDLE and FLASHING alike, and the glow is lit only in FLASHING.
        switch (state)
        {

            case GripState.IDLE:
                gsGripGlow.clr.fA = 0;
                if (levelPacket.player.state == PlayerState.ATTACHING || levelPacket.player.state == PlayerState.HANGING)
                    gsGripToken.clr.fA = 0;
                break;

            case GripState.FLASHING:
                if (levelPacket.player.state != PlayerState.ATTACHING && levelPacket.player.state != PlayerState.HANGING)
                    gsGripGlow.clr.fA = 255;
                else
                {
                    gsGripGlow.clr.fA = 0;
                    gsGripToken.clr.fA = 0;
                }
                    break;

            case GripState.INACTIVE:
                    gsGripGlow.clr.fA = 0;
                        gsGripToken.clr.fA = 0;
                break;


        }

        // clean up - grip mustn't appear on screen again after it's fallen off the bottom
        if (gsGripToken.v2Position.fY - GameScreen.Height / 2 > GameCamera.v2Position.fY)
            state = GripState.INACTIVE;

        GameSprite.Update(ref gsGripToken);
        GameSprite.Update(ref gsGripGlow);

        if (!bHasNoIcon)
            GameSprite.Update(ref gsGrip);

    }

    public void Draw()
    {
        GameSprite.Draw(ref gsGripToken, false);
        GameSprite.Draw(ref gsGripGlow, false);
        if (!bHasNoIcon)
            GameSprite.Draw(ref gsGrip, false);
    }

    public void CleanUp()
    {
        GameSprite.CleanUp(ref gsGripToken);
        GameSprite.CleanUp(ref gsGripGlow);
        if (!bHasNoIcon)
            GameSprite.CleanUp(ref gsGrip);
    }

}
