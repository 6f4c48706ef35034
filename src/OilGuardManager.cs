/*
 * Owns the oil guards, updates and draws them, and removes finished ones. Sound IDs are static, so
 * they can be read without an instance, and each construction reloads them. fLoopVolume decays
 * once no guards remain.
 */
using System.Collections.Generic;

class OilGuardManager
{

    public const int BUBBLE_SOUND_COUNT = 4;

    public List<OilGuard> guard;
    public static int[] iSndOil;
    public static int iSndSteam;
    public static int iSndDump;

    public static int iLoopID;
    public static float fLoopVolume;

    public OilGuardManager()
    {

        guard = new List<OilGuard>();
        
        iSndOil = new int[BUBBLE_SOUND_COUNT];

        // Loads bubble_0 through bubble_3.
        for (int i = 0; i < BUBBLE_SOUND_COUNT; i++)
            iSndOil[i] = GameAudio.LoadSFX("bubble_" + i);

        iSndSteam = GameAudio.LoadSFX("steam");
        iSndDump = GameAudio.LoadSFX("oil");

    }

    public void Update(ref LevelPacket levelPacket)
    {

        for (int i = 0; i < guard.Count; i++)
            guard[i].Update(ref levelPacket);

        for (int i = 0; i < guard.Count; i++)
            if (guard[i].state == OilGuardState.FINISHED)
            {
                guard[i].CleanUp();
                guard.Remove(guard[i]);
                // Steps back so the element that slid into index i is not skipped.
                i--;
            }

        // Fades by 10% per update with no guards: 1.0, 0.9, 0.81 and so on.
        if (guard.Count == 0)
            fLoopVolume *= 0.9f;

    }

    public void Draw()
    {

        for (int i = 0; i < guard.Count; i++)
            guard[i].Draw();

    }

    public void CleanUp()
    {

        for (int i = 0; i < guard.Count; i++)
            guard[i].CleanUp();

    }

    public void Add(float fX, float fY)
    {

        OilGuard newguard = new OilGuard(new GameVector(fX, fY));
        guard.Add(newguard);

    }

}
