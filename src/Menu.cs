/*
 * Runs the main menu scene. It builds a column of four text buttons, three social-link buttons,
 * and an animated backdrop of background, tower, logo, two swaying capes and 25 drifting clouds.
 * Clicks either push another scene or start a fade-out. When InternalInitialize runs on a scene
 * that is already initialized, it rebuilds only the buttons and repositions the existing sprites.
 * Each InternalUpdate re-centres sprites on the current screen size, advances the animation, then
 * reads button clicks. InternalDraw and PostDraw render sprites then buttons, and CleanUp releases
 * both.
 */
using System;

internal class Menu : GameScene
{
    /// <summary>
    /// Vertical gap between stacked menu buttons; with iTemp counting 0 to 3 on a 720-high screen
    /// the buttons sit at y = 380, 446, 512 and 578.
    /// </summary>
    private const int BUTTON_VERT = 66;

    private GameButtonManager gbmMenu;
    /// <summary>
    /// Ids returned by gbmMenu.AddButton, later passed to gbmMenu.Clicked to test each button.
    /// </summary>
    private int iBtnPlayID;
    private int iBtnOptionsID;
    private int iBtnHighScoresID;
    private int iBtnQuitID;
    private int iBtnFacebookID;
    private int iBtnTwitterID;
    private int iBtnGooglePlusID;

    private GameSprite gsBackground;
    private GameSprite gsTower;
    private GameSprite gsLogo;
    /// <summary>
    /// Two copies of the same cape texture at slightly different depths, animated with separate
    /// phases.
    /// </summary>
    private GameSprite[] gsCape;
    /// <summary>
    /// Phase accumulators for the cape sway; they advance at 0.01 and 0.012 per update, so the two
    /// capes drift in and out of step.
    /// </summary>
    private float fCapeStep1;
    private float fCapeStep2;
    /// <summary>
    /// 25 cloud sprites that scroll left and wrap around behind the tower layer.
    /// </summary>
    private GameSprite[] gsCloud;

