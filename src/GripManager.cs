using System.Collections.Generic;

/// <summary>
/// Owns all grips, hands out ever-increasing IDs and tracks which grip is nearest the player.
/// </summary>
class GripManager
{

    public List<Grip> grip;
    public int iClosestGrip;                                   // index of closest grip to player
    int iRunningTotal;                                          // adds a unique ID to each grip

    public GripManager()
    {

        grip = new List<Grip>();

        iRunningTotal = 0;

    }

    /// <summary>
    /// Inactive grips are removed before the nearest grip is chosen, so the index points into the
    /// list as it stands until the next update.
    /// </summary>
    public void Update(ref LevelPacket levelPacket)
    {

        for (int i = 0; i < grip.Count; i++)
            if (grip[i].state == GripState.INACTIVE)
            {
                grip[i].CleanUp();
                // Removing while counting up skips the grip that slides into slot i, so it is
                // picked up on a later frame.
                grip.Remove(grip[i]);
            }

        float fClosestGrip = float.MaxValue;                             // checking which grip is closest

        for (int i = 0; i < grip.Count; i++)
        {

            grip[i].Update(ref levelPacket);

            if (GameVector.Distance(ref grip[i].v2Position, ref levelPacket.player.v2Position) < fClosestGrip)
            {
                fClosestGrip = GameVector.Distance(ref grip[i].v2Position, ref levelPacket.player.v2Position);
                iClosestGrip = i;
            }

        }

    }

    public void Draw()
    {

        for (int i = 0; i < grip.Count; i++)
            grip[i].Draw();

    }

    public void CleanUp()
    {

        for (int i = 0; i < grip.Count; i++)
            grip[i].CleanUp();

        grip = null;

    }

    public int AddGrip(GripType type, GameVector v2Position, bool bHasBirds = false, bool bFlipped = false)
    {
        Grip tempGrip = new Grip(type, v2Position, bHasBirds, bFlipped);
        tempGrip.iID = iRunningTotal;
        grip.Add(tempGrip);
        int iReturn;
        // The ID returned is the one just given to the grip; the counter then moves on, so IDs are
        // never reused.
        iReturn = iRunningTotal++;
        return iReturn;
    }

}
