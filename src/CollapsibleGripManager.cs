/*
 * Keeps the list of collapsible grips and updates and draws it, loading the snap sound once for
 * all of them.
 */
using System.Collections.Generic;

class CollapsibleGripManager
{
    private List<CollapsibleGrip> grip;

    int iSndSnap;
    public CollapsibleGripManager()
    {
        grip = new List<CollapsibleGrip>();
        iSndSnap = GameAudio.LoadSFX("snap");
    }
    public void Update(ref LevelPacket levelPacket)
    {
        for (int i = 0; i < grip.Count; i++)
        {
            grip[i].Update(ref levelPacket);
        }
        for (int i = 0; i < grip.Count; i++)
        {
            if (grip[i].state == CollapsibleGripState.FINISHED)
            {
                grip[i].CleanUp();
                grip.Remove(grip[i]);
                // Stepping the index back after a removal makes sure the element that moved into
                // this slot is checked too.
                i--;
            }
        }
    }
    public void Draw()
    {
        for (int i = 0; i < grip.Count; i++)
        {
            grip[i].Draw();
        }
    }
    public void CleanUp()
    {
        for (int i = 0; i < grip.Count; i++)
        {
            grip[i].CleanUp();
        }
    }
    public void AddCollapsibleGrip(GameVector v2Position, bool bFlipped, int iGripID)
    {
        // Each grip gets the shared snap sound id along with its own grip id.
        CollapsibleGrip grip = new CollapsibleGrip(v2Position, bFlipped, iSndSnap, iGripID);
        this.grip.Add(grip);
    }
}
