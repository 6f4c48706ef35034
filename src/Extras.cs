using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extras menu scene: three navigation buttons with fading titles and wrapped descriptions, plus a
/// close button that finishes the scene.
/// </summary>
class Extras : GameScene
{
    private const int BUTTON_VERT = 85;

    private GameSprite gsBackground;

    private GameText gtManager;
    private int iFntTitleID;
    private int iFntButtonTitleID;
    private int iFntDescriptionID;

    private string sTitle;

    private string sHighScores;
    private string sAchievements;
    private string sTreasures;

    private GameVector v2HighScoresText;
    private GameVector v2AchievementsText;
    private GameVector v2TreasuresText;

    private GameButtonManager gbmOptions;
    private int iBtnHighScoresID;
    private int iBtnTreasuresID;
    private int iBtnAchievementsID;

    private List<string> sAchievementsDesc;
    private List<string> sHighScoresDesc;
    private List<string> sTreasuresDesc;

    private float fTitleAlpha;
    private float fHighScoresTitleAlpha;
    private float fHighScoresDescAlpha;
    private float fTreasuresTitleAlpha;
    private float fTreasuresDescAlpha;
    private float fAchievementsTitleAlpha;
    private float fAchievementsDescAlpha;

    private GameButtonManager gbmX;
    private int iBtnX;

    public Extras() : base()
    {
    }

    protected override void InternalInitialize()
    {
        // Reset the state of the scene as part
        // of its initialization
        if (bInitialized)
        {
            // On re-initialization the close button is rebuilt further down, so the old manager is
            // cleaned up first to avoid keeping two alive.
            if (gbmX != null)
            {
                gbmX.CleanUp();
                gbmX = null;
            }

            // Create a semi-transparent background
            // window for the options using a sprite
            gsBackground.v2Position = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2);
            // Scale and alpha restart below their targets so InternalUpdate can ease the window
            // back in each time the scene opens.
            gsBackground.v2Scale = new GameVector(0.97f, 0.97f);
            gsBackground.clr.fA = 64;

            // Reset the alpha levels that are used
            // to smoothly phase each element of the
            // scene onto the screen
            fTitleAlpha = 0;
            fHighScoresTitleAlpha = 0;
            fHighScoresDescAlpha = 0;
            fTreasuresTitleAlpha = 0;
            fTreasuresDescAlpha = 0;
            fAchievementsTitleAlpha = 0;
            fAchievementsDescAlpha = 0;
        }
        // Initialize any assets loaded by the scene that
        // are re-used for the lifetime of the scene
        else
        {
            // Create a semi-transparent background
            // window for the options using a sprite
            gsBackground = new GameSprite("options", 1);
            gsBackground.v2Position = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2);
            gsBackground.fDepth = 0.01f;
            // Origin at the sprite's centre makes the scale animation grow the window around the
            // screen centre rather than from a corner.
            GameSprite.SetOrigin(ref gsBackground, gsBackground.fWidth / 2, gsBackground.fHeight / 2);
            gsBackground.v2Scale = new GameVector(0.97f, 0.97f);
            gsBackground.clr.fA = 64;

            // Retrieve all of the strings from the dictionary
            GameLocalization.GetString(GameString.EXTRAS_TITLE, out sTitle);

            // The titles and descriptions are fetched only on first initialization and kept for
            // the lifetime of the scene.
            GameLocalization.GetString(GameString.EXTRAS_ACHIEVEMENTS, out sAchievements);
            GameLocalization.GetString(GameString.EXTRAS_HIGH_SCORES, out sHighScores);
            GameLocalization.GetString(GameString.EXTRAS_TREASURES, out sTreasures);

            // Allocate a text object for loading
            // and rendering fonts and text
            gtManager = new GameText();
            // Font IDs are handles into gtManager and are valid only for that GameText instance.
            iFntTitleID = gtManager.LoadFont("tondu", 30);
            iFntButtonTitleID = gtManager.LoadFont("tondu", 20);
            iFntDescriptionID = gtManager.LoadFont("arial", 14);

