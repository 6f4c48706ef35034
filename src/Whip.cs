using System;
using System.Linq;

/// <summary>
/// A chain of MAX_LINKS sprites laid from the player's starting position toward the player while
/// angling or attaching.
/// </summary>
class Whip
{
    // Physical members

    private const int MAX_LINKS = 12; // Maximum links for the whip
    private GameSprite[] gsLink; // Link sprites

    // Status members
    private WhipState state;
    public float fLength;

    // Rotation members
    private float fRotation; // The current rotation of the whip
    private float fDistance; // Distance between player & the starting position
    private double dRotationTimer; // Controlled update for the rotation

    // Constructors

    public Whip()
    {
        // Initialize memory for all sprites
        gsLink = new GameSprite[MAX_LINKS];

        // Initialize links
        for (int i = 0; i < MAX_LINKS; i++)
        {
            // Creates sprite and positions it 0,0
            gsLink[i] = new GameSprite((i % 2 != 0 ? "link-2" : "link-1"), 1);
            // Centering the origin lets each link rotate about its own middle.
            GameSprite.SetOrigin(ref gsLink[i], gsLink[i].fWidth / 2.0f, gsLink[i].fHeight / 2.0f);
            gsLink[i].fDepth = 0.045f;
            gsLink[i].v2Position = new GameVector(0);
        }

        // Initialize state and timer
        state = WhipState.HIDDEN;
        // Starting the timer now means the angle and distance are first computed on the next
        // update that sees time move on.
        dRotationTimer = GamePacket.TotalTime();
    }

    // Updating

    public void Update(ref LevelPacket levelPacket)
    {
        // Hide whip by default
        state = WhipState.HIDDEN;
        // Visibility and length are reset every frame, so the whip shows only while the player's
        // state allows it.
        fLength = 0;

        // Check player's state
        if (levelPacket.player.state == PlayerState.ANGLING || levelPacket.player.state == PlayerState.ATTACHING)
        {
            // Make whip visible
            state = WhipState.VISIBLE;

            // Perform updates if the timer has reached its point
            if (dRotationTimer < GamePacket.TotalTime())
            {
                // Make rotation point toward the player
                fRotation = (float)Math.Atan2(levelPacket.player.v2StartingPosition.fY - levelPacket.player.v2Position.fY, levelPacket.player.v2StartingPosition.fX - levelPacket.player.v2Position.fX);

                // Calculate distance from player's middle to the starting position
                fDistance = GameVector.Distance(ref levelPacket.player.v2StartingPosition, ref levelPacket.player.gsImage.v2Position);

                // Update the timer
                dRotationTimer = GamePacket.TotalTime() + 60.0;
            }

            // Precalculate sine and cosine for links
            float fSin = (float)Math.Sin(fRotation);
            // The angle is only refreshed every 60 time units, but links are placed every frame
            // from the held angle and distance.
            float fCos = (float)Math.Cos(fRotation);

            // Link i sits at i/MAX_LINKS of the distance, so the first link is on the starting
            // point and the last stops short of the player; with a distance of 120, link 6 lies 60
            // units out.
            for (int i = 0; i < MAX_LINKS; i++)
            {
                // Precalculate current link length
                float fCurLength = (float)i / MAX_LINKS;

                // Set up positions
                gsLink[i].v2Position.fX = levelPacket.player.v2StartingPosition.fX - fCos * (fDistance * fCurLength);
                gsLink[i].v2Position.fY = levelPacket.player.v2StartingPosition.fY - fSin * (fDistance * fCurLength);

                // Set up rotations
                gsLink[i].fRotation = fRotation;
            }
        }

        // Update links
        for (int i = 0; i < MAX_LINKS; i++)
        {
            GameSprite.Update(ref gsLink[i]);
        }
    }

    // Drawing

    public void Draw()
    {
        if (state != WhipState.HIDDEN)
        {
            // Draw links
            for (int i = 0; i < MAX_LINKS; i++)
            {
                GameSprite.Draw(ref gsLink[i], false, 1.0f);
            }
        }
    }

    // Cleanup

    public void CleanUp()
    {
        for (int i = 0; i < MAX_LINKS; i++)
        {
            GameSprite.CleanUp(ref gsLink[i]);
        }
    }
}
