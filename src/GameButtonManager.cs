/*
 * Keeps a menu's buttons and runs their per-frame behaviour. The constructor loads the shared
 * sounds and font, and AddButton appends buttons whose ID is their list index. Each Update lets
 * every button update against the shared iSelected, records which index was clicked for Clicked to
 * report, fades buttons in one after another, moves the selection off disabled buttons and handles
 * arrow, D-pad and thumbstick navigation. Draw and PostDraw batch the buttons' drawing, Reset
 * restarts the fade-in and selection, and CleanUp releases every button and drops the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

// Holds buttons
class GameButtonManager
{
    public List<GameButton> Button;
    
    /// <summary>
    /// Sound handles stay -1 when the matching constructor name is empty; the same handles are
    /// passed to every button added.
    /// </summary>
    int iSoundDown;
    int iSoundUp;
    int iSoundHighlight;

    /// <summary>
    /// Index of the highlighted button, or -1 for none; buttons receive it by reference in Update
    /// and may change it.
    /// </summary>
    public int iSelected;
    /// <summary>
    /// Index clicked during the most recent Update, or -1; it is reset at the start of each Update.
    /// </summary>
    int iClickedID;

    ButtonLayout Layout;

    float fDepth;

    /// <summary>
    /// These face settings are static, so constructing any manager replaces the font and colour for
    /// every manager.
    /// </summary>
    public static GameText gtFace;
    public static int iFntFaceID;
    public static GameColor clrFace;

    /// <summary>
    /// Number of buttons, counted from index 0, that have been allowed to start fading in.
    /// </summary>
    int iNext;
    /// <summary>
    /// Time when the next button is released to fade in.
    /// </summary>
    double dFadeTimer;

    // Creates new manager
    public GameButtonManager(string sDownSound, string sUpSound, string sHighlightSound, string sFont, int iFontSize, ButtonLayout layout, float fDepth)
    {
        iSoundDown = iSoundUp = iSoundHighlight = -1;
        if (sDownSound != string.Empty)
        {
            iSoundDown = GameAudio.LoadSFX(sDownSound);
        }
        if (sUpSound != string.Empty)
        {
            iSoundUp = GameAudio.LoadSFX(sUpSound);
        }
        if (sHighlightSound != string.Empty)
        {
            iSoundHighlight = GameAudio.LoadSFX(sHighlightSound);
        }
        if (Button != null)
        {
            Button.Clear();
        }
        else
        {
            Button = new List<GameButton>();
        }
        iSelected = -1;
        iClickedID = -1;
        Layout = layout;
        // Static fields are overwritten here, so the most recently built manager decides the face
        // font.
        gtFace = new GameText();
        iFntFaceID = gtFace.LoadFont(sFont, iFontSize);
        clrFace = new GameColor(GameColorPalette.BLACK);
        dFadeTimer = GamePacket.TotalTime();
        this.fDepth = fDepth;
    }

    // Updates buttons
    public void Update(bool bUpdateInput)
    {
        // Clicked therefore reports a click only until the next Update call.
        iClickedID = -1;
        if (Button != null)
        {
            for (int i = 0; i < Button.Count; i++)
            {
                // Button updates run first, so a selection change a button makes this frame
                // decides which button swells and which shrinks.
                Button[i].Update(bUpdateInput, ref iSelected, Layout);
                if (bUpdateInput)
                {
                    if (iSelected == i)
                    {
                        Button[i].Swell();
                    }
                    else
                    {
                        Button[i].Shrink();
                    }
                    if (Button[i].bClicked)
                    {
                        iClickedID = i;
                    }
                }
                // The flag is cleared even when input is off, so clicks are dropped on frames
                // where bUpdateInput is false.
                Button[i].bClicked = false;
            }
        }

        if (Button != null)
        {
            for (int i = 0; i < Button.Count; i++)
            {
                // The timer is reset as soon as it fires, so iNext grows by at most one per Update
                // and at most once every 100 time units, giving a staggered reveal.
                if (dFadeTimer < GamePacket.TotalTime())
                {
                    iNext++;
                    dFadeTimer = GamePacket.TotalTime() + 100.0;
                }
                // Released buttons ease alpha 10% per call toward 255, or toward 128 when
                // disabled: starting at 0, the values run 25.5, then 48.45.
                if (i < iNext)
                {
                    if (!Button[i].bDisabled)
                    {
                        Button[i].sprite.clr.fA += (255f - Button[i].sprite.clr.fA) * .1f;
                    }
                    else
                    {
                        Button[i].sprite.clr.fA += (128f - Button[i].sprite.clr.fA) * .1f;
                    }
                }
            }
        }


        // With no selection, the search starts at index 0, so the list must hold at least one
        // button here.
        if (iSelected == -1)
        {
            iSelected = 0;
        }

        // The search runs forward with wrap-around: with three buttons, selection 1 disabled, 2
        // disabled and 0 enabled, it checks 2 then 0 and selects 0.
        if (Button[iSelected].bDisabled)
        {
            int j = 0;
            int iTest = iSelected;
            for (; j != Button.Count; j++)
            {
                iTest++;
                if (iTest >= Button.Count)
                {
                    iTest = 0;
                }
                if (!Button[iTest].bDisabled)
                {
                    break;
                }
            }
            // If no enabled button is found, the search ends back at its start, and -1 turns off
            // keyboard and pad navigation for this frame.
            if (iTest != iSelected)
            {
                iSelected = iTest;
            }
            else
            {
                iSelected = -1;
            }
        }

        if (iSelected != -1)
        {
            bool bLeft, bRight;
            switch (Layout)
            {
                case ButtonLayout.VERTICAL:
                    
                {
                    bLeft = bRight = false;
                    // Edge detection against last frame's stick value fires only when the stick
                    // crosses 0.1, so holding it moves the selection once; in this layout, up
                    // fills bLeft and down fills bRight.
                    if (GameInput.v2LastThumbstickLeft.fY < .1f && GameInput.v2ThumbstickLeft.fY > .1f)
                    {
                        bLeft = true;
                    }
                    if (GameInput.v2LastThumbstickLeft.fY > -.1f && GameInput.v2ThumbstickLeft.fY < -.1f)
                    {
                        bRight = true;
                    }
                    // Moving down searches for the next enabled button without wrapping: with
                    // selection 0, button 1 disabled and button 2 enabled, selection becomes 2; if
                    // only disabled buttons follow, it stays put and plays no sound.
                    if (GameInput.Clicked(ref GameInput.bhKeyboard[(int)GameKeyboardButtons.ARROW_DOWN]) || 
                        GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.DPAD_DOWN]) || bRight)
                    {
                        bool bPlayed = true;
                        if (iSelected == Button.Count - 1)
                        {
                            bPlayed = false;
                        }

                        if (iSelected != Button.Count - 1)
                        {
                            int j = iSelected;
                            while (j != Button.Count - 1)
                            {
                                j++;
                                if(!Button[j].bDisabled)
                                {
                                    break;
                                }
                            }
                            if (iSelected != j && !Button[j].bDisabled)
                            {
                                iSelected = j;
                            }
                            else
                            {
                                bPlayed = false;
                            }

                            if(iSelected < Button.Count && Button[iSelected].bDisabled)
                            {
                                iSelected++;
                            }
                        }
                        if (bPlayed)
                        {
                            GameAudio.PlaySFX(iSoundHighlight);
                        }
                    }
                    // Moving up mirrors the downward search toward index 0, and no sound plays
                    // when already at the top or when only disabled buttons lie above.
                    if (GameInput.Clicked(ref GameInput.bhKeyboard[(int)GameKeyboardButtons.ARROW_UP]) ||
                        GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.DPAD_UP]) || bLeft)
                    {
                        bool bPlayed = true;
                        if (iSelected == 0)
                        {
                            bPlayed = false;
                        }

                        if (iSelected != 0)
                        {
                            int j = iSelected;
                            while(j != 0)
                            {
                                j--;
                                if(!Button[j].bDisabled)
                                {
                                    break;
                                }
                            }
                            if (iSelected != j && !Button[j].bDisabled)
                            {
                                iSelected = j;
                            }
                            else
                            {
                                bPlayed = false;
                            }

                            if (iSelected < Button.Count && Button[iSelected].bDisabled)
                            {
                                iSelected--;
                            }
                        }
                        if (bPlayed)
                        {
                            GameAudio.PlaySFX(iSoundHighlight);
                        }
                    }
                }
                break;
                case ButtonLayout.HORIZONTAL:
                {
                    bLeft = bRight = false;
                    // In the horizontal layout, a stick pushed right past 0.1 moves to the next
                    // index and one pushed left moves to the previous one.
                    if (GameInput.v2LastThumbstickLeft.fX < .1f && GameInput.v2ThumbstickLeft.fX > .1f)
                    {
                        bRight = true;
                    }
                    if (GameInput.v2LastThumbstickLeft.fX > -.1f && GameInput.v2ThumbstickLeft.fX < -.1f)
                    {
                        bLeft = true;
                    }
                    // Right and left use the same non-wrapping search as down and up in the
                    // vertical layout.
                    if (GameInput.Clicked(ref GameInput.bhKeyboard[(int)GameKeyboardButtons.ARROW_RIGHT]) ||
                        GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.DPAD_RIGHT]) || bRight)
                    {
                        bool bPlayed = true;
                        if (iSelected == Button.Count - 1)
                        {
                            bPlayed = false;
                        }

                        if (iSelected != Button.Count - 1)
                        {
                            int j = iSelected;
                            while (j != Button.Count - 1)
                            {
                                j++;
                                if (!Button[j].bDisabled)
                                {
                                    break;
                                }
                            }
                            if (iSelected != j && !Button[j].bDisabled)
                            {
                                iSelected = j;
                            }
                            else
                            {
                                bPlayed = false;
                            }

                            if (iSelected < Button.Count && Button[iSelected].bDisabled)
                            {
                                iSelected++;
                            }
                        }
                        if (bPlayed)
                        {
                            GameAudio.PlaySFX(iSoundHighlight);
                        }
                    }
                    // Left looks for the nearest enabled button at a lower index and stays put
                    // when there is none.
                    if (GameInput.Clicked(ref GameInput.bhKeyboard[(int)GameKeyboardButtons.ARROW_LEFT]) ||
                        GameInput.Clicked(ref GameInput.bhGamePad[(int)GamePadButtons.DPAD_LEFT]) || bLeft)
                    {
                        bool bPlayed = true;
                        if (iSelected == 0)
                        {
                            bPlayed = false;
                        }

                        if (iSelected != 0)
                        {
                            int j = iSelected;
                            while (j != 0)
                            {
                                j--;
                                if (!Button[j].bDisabled)
                                {
                                    break;
                                }
                            }
                            if (iSelected != j && !Button[j].bDisabled)
                            {
                                iSelected = j;
                            }
                            else
                            {
                                bPlayed = false;
                            }

                            if (iSelected < Button.Count && Button[iSelected].bDisabled)
                            {
                                iSelected--;
                            }
                        }
                        if (bPlayed)
                        {
                            GameAudio.PlaySFX(iSoundHighlight);
                        }
                    }
                }
                break;
            }
        }
    }

    // Draws buttons
    public void Draw(bool bTop, float fBaseDepth)
    {
        // Callers pass false to skip drawing entirely, and no sprite batch is opened then.
        if (!bTop)
        {
            return;
        }

        GameSprite.BeginDraw(fBaseDepth);

        if (Button != null)
        {
            for (int i = 0; i < Button.Count; i++)
            {
                Button[i].Draw();
            }
        }

        GameSprite.EndDraw();
    }

    // Post draw
    public void PostDraw(bool bTop, float fBaseDepth)
    {
        if (!bTop)
        {
            return;
        }

        GameSprite.BeginDraw(fBaseDepth);

        if (Button != null)
        {
            for (int i = 0; i < Button.Count; i++)
            {
                // Each button gets the base depth, so it can place its overlay within the batch
                // opened above.
                Button[i].PostDraw(fBaseDepth);
            }
        }

        GameSprite.EndDraw();
    }

    // Cleans up buttons
    public void CleanUp()
    {
        if (Button != null)
        {
            for (int i = 0; i < Button.Count; i++)
            {
                Button[i].CleanUp();
            }
        }
        // After this, the manager holds no list, and AddButton or Reset would find none.
        Button = null;
    }

    // Adds new button
    public int AddButton(string sTextureName, GameVector v2Position, GameString gameString, GamePadButtons gamePadButton, 
        GameKeyboardButtons keyboardButton, float fScaleY = 1f)
    {
        // Create button
        GameButton tempButton = new GameButton(sTextureName, v2Position, gameString, gamePadButton, keyboardButton, 
            iSoundDown, iSoundUp, iSoundHighlight, fDepth, fScaleY);

        // Add to list
        Button.Add(tempButton);

        // Set button's unique id
        Button[Button.Count - 1].iID = Button.Count - 1;

        // Return ID for later reference
        return Button.Count - 1;
    }

    // Convenience methods for creating buttons
    public int AddButton(string sTextureName, GameVector v2Position, GameString gameString)
    { 
        // Defaults to no gamepad or keyboard shortcut and a vertical scale of 1; the returned ID
        // is the list index assigned by the full overload, which Clicked compares against.
        return AddButton(sTextureName, v2Position, gameString, GamePadButtons._NOTHING, GameKeyboardButtons._NOTHING, 1f); 
    }

    public int AddButton(string sTextureName, GameVector v2Position)
    {
        return AddButton(sTextureName, v2Position, GameString._NOTHING, GamePadButtons._NOTHING, GameKeyboardButtons._NOTHING, 1f);
    }

    // Returns if the given button has been clicked or not
    public bool Clicked(int iID)
    {
        return iID == iClickedID;
    }

    // Resets the button manager
    public void Reset()
    {
        for (int i = 0; i < Button.Count; i++)
        {
            // Zeroing alpha and iNext makes the buttons fade in again one by one from the first.
            Button[i].sprite.clr.fA = 0f;

            Button[i].Reset();
        }

        iNext = 0;

        // With -1, the next Update picks the first enabled button starting from index 0.
        iSelected = -1;
    }
}
