/*
 * A collectible treasure drawn as a sprite plus a matching glow sprite, with helpers that map each
 * TreasureType to its asset name and back. Update is called with the level packet. While IDLE the
 * sprite bobs vertically around v2Position, and while DISAPPEARING it grows as fDisappearingValue
 * decays. In either state it becomes FINISHED once it sits far enough below the tower's lowest
 * point. FINISHED treasures are no longer updated or drawn, but their sprites are only released by
 * CleanUp.
 */
using System;

class Treasure
{
    //Physical members

    private const float STEP_AMOUNT = 0.05f;
    private const float DEPTH = 5.0f;

    private const float GLITTER_FADE_RATE = 0.9f;
    private const float GLITTER_CUTOFF = 0.01f;

    private const float DISAPPEAR_RATE = 0.9f;

    private GameSprite gsTreasure;
    private GameSprite gsGlow;

    /// <summary>
    /// Set once in the constructor; the same value picks both sprite names.
    /// </summary>
    public TreasureType type;
    public TreasureState state;

    public GameVector v2Position;

    /// <summary>
    /// Phase of the bob, advanced by STEP_AMOUNT on each idle update.
    /// </summary>
    public float fStep;

    /// <summary>
    /// Starts at 1 and is multiplied by DISAPPEAR_RATE on each disappearing update; the sprite
    /// scale is 2 minus this value.
    /// </summary>
    public float fDisappearingValue;

    /// <summary>
    /// Cached sine of fStep, refreshed only when dSinTimer has passed, so the bob moves in steps
    /// between refreshes.
    /// </summary>
    private float fSin;
    private double dSinTimer;

    //Constructors

    public Treasure(TreasureType type, GameVector v2Position)
    {
        this.v2Position = v2Position;

        gsTreasure = new GameSprite(GetTreasureString(type), 1);
        gsTreasure.v2Position = new GameVector(0);
        GameSprite.SetOrigin(ref gsTreasure, gsTreasure.fWidth / 2.0f, gsTreasure.fHeight / 2.0f);
        gsTreasure.fDepth = 0.038f;

        // The glow asset name is the base name plus "_glow", e.g. "ruby_glow" for RUBY.
        gsGlow = new GameSprite(GetTreasureString(type) + "_glow", 1);
        gsGlow.v2Position = new GameVector(0);
        GameSprite.SetOrigin(ref gsGlow, gsGlow.fWidth / 2.0f, gsGlow.fHeight / 2.0f);
        gsGlow.fDepth = 0.040f;

        fDisappearingValue = 1.0f;

        state = TreasureState.IDLE;

        // Starting the timer at the current time lets the first idle update after time advances
        // compute the sine at once.
        dSinTimer = GamePacket.TotalTime();

        this.type = type;
    }

    //Updating

    public void Update(ref LevelPacket levelPacket)
    {
        // Treasure is idling
        if (state == TreasureState.IDLE)
        {
            fStep += STEP_AMOUNT;

            // The glow is kept invisible both while idling and while disappearing.
            gsGlow.clr.fA = 0.0f;

            if (dSinTimer < GamePacket.TotalTime())
            {
                fSin = (float)Math.Sin(fStep);

                // The sine is refreshed at most once per 50 units of TotalTime, while fStep still
                // grows every update, so successive samples skip ahead. With fStep at 1.0 the
                // offset added to Y is sin(1.0) × 5 ≈ 4.2.
                dSinTimer = GamePacket.TotalTime() + 50.0;
            }

            gsTreasure.v2Position.fX = v2Position.fX;
            gsTreasure.v2Position.fY = v2Position.fY + fSin * DEPTH;

            gsGlow.v2Position = gsTreasure.v2Position;
        }
        else if (state == TreasureState.DISAPPEARING)
        {
            // Decrease disappearing value
            fDisappearingValue *= DISAPPEAR_RATE;

            // Sprite scales based on disappearing value
            gsTreasure.v2Scale.fX = 2.0f - fDisappearingValue;
            gsTreasure.v2Scale.fY = 2.0f - fDisappearingValue;

            gsGlow.v2Scale = gsTreasure.v2Scale;

            // Set image & glow alphas
            gsTreasure.clr.fA = 255.0f;
            gsGlow.clr.fA = 0.0f;

            // If scale is almost double, set to finished
            if (gsTreasure.v2Scale.fX > 1.65f)
            {
                // Each update multiplies the value by 0.9, so the cutoff is passed on the tenth
                // disappearing update. After nine updates 0.9^9 ≈ 0.387 gives a scale of 1.613;
                // after ten, 0.9^10 ≈ 0.349 gives 1.651. Nothing in this class sets DISAPPEARING.
                state = TreasureState.FINISHED;
            }
        }
        else if (state == TreasureState.FINISHED)
        {
            // Returning here skips the off-screen check and the sprite updates, so a finished
            // treasure stays frozen.
            return;
        }

        // This check runs in both IDLE and DISAPPEARING. With a 720-high screen and a 64-high
        // sprite, the treasure finishes once its Y exceeds fLowestPoint + 1040.
        if (gsTreasure.v2Position.fY - gsTreasure.fHeight - GameScreen.Height > levelPacket.tower.fLowestPoint + 256.0f)
        {
            state = TreasureState.FINISHED;
        }

        // Update Sprites
        GameSprite.Update(ref gsTreasure);
        GameSprite.Update(ref gsGlow);
    }

