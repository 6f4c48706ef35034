/*
 * Manages autopterons, which swing back and forth along a straight line and kill the player on
 * contact. Each update advances a step value, and the sine of that step offsets both axes of the
 * sprites from a base position. A collision kills the player and knocks the machine along the
 * player's velocity. It also starts a wobble of the sprite rotation that dies away by a factor of
 * 0.9 each update. Every instance shares one collision sound, held in a static field.
 */
using System;
using System.Collections.Generic;

class AutopteronManager
{
    /// <summary>
    /// A zero value marks the sound as not yet loaded, so only the first manager created loads it.
    /// </summary>
    public static int iSndCollideID = 0;

    private List<Autopteron> autopterons;
    public AutopteronManager()
    {
        autopterons = new List<Autopteron>();
        if (iSndCollideID == 0)
        {
            iSndCollideID = GameAudio.LoadSFX("autopteron");
        }
    }
    public void Update(ref LevelPacket levelPacket)
    {
        for (int i = 0; i < autopterons.Count; i++)
        {
            autopterons[i].Update(ref levelPacket);
        }
    }
    public void Draw()
    {
        for (int i = 0; i < autopterons.Count; i++)
        {
            autopterons[i].Draw();
        }
    }
    public void CleanUp()
    {
        for (int i = 0; i < autopterons.Count; i++)
        {
            autopterons[i].CleanUp();
        }
    }
    public void AddAutopteron(GameVector v2Position, float fStepIncr, float fXMod, float fYMod, bool bFixed = false, bool bShrunk = false)
    {
        // The optional flags are passed to the constructor in the opposite order, shrunk and then
        // fixed, to match its parameter list.
        Autopteron autopteron = new Autopteron(v2Position, fStepIncr, fXMod, fYMod, bShrunk, bFixed);
        autopterons.Add(autopteron);
    }
}
class Autopteron
{
    private const double ANIMATION_TIMER = 30;
    private GameSprite gsBody;
    private GameSprite gsProp;

    /// <summary>
    /// fStep is the phase of the sine swing, and fStepIncr is how far it advances per update.
    /// </summary>
    private float fStep;
    private float fStepIncr;
    private float fXMod;
    private float fYMod;

    private GameVector v2Position;
    private GameVector v2Velocity;

    /// <summary>
    /// fRotationStep is the phase of the wobble, and fRotationSize is its strength. The strength is
    /// set on a hit and decays toward zero.
    /// </summary>
    private float fRotationSize;
    private float fRotationStep;

    private double dTimer;

    private bool bFixed;

    private bool bShrunk;