    protected override void InternalInitialize()
    {
        NextScene = SceneType._NOTHING;
        sNextFile = string.Empty;

        // On a repeat initialization the old button manager is released before a new one replaces
        // it, so the old buttons are not left alongside the new set.
        if (bInitialized)
        {
            gbmMenu.CleanUp();
            gbmMenu = null;
        }

        // Row counter for the four stacked buttons; the post-increment yields 0, 1, 2 and 3 in
        // call order.
        int iTemp = 0;

        gbmMenu = new GameButtonManager("button_down", "button_up", "browse", "tondu", 20, ButtonLayout.VERTICAL, 0.02f);
        iBtnPlayID = gbmMenu.AddButton("btn_style", new GameVector((GameScreen.Width / 2), (GameScreen.Height / 2 + 20 + BUTTON_VERT * iTemp++)), GameString.BTN_PLAY);
        iBtnOptionsID = gbmMenu.AddButton("btn_style", new GameVector((GameScreen.Width / 2), (GameScreen.Height / 2 + 20 + BUTTON_VERT * iTemp++)), GameString.BTN_OPTIONS);
        iBtnHighScoresID = gbmMenu.AddButton("btn_style", new GameVector((GameScreen.Width / 2), (GameScreen.Height / 2 + 20 + BUTTON_VERT * iTemp++)), GameString.BTN_EXTRAS);
        iBtnQuitID = gbmMenu.AddButton("btn_style", new GameVector((GameScreen.Width / 2), (GameScreen.Height / 2 + 20 + BUTTON_VERT * iTemp++)), GameString.BTN_QUIT);
        // Social buttons sit 50 above the bottom edge, 60 apart, measured leftwards from
        // GameScreen.Right.
        iBtnFacebookID = gbmMenu.AddButton("connect_facebook", new GameVector((GameScreen.Right - 170), (GameScreen.Height - 50)));
        iBtnTwitterID = gbmMenu.AddButton("connect_twitter", new GameVector((GameScreen.Right - 110), (GameScreen.Height - 50)));
        iBtnGooglePlusID = gbmMenu.AddButton("connect_googleplus", new GameVector((GameScreen.Right - 50), (GameScreen.Height - 50)));

        // The sprites already exist on a repeat initialization, so only their placement and scale
        // are recomputed for the current screen.
        if (bInitialized)
        {
            gsBackground.v2Position = new GameVector((GameScreen.Width / 2), (GameScreen.Height / 2));
            // Height over texture height makes the background fill the screen height; a 1080-high
            // texture on a 720-high screen gets 0.667 on both axes, keeping its aspect ratio.
            gsBackground.v2Scale = new GameVector(GameScreen.Height / gsBackground.fHeight, GameScreen.Height / gsBackground.fHeight);

            gsTower.v2Position = new GameVector((GameScreen.Width / 2), (GameScreen.Height / 2));
            gsTower.v2Scale = new GameVector(gsBackground.v2Scale.fX, gsBackground.v2Scale.fY);

            // Cape offsets are multiplied by the background scale so the capes stay on the same
            // spot of the scaled background.
            gsCape[0].v2Position = new GameVector(GameScreen.Width / 2 - 155 * gsBackground.v2Scale.fX, GameScreen.Height / 2 + 40 * gsBackground.v2Scale.fX);
            gsCape[1].v2Position = new GameVector(GameScreen.Width / 2 - 155 * gsBackground.v2Scale.fX, GameScreen.Height / 2 + 40 * gsBackground.v2Scale.fX);

            // The logo is centred horizontally a quarter of the way down from the top edge.
            gsLogo.v2Position = new GameVector((GameScreen.Width / 2), (GameScreen.Top + ((GameScreen.Bottom - GameScreen.Top) * .25f)));
        }
        else
        {
            gsBackground = new GameSprite("background", 1);
            gsBackground.fDepth = 0.01f;
            GameSprite.SetOrigin(ref gsBackground, gsBackground.fWidth / 2, gsBackground.fHeight / 2);
            gsBackground.v2Position = new GameVector((GameScreen.Width / 2), (GameScreen.Height / 2));
            gsBackground.v2Scale = new GameVector(GameScreen.Height / gsBackground.fHeight, GameScreen.Height / gsBackground.fHeight);

            gsTower = new GameSprite("background_tower", 1);
            gsTower.fDepth = 0.015f;
            GameSprite.SetOrigin(ref gsTower, gsTower.fWidth / 2, gsTower.fHeight / 2);
            gsTower.v2Position = new GameVector((GameScreen.Width / 2), (GameScreen.Height / 2));
            gsTower.v2Scale = new GameVector(gsBackground.v2Scale.fX, gsBackground.v2Scale.fY);

            gsLogo = new GameSprite("logo", 1);
            gsLogo.fDepth = 0.02f;
            GameSprite.SetOrigin(ref gsLogo, gsLogo.fWidth / 2, gsLogo.fHeight / 2);
            // Starts at 1.5; InternalUpdate eases it toward 1, giving a shrink-in when the menu
            // first appears.
            gsLogo.v2Scale = new GameVector(1.5f, 1.5f);
            gsLogo.v2Position = new GameVector((GameScreen.Width / 2), (GameScreen.Top + ((GameScreen.Bottom - GameScreen.Top) * .25f)));

            gsCape = new GameSprite[2];
            gsCape[0] = new GameSprite("cape_menu", 1);
            gsCape[0].fDepth = 0.021f;
            // A top-left origin makes this cape rotate about that corner in InternalUpdate.
            GameSprite.SetOrigin(ref gsCape[0], 0.0f, 0.0f);
            gsCape[0].v2Scale = new GameVector(gsBackground.v2Scale.fX, gsBackground.v2Scale.fY);
            gsCape[0].v2Position = new GameVector(GameScreen.Width / 2 - 155 * gsBackground.v2Scale.fX, GameScreen.Height / 2 + 40 * gsBackground.v2Scale.fX);

            gsCape[1] = new GameSprite("cape_menu", 1);
            gsCape[1].fDepth = 0.022f;
            gsCape[1].v2Scale = new GameVector(gsBackground.v2Scale.fX, gsBackground.v2Scale.fY);
            gsCape[1].v2Position = new GameVector(GameScreen.Width / 2 - 155 * gsBackground.v2Scale.fX, GameScreen.Height / 2 + 40 * gsBackground.v2Scale.fX);

            gsCloud = new GameSprite[25];
            for (int i = 0; i < 25; ++i)
            {
                gsCloud[i] = new GameSprite("cloud-1", 1);

                // X is drawn from [-Width, Width), so about half the clouds start off the left
                // edge; Y covers the full screen height.
                gsCloud[i].v2Position = new GameVector((GamePacket.rnd.Next(0, GameScreen.Width * 2) - GameScreen.Width), GamePacket.rnd.Next(0, GameScreen.Height));
                // Alpha 128 with zero colour channels gives each cloud a half-transparent dark
                // tint.
                gsCloud[i].clr.fA = 128f;
                gsCloud[i].clr.fR = gsCloud[i].clr.fG = gsCloud[i].clr.fB = 0f;
                gsCloud[i].fDepth = 0.012f;
                // Next(5, 10) returns 5 to 9, so scales run 0.5 to 0.9; the scale also sets each
                // cloud's drift speed.
                gsCloud[i].v2Scale = new GameVector(GamePacket.rnd.Next(5, 10) / 10f);
            }
        }


        // Menu music is started on every initialization, including repeat ones.
        GameMusic.Play("gypsy_menu");

        base.InternalInitialize();
    }