    //Drawing

    public void Draw()
    {
        if (state != TreasureState.FINISHED)
        {
            GameSprite.Draw(ref gsTreasure, false, 1);
            GameSprite.Draw(ref gsGlow, false, 1);
        }
    }

    //Cleanup

    public void CleanUp()
    {
        GameSprite.CleanUp(ref gsTreasure);
        GameSprite.CleanUp(ref gsGlow);
    }

    //Loading Functions

    public static string GetTreasureString(TreasureType type)
    {
        // Any value not listed returns null.
        string str = null;

        switch (type)
        {
            case TreasureType.GARNET:       str = "garnet"; break;
            case TreasureType.AMETHYST:     str = "amethyst"; break;
            case TreasureType.BLOODSTONE:   str = "bloodstone"; break;
            case TreasureType.DIAMOND:      str = "diamond"; break;
            case TreasureType.EMERALD:      str = "emerald"; break;
            case TreasureType.AGATE:        str = "agate"; break;
            case TreasureType.RUBY:         str = "ruby"; break;
            case TreasureType.SARDONYX:     str = "sardonyx"; break;
            case TreasureType.SAPPHIRE:     str = "sapphire"; break;
            case TreasureType.OPAL:         str = "opal"; break;
            case TreasureType.TOPAZ:        str = "topaz"; break;
            case TreasureType.TURQUOISE:    str = "turquoise"; break;
            case TreasureType.NICKEL:       str = "nickel"; break;
            case TreasureType.COPPER:       str = "copper"; break;
            case TreasureType.SILVER:       str = "silver"; break;
            case TreasureType.GOLD:         str = "gold"; break;
            case TreasureType.PLATINUM:     str = "platinum"; break;
            case TreasureType.COIN:         str = "coin"; break;
            case TreasureType.RING:         str = "ring"; break;
            case TreasureType.BRACELET:     str = "bracelet"; break;
            case TreasureType.BROACH:       str = "broach"; break;
            case TreasureType.NECKLACE:     str = "necklace"; break;
            case TreasureType.SCEPTER:      str = "scepter"; break;
            case TreasureType.CROWN:        str = "crown"; break;
            case TreasureType.SKULL:        str = "skull"; break;

            // _NOTHING maps to "random", the same name GetTreasureType turns back into _NOTHING.
            case TreasureType._NOTHING:     str = "random"; break;
        }

        return str;
    }

    public static TreasureType GetTreasureType(string str)
    {
        // GARNET is the fallback: any string not matched below, including null, returns GARNET.
        TreasureType type = TreasureType.GARNET;

        switch (str)
        {
            case "garnet": type = TreasureType.GARNET; break;
            case "amethyst": type = TreasureType.AMETHYST; break;
            case "bloodstone": type = TreasureType.BLOODSTONE; break;
            case "diamond": type = TreasureType.DIAMOND; break;
            case "emerald": type = TreasureType.EMERALD; break;
            case "agate": type = TreasureType.AGATE; break;
            case "ruby": type = TreasureType.RUBY; break;
            case "sardonyx": type = TreasureType.SARDONYX; break;
            case "sapphire": type = TreasureType.SAPPHIRE; break;
            case "opal": type = TreasureType.OPAL; break;
            case "topaz": type = TreasureType.TOPAZ; break;
            case "turquoise": type = TreasureType.TURQUOISE; break;
            case "nickel": type = TreasureType.NICKEL; break;
            case "copper": type = TreasureType.COPPER; break;
            case "silver": type = TreasureType.SILVER; break;
            case "gold": type = TreasureType.GOLD; break;
            case "platinum": type = TreasureType.PLATINUM; break;
            case "coin": type = TreasureType.COIN; break;
            case "ring": type = TreasureType.RING; break;
            case "bracelet": type = TreasureType.BRACELET; break;
            case "broach": type = TreasureType.BROACH; break;
            case "necklace": type = TreasureType.NECKLACE; break;
            case "scepter": type = TreasureType.SCEPTER; break;
            case "crown": type = TreasureType.CROWN; break;
            case "skull": type = TreasureType.SKULL; break;

            case "random": type = TreasureType._NOTHING; break;
        }

        return type;
    }
}
