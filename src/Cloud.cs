/*
 * Creates and moves the parallax clouds behind the game and the menu. CloudManager scatters 35
 * clouds across two screen widths. On the menu, the no-argument Update scrolls the camera right by
 * one per call and wraps clouds horizontally. In play, the packet Update moves clouds that have
 * fallen far enough below back up three screen heights. After enough of these moves a cloud
 * changes to a later frame.
 */
using System;
using System.Collections.Generic;

class CloudManager
{
    public List<Cloud> cloud;
    private float fX;
    public CloudManager( bool bMenu = false)
    {
        cloud = new List<Cloud>();
        // One Random object is shared by all 35 clouds for position and size. The cloud's upgrade
        // count comes from GamePacket.rnd instead.
        Random rnd = new Random();
        if (!bMenu)
        {
            for (int i = 0; i < 35; i++)
            {
                Cloud newcloud = new Cloud(new GameVector(rnd.Next(0, GameScreen.Width * 2) - GameScreen.Width, rnd.Next(-1000, GameScreen.Bottom)), ref rnd);
                cloud.Add(newcloud);
            }
        }
        else
        {
            for (int i = 0; i < 35; i++)
            {
                Cloud newcloud = new Cloud(new GameVector(rnd.Next(0, GameScreen.Width * 2) - GameScreen.Width, rnd.Next(GameScreen.Top, GameScreen.Bottom)), ref rnd);
                cloud.Add(newcloud);
            }
        }
    }
    public void Update()
    {
        // The scroll advances one unit per call, and the camera follows it horizontally.
        fX++;
        GameCamera.SetTarget(new GameVector(fX, 0));
        GameCamera.Update();
        for (int i = 0; i < cloud.Count; i++)
        {
            cloud[i].Update(fX);
        }
    }
    public void Update(ref LevelPacket levelPacket)
    {
        for (int i = 0; i < cloud.Count; i++)
        {
            cloud[i].Update(ref levelPacket);
        }
    }
    public void Draw()
    {
        for (int i = 0; i < cloud.Count; i++)
        {
            cloud[i].Draw();
        }
    }
    public void CleanUp()
    {
        for (int i = 0; i < cloud.Count; i++)
        {
            cloud[i].CleanUp();
        }
        cloud = null;
    }
}


class Cloud
{
    private GameSprite gsCloud;

    private float fCameraEffect;

    private int iFlips;

    private int iNextUpgrade;
    public Cloud(GameVector v2Position, ref Random rnd)
    {
        gsCloud = new GameSprite("cloud", 3);
        gsCloud.v2Position = v2Position;
        GameSprite.SetOrigin(ref gsCloud, gsCloud.fWidth / 2, gsCloud.fHeight / 2);

        // The effect is 0.40 to 0.89. It sets the cloud's scale and is passed to Draw as its
        // camera factor, so smaller clouds also move less.
        fCameraEffect = rnd.Next(40, 90) / 100f;
        gsCloud.v2Scale = new GameVector(fCameraEffect);

        gsCloud.fDepth = 0.01f + (fCameraEffect / 100);

        // This alpha of 196 holds only until the first Update, which sets alpha to 255.
        gsCloud.clr.fA = 196;

        iNextUpgrade = GamePacket.rnd.Next(3, 6);
    }
    public void Update(float fX)
    {
        GameSprite.Update(ref gsCloud);
        gsCloud.clr.fA = 255;
        // This is the horizontal wrap for the menu. A cloud the scaled scroll has carried off the
        // left edge is moved the two screen widths the clouds spread over and hidden for this frame.
        if (gsCloud.v2Position.fX + gsCloud.fWidth < fX * fCameraEffect)
        {
            gsCloud.v2Position.fX += GameScreen.Width * 2;
            gsCloud.clr.fA = 0;
        }
        // Menu clouds are drawn with their colour set to zero and at one fixed depth.
        gsCloud.clr.fR = gsCloud.clr.fG = gsCloud.clr.fB = 0;
        gsCloud.fDepth = 0.011f;
    }
    public void Update(ref LevelPacket levelPacket)
    {

        GameSprite.Update(ref gsCloud);
        gsCloud.clr.fA = 255;
        // The threshold is the tower's lowest point scaled by the cloud's camera factor. The cloud
        // jumps up three screen heights and is hidden for that frame.
        if (gsCloud.v2Position.fY - gsCloud.fHeight - GameScreen.Height > levelPacket.tower.fLowestPoint * fCameraEffect)
        {
            gsCloud.v2Position.fY -= GameScreen.Height * 3;
            gsCloud.clr.fA = 0;
            iFlips++;
            // With an upgrade count of 4, for example, the cloud changes to frame 1 on its 4th
            // move and frame 2 on its 8th.
            if (iFlips == iNextUpgrade)
            {
                gsCloud.iFrame = 1;
            }
            else if (iFlips == iNextUpgrade * 2)
            {
                gsCloud.iFrame = 2;
            }
        }
    }
    public void Draw()
    {
        GameSprite.Draw(ref gsCloud, false, fCameraEffect);
    }
    public void CleanUp()
    {
        GameSprite.CleanUp(ref gsCloud);
    }
}