            // Retrieve and chop the options strings to
            // fit within certain bounds
            String sCheck;
            GameLocalization.GetString(GameString.EXTRAS_ACHIEVEMENTS_DESC, out sCheck);
            // Descriptions are wrapped to 256 units using the description font; PostDraw then
            // stacks the resulting lines 20 units apart.
            GameText.ChopString(ref gtManager, ref iFntDescriptionID, ref sCheck, 256, out sAchievementsDesc);

            GameLocalization.GetString(GameString.EXTRAS_HIGH_SCORES_DESC, out sCheck);
            GameText.ChopString(ref gtManager, ref iFntDescriptionID, ref sCheck, 256, out sHighScoresDesc);

            GameLocalization.GetString(GameString.EXTRAS_TREASURES_DESC, out sCheck);
            GameText.ChopString(ref gtManager, ref iFntDescriptionID, ref sCheck, 256, out sTreasuresDesc);
        }

        // Create a Button Manager to handle the three navigation
        // buttons
        if (gbmOptions != null)
        {
            // The options manager is rebuilt on every initialization, so any previous one is
            // cleaned up first.
            gbmOptions.CleanUp();
            gbmOptions = null;
        }
        gbmOptions = new GameButtonManager("button_down", "button_up", "browse",
            "tondu", 20, ButtonLayout.VERTICAL, 0.02f);

        // Each AddButton call post-increments this index, so the three buttons land 85 units
        // apart: Height/2 - 80, +5, +90.
        int iVertIndex = 0;

        // Add the high scores button
        iBtnHighScoresID = gbmOptions.AddButton("btn_scores",
            new GameVector(GameScreen.Width / 2 - 135,
                GameScreen.Height / 2 + (iVertIndex++) * BUTTON_VERT - 80));

        // Add the treasures button
        iBtnTreasuresID = gbmOptions.AddButton("btn_treasure",
            new GameVector(GameScreen.Width / 2 - 135,
                GameScreen.Height / 2 + (iVertIndex++) * BUTTON_VERT - 80));

        // Add the achievements button
        iBtnAchievementsID = gbmOptions.AddButton("btn_achievements",
            new GameVector(GameScreen.Width / 2 - 135,
                GameScreen.Height / 2 + (iVertIndex++) * BUTTON_VERT - 80));

        // Reset the vertical index
        iVertIndex = 0;

        // Calculate the required text positions based on those of
        // the buttons
        v2HighScoresText = new GameVector(gbmOptions.Button[0].sprite.v2Position.fX + 50, gbmOptions.Button[0].sprite.v2Position.fY - 40);
        // Button[0], [1] and [2] follow the AddButton order above: high scores, treasures,
        // achievements. Reordering the calls would attach text to the wrong button.
        v2TreasuresText = new GameVector(gbmOptions.Button[1].sprite.v2Position.fX + 50, gbmOptions.Button[1].sprite.v2Position.fY - 40);
        v2AchievementsText = new GameVector(gbmOptions.Button[2].sprite.v2Position.fX + 50, gbmOptions.Button[2].sprite.v2Position.fY - 40);

        // Add the return button
        gbmX = new GameButtonManager("button_down", "button_up", string.Empty,
            "tondu", 20, ButtonLayout._NOTHING, 0.1f);

        // Places the close button 7 units inside the background's top-right corner, using the
        // sprite's unscaled size.
        iBtnX = gbmX.AddButton("btn_x", new GameVector(gsBackground.v2Position.fX + gsBackground.fWidth / 2 - 7, gsBackground.v2Position.fY - gsBackground.fHeight / 2 + 7));

        // Invoke the base method
        base.InternalInitialize();
    }

    /// <summary>
    /// Runs each frame: handles input, starts sub-scenes and advances the fade-in animation.
    /// </summary>
    protected override void InternalUpdate()
    {
        // Update the background sprite
        GameSprite.Update(ref gsBackground);

        // Update the x button
        if (gbmX != null)
        {
            gbmX.Update(true);
        }

        // Options stop reacting to clicks while the scene fades out.
        gbmOptions.Update(State == SceneState.FADING_OUT ? false : true);

        // Change to the specific scene
        if (gbmOptions.Clicked(iBtnHighScoresID))
        {
            // Hiding this scene stops it drawing under the added sub-scene. The sub-scene is
            // expected to make it visible again when it returns.
            bVisible = false;
            GameSceneManager.AddScene(SceneType.HIGH_SCORES, string.Empty);
        }

        // Change to the specific scene
        if (gbmOptions.Clicked(iBtnAchievementsID))
        {
            bVisible = false;

            GameSceneManager.AddScene(SceneType.ACHIEVEMENTS, string.Empty);
        }

        // Change to the specific scene
        if (gbmOptions.Clicked(iBtnTreasuresID))
        {
            bVisible = false;

            GameSceneManager.AddScene(SceneType.TREASURE_COLLECTION, string.Empty);
        }

        // If the user has returned
        if (GameInput.Clicked(ref GameInput.bhKeyboard[(int)GameKeyboardButtons.ESCAPE]) ||
            GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.BACK]) ||
            GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.B]) ||
            gbmX.Clicked(iBtnX))
        {
            // Finish this scene
            State = SceneState.FINISHED;
            // A NextScene of _NOTHING means no replacement scene is queued when this one finishes.
            NextScene = SceneType._NOTHING;
        }

        // Interpolate the alpha levels used to make scene
        // elements phase in gradually
        fTitleAlpha += (1f - fTitleAlpha) * 0.1f;

        // Each element starts fading only after the previous one passes half opacity, giving a
        // top-to-bottom cascade. At 0.1 per frame an alpha passes 0.5 after about 7 frames.
        if (fTitleAlpha > 0.5f)
        {
            fHighScoresTitleAlpha += (1f - fHighScoresTitleAlpha) * 0.1f;
        }

        if (fHighScoresTitleAlpha > 0.5f)
        {
            fHighScoresDescAlpha += (1f - fHighScoresDescAlpha) * 0.1f;
        }

        if (fHighScoresDescAlpha > 0.5f)
        {
            fTreasuresTitleAlpha += (1f - fTreasuresTitleAlpha) * 0.1f;
        }

        if (fTreasuresTitleAlpha > 0.5f)
        {
            fTreasuresDescAlpha += (1f - fTreasuresDescAlpha) * 0.1f;
        }

        if (fTreasuresDescAlpha > 0.5f)
        {
            fAchievementsTitleAlpha += (1f - fAchievementsTitleAlpha) * 0.1f;
        }

        if (fAchievementsTitleAlpha > 0.5f)
        {
            fAchievementsDescAlpha += (1f - fAchievementsDescAlpha) * 0.1f;
        }

        // Interpolate the sprite toward the
        // correct dimensions
        gsBackground.v2Scale.fX += (1f - gsBackground.v2Scale.fX) * 0.1f;
        gsBackground.v2Scale.fY += (1f - gsBackground.v2Scale.fY) * 0.1f;
        // Alpha eases from 64 toward 255, closing 10% of the remaining gap each frame, for example
        // 64 to about 83 on the first frame.
        gsBackground.clr.fA += (255 - gsBackground.clr.fA) * 0.1f;

        // Invoke the base method
        base.InternalUpdate();
    }

    protected override void InternalDraw(Boolean bTop)
    {
        GameSprite.BeginDraw(fBaseDepth);

        // Draw the background sprite
        GameSprite.Draw(ref gsBackground);

        // End the sprite drawing
        GameSprite.EndDraw();

        // Draw the options
        gbmOptions.Draw(bTop, fBaseDepth);

        // Draw the x
        if (gbmX != null)
        {
            gbmX.Draw(bTop, fBaseDepth);
        }
        
        // Invoke the base method
        base.InternalDraw(bTop);
    }

    // Overrides the GameScene.PostDraw() method and is 
    // required to draw any text after the primary
    // GameScene.InternalDraw() call
    public override void PostDraw(Boolean bTop)
    {
        // Exit quickly if the class instance hasn't been initialized
        if (!bInitialized)
        {
            // The fonts and strings are only created during initialization, so drawing before that
            // would dereference nulls.
            return;
        }

        GameSprite.BeginDraw(fBaseDepth);

        // Draw the scene text and achievement sub-strings
        if (bTop)
        {
            // Draw the scene title
            gtManager.Draw(sTitle, iFntTitleID, new GameVector(GameScreen.Width / 2, GameScreen.Height / 2 - 220), GameTextAlignment.CENTER, fBaseDepth, 0.03f, new GameColor(255, 255, 255, (int)(fTitleAlpha * 255)), bTop, 10);

            // Draw the option titles
            gtManager.Draw(sHighScores, iFntButtonTitleID, v2HighScoresText, GameTextAlignment.LEFT, fBaseDepth, 0.03f, new GameColor(0, 0, 0, (int)(fHighScoresTitleAlpha * 255)), bTop, 10);
            // Achievements text uses v2AchievementsText, which sits beside Button[2]. Treasures
            // text sits beside Button[1].
            gtManager.Draw(sAchievements, iFntButtonTitleID, v2AchievementsText, GameTextAlignment.LEFT, fBaseDepth, 0.03f, new GameColor(0, 0, 0, (int)(fAchievementsTitleAlpha * 255)), bTop, 10);
            gtManager.Draw(sTreasures, iFntButtonTitleID, v2TreasuresText, GameTextAlignment.LEFT, fBaseDepth, 0.03f, new GameColor(0, 0, 0, (int)(fTreasuresTitleAlpha * 255)), bTop, 10);

            // Draw each option sub string
            for (Int32 i = 0; i < sHighScoresDesc.Count; i++)
            {
                // Description lines start 15 units below the button's y and step 20 units per
                // line, just under the title drawn at y - 40.
                gtManager.Draw(sHighScoresDesc[i], iFntDescriptionID, new GameVector(gbmOptions.Button[0].sprite.v2Position.fX + 50, gbmOptions.Button[0].sprite.v2Position.fY - 15 + i * 20), GameTextAlignment.LEFT, fBaseDepth, 0.03f, new GameColor(0, 0, 0, (int)(fHighScoresDescAlpha * 255)), bTop, 10);
            }

            for (Int32 i = 0; i < sAchievementsDesc.Count; i++)
            {
                gtManager.Draw(sAchievementsDesc[i], iFntDescriptionID, new GameVector(gbmOptions.Button[2].sprite.v2Position.fX + 50, gbmOptions.Button[2].sprite.v2Position.fY - 15 + i * 20), GameTextAlignment.LEFT, fBaseDepth, 0.03f, new GameColor(0, 0, 0, (int)(fAchievementsDescAlpha * 255)), bTop, 10);
            }

            for (Int32 i = 0; i < sTreasuresDesc.Count; i++)
            {
                gtManager.Draw(sTreasuresDesc[i], iFntDescriptionID, new GameVector(gbmOptions.Button[1].sprite.v2Position.fX + 50, gbmOptions.Button[1].sprite.v2Position.fY - 15 + i * 20), GameTextAlignment.LEFT, fBaseDepth, 0.03f, new GameColor(0, 0, 0, (int)(fTreasuresDescAlpha * 255)), bTop, 10);
            }
        }

        GameSprite.EndDraw();

        // Draw the option buttons
        gbmOptions.PostDraw(bTop, fBaseDepth);

        // Invoke the base method
        base.PostDraw(bTop);
    }

    public override void CleanUp()
    {
        // Clean up the background sprite
        GameSprite.CleanUp(ref gsBackground);

        // Clean up the options
        gbmOptions.CleanUp();

        // Clean up the x
        if (gbmX != null)
        {
            gbmX.CleanUp();
        }

        // Invoke the base method
        base.CleanUp();
    }
}
