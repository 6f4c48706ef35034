/*
 * Drives a flock of birds that sweeps across the level from the left after a warning. BirdManager
 * runs a small state machine that Start enters from _NOTHING. It waits START_DELAY before the
 * first bird, then adds one bird per SPAWN_DELAY up to MAX_BIRDS, and waits in WAITING until all
 * of them have left. Each Bird flies right with a sine bob, and if it touches the player it kills
 * them unless they are swording. After a touch it spirals away with a random velocity.
 */
using System;
using System.Collections.Generic;
using System.Linq;

class BirdManager
{
    private const int MAX_BIRDS = 20;
    private const double SPAWN_DELAY = 100;
    private const double START_DELAY = 1000; 

    private List<Bird> bird;
    /// <summary>
    /// dTimer holds the absolute time of the next spawn, compared against GamePacket.TotalTime.
    /// </summary>
    private double dTimer;

    public FlockState state;

    private int iSndWarning;
    private int iSndFlock;

    public BirdManager()
    {
        bird = new List<Bird>();
        iSndWarning = GameAudio.LoadSFX("bird");
        iSndFlock = GameAudio.LoadSFX("flock");
        state = FlockState._NOTHING;
    }
    public void Update(ref LevelPacket levelPacket)
    {
        if (state == FlockState.SPAWNING)
        {
            if (bird.Count < MAX_BIRDS)
            {
                if (dTimer < GamePacket.TotalTime())
                {
                    // The flock sound plays only with the first bird of a wave.
                    if (bird.Count == 0)
                    {
                        GameAudio.PlaySFX(iSndFlock);
                    }
                    // The bird's index in the list becomes its starting bob phase, so the birds
                    // bob out of step with each other.
                    Bird newbird = new Bird(ref levelPacket, bird.Count);
                    bird.Add(newbird);
                    dTimer = GamePacket.TotalTime() + SPAWN_DELAY;
                }
            }
            else
            {
                state = FlockState.WAITING;
            }
        }
        for (int i = 0; i < bird.Count; i++)
        {
            bird[i].Update(ref levelPacket);
        }
        // Dead birds are removed only after spawning has ended. The manager returns to _NOTHING
        // once the list is empty, and only then can Start begin a new wave.
        if (state == FlockState.WAITING)
        {
            for (int i = 0; i < bird.Count; i++)
            {
                if (bird[i].state == BirdState.DEAD)
                {
                    bird[i].CleanUp();
                    bird.Remove(bird[i]);
                }
            }
            if (bird.Count == 0)
            {
                state = FlockState._NOTHING;
            }
        }
    }
    public void Draw()
    {
        for (int i = 0; i < bird.Count; i++)
        {
            bird[i].Draw();
        }
    }
    public void CleanUp()
    {
        for (int i = 0; i < bird.Count; i++)
        {
            bird[i].CleanUp();
        }
        // The list is set to null, so the manager can no longer be updated or drawn after cleanup.
        bird = null;
    }
    public void Start()
    {
        // Start is ignored while a wave is spawning or waiting, so repeated calls do not stack
        // waves.
        if (state == FlockState._NOTHING)
        {
            GameAudio.PlaySFX(iSndWarning);
            state = FlockState.SPAWNING;
            dTimer = GamePacket.TotalTime() + START_DELAY;
        }
    }
}

class Bird
{
    private const float STEP_INCR = 0.1f;
    private const float SPEED = 20;
    private const float AMPLITUDE = 2;
    private GameSprite gsImage;
    private float fStep;

    public BirdState state;

    private GameVector v2Velocity;

    private float fCameraDepth;

    private double dAnimTimer;

    /// <summary>
    /// This one collision sound is shared by all birds, and -1 marks it as not yet loaded.
    /// </summary>
    private static int iSndCollide = -1;

