/*
 * Runs archer traps that watch the player, aim two arm sprites at them and fire arrows that fly
 * under gravity. ArcherTrapManager loads the three sounds once and passes their ids to every trap
 * and arrow. Each Update first updates the traps, which may push new arrows onto the list reached
 * through levelPacket.archers. It then updates the arrows, and only after that removes whatever
 * reached FINISHED. An arrow that comes within range of the player kills them unless they are
 * swording, and then tumbles until it leaves the area.
 */
using System;
using System.Collections.Generic;

class ArcherTrapManager
{
    /// <summary>
    /// Traps and arrows are kept in separate lists, and each list is updated in full before its
    /// FINISHED entries are cleaned up and removed.
    /// </summary>
    public List<ArcherTrap> archers;
    public List<Arrow> arrow;

    int iSndHitID;
    int iSndDischargeID;
    int iSndSwordID;
    public ArcherTrapManager()
    {
        archers = new List<ArcherTrap>();
        arrow = new List<Arrow>();
        iSndHitID = GameAudio.LoadSFX("tear");
        iSndDischargeID = GameAudio.LoadSFX("arrow");
        iSndSwordID = GameAudio.LoadSFX("sword");
    }
    /// <summary>
    /// A trap fires by adding to levelPacket.archers.arrow, so an arrow created here joins the
    /// arrow loop below in the same call.
    /// </summary>
    public void Update(ref LevelPacket levelPacket)
    {
        for (int i = 0; i < archers.Count; i++)
        {
            archers[i].Update(ref levelPacket);
        }
        for (int i = 0; i < arrow.Count; i++)
        {
            arrow[i].Update(ref levelPacket);
        }
        for (int i = 0; i < archers.Count; i++)
        {
            if (archers[i].state == ArcherState.FINISHED)
            {
                archers[i].CleanUp();
                archers.Remove(archers[i]);
            }
        }
        for (int i = 0; i < arrow.Count; i++)
        {
            if (arrow[i].state == ArrowState.FINISHED)
            {
                arrow[i].CleanUp();
                arrow.Remove(arrow[i]);
            }
        }
    }
    public void Draw()
    {
        for (int i = 0; i < archers.Count; i++)
        {
            archers[i].Draw();
        }
        for (int i = 0; i < arrow.Count; i++)
        {
            arrow[i].Draw();
        }
    }
    public void CleanUp()
    {
        for (int i = 0; i < archers.Count; i++)
        {
            archers[i].CleanUp();
        }
        for (int i = 0; i < arrow.Count; i++)
        {
            arrow[i].CleanUp();
        }
    }
    /// <summary>
    /// Each trap receives the manager's sound ids, so the sound files are loaded once per manager
    /// rather than once per trap.
    /// </summary>
    public void AddArcher(GameVector v2Position)
    {
        ArcherTrap archer = new ArcherTrap(v2Position, iSndHitID, iSndDischargeID, iSndSwordID);
        archers.Add(archer);
    }
}
class ArcherTrap
{
    /// <summary>
    /// Both timers are compared against GamePacket.TotalTime. After a shot the trap waits
    /// RELOAD_TIMER, then FIRING_TIMER more while aiming, so shots are at least 1750 apart.
    /// </summary>
    private const double FIRING_TIMER = 750;
    private const double RELOAD_TIMER = 1000;

    private GameSprite gsWindow;
    private GameSprite gsBody;
    private GameSprite gsBackArm;
    private GameSprite gsFrontArm;
    private GameSprite gsArrow;

    public ArcherState state;

    /// <summary>
    /// This holds the absolute time before which the next state change may not happen, not a
    /// countdown.
    /// </summary>
    private double dFiringTimer;
    /// <summary>
    /// The arm rotation in radians, set by the aiming code at the end of Update and reused as the
    /// launch angle of the next arrow.
    /// </summary>
    private float fAngle;

