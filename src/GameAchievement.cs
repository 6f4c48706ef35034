/*
 * Shows a pop-up for a newly earned achievement and records it as earned. Initialize loads the
 * unlock sound and font. Award marks the achievement in saved data and level stats, saves, builds
 * a small badge sprite in the bottom-right corner and looks up its localized name. Update then
 * animates the badge through a shared state machine (grow, hold, shrink), driven by bShrinking and
 * dWaitTimer. Draw renders the badge with a shadowed caption whose opacity follows the sprite's
 * alpha.
 */
using System.Text;

// Manages achievement logic
static class GameAchievement
{
    public const int ACHIEVEMENT_COUNT = 12;

    /// <summary>
    /// Sound handle loaded by Initialize and played on each new award.
    /// </summary>
    static int iSndAchievementUnlocked;

    static GameSprite gsAchievement;
    /// <summary>
    /// Set by the first Award and never cleared here, so Update and Draw keep processing the last
    /// badge even after it has shrunk to nothing.
    /// </summary>
    static bool bLoaded;
    /// <summary>
    /// False while the badge grows, true through the hold and shrink phases.
    /// </summary>
    static bool bShrinking;
    /// <summary>
    /// When shrinking, the time after which the badge may start to shrink.
    /// </summary>
    static double dWaitTimer;

    static GameText gtManager;
    static string sAchievementName;

    static int iFntID;

    // Run at init time
    public static void Initialize()
    {
        // Initialize has to run before Award and Draw, because the sound and font handles used
        // there come from here.
        iSndAchievementUnlocked = GameAudio.LoadSFX("achievement");

        gtManager = new GameText();
        iFntID = gtManager.LoadFont("tondu", 20);
    }

    // Awardes achievement
    public static void Award(AchievementType achievement)
    {
        // Only award if it hasn't already been awarded
        if (!GameDataManager.Data.bAchievement[(int)achievement])
        {
            // Awarding is gated on the saved flag, so each achievement is awarded at most once
            // across saves; the level flag also records it for the current level.
            GameDataManager.Data.bAchievement[(int)achievement] = true;
            LevelStats.bLevelAchievements[(int)achievement] = true;
            
            GameAudio.PlaySFX(iSndAchievementUnlocked);

            // Saves at once, so the unlock persists even if the pop-up never finishes.
            GameDataManager.Save();

            // This value is replaced in Update when growth ends, so the hold is timed from full
            // size, not from the award.
            dWaitTimer = GamePacket.TotalTime();
            string sTextureName = string.Empty;
            // Texture numbers are one-based and zero-padded to two digits: index 0 gives
            // "achievement_01-sm-1" and index 10 gives "achievement_11-sm-1".
            int iInt = ((int)achievement + 1);
            if (iInt < 10)
            {
                sTextureName = "achievement_0" + iInt.ToString();
            }
            else
            {
                sTextureName = "achievement_" + iInt.ToString();
            }
            sTextureName += "-sm-1";

            // If an earlier badge exists, it is released, so a second award while one is showing
            // replaces it.
            if (bLoaded)
                GameSprite.CleanUp(ref gsAchievement);
            gsAchievement = new GameSprite(sTextureName, 1);
            gsAchievement.v2Position = new GameVector(GameScreen.Right - 100, GameScreen.Bottom - 60);
            // A centred origin makes scaling and rotation pivot on the badge's middle, placed 100
            // left of and 60 above the bottom-right corner.
            GameSprite.SetOrigin(ref gsAchievement, gsAchievement.fWidth / 2f, gsAchievement.fHeight / 2f);
            gsAchievement.fDepth = 0f;
            // The badge starts at half size, and Update eases it up from here.
            gsAchievement.v2Scale = new GameVector(.5f, .5f);

            // Every type not named in a case, including the one left for default, shows the
            // ACHV_UNTO_THE_LADDER text.
            switch (achievement)
            {
                case AchievementType.A_BIGGER_MOTE:
                    GameLocalization.GetString(GameString.ACHV_BIGGER_MOTE, out sAchievementName);
                    break;
                case AchievementType.A_DAY_IN_THE_LIFE:
                    GameLocalization.GetString(GameString.ACHV_DAY_IN_THE_LIFE, out sAchievementName);
                    break;
                case AchievementType.ALAS_POOR_YORICK:
                    GameLocalization.GetString(GameString.ACHV_POOR_YORICK, out sAchievementName);
                    break;
                case AchievementType.BOAST:
                    GameLocalization.GetString(GameString.ACHV_BOAST, out sAchievementName);
                    break;
                case AchievementType.FORTUNES_FOOL:
                    GameLocalization.GetString(GameString.ACHV_FORTUNES_FOOL, out sAchievementName);
                    break;
                case AchievementType.GHOST_RACE_WINNER:
                    GameLocalization.GetString(GameString.ACHV_GHOST_RACE, out sAchievementName);
                    break;
                case AchievementType.ONCE_UPON_A_CRIME:
                    GameLocalization.GetString(GameString.ACHV_ONCE_UPON, out sAchievementName);
                    break;
                case AchievementType.SPOILS_TO_SPARE:
                    GameLocalization.GetString(GameString.ACHV_SPARE_SPOILS, out sAchievementName);
                    break;
                case AchievementType.SUFFER_THE_SLINGS:
                    GameLocalization.GetString(GameString.ACHV_SUFFER_SLINGS, out sAchievementName);
                    break;
                case AchievementType.THIEF_OF_HEARTS:
                    GameLocalization.GetString(GameString.ACHV_THIEF_OF_HEARTS, out sAchievementName);
                    break;
                case AchievementType.UNCONSIDERED_TRIFLES:
                    GameLocalization.GetString(GameString.ACHV_UNCONSIDERED_TRIFLES, out sAchievementName);
                    break;
                default:
                    GameLocalization.GetString(GameString.ACHV_UNTO_THE_LADDER, out sAchievementName);
                    break;
            }

            bLoaded = true;
            // Clearing bShrinking restarts the grow phase, even when an earlier badge was
            // mid-animation.
            bShrinking = false;
        }
    }

