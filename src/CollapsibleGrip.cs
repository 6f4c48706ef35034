using System.Linq;

/// <summary>
/// A grip that breaks away after use, which pairs with the Grip sharing its ID and swaps a whole
/// sprite for a base plus falling debris once snapped.
/// </summary>
class CollapsibleGrip
{

    GameSprite gsWhole, gsBase, gsDebris;
    GameVector v2DebrisVelocity;

    public CollapsibleGripState state;

    int iSndSnap;
    int iGripID;

    /// <summary>
    /// Set once the player is seen attaching to this grip and never cleared, so any later jump
    /// while the player's grip ID still matches snaps it.
    /// </summary>
    bool bUhOh; // if the player is still attaching to the collapsing grip, and then jumps, snap
    bool bDrawnBefore; // collapsible grips have multipass - the first time this is drawn, it's drawn three times to be a real starting state

    public CollapsibleGrip(GameVector v2Position, bool bFlipped, int iSndSnap, int iGripID)
    {

        gsWhole = new GameSprite("collapsible_whole", 1);
        gsWhole.v2Position = new GameVector(v2Position.fX, v2Position.fY);
        GameSprite.SetOrigin(ref gsWhole, gsWhole.fWidth * 0.7173913f, gsWhole.fHeight * 0.7826087f);
        gsWhole.fDepth = 0.035f;
        gsWhole.bFlipped = bFlipped;

        gsBase = new GameSprite("collapsible_base", 1);
        gsBase.v2Position = new GameVector(v2Position.fX, v2Position.fY);
        GameSprite.SetOrigin(ref gsBase, gsBase.fWidth * 0.7173913f, gsBase.fHeight * 0.7826087f);
        gsBase.fDepth = 0.035f;
        gsBase.bFlipped = bFlipped;

        gsDebris = new GameSprite("collapsible_debris", 1);
        // Debris starts offset to the right by 5 or 60 depending on facing, so it lines up with
        // the broken end of the base art.
        gsDebris.v2Position = new GameVector(v2Position.fX + (!bFlipped ? 5 : 60), v2Position.fY);
        GameSprite.SetOrigin(ref gsDebris, gsDebris.fWidth * 1, gsDebris.fHeight * 1);
        gsDebris.fDepth = 0.036f;
        gsDebris.bFlipped = bFlipped;

        // Debris starts at rest and gains 0.15 per frame downward once falling, e.g. it has moved
        // 0.15 + 0.30 + 0.45 = 0.9 after three frames.
        v2DebrisVelocity = new GameVector(0);

        this.iSndSnap = iSndSnap;
        this.iGripID = iGripID;

        bUhOh = false;
        bDrawnBefore = false;

    }

    /// <summary>
    /// Sprites update before visibility changes, so the frame the state changes to FALLING still
    /// updates with the old visibility.
    /// </summary>
    public void Update(ref LevelPacket levelPacket)
    {

        GameSprite.Update(ref gsWhole);
        GameSprite.Update(ref gsBase);
        GameSprite.Update(ref gsDebris);

        if (state == CollapsibleGripState.FALLING)
        {

            gsWhole.bVisible = false;
            gsBase.bVisible = true;
            gsDebris.bVisible = true;

            if (!gsDebris.bFlipped)
                gsDebris.fRotation -= 0.02f;
            else
                gsDebris.fRotation += 0.02f;

            v2DebrisVelocity.fY += Player.GRAVITY;
            gsDebris.v2Position.fY += v2DebrisVelocity.fY;

        }
        else
        {

            gsWhole.bVisible = true;
            gsBase.bVisible = false;
            gsDebris.bVisible = false;

            // Only the player's current grip ID is compared, so attaching to another grip leaves
            // this one untouched.
            if (levelPacket.player.iGripID == iGripID)
            {
                if (levelPacket.player.state == PlayerState.ATTACHING)
                    bUhOh = true;
            }

            if (bUhOh)
            {

                if (levelPacket.player.state == PlayerState.JUMPING)
                {

                    Snap();
                    // The linked Grip is marked INACTIVE so the grip manager removes it and the
                    // player cannot reattach to a broken grip.
                    for (int i = 0; i < levelPacket.grips.grip.Count; i++)
                        if (levelPacket.grips.grip[i].iID == iGripID)
                            levelPacket.grips.grip[i].state = GripState.INACTIVE;
                }

            }

        }

        // clean up
        if (gsWhole.v2Position.fY - gsWhole.fHeight - GameScreen.Height / 2 > levelPacket.tower.fLowestPoint + 256)
            state = CollapsibleGripState.FINISHED;

    }

    /// <summary>
    /// The first call draws every sprite once so each starts in a drawn state; after that the sprites
    /// Update left visible are drawn: the whole grip, or the base and debris once it has snapped.
    /// </summary>
    public void Draw()
    {

        if (!bDrawnBefore)
        {

            GameSprite.Draw(ref gsWhole, false, 1.0f);
            GameSprite.Draw(ref gsBase, false, 1.0f);
            GameSprite.Draw(ref gsDebris, false, 1.0f);

            bDrawnBefore = true;

        }

        if (gsWhole.bVisible)
            GameSprite.Draw(ref gsWhole, false, 1.0f);

        // The base is nudged only for drawing and its X is restored, so the stored position and
        // update logic never see the offset.
        float fStoreX = gsBase.v2Position.fX;                                                               // store the X

        // this is just so the base is slightly offset from the debris, so there's more life
        if (gsBase.bFlipped)
            gsBase.v2Position.fX += 35;
        else
            gsBase.v2Position.fX -= 5;

        if (gsBase.bVisible)
            GameSprite.Draw(ref gsBase, false, 1.0f);                                                           // draw the base
        gsBase.v2Position.fX = fStoreX;                                                                     // replace

        if (gsDebris.bVisible)
            GameSprite.Draw(ref gsDebris, false, 1.0f);

    }

    public void CleanUp()
    {

        GameSprite.CleanUp(ref gsWhole);
        GameSprite.CleanUp(ref gsBase);
        GameSprite.CleanUp(ref gsDebris);

    }

    public void Snap()
    {

        // Only an IDLE grip snaps, so repeated calls while falling or finished play the sound
        // once and never restart the fall.
        if (state == CollapsibleGripState.IDLE)
        {

            GameAudio.PlaySFX(iSndSnap);
            state = CollapsibleGripState.FALLING;

        }

    }

}
