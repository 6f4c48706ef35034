/*
 * Logo.cs
 * Purpose: Displays the logo to appear at the start of the game.
 * */

class Logo : GameScene
{
    /// <summary>
    /// Added to GamePacket.TotalTime, so the logo's length is in the same units as that clock.
    /// </summary>
    const double TIMER = 5000;
    GameSprite sprLogo;
    double dEndTime;
    bool bTimeStored;

    protected override void InternalInitialize()
    {
        if (!bInitialized)
        {
            //Setting up the logo
            sprLogo = new GameSprite(sCurrentFile, 1);
            sprLogo.v2Position = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2);
            GameSprite.SetOrigin(ref sprLogo, sprLogo.fWidth / 2, sprLogo.fHeight / 2);
            sprLogo.fDepth = 0;
            // Fading out leads to the menu.
            NextScene = SceneType.MENU;
            sNextFile = "";
        }

        base.InternalInitialize();
    }

    protected override void InternalUpdate()
    {
        sprLogo.v2Position = new GameVector(GameScreen.Width / 2, GameScreen.Height / 2);
        // The end time is set on the first update rather than at initialization, so the countdown
        // starts when updates begin.
        if (!bTimeStored)
        {
            dEndTime = GamePacket.TotalTime() + TIMER;
            bTimeStored = true;
        }
        bool bMoveOn = false;
        sprLogo.v2Position.fX = GameScreen.Width / 2;
        sprLogo.v2Position.fY = GameScreen.Height / 2;
        // A left click, any keyboard or gamepad button click, or the timer running out starts the
        // fade.
        if (GameInput.Clicked(ref GameInput.bhMouseLeftButton)) bMoveOn = true;
        for (int i = 0; i < GameInput.KEYBOARD_BUTTONS; i++)
            if (GameInput.Clicked(ref GameInput.bhKeyboard[i])) bMoveOn = true;
        for (int i = 0; i < GameInput.GAMEPAD_BUTTONS; i++)
            if (GameInput.Clicked(ref GameInput.bhGamePad[i])) bMoveOn = true;
        if (dEndTime < GamePacket.TotalTime()) bMoveOn = true;

        if (bMoveOn)
        {
            State = SceneState.FADING_OUT;
        }

        base.InternalUpdate();
    }

    protected override void InternalDraw(bool bTop)
    {
        GameSprite.BeginDraw(fBaseDepth);
        GameSprite.Draw(ref sprLogo);
        GameSprite.EndDraw();
        base.InternalDraw(bTop);
    }

    public override void CleanUp()
    {
        GameSprite.CleanUp(ref sprLogo);
        base.CleanUp();
    }
}