    int iSndHitID;
    int iSndDischargeID;
    int iSndSwordID;
    public ArcherTrap(GameVector v2Position, int iSndHitID, int iSndDischargeID, int iSndSwordID)
    {
        gsWindow = new GameSprite("archer_window", 1);
        gsWindow.v2Position = new GameVector(v2Position.fX, v2Position.fY);
        // The window, body and arrow are centred on the trap position. Both arms are placed 24 to
        // the left and 14 down, with an origin shifted 41 sideways so they pivot at the shoulder.
        GameSprite.SetOrigin(ref gsWindow, gsWindow.fWidth / 2, gsWindow.fHeight / 2);
        gsWindow.fDepth = 0.031f;

        gsBackArm = new GameSprite("archer_back-arm", 1);
        gsBackArm.v2Position = new GameVector(v2Position.fX - 24, v2Position.fY + 14);
        GameSprite.SetOrigin(ref gsBackArm, gsBackArm.fWidth/2 - 41, gsBackArm.fHeight/2 + 6);
        gsBackArm.fDepth = 0.033f;

        gsBody = new GameSprite("archer_body", 1);
        gsBody.v2Position = new GameVector(v2Position.fX, v2Position.fY);
        GameSprite.SetOrigin(ref gsBody, gsBody.fWidth / 2, gsBody.fHeight / 2);
        gsBody.fDepth = 0.035f;

        gsFrontArm = new GameSprite("archer_front-arm", 1);
        gsFrontArm.v2Position = new GameVector(v2Position.fX - 24, v2Position.fY + 14);
        GameSprite.SetOrigin(ref gsFrontArm, gsFrontArm.fWidth / 2 - 41, gsFrontArm.fHeight / 2 + 6);
        gsFrontArm.fDepth = 0.037f;

        gsArrow = new GameSprite("arrow", 1);
        gsArrow.v2Position = new GameVector(v2Position.fX, v2Position.fY);
        GameSprite.SetOrigin(ref gsArrow, gsArrow.fWidth / 2, gsArrow.fHeight / 2);
        gsArrow.fDepth = 0.039f;

        state = ArcherState.HIDING;
        // The timer is set to the creation time, so the first shot can come as soon as the player
        // is in range while aiming.
        dFiringTimer = GamePacket.TotalTime();

        this.iSndDischargeID = iSndDischargeID;
        this.iSndHitID = iSndHitID;
        this.iSndSwordID = iSndSwordID;
    }
    public void Update(ref LevelPacket levelPacket)
    {
        GameSprite.Update(ref gsWindow);
        GameSprite.Update(ref gsBackArm);
        GameSprite.Update(ref gsBody);
        GameSprite.Update(ref gsFrontArm);
        GameSprite.Update(ref gsArrow);

        // This is the angle from the front arm to the player in degrees, rounded to two decimals.
        // It is used only by the firing-window test in AIMING.
        float fAngleToPlayer = (float)Math.Round(Math.Atan2(levelPacket.player.v2Position.fY - gsFrontArm.v2Position.fY, levelPacket.player.v2Position.fX - gsFrontArm.v2Position.fX) * 180.0 / Math.PI, 2); 
        switch (state)
        {
            case ArcherState.HIDING:
                {
                    // A trap starts hiding and switches straight to aiming once the player is
                    // within 500 of the window.
                    if (GameVector.Distance(ref gsWindow.v2Position, ref levelPacket.player.v2Position) < 500)
                    {
                        state = ArcherState.AIMING;
                    }
                    break;
                }
            case ArcherState.EMERGING:
                {
                    // The body alpha eases toward 255 by 7.5% of the gap on each update, so from 0
                    // it goes to 19.1, then 36.8, and so on. Above 254 it snaps to 255 and the
                    // arms copy it.
                    gsBody.clr.fA += (255 - gsBody.clr.fA) * 0.075f;
                    if (gsBody.clr.fA > 254)
                    {
                        gsBody.clr.fA = 255;
                        gsBackArm.clr.fA = gsFrontArm.clr.fA = gsBody.clr.fA;
                        state = ArcherState.AIMING;
                    }
                    break;
                }
            case ArcherState.AIMING:
                {
                    bool bInRange = false;
                    // The player must be to the right and between -7.4 and 12.6 degrees, or to the
                    // left and beyond 167 or -171 degrees. Both are narrow bands around
                    // horizontal.
                    if (levelPacket.player.v2Position.fX > gsWindow.v2Position.fX && fAngleToPlayer < 12.6f && fAngleToPlayer > -7.4f)
                    {
                        bInRange = true;
                    }
                    if (levelPacket.player.v2Position.fX < gsWindow.v2Position.fX)
                    {
                        if (fAngleToPlayer > 167 || fAngleToPlayer < -171)
                        {
                            bInRange = true;
                        }
                    }
                    if (levelPacket.player.state != PlayerState.DYING && bInRange == true && dFiringTimer < GamePacket.TotalTime())
                    {
                        // The shot below is launched with fAngle from the previous Update and the
                        // body's flip flag; the Arrow constructor uses the flag to reverse the
                        // velocity for left shots.
                        float fAngleToFire = (float)Math.Atan2(gsBackArm.v2Position.fY - levelPacket.player.v2Position.fY, gsBackArm.v2Position.fX - levelPacket.player.v2Position.fX);

                        Arrow arrow = new Arrow(gsArrow.v2Position, fAngle, iSndHitID, iSndDischargeID, iSndSwordID, gsBody.bFlipped);
                        levelPacket.archers.arrow.Add(arrow);

                        state = ArcherState.RELOADING;
                        // The nocked arrow sprite is hidden while reloading and shown again when
                        // aiming resumes.
                        gsArrow.bVisible = false;
                        dFiringTimer = GamePacket.TotalTime() + RELOAD_TIMER;
                    }
                    break;
                }
            case ArcherState.RELOADING:
                {
                    if (dFiringTimer < GamePacket.TotalTime())
                    {
                        state = ArcherState.AIMING;
                        gsArrow.bVisible = true;
                        dFiringTimer = GamePacket.TotalTime() + FIRING_TIMER;
                    }
                    break;
                }
        }

        // Aiming runs every update in every state, so the arms keep following the player even
        // while the trap hides or reloads.
        if (levelPacket.player.v2Position.fX > gsWindow.v2Position.fX)
        {   //shooting right
            // graphics
            gsBody.bFlipped = false;
            gsBackArm.bFlipped = false;
            gsFrontArm.bFlipped = false;
            gsArrow.bFlipped = false;
            // origin, positions and angle
            gsBackArm.v2Position.fX = gsWindow.v2Position.fX - 24;
            gsFrontArm.v2Position.fX = gsWindow.v2Position.fX - 24;
            GameSprite.SetOrigin(ref gsBackArm, gsBackArm.fWidth / 2 - 41, gsBackArm.fHeight / 2 + 6);
            GameSprite.SetOrigin(ref gsFrontArm, gsFrontArm.fWidth / 2 - 41, gsFrontArm.fHeight / 2 + 6);
            // Adding PI to the angle from the player to the arm gives the direction from the arm
            // to the player, in the range 0 to 2π. A player level and to the right gives 2π, which
            // neither clamp changes.
            fAngle = (float)(Math.Atan2(gsFrontArm.v2Position.fY - levelPacket.player.v2Position.fY, gsFrontArm.v2Position.fX - levelPacket.player.v2Position.fX)) + (float)Math.PI;
            // When the player is lower than the arm the aim is capped at 0.22 rad, and when higher
            // it is held at 6.15 rad or more. The arm therefore only tilts slightly off
            // horizontal.
            if (levelPacket.player.v2Position.fY > gsBackArm.v2Position.fY && fAngle > 0.22f)
            {
                fAngle = 0.22f;
            }
            if (levelPacket.player.v2Position.fY < gsBackArm.v2Position.fY && fAngle < 6.15f)
            {
                fAngle = 6.15f;
            }
            // The nocked arrow sits 60 out along the aim from the front arm's pivot, and that is
            // where a fired Arrow starts.
            gsArrow.v2Position.fX = gsFrontArm.v2Position.fX + (float)Math.Cos(fAngle) * 60;
            gsArrow.v2Position.fY = gsFrontArm.v2Position.fY + (float)Math.Sin(fAngle) * 60;
            gsBackArm.fRotation = fAngle;
            gsFrontArm.fRotation = fAngle;
            gsArrow.fRotation = fAngle;
        }
        else
        {   //shooting left
            // graphics
            gsBody.bFlipped = true;
            gsBackArm.bFlipped = true;
            gsFrontArm.bFlipped = true;
            gsArrow.bFlipped = true;
            // origin, positions and angle
            gsBackArm.v2Position.fX = gsWindow.v2Position.fX + 24;
            gsFrontArm.v2Position.fX = gsWindow.v2Position.fX + 24;
            GameSprite.SetOrigin(ref gsBackArm, gsBackArm.fWidth / 2 + 41, gsBackArm.fHeight / 2 + 6);
            GameSprite.SetOrigin(ref gsFrontArm, gsFrontArm.fWidth / 2 + 41, gsFrontArm.fHeight / 2 + 6);
            // Facing left, the angle from the player to the arm is used directly with a fixed
            // offset of 0.0873 rad. A player level and to the left gives 0 minus the offset.
            fAngle = (float)(Math.Atan2(gsFrontArm.v2Position.fY - levelPacket.player.v2Position.fY, gsFrontArm.v2Position.fX - levelPacket.player.v2Position.fX)) - 0.08726646f;
            // This mirrors the right-hand clamp: the aim is limited to -0.22 rad when the player
            // is lower and 0.15 rad when higher.
            if (levelPacket.player.v2Position.fY > gsBackArm.v2Position.fY && fAngle < -0.22f)
            {
                fAngle = -0.22f;
            }
            if (levelPacket.player.v2Position.fY < gsBackArm.v2Position.fY && fAngle > 0.15f)
            {
                fAngle = 0.15f;
            }
            // Cos and sin are subtracted here, so the arrow is placed on the player's side of the
            // flipped arm.
            gsArrow.v2Position.fX = gsFrontArm.v2Position.fX - (float)Math.Cos(fAngle) * 60;
            gsArrow.v2Position.fY = gsFrontArm.v2Position.fY - (float)Math.Sin(fAngle) * 60;
            gsBackArm.fRotation = fAngle;
            gsFrontArm.fRotation = fAngle;
            gsArrow.fRotation = fAngle;
        }
        // The trap finishes once its window lies more than 256 past the tower's lowest point,
        // after the window height and one screen height are taken off.
        if (gsWindow.v2Position.fY - gsWindow.fHeight - GameScreen.Height > levelPacket.tower.fLowestPoint + 256)
        {
            state = ArcherState.FINISHED;
        }
    }
    public void Draw()
    {
        GameSprite.Draw(ref gsWindow, false);
        GameSprite.Draw(ref gsBackArm, false);
        GameSprite.Draw(ref gsBody, false);
        GameSprite.Draw(ref gsFrontArm, false);
        if (gsArrow.bVisible)
            GameSprite.Draw(ref gsArrow, false);
    }
    public void CleanUp()
    {
        GameSprite.CleanUp(ref gsWindow);
        GameSprite.CleanUp(ref gsBackArm);
        GameSprite.CleanUp(ref gsBody);
        GameSprite.CleanUp(ref gsFrontArm);
        GameSprite.CleanUp(ref gsArrow);
    }
}
class Arrow
{
    /// <summary>
    /// Speed is in units per update. Gravity is added to the vertical velocity after each move, so
    /// the path curves.
    /// </summary>
    private const float SPEED = 15;
    private GameSprite gsArrow;