    public Bird(ref LevelPacket levelPacket, int iID)
    {
        fStep = iID;

        fCameraDepth = 1;

        gsImage = new GameSprite("bird", 4);
        GameSprite.SetOrigin(ref gsImage, gsImage.fWidth / 2, gsImage.fHeight / 2);
        // A new bird appears one screen width to the left of the player, at the player's height.
        gsImage.v2Position = new GameVector(levelPacket.player.v2Position.fX - GameScreen.Width, levelPacket.player.v2Position.fY);
        gsImage.fDepth = 0.06f;
        gsImage.v2Scale = new GameVector(fCameraDepth);
        fCameraDepth = 1;

        state = BirdState.FLYING;

        if (iSndCollide == -1)
        {
            iSndCollide = GameAudio.LoadSFX("bird_collide");
        }
        dAnimTimer = GamePacket.TotalTime();
        // A random starting frame, 0 to 3, keeps the flapping of the birds out of sync.
        gsImage.iFrame = GamePacket.rnd.Next(0, 4);
    }

    public void Update(ref LevelPacket levelPacket)
    {
        GameSprite.Update(ref gsImage);
        if (dAnimTimer < GamePacket.TotalTime())
        {
            gsImage.iFrame++;
            if (gsImage.iFrame >= gsImage.iFrameCount)
            {
                gsImage.iFrame = 0;
            }
            // The flap frame advances once every 45 of game time and wraps to 0 after the last
            // frame.
            dAnimTimer = GamePacket.TotalTime() + 45;
        }
        switch(state)
        {
            case BirdState.FLYING:
                {
                    fStep += STEP_INCR;
                    // While flying, the bird moves 20 to the right per update and its height
                    // changes by up to 2 following the sine of its phase.
                    gsImage.v2Position.fX += SPEED * fCameraDepth;
                    gsImage.v2Position.fY += (float)Math.Sin(fStep) * AMPLITUDE;
                    if (GameVector.Distance(ref gsImage.v2Position, ref levelPacket.player.v2Position) < 48)
                    {
                        GameAudio.PlaySFX(iSndCollide);
                        state = BirdState.SPIRALING;
                        if (levelPacket.player.state != PlayerState.SWORDING && levelPacket.player.state != PlayerState.DYING)
                        {
                            levelPacket.player.state = PlayerState.DYING;
                            if (levelPacket.player.v2Velocity.fY < -5)
                            {
                                levelPacket.player.v2Velocity.fY = 0;
                            }
                            GameDataManager.Data.bDemise[(int)DemiseType.PECKED] = true;
                            LevelStats.killedHow = KilledHow.BIRD;
                            levelPacket.player.AddPlayerInfoToGhostRun(ref levelPacket);
                        }
                        levelPacket.alerts.AddAlert(new GameVector(gsImage.v2Position.fX, gsImage.v2Position.fY), new GameVector(SPEED / 2, (float)Math.Sin(fStep) * AMPLITUDE / 2));
                        // Each part of the spiral velocity is SPEED divided by 2 minus a random 0
                        // to 0.99, which gives 10 to about 19.8. It points right and upward.
                        v2Velocity = new GameVector(SPEED / (2 - ((GamePacket.rnd.Next(0, 100)) / 100f)), -SPEED / (2 - (GamePacket.rnd.Next(0,100) / 100f)));
                        // From here fStep is reused as a constant vertical acceleration between
                        // 1.01 and 1.99. This also sets the spin rate, at a tenth of that value
                        // per update.
                        fStep = 1 + ((GamePacket.rnd.Next(1, 100) / 100f));
                    }
                    break;
                }
            case BirdState.SPIRALING:
                {
                    gsImage.v2Position.fX += v2Velocity.fX;
                    gsImage.v2Position.fY += v2Velocity.fY;
                    v2Velocity.fY += fStep;
                    gsImage.fRotation += fStep / 10;
                    break;
                }
        }
        // A bird is dead once it is more than two screen widths to either side of the origin,
        // whatever its state.
        if (gsImage.v2Position.fX > GameScreen.Width * 2 || gsImage.v2Position.fX < -GameScreen.Width * 2)
        {
            state = BirdState.DEAD;
        }
    }
    public void Draw()
    {
        GameSprite.Draw(ref gsImage, false, fCameraDepth);
    }
    public void CleanUp()
    {
        GameSprite.CleanUp(ref gsImage);
    }
}