    // Updates achievements
    public static void Update()
    {
        if (bLoaded)
        {
            if (!bShrinking)
            {
                // Each call closes 10% of the gap to full size: 0.5, then 0.55, then 0.595;
                // rotation eases from 10.03 toward 0.03 and alpha from 127.5 toward 255.
                gsAchievement.v2Scale.fX += (1f - gsAchievement.v2Scale.fX) * .1f;
                gsAchievement.v2Scale.fY = gsAchievement.v2Scale.fX;
                gsAchievement.fRotation = (1f - gsAchievement.v2Scale.fX) * 20f + .03f;
                gsAchievement.clr.fA = 255f * gsAchievement.v2Scale.fX;

                // Near full size, the badge switches to the hold phase, which lasts until 2000
                // past the current TotalTime.
                if (gsAchievement.v2Scale.fX > .999f)
                {
                    bShrinking = true;
                    dWaitTimer = GamePacket.TotalTime() + 2000.0;
                }
            }
            else
            {
                if (dWaitTimer < GamePacket.TotalTime())
                {
                    if (gsAchievement.v2Scale.fX > .01f)
                    {
                        // The step is 10% of the distance from full size, so shrinking starts very
                        // slowly just below 1 and speeds up as the scale falls.
                        gsAchievement.v2Scale.fX -= (1f - gsAchievement.v2Scale.fX) * .1f;
                        gsAchievement.v2Scale.fY = gsAchievement.v2Scale.fX;
                        gsAchievement.fRotation = (1f - gsAchievement.v2Scale.fX) * 20f + .03f;
                        gsAchievement.clr.fA = 255f * gsAchievement.v2Scale.fX;
                    }
                    else
                    {
                        // Below 0.01, the badge is snapped fully invisible and stays that way
                        // until the next award.
                        gsAchievement.v2Scale.fX = 0f;
                        gsAchievement.v2Scale.fY = 0f;
                        gsAchievement.clr.fA = 0f;
                    }
                }
            }
        }
    }

    // Draws achievements
    public static void Draw()
    {
        if (bLoaded)
        {
            GameSprite.BeginDraw(.9f);
            GameSprite.Draw(ref gsAchievement, true);

            // Black shadow text, offset 3 right and 3 down from the white text and drawn at a
            // slightly different depth so it sits behind.
            gtManager.Draw(sAchievementName, iFntID, new GameVector(GameScreen.Right - 175, GameScreen.Bottom - 65), 
                GameTextAlignment.RIGHT, 0f, .01f, new GameColor(0, 0, 0, (int)gsAchievement.clr.fA), true, 7);
            // Right-aligned white caption ending left of the badge; it uses the sprite's alpha so
            // it fades in and out together with the badge.
            gtManager.Draw(sAchievementName, iFntID, new GameVector(GameScreen.Right - 178, GameScreen.Bottom - 68), 
                GameTextAlignment.RIGHT, 0f, 0f, new GameColor(255, 255, 255, (int)gsAchievement.clr.fA), true, 7);

            GameSprite.EndDraw();
        }
    }
}