    public Autopteron(GameVector v2Position, float fStepIncr, float fXMod, float fYMod, bool bShrunk, bool bFixed)
    {
        gsBody = new GameSprite("autopteron_body", 1);
        gsBody.v2Position = new GameVector(v2Position.fX, v2Position.fY);
        // The body's origin is at its top centre and the propeller's at its bottom centre, so the
        // propeller sits just above the body.
        GameSprite.SetOrigin(ref gsBody, gsBody.fWidth / 2, 0);
        gsBody.fDepth = 0.052f;

        gsProp = new GameSprite("autopteron_prop", 4);
        gsProp.v2Position = new GameVector(v2Position.fX, v2Position.fY);
        GameSprite.SetOrigin(ref gsProp, gsProp.fWidth / 2, gsProp.fHeight);
        gsProp.fDepth = 0.052f;

        this.fStepIncr = fStepIncr;
        this.fXMod = fXMod;
        this.fYMod = fYMod;
        this.bFixed = bFixed;

        this.bShrunk = bShrunk;
        // A shrunk autopteron is drawn at two thirds size and at a shallower depth, and the Update
        // code never lets it collide.
        if (bShrunk)
        {
            gsProp.v2Scale = new GameVector(0.66f);
            gsBody.v2Scale = new GameVector(0.66f);
            gsBody.fDepth = 0.03f;
            gsProp.fDepth = 0.03f;
        }

        fRotationSize = 0;

        this.v2Position = new GameVector(v2Position.fX, v2Position.fY);
        this.v2Velocity = new GameVector(0);
        dTimer = GamePacket.TotalTime();
    }
    public void Update(ref LevelPacket levelPacket)
    {
        fStep += fStepIncr;
        // The same sine feeds both axes, so the machine moves along a straight segment from the
        // base minus (fXMod, fYMod) to the base plus them. For example, a step of π/2 puts it at
        // base plus (fXMod, fYMod).
        gsBody.v2Position.fX = gsProp.v2Position.fX = v2Position.fX + (float)Math.Sin(fStep) * fXMod;
        gsBody.v2Position.fY = gsProp.v2Position.fY = v2Position.fY + (float)Math.Sin(fStep) * fYMod;

        fRotationStep += (float)Math.Sin(fStep) / 4;
        GameSprite.Update(ref gsBody);
        GameSprite.Update(ref gsProp);

        // The propeller moves to its next frame once every ANIMATION_TIMER of game time, however
        // often Update runs.
        if (dTimer < GamePacket.TotalTime())
        {
            GameSprite.AdvanceFrame(ref gsProp);
            dTimer = GamePacket.TotalTime() + ANIMATION_TIMER;
        }
        if (!bShrunk)
        {
            // The hit box is one body width across, centred on the body, and two body heights
            // tall, from one height above the body's top to one height below it.
            if (levelPacket.player.v2Position.fX > gsBody.v2Position.fX - gsBody.fWidth / 2
                && levelPacket.player.v2Position.fX < gsBody.v2Position.fX + gsBody.fWidth / 2
                && levelPacket.player.v2Position.fY > gsBody.v2Position.fY - gsBody.fHeight
                && levelPacket.player.v2Position.fY < gsBody.v2Position.fY + gsBody.fHeight
                && levelPacket.player.state != PlayerState.DYING)
            {
                GameAudio.PlaySFX(AutopteronManager.iSndCollideID);
                if (!bFixed)
                {
                    // A free autopteron takes the player's velocity, clamped to ±5 on each axis,
                    // as its own knock-back.
                    v2Velocity.fX = levelPacket.player.v2Velocity.fX;
                    v2Velocity.fY = levelPacket.player.v2Velocity.fY;
                    if (v2Velocity.fX > 5)
                    {
                        v2Velocity.fX = 5;
                    }
                    if (v2Velocity.fX < -5)
                    {
                        v2Velocity.fX = -5;
                    }
                    if (v2Velocity.fY > 5)
                    {
                        v2Velocity.fY = 5;
                    }
                    if (v2Velocity.fY < -5)
                    {
                        v2Velocity.fY = -5;
                    }
                }

                // The player is slowed to a tenth of their speed before being set to DYING.
                levelPacket.player.v2Velocity.fX *= 0.1f;
                levelPacket.player.v2Velocity.fY *= 0.1f;

                levelPacket.player.state = PlayerState.DYING;
                LevelStats.killedHow = KilledHow.AUTOPTERON;
                if (levelPacket.player.v2Velocity.fY < -5)
                {
                    levelPacket.player.v2Velocity.fY = 0;
                }
                levelPacket.alerts.AddAlert(new GameVector(gsBody.v2Position.fX, gsBody.v2Position.fY), new GameVector(0));
                levelPacket.player.AddPlayerInfoToGhostRun(ref levelPacket);
                GameDataManager.Data.bDemise[(int)DemiseType.CHOPPED] = true;
                if (!bFixed)
                {
                    // The wobble direction follows the horizontal knock-back, so a knock-back of
                    // exactly zero gives -0.5.
                    if (v2Velocity.fX > 0)
                    {
                        fRotationSize = 0.5f;
                    }
                    else
                    {
                        fRotationSize = -0.5f;
                    }
                }
            }
        }
        // Knock-back moves the base position, so the swing stays offset afterwards. The velocity
        // decays by a factor of 0.9 each update, so 5 becomes 4.5, then 4.05.
        v2Position.fX += v2Velocity.fX;
        v2Position.fY += v2Velocity.fY;
        v2Velocity.fX *= 0.9f;
        v2Velocity.fY *= 0.9f;

        gsBody.fRotation += (float)Math.Sin(fRotationStep) * fRotationSize;
        gsProp.fRotation += (float)Math.Sin(fRotationStep) * fRotationSize;
        fRotationSize *= 0.9f;
        // Rotation is scaled by 0.9 each update after the wobble is added, so the sprites settle
        // back to upright.
        gsBody.fRotation *= 0.9f;
        gsProp.fRotation *= 0.9f;
    }
    public void Draw()
    {
        GameSprite.Draw(ref gsBody, false);
        GameSprite.Draw(ref gsProp, false);
    }
    public void CleanUp()
    {
        GameSprite.CleanUp(ref gsBody);
        GameSprite.CleanUp(ref gsProp);
    }
}
