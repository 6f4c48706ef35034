/*
 * Drives one climber on a tower: either the live player, steered by mouse, gamepad and keyboard,
 * or a translucent ghost that replays a recorded run. Update is the per-frame entry point. It
 * saves the last position and dispatches on state to a private method that moves
 * gsImage.v2Position and changes state. It then animates the cape, checks the fall and summit
 * limits, and copies the sprite position back into v2Position. Most state changes on the live
 * player call AddPlayerInfoToGhostRun, which appends a keyframe to levelPacket.grBuild, while a
 * ghost steps through levelPacket.grRun keyframes against their recorded times. Bail serialises
 * the built run into LevelStats.sRun on the first death.
 */
using System;

internal class Player
{
    /// <summary>
    /// Body sprite. For the live player, state methods move this sprite's position, and v2Position
    /// is copied from it late in each Update.
    /// </summary>
    public GameSprite gsImage;

    /// <summary>
    /// Builds the body and two cape halves at screen centre and loads the jump, chain and fail
    /// sounds. A ghost starts at (fX, fY) with alpha 128; otherwise fX and fY are ignored.
    /// </summary>
    public Player(bool bGhost = false, float fX = 0f, float fY = 0f)
    {
        this.gsImage = new GameSprite("player", 11);
        this.gsImage.v2Position = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2);
        // The origin sits at half width and one third height, so rotation pivots there rather than
        // at the sprite's centre.
        GameSprite.SetOrigin(ref this.gsImage, this.gsImage.fWidth / 2f, this.gsImage.fHeight / 3f);
        this.gsImage.fDepth = 0.05f;
        this.gsCape = new GameSprite[2];
        this.gsCape[0] = new GameSprite("cape", 12);
        this.gsCape[0].v2Position = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2);
        // Both halves use the same sheet with mirrored pivots: this one at 1/7 of the width, the
        // other at 6/7, both 1/7 down.
        GameSprite.SetOrigin(ref this.gsCape[0], this.gsCape[0].fWidth * 0.142857149f, this.gsCape[0].fHeight * 0.142857149f);
        // Depth starts just behind the body's 0.05; Update later gives the halves 0.051 and 0.052
        // depending on facing.
        this.gsCape[0].fDepth = 0.051f;
        this.gsCape[1] = new GameSprite("cape", 12);
        this.gsCape[1].v2Position = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2);
        GameSprite.SetOrigin(ref this.gsCape[1], this.gsCape[1].fWidth * 0.857142866f, this.gsCape[1].fHeight * 0.142857149f);
        this.gsCape[1].fDepth = 0.051f;
        this.v2Velocity = new GameVector(0f);
        this.iSndJumpID = GameAudio.LoadSFX("jump");
        this.iSndChainID = GameAudio.LoadSFX("chain");
        this.iSndFailID = GameAudio.LoadSFX("fail");
        this.v2Position = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2);
        this.v2StartingPosition = new GameVector(0f);
        this.v2LastPosition = new GameVector(0f);
        this.v2MouseSim = new GameVector(0f);
        this.bGhost = bGhost;
        if (bGhost)
        {
            this.v2Position.fX = fX;
            this.v2Position.fY = fY;
            // Alpha 128 is what marks a ghost visually; nothing else in its sprite setup differs
            // from the live player.
            this.gsImage.clr.fA = 128f;
        }
        // Starting the animation timers at the current time makes the first sword and cape frame
        // step wait until TotalTime passes them.
        this.dSwordingTimer = GamePacket.TotalTime();
        this.dCapeRotationTimer = GamePacket.TotalTime();
        this.dCapeTimer = GamePacket.TotalTime();
        this.dKissingTimer = GamePacket.TotalTime();
        this.v2WorldCursor = new GameVector(0f);
    }

    public void Update(ref LevelPacket levelPacket, bool bOverrideActions)
    {
        // A ghost's first Update starts its clock. dGhostTimer is zero only before this point, and
        // the first deadline is the start time plus keyframe 0's time, so grRun.info must not be
        // empty here.
        if (this.bGhost && this.dGhostTimer == 0.0)
        {
            this.dGhostStartTime = GamePacket.TotalTime();
            this.dGhostTimer = this.dGhostStartTime + levelPacket.grRun.info[this.iGhostStep].time;
        }
        // Stored so the state methods can ignore input while actions are overridden.
        this.bOverrideActions = bOverrideActions;
        // The last position is taken before any movement; the end of Update measures this frame's
        // travel against it for the cape sway.
        this.v2LastPosition.fX = this.v2Position.fX;
        this.v2LastPosition.fY = this.v2Position.fY;
        // The sprite starts each frame where v2Position ended. Live states then move the sprite,
        // while ghosts move v2Position near the end of Update.
        this.gsImage.v2Position.fX = this.v2Position.fX;
        this.gsImage.v2Position.fY = this.v2Position.fY;
        switch (this.state)
        {
            // Velocity is not added to position while hanging. The decay below only settles the
            // value that the cape rotation later reads through Atan2, for example fX 10 becomes 9,
            // then 8.1, while fY drops by 1 per frame.
            case PlayerState.HANGING:
                if (!this.bGhost)
                {
                    this.UpdateHanging(ref levelPacket);
                }
                this.gsImage.iFrame = 1;
                this.v2Velocity.fY -= 1f;
                this.v2Velocity.fX *= 0.9f;
                this.gsImage.fRotation = 0f;
                break;

            case PlayerState.ANGLING:
                if (!this.bGhost)
                {
                    this.UpdateAngling(ref levelPacket);
                }
                this.gsImage.iFrame = 4;
                break;

            // Jumping and dying share motion. A ghost gets its velocity-aligned rotation here
            // because it skips UpdateJumping; its position is advanced near the end of Update.
            case PlayerState.JUMPING:
            case PlayerState.DYING:
                if (!this.bGhost)
                {
                    this.UpdateJumping(ref levelPacket);
                }
                else if (this.gsImage.bFlipped)
                {
                    this.gsImage.fRotation = (float)Math.Atan2(this.v2Velocity.fY, this.v2Velocity.fX) + 0.7853982f;
                }
                else
                {
                    this.gsImage.fRotation = (float)Math.Atan2(this.v2Velocity.fY, this.v2Velocity.fX) - 3.9269907f;
                }
                // Screen y grows downward, so fY above -7.5 means not rising faster than 7.5 per
                // frame, which shows frame 3 upright. vY -10 keeps frame 0 and the velocity
                // rotation, while vY -5 gives frame 3.
                if (this.v2Velocity.fY > -7.5f)
                {
                    this.gsImage.iFrame = 3;
                    this.gsImage.fRotation = 0f;
                }
                else
                {
                    this.gsImage.iFrame = 0;
                }
                // Dying swaps in frame 5 but keeps whichever rotation was chosen above.
                if (this.state == PlayerState.DYING)
                {
                    this.gsImage.iFrame = 5;
                }
                break;

            // Winning reuses jump physics (UpdateJumping blocks grabbing in this state);
            // UpdateWinning then watches for the descent onto the summit.
            case PlayerState.WINNING:
                if (!this.bGhost)
                {
                    this.UpdateJumping(ref levelPacket);
                }
                if (!this.bGhost)
                {
                    this.UpdateWinning(ref levelPacket);
                }
                break;

            // Live: UpdateAttaching pulls the sprite in. Ghost: v2Velocity holds the grip position
            // recorded by AddPlayerInfoToGhostRun, so the sprite is drawn halfway from v2Position
            // toward it.
            case PlayerState.ATTACHING:
                if (!this.bGhost)
                {
                    this.UpdateAttaching(ref levelPacket);
                    this.gsImage.iFrame = 2;
                    this.v2Velocity.fY -= 1f;
                    this.v2Velocity.fX *= 0.9f;
                }
                else
                {
                    this.gsImage.iFrame = 2;
                    this.gsImage.v2Position.fX += (this.v2Velocity.fX - this.gsImage.v2Position.fX) * 0.5f;
                    this.gsImage.v2Position.fY += (this.v2Velocity.fY - this.gsImage.v2Position.fY) * 0.5f;
                }
                this.gsImage.fRotation = 0f;
                break;

            // Sword frames run from 6 to 9, and a lower frame on entry is bumped to 6. Each 60
            // units of TotalTime advances one frame, and wrapping from 9 back to 6 flips facing,
            // so the swing alternates sides every four frames.
            case PlayerState.SWORDING:
                if (!this.bGhost)
                {
                    this.UpdateSwording(ref levelPacket);
                }
                if (this.gsImage.iFrame < 6)
                {
                    this.gsImage.iFrame = 6;
                }
                if (this.dSwordingTimer < GamePacket.TotalTime())
                {
                    this.gsImage.iFrame++;
                    if (this.gsImage.iFrame >= 10)
                    {
                        this.gsImage.iFrame = 6;
                        this.gsImage.bFlipped = !this.gsImage.bFlipped;
                    }
                    this.dSwordingTimer = GamePacket.TotalTime() + 60.0;
                }
                break;

            case PlayerState.KISSING:
                if (!this.bGhost)
                {
                    this.UpdateKissing(ref levelPacket);
                }
                break;
        }
        if (!this.bGhost)
        {
            // Only the live player animates the cape here. In free flight both halves cycle one
            // frame per 60 units from 1 to iFrameCount - 2: with iFrameCount 12, frame 10 steps to
            // 11, meets the limit and resets to 1. Angling holds frame 0, and hanging, swording
            // and attaching hold frame 11.
            if (this.state != PlayerState.ANGLING && this.state != PlayerState.HANGING && this.state != PlayerState.SWORDING && this.state != PlayerState.ATTACHING)
            {
                if (this.dCapeTimer < GamePacket.TotalTime())
                {
                    this.gsCape[0].iFrame++;
                    if (this.gsCape[0].iFrame >= this.gsCape[0].iFrameCount - 1)
                    {
                        this.gsCape[0].iFrame = 1;
                    }
                    this.gsCape[1].iFrame++;
                    if (this.gsCape[1].iFrame >= this.gsCape[1].iFrameCount - 1)
                    {
                        this.gsCape[1].iFrame = 1;
                    }
                    this.dCapeTimer = GamePacket.TotalTime() + 60.0;
                }
            }
            else if (this.state == PlayerState.ANGLING)
            {
                this.gsCape[0].iFrame = 0;
                this.gsCape[1].iFrame = 0;
            }
            else
            {
                this.gsCape[0].iFrame = 11;
                this.gsCape[1].iFrame = 11;
            }
        }
        else if (GamePacket.TotalTime() > this.dGhostTimer)
        {
            // When the deadline passes, the ghost loads the next keyframe wholesale: position,
            // velocity (a target position for attaching and angling keyframes), state and facing.
            // Keyframe n takes effect at keyframe n-1's time, which is when n was recorded;
            // keyframe 0 supplies only a time. With times 1200, 3000, 0 from start S, step 1 loads
            // at S+1200 and step 2 at S+3000. Its deadline S+0 has already passed, so the next
            // frame moves the index past the list and nothing more loads.
            this.iGhostStep++;
            if (this.iGhostStep < levelPacket.grRun.info.Count)
            {
                this.v2Position.fX = levelPacket.grRun.info[this.iGhostStep].PosX;
                this.v2Position.fY = levelPacket.grRun.info[this.iGhostStep].PosY;
                this.v2Velocity.fX = levelPacket.grRun.info[this.iGhostStep].VelX;
                this.v2Velocity.fY = levelPacket.grRun.info[this.iGhostStep].VelY;
                this.state = levelPacket.grRun.info[this.iGhostStep].state;
                this.gsImage.bFlipped = levelPacket.grRun.info[this.iGhostStep].flip;
                this.dGhostTimer = this.dGhostStartTime + levelPacket.grRun.info[this.iGhostStep].time;
            }
        }
        // A fall is detected when the sprite is more than a full screen height below the tower's
        // lowest point. With a 720-pixel-tall screen, that means 360 below it plus the 360
        // subtracted from the sprite's y. The PLUMMETED demise is set only on the first frame of
        // dying, and Bail itself plays its effects once.
        if (!this.bGhost && this.state != PlayerState.WINNING && this.state != PlayerState.KISSING && this.gsImage.v2Position.fY - GameScreen.Height / 2f > levelPacket.tower.fLowestPoint + GameScreen.Height / 2f)
        {
            if (this.state != PlayerState.DYING)
            {
                GameDataManager.Data.bDemise[(int)DemiseType.PLUMMETED] = true;
            }
            this.Bail(ref levelPacket);
        }
        // Summit check, using v2Position, which still holds last frame's position. Rising more
        // than 256 above tile [0, iTopRow] of the last room starts WINNING with an upward kick of
        // 15; with GRAVITY 0.15 the climb peaks after 100 frames, and UpdateWinning then takes
        // over. The same tile anchors the winning and kissing poses, and the tower must have at
        // least one room.
        if (!this.bGhost && this.state != PlayerState.WINNING && this.state != PlayerState.KISSING)
        {
            int iLastRoom = levelPacket.tower.room.Count - 1;
            int iTopRow = levelPacket.tower.room[iLastRoom].iHeight - 1;
            if (this.v2Position.fY < levelPacket.tower.room[iLastRoom].tile[0, iTopRow].v2Position.fY - 256f)
            {
                LevelStats.killedHow = KilledHow._NOTHING;
                this.v2Velocity.fY = -15f;
                this.v2Velocity.fX = 0f;
                this.state = PlayerState.WINNING;
                this.gsImage.iFrame = 0;
                levelPacket.treasures.AwardTreasures(ref levelPacket);
            }
        }
        // Sprite updates run after all state logic and before the sprite position is copied back
        // below.
        GameSprite.Update(ref this.gsImage);
        GameSprite.Update(ref this.gsCape[0]);
        GameSprite.Update(ref this.gsCape[1]);
        if (!this.bGhost)
        {
            // From here v2Position reflects this frame's movement; the next frame's summit check,
            // recorded keyframes and the travel distance below read it.
            this.v2Position.fX = this.gsImage.v2Position.fX;
            this.v2Position.fY = this.gsImage.v2Position.fY;
            // Both cape halves share one anchor at a fixed radius from the body origin, at an
            // angle off the body rotation chosen by frame. Frame 0 sits 30 out at rotation - π/4
            // when flipped and - 3π/4 when not; frames 1, 2 and 4 sit 15 out at + π/2; frame 3
            // mirrors frame 0 at 15; frame 5 sits 50 out. Frames 6 and up leave the anchor where
            // it was.
            if (this.gsImage.bFlipped)
            {
                if (this.gsImage.iFrame == 0)
                {
                    this.gsCape[0].v2Position.fX = this.gsCape[1].v2Position.fX = this.gsImage.v2Position.fX + (float)Math.Cos(this.gsImage.fRotation - Math.PI / 4) * 30f;
                    this.gsCape[0].v2Position.fY = this.gsCape[1].v2Position.fY = this.gsImage.v2Position.fY + (float)Math.Sin(this.gsImage.fRotation - Math.PI / 4) * 30f;
                }
                else if (this.gsImage.iFrame == 1 || this.gsImage.iFrame == 2 || this.gsImage.iFrame == 4)
                {
                    this.gsCape[0].v2Position.fX = this.gsCape[1].v2Position.fX = this.gsImage.v2Position.fX + (float)Math.Cos(this.gsImage.fRotation + Math.PI / 2) * 15f;
                    this.gsCape[0].v2Position.fY = this.gsCape[1].v2Position.fY = this.gsImage.v2Position.fY + (float)Math.Sin(this.gsImage.fRotation + Math.PI / 2) * 15f;
                }
                else if (this.gsImage.iFrame == 3)
                {
                    this.gsCape[0].v2Position.fX = this.gsCape[1].v2Position.fX = this.gsImage.v2Position.fX + (float)Math.Cos(this.gsImage.fRotation - Math.PI * 3 / 4) * 15f;
                    this.gsCape[0].v2Position.fY = this.gsCape[1].v2Position.fY = this.gsImage.v2Position.fY + (float)Math.Sin(this.gsImage.fRotation - Math.PI * 3 / 4) * 15f;
                }
                else if (this.gsImage.iFrame == 5)
                {
                    this.gsCape[0].v2Position.fX = this.gsCape[1].v2Position.fX = this.gsImage.v2Position.fX + (float)Math.Cos(this.gsImage.fRotation + Math.PI * 2 / 3) * 50f;
                    this.gsCape[0].v2Position.fY = this.gsCape[1].v2Position.fY = this.gsImage.v2Position.fY + (float)Math.Sin(this.gsImage.fRotation + Math.PI * 2 / 3) * 50f;
                }
                // Cape 1 always draws mirrored, so the two copies of one sheet form a left and a
                // right half.
                this.gsCape[0].bFlipped = false;
                this.gsCape[1].bFlipped = true;
                // Outside angling, the cape trails along the velocity direction with fixed offsets
                // of π/4 or 5π/4. While angling, it follows the body rotation offset by π/4 or
                // 7π/4.
                if (this.state != PlayerState.ANGLING)
                {
                    this.gsCape[0].fRotation = this.gsCape[1].fRotation = (float)Math.Atan2(this.v2Velocity.fY, this.v2Velocity.fX);
                    if (!this.gsCape[0].bFlipped)
                    {
            this.gsCape[0].fRotation -= 3.9269907f;
                        this.gsCape[1].fRotation += 0.7853982f;
                    }
                    else
                    {
                        this.gsCape[0].fRotation += 0.7853982f;
                        this.gsCape[1].fRotation -= 0.7853982f;
                    }
                }
                else if (!this.gsCape[0].bFlipped)
                {
                    this.gsCape[0].fRotation = this.gsImage.fRotation - 5.497787f;
                    this.gsCape[1].fRotation = this.gsImage.fRotation - 0.7853982f;
                }
                else
                {
                    this.gsCape[0].fRotation = this.gsImage.fRotation + 0.7853982f;
                    this.gsCape[1].fRotation = this.gsImage.fRotation - 0.7853982f;
                }
                // fCapeStep advances 0.1 per frame, and the halves run 1 radian apart in phase.
                // The amplitude is last frame's travel divided by 200, so moving 20 per frame
                // swings each half by up to ±0.1 radian, and a still player has no sway.
                this.fCapeStep += 0.1f;
                this.gsCape[0].fRotation += (float)Math.Sin(this.fCapeStep) * (this.fDistanceTraveled / 200f);
                this.gsCape[1].fRotation += (float)Math.Sin(this.fCapeStep + 1f) * (this.fDistanceTraveled / 200f);
                // The depths swap between facings below, so a turn changes which half has the
                // larger depth.
                this.gsCape[0].fDepth = 0.052f;
                this.gsCape[1].fDepth = 0.051f;
            }
            else
            {
                if (this.gsImage.iFrame == 0)
                {
                    this.gsCape[0].v2Position.fX = this.gsCape[1].v2Position.fX = this.gsImage.v2Position.fX + (float)Math.Cos(this.gsImage.fRotation - Math.PI * 3 / 4) * 30f;
                    this.gsCape[0].v2Position.fY = this.gsCape[1].v2Position.fY = this.gsImage.v2Position.fY + (float)Math.Sin(this.gsImage.fRotation - Math.PI * 3 / 4) * 30f;
                }
                else if (this.gsImage.iFrame == 1 || this.gsImage.iFrame == 2 || this.gsImage.iFrame == 4)
                {
                    this.gsCape[0].v2Position.fX = this.gsCape[1].v2Position.fX = this.gsImage.v2Position.fX + (float)Math.Cos(this.gsImage.fRotation + Math.PI / 2) * 15f;
                    this.gsCape[0].v2Position.fY = this.gsCape[1].v2Position.fY = this.gsImage.v2Position.fY + (float)Math.Sin(this.gsImage.fRotation + Math.PI / 2) * 15f;
                }
                else if (this.gsImage.iFrame == 3)
                {
                    this.gsCape[0].v2Position.fX = this.gsCape[1].v2Position.fX = this.gsImage.v2Position.fX + (float)Math.Cos(this.gsImage.fRotation - Math.PI / 4) * 15f;
                    this.gsCape[0].v2Position.fY = this.gsCape[1].v2Position.fY = this.gsImage.v2Position.fY + (float)Math.Sin(this.gsImage.fRotation - Math.PI / 4) * 15f;
                }
                else if (this.gsImage.iFrame == 5)
                {
                    this.gsCape[0].v2Position.fX = this.gsCape[1].v2Position.fX = this.gsImage.v2Position.fX + (float)Math.Cos(this.gsImage.fRotation + Math.PI / 3) * 50f;
                    this.gsCape[0].v2Position.fY = this.gsCape[1].v2Position.fY = this.gsImage.v2Position.fY + (float)Math.Sin(this.gsImage.fRotation + Math.PI / 3) * 50f;
                }
                else
                {
                    this.gsCape[0].fRotation = this.gsImage.fRotation;
                    this.gsCape[1].fRotation = this.gsImage.fRotation;
                }
                this.gsCape[0].bFlipped = false;
                this.gsCape[1].bFlipped = true;
                if (this.state != PlayerState.ANGLING)
                {
                    this.gsCape[0].fRotation = this.gsCape[1].fRotation = (float)Math.Atan2(this.v2Velocity.fY, this.v2Velocity.fX);
                    if (!this.gsCape[0].bFlipped)
                    {
            this.gsCape[0].fRotation -= 3.9269907f;
                        this.gsCape[1].fRotation += 0.7853982f;
                    }
                    else
                    {
                        this.gsCape[1].fRotation += 1.5707964f;
                    }
                }
                else if (!this.gsCape[0].bFlipped)
                {
                    this.gsCape[0].fRotation = this.gsImage.fRotation - 5.497787f;
                    this.gsCape[1].fRotation = this.gsImage.fRotation - 0.7853982f;
                }
                else
                {
                    this.gsCape[0].fRotation = this.gsImage.fRotation + 0.7853982f;
                    this.gsCape[1].fRotation = this.gsImage.fRotation - 0.7853982f;
                }
                this.fCapeStep += 0.1f;
                this.gsCape[0].fRotation += (float)Math.Sin(this.fCapeStep) * (this.fDistanceTraveled / 200f);
                this.gsCape[1].fRotation += (float)Math.Sin(this.fCapeStep + 1f) * (this.fDistanceTraveled / 200f);
                this.gsCape[0].fDepth = 0.051f;
                this.gsCape[1].fDepth = 0.052f;
            }
            // Kissing overrides the cape angles with a fixed 3π/4 and π/4 plus sway; its anchor
            // comes from UpdateKissing.
            if (this.state == PlayerState.KISSING)
            {
                this.gsCape[0].fRotation = 2.3561945f;
                this.gsCape[1].fRotation = 0.7853982f;
                this.fCapeStep += 0.1f;
                this.gsCape[0].fRotation += (float)Math.Sin(this.fCapeStep) * (this.fDistanceTraveled / 200f);
                this.gsCape[1].fRotation += (float)Math.Sin(this.fCapeStep + 1f) * (this.fDistanceTraveled / 200f);
            }
            // Measured after the copy-back, this is the distance moved this frame, and it sets the
            // next frame's sway strength.
            this.fDistanceTraveled = GameVector.Distance(ref this.v2Position, ref this.v2LastPosition);
        }
        else if (this.state == PlayerState.JUMPING || this.state == PlayerState.DYING)
        {
            // Ghost physics follows UpdateVelocity: add velocity, then gravity. In attaching and
            // angling keyframes v2Velocity is a target position, so the branch below closes a
            // quarter of the gap each frame: 100 away becomes 75, then 56.25.
            this.v2Position.fX += this.v2Velocity.fX;
            this.v2Position.fY += this.v2Velocity.fY;
            this.v2Velocity.fY += GRAVITY;
        }
        else if (this.state == PlayerState.ATTACHING || this.state == PlayerState.ANGLING)
        {
            this.v2Position.fX += (this.v2Velocity.fX - this.v2Position.fX) * 0.25f;
            this.v2Position.fY += (this.v2Velocity.fY - this.v2Position.fY) * 0.25f;
        }
    }

    public void Draw()
    {
        GameSprite.Draw(ref this.gsImage, false, 1f);
        GameSprite.Draw(ref this.gsCape[0], false, 1f);
        GameSprite.Draw(ref this.gsCape[1], false, 1f);
    }

    public void CleanUp()
    {
        GameSprite.CleanUp(ref this.gsImage);
        GameSprite.CleanUp(ref this.gsCape[0]);
        GameSprite.CleanUp(ref this.gsCape[1]);
    }

    /// <summary>
    /// Waits for the start of an aim. A mouse press within 64 of the body, measured in world space
    /// (screen mouse plus camera offset), starts a mouse aim. Any d-pad button, or a stick axis
    /// past 0.1, starts a gamepad aim with the simulated cursor on the body's screen position, so
    /// the pull begins at zero. If both happen in one frame, the gamepad branch runs last and wins.
    /// The hang point becomes v2StartingPosition, and ANGLING is recorded for the ghost.
    /// </summary>
    private void UpdateHanging(ref LevelPacket levelPacket)
    {
        this.UpdateDirection();
        bool bStartAiming = false;
        if (!this.bOverrideActions)
        {
            this.v2WorldCursor.fX = GameInput.v2MousePosition.fX + GameCamera.X();
            this.v2WorldCursor.fY = GameInput.v2MousePosition.fY + GameCamera.v2Offset.fY;
            if (GameVector.Distance(ref this.v2WorldCursor, ref this.gsImage.v2Position) < 64f && GameInput.bhMouseLeftButton.Down)
            {
                this.v2MouseSim.fX = GameInput.v2MousePosition.fX;
                this.v2MouseSim.fY = GameInput.v2MousePosition.fY;
                bStartAiming = true;
                this.bUsingGamePad = false;
            }
        }
        if (!this.bOverrideActions && (GameInput.bhGamePad[(int)GamePadButtons.DPAD_DOWN].Down || GameInput.bhGamePad[(int)GamePadButtons.DPAD_RIGHT].Down || GameInput.bhGamePad[(int)GamePadButtons.DPAD_LEFT].Down || GameInput.bhGamePad[(int)GamePadButtons.DPAD_UP].Down || Math.Abs(GameInput.v2ThumbstickLeft.fX) > 0.1f || Math.Abs(GameInput.v2ThumbstickLeft.fY) > 0.1f))
        {
            this.v2MouseSim.fX = this.gsImage.v2Position.fX - GameCamera.X();
            this.v2MouseSim.fY = this.gsImage.v2Position.fY - GameCamera.v2Offset.fY;
            bStartAiming = true;
            this.bUsingGamePad = true;
        }
        if (bStartAiming)
        {
            this.v2StartingPosition.fX = this.gsImage.v2Position.fX;
            this.v2StartingPosition.fY = this.gsImage.v2Position.fY;
            this.state = PlayerState.ANGLING;
            levelPacket.player.AddPlayerInfoToGhostRun(ref levelPacket);
        }
    }

    /// <summary>
    /// Turns the cursor into a slingshot pull. In mouse mode it reads the mouse directly. In
    /// gamepad mode the d-pad moves v2MouseSim by 10 per frame, or the stick moves it by deflection
    /// times 10 when past 0.1, which then suppresses the d-pad. Stick y is subtracted so pushing up
    /// lowers screen y.
    /// </summary>
    private void UpdateAngling(ref LevelPacket levelPacket)
    {
        this.UpdateDirection();
        if (!this.bUsingGamePad)
        {
            this.v2MouseSim.fX = GameInput.v2MousePosition.fX;
            this.v2MouseSim.fY = GameInput.v2MousePosition.fY;
        }
        else
        {
            bool bUsingStick = false;
            if (Math.Abs(GameInput.v2ThumbstickLeft.fX) > 0.1 || Math.Abs(GameInput.v2ThumbstickLeft.fY) > 0.1)
            {
                bUsingStick = true;
            }
            if (!bUsingStick)
            {
                if (GameInput.bhGamePad[(int)GamePadButtons.DPAD_UP].Down)
                {
                    this.v2MouseSim.fY -= 10f;
                }
                if (GameInput.bhGamePad[(int)GamePadButtons.DPAD_DOWN].Down)
                {
                    this.v2MouseSim.fY += 10f;
                }
                if (GameInput.bhGamePad[(int)GamePadButtons.DPAD_LEFT].Down)
                {
                    this.v2MouseSim.fX -= 10f;
                }
                if (GameInput.bhGamePad[(int)GamePadButtons.DPAD_RIGHT].Down)
                {
                    this.v2MouseSim.fX += 10f;
                }
            }
            if (bUsingStick)
            {
                this.v2MouseSim.fX += GameInput.v2ThumbstickLeft.fX * 10f;
                this.v2MouseSim.fY -= GameInput.v2ThumbstickLeft.fY * 10f;
            }
        }
        this.v2WorldCursor.fX = this.v2MouseSim.fX + GameCamera.X();
        this.v2WorldCursor.fY = this.v2MouseSim.fY + GameCamera.v2Offset.fY;
        // The pull is a fifth of the cursor's distance from the anchor, capped at 60: a cursor 200
        // away pulls 40, one 400 away pulls 60. fAngle points from the cursor to the anchor, so
        // subtracting along it draws the body back toward the cursor.
        float fPullback = GameVector.Distance(ref this.v2WorldCursor, ref this.v2StartingPosition) * 0.2f;
        float fAngle = (float)Math.Atan2(this.v2StartingPosition.fY - (this.v2MouseSim.fY + GameCamera.v2Offset.fY), this.v2StartingPosition.fX - (this.v2MouseSim.fX + GameCamera.X()));
        if (fPullback > 60f)
        {
            fPullback = 60f;
        }
        else if (fPullback < -60f)
        {
            fPullback = -60f;
        }
        if (this.gsImage.bFlipped)
        {
            this.gsImage.fRotation = fAngle + 1.57079637f;
        }
        else
        {
            this.gsImage.fRotation = fAngle + 1.57079637f;
        }
        this.gsImage.v2Position.fX = this.v2StartingPosition.fX - (float)Math.Cos(fAngle) * fPullback;
        this.gsImage.v2Position.fY = this.v2StartingPosition.fY - (float)Math.Sin(fAngle) * fPullback;
        // Release means the mouse button is up in mouse mode, or every d-pad button is up and both
        // stick axes are under 0.1 in gamepad mode. While actions are overridden, a release is
        // ignored and aiming continues.
        bool bReleased = false;
        if (!this.bUsingGamePad && !GameInput.bhMouseLeftButton.Down)
        {
            bReleased = true;
        }
        if (this.bUsingGamePad && !GameInput.bhGamePad[(int)GamePadButtons.DPAD_DOWN].Down && !GameInput.bhGamePad[(int)GamePadButtons.DPAD_RIGHT].Down && !GameInput.bhGamePad[(int)GamePadButtons.DPAD_UP].Down && !GameInput.bhGamePad[(int)GamePadButtons.DPAD_LEFT].Down && Math.Abs(GameInput.v2ThumbstickLeft.fX) < 0.1f && Math.Abs(GameInput.v2ThumbstickLeft.fY) < 0.1f)
        {
            bReleased = true;
        }
        if (!this.bOverrideActions && bReleased)
        {
            // A cursor more than 64 from the anchor launches with 0.3 times the pull vector: a
            // full pull of 60 gives speed 18, and the minimum launch (pull 12.8) gives about 3.8.
            // The grip moves into iLastGripID and iGripID becomes -1. A shorter pull snaps back to
            // the anchor and hangs again.
            if (GameVector.Distance(ref this.v2WorldCursor, ref this.v2StartingPosition) > 64f)
            {
                this.v2Velocity.fX = (this.v2StartingPosition.fX - this.gsImage.v2Position.fX) * 0.3f;
                this.v2Velocity.fY = (this.v2StartingPosition.fY - this.gsImage.v2Position.fY) * 0.3f;
                GameAudio.PlaySFX(this.iSndJumpID);
                this.state = PlayerState.JUMPING;
                this.gsCape[0].iFrame = 1;
                this.gsCape[1].iFrame = 4;
                this.iLastGripID = this.iGripID;
                this.iGripID = -1;
                levelPacket.player.AddPlayerInfoToGhostRun(ref levelPacket);
            }
            else
            {
                this.gsImage.v2Position = new GameVector(this.v2StartingPosition.fX, this.v2StartingPosition.fY);
                this.state = PlayerState.HANGING;
                levelPacket.player.AddPlayerInfoToGhostRun(ref levelPacket);
            }
        }
        this.gsCape[0].fRotation = this.gsCape[1].fRotation = (float)Math.Atan2(this.gsImage.v2Position.fY - this.v2StartingPosition.fY, this.gsImage.v2Position.fX - this.v2StartingPosition.fX);
        if (!this.gsCape[0].bFlipped)
        {
            this.gsCape[0].fRotation -= 0.8203048f;
            this.gsCape[1].fRotation -= 0.7504916f;
        }
        else
        {
            this.gsCape[0].fRotation -= 2.39110112f;
            this.gsCape[1].fRotation -= 2.32128787f;
        }
        this.fCapeStep += 0.1f;
        this.gsCape[0].fRotation += (float)Math.Sin(this.fCapeStep) * (this.fDistanceTraveled / 100f);
        this.gsCape[1].fRotation += (float)Math.Sin(this.fCapeStep + 1f) * (this.fDistanceTraveled / 100f);
    }

    /// <summary>
    /// Ends the sword pose once dSwordTime passes, returning to HANGING with rotation reset and a
    /// keyframe recorded; StartSwording sets and extends the deadline.
    /// </summary>
    private void UpdateSwording(ref LevelPacket levelPacket)
    {
        if (this.dSwordTime < GamePacket.TotalTime())
        {
            this.gsImage.fRotation = 0f;
            this.state = PlayerState.HANGING;
            levelPacket.player.AddPlayerInfoToGhostRun(ref levelPacket);
        }
    }

    /// <summary>
    /// Applies motion, then checks for a grab. A fresh press of space, left mouse or gamepad A
    /// counts only outside dying and winning and while actions aren't overridden. The grab succeeds
    /// only if the grip at grips.iClosestGrip is FLASHING, and that grip then becomes both the pull
    /// anchor and the attach target.
    /// </summary>
    private void UpdateJumping(ref LevelPacket levelPacket)
    {
        this.UpdateVelocity();
        bool bGrab = false;
        if (!this.bOverrideActions && this.state != PlayerState.DYING && this.state != PlayerState.WINNING && GameInput.Clicked(ref GameInput.bhKeyboard[(int)GameKeyboardButtons.SPACE]))
        {
            bGrab = true;
        }
        if (!this.bOverrideActions && this.state != PlayerState.DYING && this.state != PlayerState.WINNING && GameInput.Clicked(ref GameInput.bhMouseLeftButton))
        {
            bGrab = true;
        }
        if (!this.bOverrideActions && this.state != PlayerState.DYING && this.state != PlayerState.WINNING && GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.A]))
        {
            bGrab = true;
        }
        if (bGrab && levelPacket.grips.grip[levelPacket.grips.iClosestGrip].state == GripState.FLASHING)
        {
            this.iGripID = levelPacket.grips.grip[levelPacket.grips.iClosestGrip].iID;
            this.v2StartingPosition = this.v2GripPosition = new GameVector(levelPacket.grips.grip[levelPacket.grips.iClosestGrip].v2Position.fX, levelPacket.grips.grip[levelPacket.grips.iClosestGrip].v2Position.fY);
            this.state = PlayerState.ATTACHING;
            levelPacket.player.AddPlayerInfoToGhostRun(ref levelPacket);
            // Birds on a grip start once, because the flag is cleared before they are started.
            if (levelPacket.grips.grip[levelPacket.grips.iClosestGrip].bHasBirds)
            {
                levelPacket.grips.grip[levelPacket.grips.iClosestGrip].bHasBirds = false;
                levelPacket.birds.Start();
            }
            GameAudio.PlaySFX(this.iSndChainID);
            levelPacket.treasures.AwardTreasures(ref levelPacket);
        }
        // Body rotation follows the velocity direction: π/4 is added when flipped and 5π/4 is
        // subtracted otherwise.
        if (this.gsImage.bFlipped)
        {
            this.gsImage.fRotation = (float)Math.Atan2(this.v2Velocity.fY, this.v2Velocity.fX) + 0.7853982f;
            return;
        }
        this.gsImage.fRotation = (float)Math.Atan2(this.v2Velocity.fY, this.v2Velocity.fX) - 3.9269907f;
    }

    private void UpdateWinning(ref LevelPacket levelPacket)
    {
        if (this.v2Velocity.fY > 0f)
        {
            int iLastRoom = levelPacket.tower.room.Count - 1;
            int iTopRow = levelPacket.tower.room[iLastRoom].iHeight - 1;
            this.gsImage.iFrame = 3;
            this.gsImage.fRotation = 0f;
            this.gsCape[0].fDepth = 0.024f;
            this.gsImage.fDepth = 0.025f;
            this.gsCape[0].fDepth = 0.026f;
            this.gsImage.v2Position.fX = levelPacket.tower.room[iLastRoom].tile[0, iTopRow].v2Position.fX - 128f;
            this.v2Position.fX = levelPacket.tower.room[iLastRoom].tile[0, iTopRow].v2Position.fX - 128f;
            this.gsImage.bFlipped = true;
            if (this.v2Position.fY > levelPacket.tower.room[iLastRoom].tile[0, iTopRow].v2Position.fY - 490f - 64f)
            {
                this.gsImage.v2Position.fY = levelPacket.tower.room[iLastRoom].tile[0, iTopRow].v2Position.fY - 490f - 32f;
                this.gsImage.iFrame = 10;
                this.gsImage.bFlipped = true;
                this.gsImage.fRotation = -0.7853982f;
                this.state = PlayerState.KISSING;
                this.dKissingTimer = GamePacket.TotalTime() + 1000.0;
                this.bKissingMovingTowards = false;
            }
        }
    }

    /// <summary>
    /// Holds the cape anchor 12 right of and 40 above the body, then runs timed stages off
    /// dKissingTimer. After the first wait, the body slides right 2 per frame until its x is no
    /// longer below -20, then waits another 1000. Next it snaps to the final pose at x -10, starts
    /// fireworks, awards the achievement and waits 3500. Finally it adds the STATS scene once,
    /// guarded by bKissingFinished.
    /// </summary>
    private void UpdateKissing(ref LevelPacket levelPacket)
    {
        this.gsCape[0].v2Position.fX = this.gsImage.v2Position.fX + 12f;
        this.gsCape[0].v2Position.fY = this.gsImage.v2Position.fY - 40f;
        this.gsCape[1].v2Position.fX = this.gsImage.v2Position.fX + 12f;
        this.gsCape[1].v2Position.fY = this.gsImage.v2Position.fY - 40f;
        if (this.dKissingTimer < GamePacket.TotalTime())
        {
            if (!this.bKissingMovingTowards)
            {
                if (this.gsImage.v2Position.fX < -20f)
                {
                    this.gsImage.v2Position.fX = this.gsImage.v2Position.fX + 2f;
                    return;
                }
                this.bKissingMovingTowards = true;
                this.dKissingTimer = GamePacket.TotalTime() + 1000.0;
                return;
            }
            else
            {
                if (this.bDoneKissed)
                {
                    if (!this.bKissingFinished)
                    {
                        GameSceneManager.AddScene(SceneType.STATS, levelPacket.sTrainingTowerName);
                        this.bKissingFinished = true;
                        return;
                    }
                }
                else
                {
                    int iLastRoom = levelPacket.tower.room.Count - 1;
                    int iTopRow = levelPacket.tower.room[iLastRoom].iHeight - 1;
                    this.gsImage.iFrame = 0;
                    this.gsImage.bFlipped = true;
                    this.gsImage.fRotation = 0.1f;
                    this.gsImage.v2Position.fX = -10f;
                    this.gsImage.v2Position.fY = levelPacket.tower.room[iLastRoom].tile[0, iTopRow].v2Position.fY - 490f - 48f;
                    this.bDoneKissed = true;
                    levelPacket.fireworks = new FireworksManager();
                    GameAchievement.Award(AchievementType.THIEF_OF_HEARTS);
                    this.dKissingTimer = GamePacket.TotalTime() + 3500.0;
                }
            }
        }
    }

    /// <summary>
    /// Each frame the body's distance to the grip shrinks to 80 percent along the current
    /// direction: 100 goes to 80, 64, 51.2 and drops under 5 after 14 frames, when the player hangs
    /// and a keyframe is recorded. Facing is unflipped when the grip is left of the body and
    /// flipped otherwise.
    /// </summary>
    private void UpdateAttaching(ref LevelPacket levelPacket)
    {
        float distance = GameVector.Distance(ref this.gsImage.v2Position, ref this.v2GripPosition);
        float fAngle = (float)Math.Atan2(this.gsImage.v2Position.fY - this.v2GripPosition.fY, this.gsImage.v2Position.fX - this.v2GripPosition.fX);
        distance *= 0.8f;
        this.gsImage.v2Position.fX = this.v2GripPosition.fX + (float)Math.Cos(fAngle) * distance;
        this.gsImage.v2Position.fY = this.v2GripPosition.fY + (float)Math.Sin(fAngle) * distance;
        if (this.v2GripPosition.fX < this.gsImage.v2Position.fX)
        {
            this.gsImage.bFlipped = false;
        }
        else
        {
            this.gsImage.bFlipped = true;
        }
        if (distance < 5f)
        {
            this.state = PlayerState.HANGING;
            levelPacket.player.AddPlayerInfoToGhostRun(ref levelPacket);
        }
    }

    /// <summary>
    /// In mouse mode, facing follows the cursor's side in world x: a cursor to the left sets
    /// bFlipped, to the right clears it, and exactly level leaves it unchanged. In gamepad mode,
    /// facing changes only while angling: stick x above 0 clears bFlipped, and anything else,
    /// including a centred stick, sets it.
    /// </summary>
    private void UpdateDirection()
    {
        if (!this.bUsingGamePad)
        {
            if (GameInput.v2MousePosition.fX + GameCamera.X() < this.gsImage.v2Position.fX)
            {
                this.gsImage.bFlipped = true;
                return;
            }
            if (GameInput.v2MousePosition.fX + GameCamera.X() > this.gsImage.v2Position.fX)
            {
                this.gsImage.bFlipped = false;
                return;
            }
        }
        else if (this.state == PlayerState.ANGLING)
        {
            if (GameInput.v2ThumbstickLeft.fX > 0f)
            {
                this.gsImage.bFlipped = false;
                return;
            }
            this.gsImage.bFlipped = true;
        }
    }

    /// <summary>
    /// Explicit Euler step: position gains velocity, then velocity gains GRAVITY, so from rest the
    /// sprite moves 0, 0.15, then 0.3 per frame. Facing changes only when horizontal speed exceeds
    /// 0.5, with rightward motion setting bFlipped; slower drift keeps the last facing.
    /// </summary>
    private void UpdateVelocity()
    {
        if (Math.Abs(this.v2Velocity.fX) > 0.5f)
        {
            if (this.v2Velocity.fX > 0f)
            {
                this.gsImage.bFlipped = true;
            }
            else
            {
                this.gsImage.bFlipped = false;
            }
        }
        this.gsImage.v2Position = this.gsImage.v2Position + this.v2Velocity;
        this.v2Velocity.fY += GRAVITY;
    }

    /// <summary>
    /// Only a hanging or already swording player can start. A repeat call pushes the end out to
    /// SWORD_TIME from now, and every accepted call records a keyframe.
    /// </summary>
    public void StartSwording(ref LevelPacket levelPacket)
    {
        if (this.state == PlayerState.HANGING || this.state == PlayerState.SWORDING)
        {
            this.dSwordTime = GamePacket.TotalTime() + SWORD_TIME;
            this.state = PlayerState.SWORDING;
            levelPacket.player.AddPlayerInfoToGhostRun(ref levelPacket);
        }
    }

    /// <summary>
    /// Plays the fail sound, enters DYING, records a keyframe and serialises the built run, guarded
    /// by bPlayedFail so this happens once. AddScene runs on every call made while the top scene is
    /// not FADING_OUT, and the state ends as DYING either way.
    /// </summary>
    public void Bail(ref LevelPacket levelPacket)
    {
        if (GameSceneManager.Scene[GameSceneManager.Scene.Count - 1].State != SceneState.FADING_OUT)
        {
            if (!this.bPlayedFail)
            {
                GameAudio.PlaySFX(this.iSndFailID);
                this.bPlayedFail = true;
                this.state = PlayerState.DYING;
                levelPacket.player.AddPlayerInfoToGhostRun(ref levelPacket);
                // sRun is comma-terminated text: tower count, each tower entry, keyframe count,
                // then seven fields per keyframe (x, y, vx, vy and time rounded to whole numbers,
                // state as an int, flip as 0 or 1). Two towers A and B with one keyframe give
                // 2,A,B,1,x,y,vx,vy,t,s,f, with each field followed by a comma.
                LevelStats.sRun = string.Empty;
                LevelStats.sRun = LevelStats.sRun + levelPacket.grBuild.sTower.Count + ",";
                for (int i = 0; i < levelPacket.grBuild.sTower.Count; i++)
                {
                    LevelStats.sRun = LevelStats.sRun + levelPacket.grBuild.sTower[i] + ",";
                }
                LevelStats.sRun = LevelStats.sRun + levelPacket.grBuild.info.Count + ",";
                for (int i = 0; i < levelPacket.grBuild.info.Count; i++)
                {
                    LevelStats.sRun = LevelStats.sRun + Math.Round(levelPacket.grBuild.info[i].PosX, 0) + ",";
                    LevelStats.sRun = LevelStats.sRun + Math.Round(levelPacket.grBuild.info[i].PosY, 0) + ",";
                    LevelStats.sRun = LevelStats.sRun + Math.Round(levelPacket.grBuild.info[i].VelX, 0) + ",";
                    LevelStats.sRun = LevelStats.sRun + Math.Round(levelPacket.grBuild.info[i].VelY, 0) + ",";
                    LevelStats.sRun = LevelStats.sRun + Math.Round(levelPacket.grBuild.info[i].time, 0) + ",";
                    LevelStats.sRun = LevelStats.sRun + (int)levelPacket.grBuild.info[i].state + ",";
                    LevelStats.sRun = LevelStats.sRun + Convert.ToInt16(levelPacket.grBuild.info[i].flip) + ",";
                }
            }
            GameSceneManager.AddScene(SceneType.STATS, "replay");
        }
        this.state = PlayerState.DYING;
    }

    /// <summary>
    /// Closes the previous keyframe by stamping its time as elapsed since grBuild.dStartTime, then
    /// appends the current state with time 0. The first call sets dStartTime instead; for example,
    /// a start at 1000 and the next call at 2500 stamp 1500 on keyframe 0. The Vel fields hold the
    /// grip for ATTACHING, the anchor for ANGLING and real velocity otherwise, which the ghost
    /// easing relies on. Callers set the new state before calling.
    /// </summary>
    public void AddPlayerInfoToGhostRun(ref LevelPacket levelPacket)
    {
        if (levelPacket.grBuild.info.Count != 0)
        {
            // GhostPlayerInfo is a struct, so it is copied out, edited and stored back; editing
            // the list element in place would change only a copy.
            GhostPlayerInfo lastInfo = levelPacket.grBuild.info[levelPacket.grBuild.info.Count - 1];
            lastInfo.time = GamePacket.TotalTime() - levelPacket.grBuild.dStartTime;
            levelPacket.grBuild.info[levelPacket.grBuild.info.Count - 1] = lastInfo;
        }
        else
        {
            levelPacket.grBuild.dStartTime = GamePacket.TotalTime();
        }
        GhostPlayerInfo info;
        info.PosX = this.v2Position.fX;
        info.PosY = this.v2Position.fY;
        if (this.state == PlayerState.ATTACHING)
        {
            info.VelX = this.v2GripPosition.fX;
            info.VelY = this.v2GripPosition.fY;
        }
        else if (this.state == PlayerState.ANGLING)
        {
            info.VelX = this.v2StartingPosition.fX;
            info.VelY = this.v2StartingPosition.fY;
        }
        else
        {
            info.VelX = this.v2Velocity.fX;
            info.VelY = this.v2Velocity.fY;
        }
        info.flip = this.gsImage.bFlipped;
        info.state = this.state;
        info.time = 0.0;
        levelPacket.grBuild.info.Add(info);
    }

    /// <summary>
    /// Added to vertical velocity once per frame while airborne; it is positive because screen y
    /// grows downward.
    /// </summary>
    public const float GRAVITY = 0.15f;

    /// <summary>
    /// Length of a sword pose in TotalTime units, measured from the latest StartSwording.
    /// </summary>
    private const double SWORD_TIME = 500.0;

    public PlayerState state;

    /// <summary>
    /// Live: the sprite position copied at the end of the last Update. Ghost: the moving position,
    /// copied into the sprite at the start of each Update.
    /// </summary>
    public GameVector v2Position;

    /// <summary>
    /// Per-frame displacement; on a ghost in ATTACHING or ANGLING it holds the recorded target
    /// position instead.
    /// </summary>
    public GameVector v2Velocity;

    private bool bOverrideActions;

    /// <summary>
    /// Anchor the aim pulls away from: the hang point, or the grip just grabbed.
    /// </summary>
    public GameVector v2StartingPosition;

    private GameVector v2LastPosition;

    private double dSwordTime;

    private int iSndJumpID;

    private int iSndChainID;

    private int iSndFailID;

    private bool bPlayedFail;

    public int iGripID;

    /// <summary>
    /// Target of the attach pull, also written into keyframes while attaching.
    /// </summary>
    public GameVector v2GripPosition;

    private float fGripRadius;

    /// <summary>
    /// Set by whichever input started the aim; it selects the cursor source, the release test and
    /// the facing rule.
    /// </summary>
    private bool bUsingGamePad;

    /// <summary>
    /// Cursor in screen coordinates; world coordinates add GameCamera.X() and v2Offset.fY.
    /// </summary>
    private GameVector v2MouseSim;

    public GameSprite[] gsCape;

    public bool bGhost;

    /// <summary>
    /// Absolute TotalTime at which the ghost loads its next keyframe; zero until the first Update.
    /// </summary>
    private double dGhostTimer;

    /// <summary>
    /// Index into grRun.info of the keyframe the ghost last loaded; it can run past the end once
    /// replay finishes.
    /// </summary>
    private int iGhostStep;

    private double dGhostStartTime;

    /// <summary>
    /// TotalTime at which the next sword frame step is due.
    /// </summary>
    private double dSwordingTimer;

    /// <summary>
    /// Phase of the cape sway sine, advanced 0.1 per sway update.
    /// </summary>
    private float fCapeStep;

    /// <summary>
    /// Distance moved during the previous Update; it scales the sway.
    /// </summary>
    private float fDistanceTraveled;

    /// <summary>
    /// Deadline for the current kissing stage.
    /// </summary>
    private double dKissingTimer;

    /// <summary>
    /// Set after the slide stage ends; the next expiry runs the final pose or the scene change.
    /// </summary>
    private bool bKissingMovingTowards;

    private bool bDoneKissed;

    /// <summary>
    /// Makes the STATS scene from kissing get added only once.
    /// </summary>
    private bool bKissingFinished;

    private float fCapeRotation;

    private double dCapeRotationTimer;

    /// <summary>
    /// TotalTime at which the next free-flight cape frame step is due.
    /// </summary>
    private double dCapeTimer;

    /// <summary>
    /// Grip released by the last launch; after a launch, iGripID stays -1 until the next grab.
    /// </summary>
    public int iLastGripID;

    /// <summary>
    /// Cursor in world coordinates, used for the grab radius and the pull distance.
    /// </summary>
    private GameVector v2WorldCursor;
}
