/*
 * A text field drawn as a sprite with text over it and edited through the on-screen touch
 * keyboard. Update must run each frame: it blinks the caret while selected, opens the keyboard
 * when a left click lands inside the image, copies the keyboard's text back once it closes, strips
 * forbidden substrings and picks how many leading characters to skip so the rest fits. Draw draws
 * the box sprite, and PostDraw then draws the visible text over it.
 */
using System.Collections.Generic;
using UnityEngine;

class GameTextBox
    {
        /* Members */
        private GameSprite gsImage;
        public string sText;
        private string sPasswordSymbol;
        private GameText gtText;
        private int iFontID;
        private bool bIsPassword;
        private float fBaseDepth;
        private GameVector v2TextPosition;
        private int iStartingPosition;
        private string sTitle;
        private bool bBarOn;
        private double dBarTimer;
        private const double BAR_TIMER = 500;
        public bool bSelected;
        private TouchScreenKeyboard keyboard;
        private bool bKeyboardVisible;
        public List<string> sForbidden;


        /* Methods */
        public GameTextBox(string sImage, GameVector v2Position, string sFont, int iFontSize, float fBaseDepth, float fDepth, string sTitle, string sStartingText = "", bool bIsPassword = false, string sPasswordSymbol = "*")
        {
            gsImage = new GameSprite(sImage, 1);
            gsImage.v2Position = v2Position;
            gsImage.fDepth = fDepth;
            
            sText = sStartingText;
            this.bIsPassword = bIsPassword;
            this.sPasswordSymbol = sPasswordSymbol;
            gtText = new GameText();
            iFontID = gtText.LoadFont(sFont, iFontSize);
            this.fBaseDepth = fBaseDepth;
            // Text sits 25 right and 32 down from the box's corner, fixed at construction.
            v2TextPosition = new GameVector(v2Position.fX + 25, v2Position.fY + 32);
            iStartingPosition = 0;
            this.sTitle = sTitle;

            dBarTimer = GamePacket.TotalTime();
            bSelected = false;

            sForbidden = new List<string>();
        }
        public void Update()
        {
            GameSprite.Update(ref gsImage);

            if (bSelected)
            {
                if (dBarTimer < GamePacket.TotalTime())
                {
                    // The caret toggles every BAR_TIMER units of GamePacket.TotalTime while
                    // selected.
                    bBarOn = !bBarOn;
                    dBarTimer = GamePacket.TotalTime() + BAR_TIMER;
                }
            }

            if (GameInput.Clicked(ref GameInput.bhMouseLeftButton))
            {
                // Any left click deselects first, and a click inside the box reselects it through
                // Clicked.
                bSelected = false;
                bBarOn = false;
                // The hit test treats the position as the top-left corner and uses the unscaled
                // image size.
                if (GameInput.v2MousePosition.fX >= gsImage.v2Position.fX && GameInput.v2MousePosition.fX <= gsImage.v2Position.fX + gsImage.fWidth &&
                    GameInput.v2MousePosition.fY >= gsImage.v2Position.fY && GameInput.v2MousePosition.fY <= gsImage.v2Position.fY + gsImage.fHeight)
                {
                    Clicked();
                }
            }
            
            UpdateInput();

            // The box stays selected, with its caret, while its keyboard is open.
            if (keyboard == null)
            {
                bSelected = false;
                bBarOn = false;
            }


            if (sForbidden.Count > 0)
            {
                for (int i = 0; i < sForbidden.Count; i++)
                {
                    // Each entry is removed wherever it occurs, including from text just taken
                    // from the keyboard.
                    sText = sText.Replace(sForbidden[i], string.Empty);
                }
            }



            int j = 0;
            // Drops leading characters until the rest fits 55 pixels inside the box, so long text
            // shows its end; empty text measures 0 and gives 0.
            while(gtText.Width(sText.Substring(j, sText.Length - j), iFontID) > gsImage.fWidth - 55)
            {
                j++;
            }
            iStartingPosition = j;
        }
        public void Draw()
        {
            GameSprite.Draw(ref gsImage);
        }
        public void PostDraw(bool bTop)
        {
            // Uses iStartingPosition from the last Update, so Update must run before this.
            gtText.Draw(sText.Substring(iStartingPosition, sText.Length - iStartingPosition) + (bBarOn ? "|" : ""), iFontID, v2TextPosition, GameTextAlignment.LEFT, fBaseDepth, gsImage.fDepth, new GameColor(GameColorPalette.BLACK), bTop);
        }
        public void CleanUp()
        {
            GameSprite.CleanUp(ref gsImage);
        }
        private void Clicked()
        {
            bSelected = true;
            keyboard = new TouchScreenKeyboard(string.Empty, TouchScreenKeyboardType.Default, true, false, false, false, string.Empty);
            keyboard.active = false;
            // This keyboard replaces the one built just above and starts with the current sText.
            keyboard = TouchScreenKeyboard.Open(sText, TouchScreenKeyboardType.Default);
        }
        private void UpdateInput()
        {
            // Acts once, when the keyboard goes from visible to hidden; bKeyboardVisible holds the
            // previous frame's visibility.
            if(TouchScreenKeyboard.visible == false && bKeyboardVisible)
            {
                if(keyboard != null && keyboard.text != null)
                {
                    sText = keyboard.text;
                }
                bKeyboardVisible = false;
                keyboard = null;
            }
            bKeyboardVisible = TouchScreenKeyboard.visible;
        }
    }
