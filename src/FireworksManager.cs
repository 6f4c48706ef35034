/// <summary>
/// Reveals one more of a fixed pool of fireworks every FIREWORK_DELAY, until all ten play; none are
/// ever recycled.
/// </summary>
class FireworksManager
{
    const int FIREWORK_COUNT = 10;                                      // number of fireworks to use on victory screen
    const double FIREWORK_DELAY = 100;                                  // delay in activating another firework

    Firework[] fireworks;
    int iActiveFireworks;                                               // number of active fireworks in the manager
    double dTimer;                                                      // timer to activate another firework

    public FireworksManager()
    {

        fireworks = new Firework[FIREWORK_COUNT];
        dTimer = GamePacket.TotalTime();

        for (int i = 0; i < FIREWORK_COUNT; i++)
            fireworks[i] = new Firework(new GameVector(GamePacket.rnd.Next((int)(GameScreen.Width * 0.25f), (int)(GameScreen.Width * 0.75f)), GamePacket.rnd.Next(0, (int)(GameScreen.Height * 0.5f))));

        GameAudio.PlaySFX(GameAudio.LoadSFX("fireworks"));

    }

    public void Update()
    {

        if (dTimer < GamePacket.TotalTime())
        {

            // The count stops at FIREWORK_COUNT, so the loops below never read past the array.
            if (iActiveFireworks < FIREWORK_COUNT)
                iActiveFireworks++;

            dTimer = GamePacket.TotalTime() + FIREWORK_DELAY;

        }

        for (int i = 0; i < iActiveFireworks; i++)
            fireworks[i].Update();

    }

    public void Draw()
    {

        for (int i = 0; i < iActiveFireworks; i++)
            fireworks[i].Draw();

    }

    public void CleanUp()
    {

        // Every firework made its sprites in the constructor, revealed or not.
        for (int i = 0; i < FIREWORK_COUNT; i++)
            fireworks[i].CleanUp();

    }

}
