/*
 * Owns all knife traps in a level and loads their four sounds once, handing the IDs to each trap.
 * Every update ticks each trap with one shared spring timer. It then marks the manager ACTIVE if
 * any sprung or flying knife is within 500 units of the player, and removes finished traps.
 */
using System.Collections.Generic;

class KnifeTrapManager
{

    /// <summary>
    /// Read by KnifeTrap as its trigger distance and as the gap added to the shared spring timer.
    /// </summary>
    public const float PROXIMITY = 60.0f;
    public const double SPRING_TIME_DELAY = 200;

    public List<KnifeTrap> knife;
    double dSpringTimer;                                            // time between knife traps springing

    int iSndHitID;
    int iSndActivateID;
    int iSndDischargeID;
    int iSndSwordID;

    public KnifeTrapManagerState state;

    public KnifeTrapManager()
    {

        knife = new List<KnifeTrap>();
        // Starting at the current time lets the first trap spring on any later update.
        dSpringTimer = GamePacket.TotalTime();

        iSndHitID = GameAudio.LoadSFX("tear");
        iSndDischargeID = GameAudio.LoadSFX("knife");
        iSndActivateID = GameAudio.LoadSFX("trap");
        iSndSwordID = GameAudio.LoadSFX("sword");

        state = KnifeTrapManagerState.IDLE;

    }

    public void Update(ref LevelPacket levelPacket)
    {

        for (int i = 0; i < knife.Count; i++)
            knife[i].Update(ref levelPacket, ref dSpringTimer);

        state = KnifeTrapManagerState.IDLE;

        for (int i = 0; i < knife.Count; i++)
            if (knife[i].state != KnifeState.WAITING)
                if (GameVector.Distance(ref knife[i].gsKnife.v2Position, ref levelPacket.player.v2Position) < 500.0f)
                    state = KnifeTrapManagerState.ACTIVE;

        for (int i = 0; i < knife.Count; i++)
            if (knife[i].state == KnifeState.FINISHED)
            {
                knife[i].CleanUp();
                knife.Remove(knife[i]);
                
            }

    }

    public void Draw()
    {

        for (int i = 0; i < knife.Count; i++)
            knife[i].Draw();

    }

    public void CleanUp()
    {

        for (int i = 0; i < knife.Count; i++)
            knife[i].CleanUp();

    }

    public void AddKnifeTrap(GameVector v2Position, GameVector v2TrapPosition)
    {

        KnifeTrap tempKnife = new KnifeTrap(v2Position, v2TrapPosition, iSndHitID, iSndActivateID, iSndDischargeID, iSndSwordID);
        knife.Add(tempKnife);

    }

}