    protected override void InternalUpdate()
    {
        // Positions and scales are recomputed every update from GameScreen, so the layout follows
        // screen size changes without re-initializing.
        gsBackground.v2Position.fX = GameScreen.Width / 2;
        gsBackground.v2Position.fY = GameScreen.Height / 2;
        gsBackground.v2Scale.fX = GameScreen.Height / gsBackground.fHeight;
        gsBackground.v2Scale.fY = GameScreen.Height / gsBackground.fHeight;

        gsTower.v2Position.fX = GameScreen.Width / 2;
        gsTower.v2Position.fY = GameScreen.Height / 2;
        gsTower.v2Scale.fX = gsBackground.v2Scale.fX;
        gsTower.v2Scale.fY = gsBackground.v2Scale.fY;

        gsLogo.v2Position.fX = GameScreen.Width / 2;
        gsLogo.v2Position.fY = (GameScreen.Top + ((GameScreen.Bottom - GameScreen.Top) * .25f));

        // Each update places the capes 185 scaled units left of centre and 50 below it.
        gsCape[0].v2Position.fX = GameScreen.Width / 2 - (155 + 30) * gsBackground.v2Scale.fX;
        gsCape[0].v2Position.fY = GameScreen.Height / 2 + 50 * gsBackground.v2Scale.fY;
        gsCape[1].v2Position.fX = GameScreen.Width / 2 - (155 + 30) * gsBackground.v2Scale.fX;
        gsCape[1].v2Position.fY = GameScreen.Height / 2 + 50 * gsBackground.v2Scale.fY;

        // Disable buttons by taking away input
        gbmMenu.Update(State == SceneState.FADING_OUT ? false : true);

        GameSprite.Update(ref gsBackground);

        GameSprite.Update(ref gsLogo);

        GameSprite.Update(ref gsCape[0]);
        GameSprite.Update(ref gsCape[1]);

        GameSprite.Update(ref gsTower);

        for (int i = 0; i < 25; ++i)
        {
            // Speed grows with the square of the scale, so larger clouds move faster: scale 0.5
            // moves 0.3125 per update, scale 0.9 about 1.01.
            gsCloud[i].v2Position.fX -= 1.25F * (gsCloud[i].v2Scale.fX * gsCloud[i].v2Scale.fX);

            // Wraps once the right edge passes half a screen left of zero; with Width 1280 and a
            // 100-wide cloud at x = -750, -650 < -640, so x becomes -750 + 2560 + 100 = 1910.
            if (gsCloud[i].v2Position.fX + gsCloud[i].fWidth < -GameScreen.Width / 2)
            {
                gsCloud[i].v2Position.fX += GameScreen.Width * 2f + gsCloud[i].fWidth;
            }

            GameSprite.Update(ref gsCloud[i]);
        }

        // Closes 5% of the remaining gap to 1 each update: 1.5, 1.475, 1.451 and so on.
        gsLogo.v2Scale.fX += (1f - gsLogo.v2Scale.fX) * 0.05f;
        gsLogo.v2Scale.fY += (1f - gsLogo.v2Scale.fY) * 0.05f;

        fCapeStep1 += 0.01f;
        fCapeStep2 += 0.012f;

        // Each cape leans a fixed 25 degrees, converted to radians, plus a sine sway of up to 0.15
        // or 0.1 radians.
        gsCape[0].fRotation = (float)(Math.PI * 25 / 180) + (float)Math.Sin(fCapeStep1) * 0.15f;
        gsCape[1].fRotation = (float)(Math.PI * 25 / 180) + (float)Math.Sin(fCapeStep2 + 1) * 0.1f;

        // Here the cape scale pulses around 1 instead of following the background scale: cape 0 by
        // up to 0.1 with sines, cape 1 by up to 0.15 with cosines.
        gsCape[0].v2Scale.fX = 1f + (float)Math.Sin(fCapeStep1 / 1f) * 0.1f;
        gsCape[0].v2Scale.fY = 1f + (float)Math.Sin(fCapeStep2 / 1f) * 0.1f;
        gsCape[1].v2Scale.fX = 1f + (float)Math.Cos(fCapeStep1 / 1f) * 0.15f;
        gsCape[1].v2Scale.fY = 1f + (float)Math.Cos(fCapeStep2 / 1f) * 0.15f;

        // Each of these clicks pushes a new scene through GameSceneManager.AddScene and leaves the
        // menu beneath it.
        if (gbmMenu.Clicked(iBtnPlayID))
        {
            GameSceneManager.AddScene(SceneType.TOWER_SELECT, string.Empty);
        }
        if (gbmMenu.Clicked(iBtnOptionsID))
            GameSceneManager.AddScene(SceneType.OPTIONS, string.Empty);

        if (gbmMenu.Clicked(iBtnHighScoresID))
            GameSceneManager.AddScene(SceneType.EXTRAS, string.Empty);

        if (gbmMenu.Clicked(iBtnFacebookID))
            GameWeb.OpenURL("https://www.facebook.com/examplestudio");

        if (gbmMenu.Clicked(iBtnTwitterID))
            GameWeb.OpenURL("https://www.twitter.com/examplestudio");

        if (gbmMenu.Clicked(iBtnGooglePlusID))
            GameWeb.OpenURL("https://plus.google.com/100000000000000000000");

        // The Quit button or gamepad B starts a fade-out with no next scene; from then on the
        // gbmMenu.Update call passes false, so later clicks are not taken.
        if (gbmMenu.Clicked(iBtnQuitID) || GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.B]))
        {
            NextScene = SceneType._NOTHING;
            State = SceneState.FADING_OUT;
        }

        base.InternalUpdate();
    }

    protected override void InternalDraw(bool bTop)
    {
        // Draw order within one batch: background, logo, capes, tower, then clouds, each at its
        // own fDepth.
        GameSprite.BeginDraw(fBaseDepth);

        GameSprite.Draw(ref gsBackground, true);

        GameSprite.Draw(ref gsLogo, true);

        GameSprite.Draw(ref gsCape[0], true);
        GameSprite.Draw(ref gsCape[1], true);

        GameSprite.Draw(ref gsTower, true);

        for (int i = 0; i < 25; ++i)
            GameSprite.Draw(ref gsCloud[i], true);

        GameSprite.EndDraw();

        // Buttons are drawn after the sprite batch ends, at the scene's base depth.
        gbmMenu.Draw(bTop, fBaseDepth);

        base.InternalDraw(bTop);
    }

    public override void PostDraw(bool bTop)
    {
        // Lets the button manager draw its second pass, such as labels, after the main draw.
        gbmMenu.PostDraw(bTop, fBaseDepth);

        base.PostDraw(bTop);
    }

    public override void CleanUp()
    {
        // Releases every sprite, including all 25 clouds, and then the button manager.
        GameSprite.CleanUp(ref gsBackground);
        GameSprite.CleanUp(ref gsLogo);
        GameSprite.CleanUp(ref gsCape[0]);
        GameSprite.CleanUp(ref gsCape[1]);
        GameSprite.CleanUp(ref gsTower);

        for (int i = 0; i < 25; ++i)
            GameSprite.CleanUp(ref gsCloud[i]);

        gbmMenu.CleanUp();

        base.CleanUp();
    }
}