    private GameVector v2Velocity;
    public ArrowState state;
    int iSndHitID;
    int iSndDischargeID;
    int iSndSwordID;
    public Arrow(GameVector v2Position, float fAngle, int iSndHitID, int iSndDischargeID, int iSndSwordID, bool bFlipped)
    {
        gsArrow = new GameSprite("arrow", 1);
        gsArrow.v2Position = new GameVector(v2Position.fX, v2Position.fY);
        GameSprite.SetOrigin(ref gsArrow, gsArrow.fWidth / 2, gsArrow.fHeight / 2);
        gsArrow.fRotation = fAngle;
        gsArrow.fDepth = 0.035f;
        if (bFlipped == false)
        {
            // The speed is 15 per frame along the angle. A flipped arrow reverses both parts, as
            // the mirrored aim places the nocked arrow on the far side of the arm.
            v2Velocity = new GameVector((float)Math.Cos(fAngle) * SPEED, (float)Math.Sin(fAngle) * SPEED);
        }
        else
        {
            v2Velocity = new GameVector((float)Math.Cos(fAngle) * -SPEED, (float)Math.Sin(fAngle) * -SPEED);
        }
        state = ArrowState.FLYING;

        this.iSndDischargeID = iSndDischargeID;
        this.iSndHitID = iSndHitID;
        this.iSndSwordID = iSndSwordID;
        
        // The discharge sound plays as soon as the arrow is created, which is the moment the trap
        // fires.
        GameAudio.PlaySFX(iSndDischargeID);
    }
    public void Update(ref LevelPacket levelPacket)
    {
        GameSprite.Update(ref gsArrow);

        // The arrow moves by its current velocity before gravity changes it, in every state
        // including HAYWIRE.
        gsArrow.v2Position.fX += v2Velocity.fX;
        gsArrow.v2Position.fY += v2Velocity.fY;
        v2Velocity.fY += Player.GRAVITY;

        switch (state)
        {
            case ArrowState.FLYING:
                {
                    // While flying, the sprite is turned to face along its velocity.
                    gsArrow.fRotation = (float)Math.Atan2(v2Velocity.fY, v2Velocity.fX);
                    if (GameVector.Distance(ref gsArrow.v2Position, ref levelPacket.player.v2Position) < 64)
                    {
                        // A swording player survives with only the sword sound. Otherwise the
                        // player is set to DYING, an upward speed above 5 is cut to 0, and the
                        // death is recorded for stats and the ghost run.
                        if (levelPacket.player.state != PlayerState.SWORDING)
                        {
                            levelPacket.player.state = PlayerState.DYING;
                            if (levelPacket.player.v2Velocity.fY < -5)
                            {
                                levelPacket.player.v2Velocity.fY = 0;
                            }
                            GameDataManager.Data.bDemise[(int)DemiseType.SHOT] = true;
                            levelPacket.player.AddPlayerInfoToGhostRun(ref levelPacket);
                            LevelStats.killedHow = KilledHow.ARCHER;
                            GameAudio.PlaySFX(iSndHitID);
                        }
                        else
                        {
                            GameAudio.PlaySFX(iSndSwordID);
                        }
                        // A hit always spawns an alert at half the arrow's velocity and knocks the
                        // arrow into HAYWIRE. Its new velocity is 10 along its facing horizontally
                        // and 5 upward, so it cannot hit twice.
                        levelPacket.alerts.AddAlert(new GameVector(gsArrow.v2Position.fX, gsArrow.v2Position.fY), new GameVector(v2Velocity.fX / 2, v2Velocity.fY / 2));
                        state = ArrowState.HAYWIRE;
                        v2Velocity = new GameVector((float)Math.Cos(gsArrow.fRotation) * 10, -5);
                    }
                    break;
                }
            case ArrowState.HAYWIRE:
                {
                    // A haywire arrow spins 0.1 rad per update while gravity carries it away.
                    gsArrow.fRotation += 0.1f;
                    break;
                }
        }

        // An arrow is finished only when it is both far past the tower's lowest point and more
        // than two screen widths to either side of the origin.
        if (gsArrow.v2Position.fY - gsArrow.fHeight - GameScreen.Height > levelPacket.tower.fLowestPoint + 256)
        {
            if (gsArrow.v2Position.fX > GameScreen.Width * 2 || gsArrow.v2Position.fX < -GameScreen.Width * 2)
            {
                state = ArrowState.FINISHED;
            }
        }
    }
    public void Draw()
    {
        GameSprite.Draw(ref gsArrow, false);
    }
    public void CleanUp()
    {
        GameSprite.CleanUp(ref gsArrow);
    }
}
